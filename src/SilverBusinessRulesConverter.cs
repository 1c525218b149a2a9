/*
 * Builds system-generated business rule configurations for one business entity: a required-field
 * check, a server-validation rule, a deletion prohibition when child records exist, and a
 * cascading delete. Each static factory creates a new SilverBusinessRulesConfiguration and names
 * it after the entity with a fixed "_sys_" suffix. It then sets the target entity, rule type,
 * execution timing, the events the rule fires on and its messages, and adds what that kind of rule
 * needs. Only the required-field rule carries a compiled XSLT. The two relationship-based rules
 * store the relationship, and the cascading delete also adds a textual search condition. The
 * methods keep no shared state and do not call one another.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

using Silver.Rules;

namespace Silver.Configuration
{
    public class SilverBusinessRulesConverter
    {
        /// <summary>
        /// Produces a pre-execution prohibition rule that fires only on create and update, whose
        /// XSLT reports the first required property found empty.
        /// </summary>
        public static SilverBusinessRulesConfiguration CreateRequiredFieldRule(BusinessEntityConfiguration businessEntityConfig, List<BusinessEntityPropertyMapping> propertyMappings)
        {
            SilverBusinessRulesConfiguration retval = new SilverBusinessRulesConfiguration();
            retval.RuleName = businessEntityConfig.Name + "_sys_RequiredFields";
            retval.SourceEntityName = businessEntityConfig.Name;
            // Both source base entity and source property get the same marker literal, as in every
            // factory in this file.
            retval.SourceBaseEntityName = "SILVER:NONE";
            retval.SourcePropertyName = "SILVER:NONE";
            retval.TargetEntityName = businessEntityConfig.Name;
            retval.TargetBusinessControllerName = string.Empty;
            retval.RuleType = "Prohibition";
            retval.ExecutionTiming = "Pre";
            retval.Active = true;
            retval.FireOnGenerate = false;
            retval.FireOnCreate = true;
            retval.FireOnRetrieve = false;
            retval.FireOnUpdate = true;
            retval.FireOnDelete = false;
            // SuccessMessage and ErrorMessage embed RuleName, so RuleName has to be assigned
            // before these lines.
            retval.SuccessMessage = "Validation required fields " + retval.RuleName + " : passed.";
            retval.ViolationMessage = "Rule violation: Required field error: ";
            retval.ErrorMessage = "Error during the execution of the rule: " + retval.RuleName;

            // The stylesheet wraps all output in a Check element and emits exactly one Result
            // element from the Properties template below.
            StringBuilder xslBuilder = new StringBuilder();
            xslBuilder.Append("<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">");
            xslBuilder.Append("<xsl:template match=\"/\">");
            xslBuilder.Append("<xsl:element name=\"Check\">");
            xslBuilder.Append("<xsl:apply-templates/>");
            xslBuilder.Append("</xsl:element>");
            xslBuilder.Append("</xsl:template>");
            // All required-field tests run in this template, evaluated against the Property
            // children of the target entity's Properties element.
            xslBuilder.Append("<xsl:template match=\"//RuleExecution/TargetEntity/Properties\">");

            // Counts the xsl:choose/xsl:otherwise pairs left open by the loop, so the loop after
            // the final Result can close exactly that many.
            int i = 0;

            // Each property nests inside the previous one's otherwise; for properties A and B the
            // output is choose(when A empty: false, otherwise choose(when B empty: false,
            // otherwise true)), so list order decides which failure is reported.
            foreach(BusinessEntityPropertyMapping property in propertyMappings)
            {
                i++;
                xslBuilder.Append("<xsl:choose>");
                xslBuilder.Append("<xsl:when test=\"");
                xslBuilder.Append("Property[@PropertyName='");
                xslBuilder.Append(property.PropertyName);
                xslBuilder.Append("' and @BaseEntityName='");
                xslBuilder.Append(property.Base.BaseEntityName);
                // The XPath compares the node-set with the empty string, so the test is true when
                // a matching Property has an empty ValueToString. If no Property matches both
                // names, the comparison is false and that property counts as filled.
                xslBuilder.Append("']/@ValueToString = ''");
                xslBuilder.Append("\">");
                xslBuilder.Append("<xsl:element name=\"Result\">");
                xslBuilder.Append("<xsl:attribute name=\"propertyName\">");
                xslBuilder.Append("<xsl:value-of select=\"'");
                xslBuilder.Append(property.PropertyName);
                xslBuilder.Append("'\"/>");
                xslBuilder.Append("</xsl:attribute>");
                xslBuilder.Append("<xsl:attribute name=\"baseEntityName\">");
                xslBuilder.Append("<xsl:value-of select=\"'");
                xslBuilder.Append(property.Base.BaseEntityName);
                xslBuilder.Append("'\"/>");
                xslBuilder.Append("</xsl:attribute>");
                // A failing Result carries the property and base entity names as attributes and
                // the text 'false'.
                xslBuilder.Append("<xsl:value-of select=\"'false'\"/>");
                xslBuilder.Append("</xsl:element>");
                xslBuilder.Append("</xsl:when>");
                // This otherwise stays open; the next property's choose, or the final true Result,
                // becomes its content.
                xslBuilder.Append("<xsl:otherwise>");
            }

            // This is the innermost fallback, reached only when no tested property is empty. With
            // an empty mapping list, i stays 0 and this Result is the template's only output.
            xslBuilder.Append("<xsl:element name=\"Result\">");
            xslBuilder.Append("<xsl:value-of select=\"'true'\"/>");
            xslBuilder.Append("</xsl:element>");

            // Post-decrement closes i pairs: with i = 2 the test sees 2 and then 1, both greater
            // than 0, then stops at 0, giving two iterations.
            while(0 < i--)
            {
                xslBuilder.Append("</xsl:otherwise>");
                xslBuilder.Append("</xsl:choose>");
            }

            xslBuilder.Append("</xsl:template>");
            xslBuilder.Append("</xsl:stylesheet>");

            // Load compiles the stylesheet, so a malformed stylesheet throws here when the rule is
            // created, not when it runs.
            retval.XSLT = new System.Xml.Xsl.XslCompiledTransform();
            retval.XSLT.Load(XmlReader.Create(new StringReader(xslBuilder.ToString())));

            return retval;
        }

        /// <summary>
        /// Produces a pre-execution prohibition rule that fires on create and update and carries
        /// the validators of the given mappings instead of an XSLT.
        /// </summary>
        public static SilverBusinessRulesConfiguration CreateServerValidationRule(BusinessEntityConfiguration businessEntityConfig, List<BusinessEntityPropertyMapping> validationPropertyMappings)
        {
            SilverBusinessRulesConfiguration retval = new SilverBusinessRulesConfiguration();
            retval.RuleName = businessEntityConfig.Name + "_sys_ServerValidators";
            retval.SourceEntityName = businessEntityConfig.Name;
            retval.SourceBaseEntityName = "SILVER:NONE";
            retval.SourcePropertyName = "SILVER:NONE";
            retval.TargetEntityName = businessEntityConfig.Name;
            retval.TargetBusinessControllerName = string.Empty;
            retval.RuleType = "Prohibition";
            retval.ExecutionTiming = "Pre";
            retval.Active = true;
            retval.FireOnGenerate = false;
            retval.FireOnCreate = true;
            retval.FireOnRetrieve = false;
            retval.FireOnUpdate = true;
            retval.FireOnDelete = false;
            retval.SuccessMessage = "Server validation " + retval.RuleName + " : passed.";
            retval.ViolationMessage = "Rule violation: Server validation returned error: ";
            retval.ErrorMessage = "Error during the execution of the rule: " + retval.RuleName;

            // One Add call is made per mapping, passing that mapping's Validators; an empty list
            // leaves retval.Validators as the constructor created it.
            validationPropertyMappings.ForEach(
                              pm =>
                              {
                                  retval.Validators.Add(pm.Validators);
                              });

            return retval;
        }

        /// <summary>
        /// Produces a prohibition rule that fires only on delete and targets the child business
        /// entity and controller named by the relationship.
        /// </summary>
        public static SilverBusinessRulesConfiguration CreateChildrenExistDeletionProhibitionRule(BusinessEntityConfiguration businessEntityConfig, BaseEntityRelationship relationshipConfig)
        {
            SilverBusinessRulesConfiguration retval = new SilverBusinessRulesConfiguration();
            // Appending the child base entity gives each relationship of the same entity its own
            // rule name.
            retval.RuleName = businessEntityConfig.Name + "_sys_ChildrenExistDeletionProhibition_" + relationshipConfig.ChildBaseEntity;
            retval.SourceEntityName = businessEntityConfig.Name;
            retval.SourceBaseEntityName = "SILVER:NONE";
            retval.SourcePropertyName = "SILVER:NONE";
            retval.TargetEntityName = relationshipConfig.ChildRepresentedByBusinessEntity;
            retval.TargetBusinessControllerName = relationshipConfig.ChildManipulatedByBusinessController;
            retval.RuleType = "Prohibition";
            retval.ExecutionTiming = "Pre";
            retval.Active = true;

            retval.FireOnGenerate = false;
            retval.FireOnCreate = false;
            retval.FireOnRetrieve = false;
            retval.FireOnUpdate = false;
            retval.FireOnDelete = true;
            // Instead of an XSLT, the rule names a specialised rule type by string and keeps the
            // relationship for it.
            retval.SpecifiedTypeName = "SilverBusinessRuleChildrenExistDeletionProhibition";
            retval.Relationship = relationshipConfig;
            retval.SuccessMessage = "DeletionProhibition " + retval.RuleName + " : passed.";
            retval.ViolationMessage = "Rule violation: the entity being deleted has dependent entities: ";
            retval.ErrorMessage = "Error during the execution of the rule: " + retval.RuleName;

            return retval;
        }

        /// <summary>
        /// Produces a CascadingDelete rule that fires only on delete, targets the child entity of
        /// the relationship, and finds child rows through a relationship condition.
        /// </summary>
        public static SilverBusinessRulesConfiguration CreateCascadingDeleteRule(BusinessEntityConfiguration businessEntityConfig, BaseEntityRelationship relationshipConfig)
        {
            SilverBusinessRulesConfiguration retval = new SilverBusinessRulesConfiguration();
            retval.RuleName = businessEntityConfig.Name + "_sys_CascadingDelete_" + relationshipConfig.ChildBaseEntity;
            retval.SourceEntityName = businessEntityConfig.Name;
            retval.SourceBaseEntityName = "SILVER:NONE";
            retval.SourcePropertyName = "SILVER:NONE";
            retval.TargetEntityName = relationshipConfig.ChildRepresentedByBusinessEntity;
            retval.TargetBusinessControllerName = relationshipConfig.ChildManipulatedByBusinessController;
            retval.RuleType = "CascadingDelete";
            retval.ExecutionTiming = "Pre";
            retval.Active = true;
            retval.FireOnGenerate = false;
            retval.FireOnCreate = false;
            retval.FireOnRetrieve = false;
            retval.FireOnUpdate = false;
            retval.FireOnDelete = true;
            retval.Relationship = relationshipConfig;

            // Builds "Entity.MainBase.KeyProperty = ChildEntity.ChildBase.ChildProperty". For
            // example, Order with main base OrderTable and key Id, and child
            // OrderLine.OrderLineTable.OrderId, gives "Order.OrderTable.Id =
            // OrderLine.OrderLineTable.OrderId". The entity needs a base mapping with
            // BehaviourIsMain and a primary-key property on it, otherwise Find returns null and
            // the member access throws. Only the first key property found is used.
            string relationshipCondition = businessEntityConfig.Name + "."
                                           + businessEntityConfig.BaseEntityMappings.Find(bae => bae.BehaviourIsMain == true).Name + "."
                                           + businessEntityConfig.PropertyMappings.Find(pm => pm.Base.BaseEntityName == businessEntityConfig.BaseEntityMappings.Find(bae => bae.BehaviourIsMain == true).Name && pm.Base.PrimaryKey == true).PropertyName
                                           + " = "
                                           + relationshipConfig.ChildRepresentedByBusinessEntity + "."
                                           + relationshipConfig.ChildBaseEntity + "."
                                           + relationshipConfig.ChildBaseEntityProperty;
            // This is the only search condition any factory here adds, and it is typed
            // "Relationship".
            retval.TargetSearchConditions.Add(new TargetSearchCondition { ConditionType = "Relationship", Condition = relationshipCondition });

            retval.SuccessMessage = "CascadingDelete " + retval.RuleName + " : passed.";
            // Unlike the prohibition factories, this one sets no violation text.
            retval.ViolationMessage = string.Empty;
            retval.ErrorMessage = "Error during the execution of the rule: " + retval.RuleName;

            return retval;
        }
    }
}
