/*
 * Turns one business rule element into a settings object. It holds the rule's name, entity and
 * controller names, rule type and timing, an on/off switch for each operation, and its messages.
 * It also holds the target and related-entity search conditions and an optional compiled XSLT
 * template. Attributes are read through XPath @ selections, boolean switches accept 1 or true, and
 * conditions come from the child nodes of their container elements. The two small condition
 * classes below hold what the search-condition loops produce.
 */
using Silver.Rules.Interfaces;
using System.Xml;
using System.Xml.Xsl;

namespace Silver.Configuration;


[Serializable()]
public class SilverBusinessRulesConfiguration : ISilverBusinessRulesConfiguration
{
    /// <summary>
    /// Both constructors start the three lists empty, so they are not null even when the element
    /// has no matching children.
    /// </summary>
    public SilverBusinessRulesConfiguration()
    {
        TargetSearchConditions = new List<ITargetSearchCondition>();
        RelatedEntitySearchConditions = new List<IRelatedEntitySearchCondition>();
        Validators = new List<IRuleBusinessEntityPropertyMappingValidators>();
    }

    public SilverBusinessRulesConfiguration(XmlNode node)
    {
        TargetSearchConditions = new List<ITargetSearchCondition>();
        RelatedEntitySearchConditions = new List<IRelatedEntitySearchCondition>();
        Validators = new List<IRuleBusinessEntityPropertyMappingValidators>();

        // A missing attribute leaves its string property null.
        if (node.SelectSingleNode("@RuleName") != null) RuleName = node.SelectSingleNode("@RuleName").InnerText;
        if (node.SelectSingleNode("@SourceEntityName") != null) SourceEntityName = node.SelectSingleNode("@SourceEntityName").InnerText;
        if (node.SelectSingleNode("@SourceBaseEntityName") != null) SourceBaseEntityName = node.SelectSingleNode("@SourceBaseEntityName").InnerText;
        if (node.SelectSingleNode("@SourcePropertyName") != null) SourcePropertyName = node.SelectSingleNode("@SourcePropertyName").InnerText;
        if (node.SelectSingleNode("@TargetEntityName") != null) TargetEntityName = node.SelectSingleNode("@TargetEntityName").InnerText;
        if (node.SelectSingleNode("@TargetBusinessControllerName") != null) TargetBusinessControllerName = node.SelectSingleNode("@TargetBusinessControllerName").InnerText;
        if (node.SelectSingleNode("@RuleType") != null) RuleType = node.SelectSingleNode("@RuleType").InnerText;
        if (node.SelectSingleNode("@ExecutionTiming") != null) ExecutionTiming = node.SelectSingleNode("@ExecutionTiming").InnerText;
        // Each switch is true only for 1 or for true in any case. An absent attribute or any other
        // value, such as yes, gives false.
        if (node.SelectSingleNode("@Active") != null && (node.SelectSingleNode("@Active").InnerText == "1" || node.SelectSingleNode("@Active").InnerText.ToLower() == "true")) Active = true; else Active = false;
        if (node.SelectSingleNode("@FireOnGenerate") != null && (node.SelectSingleNode("@FireOnGenerate").InnerText == "1" || node.SelectSingleNode("@FireOnGenerate").InnerText.ToLower() == "true")) FireOnGenerate = true; else FireOnGenerate = false;
        if (node.SelectSingleNode("@FireOnCreate") != null && (node.SelectSingleNode("@FireOnCreate").InnerText == "1" || node.SelectSingleNode("@FireOnCreate").InnerText.ToLower() == "true")) FireOnCreate = true; else FireOnCreate = false;
        if (node.SelectSingleNode("@FireOnRetrieve") != null && (node.SelectSingleNode("@FireOnRetrieve").InnerText == "1" || node.SelectSingleNode("@FireOnRetrieve").InnerText.ToLower() == "true")) FireOnRetrieve = true; else FireOnRetrieve = false;
        if (node.SelectSingleNode("@FireOnUpdate") != null && (node.SelectSingleNode("@FireOnUpdate").InnerText == "1" || node.SelectSingleNode("@FireOnUpdate").InnerText.ToLower() == "true")) FireOnUpdate = true; else FireOnUpdate = false;
        if (node.SelectSingleNode("@FireOnDelete") != null && (node.SelectSingleNode("@FireOnDelete").InnerText == "1" || node.SelectSingleNode("@FireOnDelete").InnerText.ToLower() == "true")) FireOnDelete = true; else FireOnDelete = false;

        int execOrder;
        // ExecutionOrder stays null when the attribute is missing or not an integer, which keeps
        // an unset order distinct from 0.
        if (node.SelectSingleNode("@ExecutionOrder") != null && Int32.TryParse(node.SelectSingleNode("@ExecutionOrder").InnerText, out execOrder)) ExecutionOrder = execOrder;

        if (node.SelectSingleNode("SuccessMessage") != null) SuccessMessage = node.SelectSingleNode("SuccessMessage").InnerText;
        if (node.SelectSingleNode("ViolationMessage") != null) ViolationMessage = node.SelectSingleNode("ViolationMessage").InnerText;
        if (node.SelectSingleNode("ErrorMessage") != null) ErrorMessage = node.SelectSingleNode("ErrorMessage").InnerText;

        if (node.SelectSingleNode("TargetSearchConditions") != null)
        {
            // Every child node of TargetSearchConditions becomes one condition, whose text is the
            // node's inner text.
            foreach (XmlNode targetConditionNode in node.SelectSingleNode("TargetSearchConditions"))
            {
                string conditionType = null;

                // A missing or empty ConditionType defaults to Relationship.
                if (targetConditionNode.Attributes["ConditionType"] != null && 0 < targetConditionNode.Attributes["ConditionType"].InnerText.Length) 
                    conditionType = targetConditionNode.Attributes["ConditionType"].InnerText; 
                else 
                    conditionType = "Relationship";

                TargetSearchConditions.Add(new TargetSearchCondition() { ConditionType = conditionType, Condition = targetConditionNode.InnerText });
            }
        }

        if (node.SelectSingleNode("RelatedEntitySearchConditions") != null)
        {
            // Each child is one condition set. Its optional BusinessControllerName attribute names
            // the controller, and each of its own child nodes adds one condition string.
            foreach (XmlNode relatedConditionSetNode in node.SelectSingleNode("RelatedEntitySearchConditions"))
            {
                RelatedEntitySearchCondition relatedEntitySearchCondition = new RelatedEntitySearchCondition();
                if (relatedConditionSetNode.SelectSingleNode("@BusinessControllerName") != null) relatedEntitySearchCondition.BusinessControllerName = relatedConditionSetNode.SelectSingleNode("@BusinessControllerName").InnerText;
                
                foreach (XmlNode conditionNode in relatedConditionSetNode)
                {
                    relatedEntitySearchCondition.Conditions.Add((conditionNode.InnerText));
                }
                RelatedEntitySearchConditions.Add(relatedEntitySearchCondition);
            }
        }

        if (node.SelectSingleNode("RuleTemplate") != null)
        {
            var xsltTemplate = node.SelectSingleNode("RuleTemplate").InnerXml.Trim();
            // InnerXml returns a CDATA section as literal markup, so it is stripped here. The
            // first 9 characters remove <![CDATA[ and the last 3 remove ]]>. Example:
            // <![CDATA[<xsl:stylesheet/>]]> becomes <xsl:stylesheet/>.
            if (xsltTemplate.StartsWith("<![CDATA["))
            {
                xsltTemplate = xsltTemplate.Substring(9);
                xsltTemplate = xsltTemplate.Substring(0, xsltTemplate.Length - 3);
            }
            // Script blocks in the template are allowed to compile, and the URL resolver lets
            // xsl:import and xsl:include load other stylesheets. A template that fails to load
            // throws out of the constructor.
            XsltSettings settings = new XsltSettings();
            settings.EnableScript = true;
            XSLT = new XslCompiledTransform();
            XSLT.Load(System.Xml.XmlReader.Create(new StringReader(xsltTemplate)), settings, new XmlUrlResolver());
        }
    }

    public string RuleName { get; set; }
    public string SourceEntityName { get; set; }
    public string SourceBaseEntityName { get; set; }
    public string SourcePropertyName { get; set; }
    public string TargetEntityName { get; set; }
    public string TargetBusinessControllerName { get; set; }
    public string RuleType { get; set; }
    public string ExecutionTiming { get; set; }
    public bool Active { get; set; }
    public bool FireOnGenerate { get; set; }
    public bool FireOnCreate { get; set; }
    public bool FireOnRetrieve { get; set; }
    public bool FireOnUpdate { get; set; }
    public bool FireOnDelete { get; set; }
    public int? ExecutionOrder { get; set; }
    /// <summary>
    /// The XML constructor does not read SpecifiedTypeName, Validators or Relationship from the
    /// element. Apart from Validators starting empty, they are left unset.
    /// </summary>
    public string SpecifiedTypeName { get; set; }
    public string SuccessMessage { get; set; }
    public string ViolationMessage { get; set; }
    public string ErrorMessage { get; set; }

    public List<ITargetSearchCondition> TargetSearchConditions { get; set; }
    public List<IRelatedEntitySearchCondition> RelatedEntitySearchConditions { get; set; }
    public XslCompiledTransform XSLT { get; set; }
    public List<IRuleBusinessEntityPropertyMappingValidators> Validators { get; set; }
    public IRuleBaseEntityRelationship Relationship { get; set; }
}


[Serializable()]
public class RelatedEntitySearchCondition : IRelatedEntitySearchCondition
{
    public RelatedEntitySearchCondition()
    {
        // Starts empty so the loop that fills it can call Add without a null check.
        Conditions = new List<string>();
    }
    public string BusinessControllerName { get; set; }
    public List<string> Conditions { get; set; }
}

[Serializable()]
public class TargetSearchCondition : ITargetSearchCondition
{
    /// <summary>
    /// Can be Relationship or Dynamic. 
    /// </summary>
    public string ConditionType { get; set; }
    public string Condition { get; set; }
}
