/*
 * Builds a serializable description of a copy action from its XML configuration node, together
 * with the list and item types it holds. The SilverCopyAction constructor reads the node's
 * attributes and resolves source and target business entity configurations from the node's owner
 * document. It then builds security, visibility and enable constraints, pre- and post-methods,
 * transformations and a navigate URL from child elements. Last, it works out which business
 * controller serves the target. The method and transformation types record read failures in their
 * own Errors lists instead of throwing, while SilverCopyAction lets missing required data throw.
 */
using System;
using System.Data;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
	public class SilverCopyAction : Silver.Cache.Interfaces.ICacheable
	{
		private string name;
		private string sourceType;
		private string source;
		private string target;
        private string uiName;
        private UrlConstruction urlConstruction;
        /// <summary>
        /// Filled only when source is non-empty. For a list source, it is the configuration of the
        /// entity named by that list's businessEntityName attribute.
        /// </summary>
        private BusinessEntityConfiguration sourceEntityConfiguration;
        private BusinessEntityConfiguration targetEntityConfiguration;
        /// <summary>
        /// When their attributes are absent, the display flags below stay false and the icon and
        /// button class stay null.
        /// </summary>
        private bool inline = false;
        private bool iconOnly = false;
        private bool iconFirst = false;
        private string icon = null;
        private string buttonClass = null;
        /// <summary>
        /// Read only when sourceType is single. For any other source type, both save flags stay
        /// false.
        /// </summary>
        private bool showSaveAndNew = false;
		private bool showSaveAndCopy = false;
		private SecurityConfiguration security = null;
		/// <summary>
		/// Constraint, method and transformation lists start empty, so a configuration without the
		/// matching element still leaves a non-null list.
		/// </summary>
		private SilverCopyActionConstraints visibilityConstraints = new SilverCopyActionConstraints();
        private SilverCopyActionConstraints enableConstraints = new SilverCopyActionConstraints();
        private SilverCopyActionPreMethods preMethods = new SilverCopyActionPreMethods();
        private SilverCopyActionTransformations transformations = new SilverCopyActionTransformations();
        private SilverCopyActionPostMethods postMethods = new SilverCopyActionPostMethods();
        /// <summary>
        /// Starts empty. Each resolution step at the end of the constructor tests its length to
        /// decide whether another step is still needed.
        /// </summary>
        private string targetBusinessControllerName = "";
        /// <summary>
        /// Set only when the target controller is resolved through a SilverBusinessEntity, and then
        /// holds the name of that entity's main list.
        /// </summary>
        private string targetListName = "";
        /// <summary>
        /// Not read from configuration, so it stays false until set through IsCommon.
        /// </summary>
        private bool isCommon = false;

		public SilverCopyAction() { }

		/// <summary>
		/// A null node yields an instance like the parameterless one. The node's owner document
		/// must be the full configuration, because the solution name, entities, lists, controllers
		/// and SilverBusinessEntities are all looked up from its root. The attributes name,
		/// sourceType, source and target are required, as is SolutionSettings/SolutionName. If any
		/// is missing, the access throws a NullReferenceException and no instance is produced.
		/// </summary>
		public SilverCopyAction(XmlNode nodConfig)
		{
			if(nodConfig != null)
			{
                // The solution name is read first, even when no Security element needs it, so it
                // must exist for every copy action.
                string solutionCode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                name = nodConfig.Attributes["name"].Value;
				sourceType = nodConfig.Attributes["sourceType"].Value;
				source = nodConfig.Attributes["source"].Value;
				target = nodConfig.Attributes["target"].Value;
                // inline accepts true in any letter case or 1. iconOnly and iconFirst below accept
                // only true in any case, so a value of 1 leaves them false.
                if (nodConfig.Attributes["inline"] != null && (nodConfig.Attributes["inline"].Value.ToLower() == "true" || nodConfig.Attributes["inline"].Value == "1")) inline = true;
                if (nodConfig.Attributes["iconOnly"] != null) iconOnly = nodConfig.Attributes["iconOnly"].Value.ToLower() == "true";
                if (nodConfig.Attributes["iconFirst"] != null) iconFirst = nodConfig.Attributes["iconFirst"].Value.ToLower() == "true";
                // Icon and button class are lower-cased as read, so Btn-Primary is stored as
                // btn-primary.
                if (nodConfig.Attributes["icon"] != null) icon = nodConfig.Attributes["icon"].Value.ToLower();
                if (nodConfig.Attributes["buttonClass"] != null) buttonClass = nodConfig.Attributes["buttonClass"].Value.ToLower();
                // The comparison is case-sensitive, so a sourceType of Single does not enable the
                // save flags.
                if (this.sourceType == "single")
                {
                    if (nodConfig.Attributes["showSaveAndNew"] != null) this.showSaveAndNew = (nodConfig.Attributes["showSaveAndNew"].Value.ToLower() == "true" || nodConfig.Attributes["showSaveAndNew"].Value == "1");
                    if (nodConfig.Attributes["showSaveAndCopy"] != null) this.showSaveAndCopy = (nodConfig.Attributes["showSaveAndCopy"].Value.ToLower() == "true" || nodConfig.Attributes["showSaveAndCopy"].Value == "1");
                }
                if (source.Length > 0)
                {
                    // For a list source, source names a BusinessEntityList, and that list's
                    // businessEntityName attribute picks the entity. For example, list OrdersList
                    // with businessEntityName Order loads entity Order. A list without that
                    // attribute makes InnerText fail on a null node.
                    if (sourceType == "list")
                    {
                        string sourceEntityName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + source + "']/@businessEntityName").InnerText;
                        sourceEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + sourceEntityName + "']"));
                    }
                    else sourceEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + source + "']"));
                }
                // An empty target leaves targetEntityConfiguration null, which also skips the
                // controller resolution at the end.
                if (target.Length > 0)
                {
                    targetEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + target + "']"));
                }
                if (nodConfig.Attributes["uiName"] != null) this.uiName = nodConfig.Attributes["uiName"].Value;
				// Security stays null unless a Security element exists, and it is enriched right
				// after it is built, using the solution name read above.
				if(nodConfig.SelectSingleNode("Security") != null)
				{
					security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
                    ConfigurationEnricher enricher = new ConfigurationEnricher(solutionCode, nodConfig.OwnerDocument);
                    security.EnrichConfiguration(enricher);
				}
				if (nodConfig.SelectSingleNode("Constraints") != null)
				{
					// Constraint children of Constraints fill visibilityConstraints, while those
					// of EnableConstraints below fill enableConstraints. Both use the same
					// constraint type.
					XmlNodeList nodlConstraints = nodConfig.SelectNodes("Constraints/Constraint");
					visibilityConstraints = new SilverCopyActionConstraints();
					foreach (XmlNode nodConstraint in nodlConstraints)
					{
						visibilityConstraints.Add(new SilverCopyActionConstraint(nodConstraint));
					}                    
				}
                if (nodConfig.SelectSingleNode("EnableConstraints") != null)
                {
                    XmlNodeList nodlConstraints = nodConfig.SelectNodes("EnableConstraints/Constraint");
                    enableConstraints = new SilverCopyActionConstraints();
                    foreach (XmlNode nodConstraint in nodlConstraints)
                    {
                        enableConstraints.Add(new SilverCopyActionConstraint(nodConstraint));
                    }
                }
                // Transformations, pre-methods and post-methods are appended in document order to
                // the lists created by the field initializers. An entry that fails to read is
                // still added, carrying its problem in its own Errors.
                if (nodConfig.SelectSingleNode("Transformations") != null)
                {
                    XmlNodeList nodlTransformations = nodConfig.SelectNodes("Transformations/Transformation");
                    foreach (XmlNode nodTransformations in nodlTransformations)
                    {
                        transformations.Add(new SilverCopyActionTransformation(nodTransformations));
                    }
                }
                if (nodConfig.SelectSingleNode("PreMethods") != null)
                {
                    XmlNodeList nodlPreMethods = nodConfig.SelectNodes("PreMethods/Method");
                    foreach (XmlNode nodPreMethods in nodlPreMethods)
                    {
                        preMethods.Add(new SilverCopyActionPreMethod(nodPreMethods));
                    }
                }
                if (nodConfig.SelectSingleNode("PostMethods") != null)
                {
                    XmlNodeList nodlPostMethods = nodConfig.SelectNodes("PostMethods/Method");
                    foreach (XmlNode nodPostMethods in nodlPostMethods)
                    {
                        postMethods.Add(new SilverCopyActionPostMethod(nodPostMethods));
                    }
                }
                // UrlConstruction stays null when there is no NavigateUrl element.
                if (nodConfig.SelectSingleNode("NavigateUrl") != null) this.urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
                // The target controller is resolved in order: an explicit targetController
                // attribute, then a BusinessController named exactly like the target, then a
                // SilverBusinessEntity tied to the target. Each later step runs only while the
                // name is still empty, so an empty targetController attribute falls through to the
                // lookups.
                if (targetEntityConfiguration != null)
                {
                    if (nodConfig.Attributes["targetController"] != null) targetBusinessControllerName = nodConfig.Attributes["targetController"].Value;
                    if (targetBusinessControllerName.Length == 0)
                    {
                        XmlNode targetController = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + target + "']");
                        if (targetController != null) targetBusinessControllerName = target;
                    }
                    if (targetBusinessControllerName.Length == 0)
                    {
                        // The SilverBusinessEntity is matched on name first and on
                        // businessEntityName second, so a target given as either name is found.
                        XmlNode silverBusinessEntityNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + target + "']");
                        if (silverBusinessEntityNode == null)
                        {
                            silverBusinessEntityNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@businessEntityName='" + target + "']");
                        }
                        if (silverBusinessEntityNode != null)
                        {
                            // The matched entity must have MainList/BusinessEntityList with a name
                            // attribute, or this Value access throws.
                            this.targetListName = silverBusinessEntityNode.SelectSingleNode("MainList/BusinessEntityList/@name").Value;
                            // The controller is looked up by the matched entity's own name, which
                            // may differ from the target BusinessEntity's name.
                            string silverBusinessEntityName = silverBusinessEntityNode.Attributes["name"].Value;
                            XmlNode businessController = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + silverBusinessEntityName + "']");
                            if (businessController == null)
                            {
                                // When no controller carries the entity's name, the controller
                                // that lists this entity under SilverBusinessEntities with
                                // behaviour Main is used instead. The two ParentNode steps climb
                                // from that SilverBusinessEntity through SilverBusinessEntities to
                                // its BusinessController. If nothing matches, the controller name
                                // stays empty.
                                XmlNode businessEntityListNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='" + silverBusinessEntityName + "' and @behaviour='Main']");
                                if (businessEntityListNode != null) businessController = businessEntityListNode.ParentNode.ParentNode;
                            }
                            if (businessController != null) targetBusinessControllerName = businessController.Attributes["name"].Value;
                        }
                    }
                }
			}
		}

		public string Name
		{
			get	{ return name; }
			set { name = value; }
		}

        /// <summary>
        /// Null when the configuration has no uiName attribute.
        /// </summary>
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }

		public string SourceType
		{
			get { return sourceType; }
			set { sourceType = value; }
		}

		public string Source
		{
			get { return source; }
			set { source = value; }
		}

		public string Target
		{
			get	{ return target; }
			set { target = value; }
        }

        public bool Inline
        {
            get { return inline; }
            set { inline = value; }
        }

        public bool ShowSaveAndNew
        {
            get { return showSaveAndNew; }
            set { showSaveAndNew = value; }
        }

        public bool IconOnly
        {
            get => iconOnly;
            set => iconOnly = value;
        }

        public bool IconFirst
        {
            get => iconFirst;
            set => iconFirst = value;
        }

        public string Icon
        {
            get => icon;
            set => icon = value;
        }

        public string ButtonClass
        {
            get => buttonClass;
            set => buttonClass = value;
        }

        public bool ShowSaveAndCopy
        {
            get { return showSaveAndCopy; }
            set { showSaveAndCopy = value; }
        }

        public SecurityConfiguration Security
        {
            get
            {
                return security;
            }
            set
            {
                security = value;
            }
        }

        public SilverCopyActionConstraints VisibilityConstraints
        {
            get
            {
                return visibilityConstraints;
            }
            set
            {
                visibilityConstraints = value;
            }
        }

        public SilverCopyActionConstraints EnableConstraints
        {
            get
            {
                return enableConstraints;
            }
            set
            {
                enableConstraints = value;
            }
        }

        public SilverCopyActionPreMethods PreMethods
        {
            get
            {
                return preMethods;
            }
            set
            {
                preMethods = value;
            }
        }

        public SilverCopyActionPostMethods PostMethods
        {
            get
            {
                return postMethods;
            }
            set
            {
                postMethods = value;
            }
        }

        public UrlConstruction UrlConstruction
        {
            get
            {
                return urlConstruction;
            }
            set
            {
                urlConstruction = value;
            }
        }

        public SilverCopyActionTransformations Transformations
        {
            get
            {
                return transformations;
            }
            set
            {
                transformations = value;
            }
        }

        public BusinessEntityConfiguration SourceEntityConfiguration
        {
            get
            {
                return sourceEntityConfiguration;
            }
            set
            {
                sourceEntityConfiguration = value;
            }
        }

        public BusinessEntityConfiguration TargetEntityConfiguration
        {
            get
            {
                return targetEntityConfiguration;
            }
            set
            {
                targetEntityConfiguration = value;
            }
        }

        /// <summary>
        /// Empty when none of the resolution steps in the constructor found a controller.
        /// </summary>
        public string TargetBusinessControllerName
        {
            get
            {
                return targetBusinessControllerName;
            }
            set
            {
                targetBusinessControllerName = value;
            }
        }

        public bool IsCommon
        {
            get
            {
                return isCommon;
            }
            set
            {
                isCommon = value;
            }
        }
	}

    /// <summary>
    /// The collection types below add nothing to List&lt;T&gt; except a serializable, named type
    /// for each kind of entry.
    /// </summary>
    [Serializable()]
    public class SilverCopyActions : System.Collections.Generic.List<SilverCopyAction>
    {
        public SilverCopyActions() { }
    }

    [Serializable()]
	public class SilverCopyActionConstraints : System.Collections.Generic.List<ConstraintBase>
	{
		public SilverCopyActionConstraints() { }
	}

    /// <summary>
    /// All reading is done by ConstraintBase. This type only fixes ClassName to its own type name.
    /// </summary>
    [Serializable()]
	public class SilverCopyActionConstraint: ConstraintBase
	{
		public SilverCopyActionConstraint() {}

        public SilverCopyActionConstraint(XmlNode nodConfig) : base(nodConfig) { }

        public override string ClassName
        {
            get
            {
                return "SilverCopyActionConstraint";
            }
        }
	}

    [Serializable()]
	public class SilverCopyActionPreMethods : System.Collections.Generic.List<SilverCopyActionPreMethod>
	{
		public SilverCopyActionPreMethods() { }
	}

    /// <summary>
    /// Holds the name taken from one PreMethods/Method element, along with any errors met while
    /// reading it.
    /// </summary>
    [Serializable()]
    public class SilverCopyActionPreMethod
    {
        private string name;
        private Silver.Core.Errors errors = new Silver.Core.Errors();

        public SilverCopyActionPreMethod() { }

        /// <summary>
        /// Never throws. A null node adds a not-found error, and a node without a name attribute
        /// adds an error with the exception's message while Name stays null. Check Errors before
        /// relying on Name.
        /// </summary>
        public SilverCopyActionPreMethod(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    name = nodConfig.Attributes["name"].Value;
                }
                catch (Exception exc)
                {
                    errors.Add(new Silver.Core.Error("Error reading SilverCopyActionPreMethod: " + exc.Message));
                }
            }
            else
            {
                errors.Add(new Silver.Core.Error("SilverCopyActionPreMethod not found."));
            }
        }

        public Silver.Core.Errors Errors
        {
            get
            {
                return errors;
            }
            set
            {
                errors = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }

    [Serializable()]
    public class SilverCopyActionPostMethods : System.Collections.Generic.List<SilverCopyActionPostMethod>
    {
        public SilverCopyActionPostMethods() { }
    }

    [Serializable()]
    public class SilverCopyActionPostMethod
    {
        private string name;
        private Silver.Core.Errors errors = new Silver.Core.Errors();

        public SilverCopyActionPostMethod() { }

        /// <summary>
        /// Mirrors the pre-method constructor for PostMethods/Method elements, with its own error
        /// texts: failures go to Errors and Name stays null.
        /// </summary>
        public SilverCopyActionPostMethod(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    name = nodConfig.Attributes["name"].Value;
                }
                catch (Exception exc)
                {
                    errors.Add(new Silver.Core.Error("Error reading SilverCopyActionPostMethod: " + exc.Message));
                }
            }
            else
            {
                errors.Add(new Silver.Core.Error("SilverCopyActionPostMethod not found."));
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public Silver.Core.Errors Errors
        {
            get
            {
                return errors;
            }
            set
            {
                errors = value;
            }
        }
    }

    [Serializable()]
    public class SilverCopyActionTransformations : System.Collections.Generic.List<SilverCopyActionTransformation>
    {
        public SilverCopyActionTransformations() { }
    }

    /// <summary>
    /// Holds one Transformations/Transformation element: the source and target property names, the
    /// value to use, and optional settings. String fields default to empty rather than null, so
    /// options left unset read as empty strings.
    /// </summary>
    [Serializable()]
    public class SilverCopyActionTransformation
    {
        private string propertyName = "";
        private string targetProperty = "";
        private string propertyValue = "";
        private string userInput = "";
        private string returnProperty = "";
        private bool checkValue = false;
        private string domain = "";
        private string identifier = "";
        private BasementCallConfiguration propertyValueBasementCall = null;
        private Silver.Core.Errors errors = new Silver.Core.Errors();

        public SilverCopyActionTransformation() { }

        /// <summary>
        /// propertyName, targetProperty and propertyValue are required and read in that order. The
        /// first missing one stops reading, leaving it and every later field at its default. For
        /// example, with targetProperty missing, PropertyName is set, TargetProperty and
        /// PropertyValue stay empty, and no optional attribute is read. The error goes into Errors
        /// instead of being thrown.
        /// </summary>
        public SilverCopyActionTransformation(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    propertyName = nodConfig.Attributes["propertyName"].Value;
                    targetProperty = nodConfig.Attributes["targetProperty"].Value;
                    propertyValue = nodConfig.Attributes["propertyValue"].Value;
                    // A value starting with BasementCall: is also resolved into a
                    // BasementCallConfiguration from the same document. Any other value leaves
                    // PropertyValueBasementCall null.
                    if (propertyValue.StartsWith("BasementCall:")) propertyValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, propertyValue, nodConfig.OwnerDocument);
                    if (nodConfig.Attributes["userInput"] != null) userInput = nodConfig.Attributes["userInput"].Value;
                    // Domain and Identifier are filled from the attributes basementDomain and
                    // basementDomainIdentifier, not from attributes named after the properties.
                    if (nodConfig.Attributes["basementDomain"] != null) domain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null) identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                    // checkValue is true only for true in any letter case, so a value of 1 leaves
                    // it false.
                    if (nodConfig.Attributes["checkValue"] != null) checkValue = nodConfig.Attributes["checkValue"].Value.ToLower() == "true";
                    if (nodConfig.Attributes["returnProperty"] != null) returnProperty = nodConfig.Attributes["returnProperty"].Value;
                }
                catch (Exception exc)
                {
                    errors.Add(new Silver.Core.Error("Error reading SilverCopyActionTransformation: " + exc.Message));
                }
            }
            else
            {
                errors.Add(new Silver.Core.Error("SilverCopyActionTransformation not found."));
            }
        }

        public Silver.Core.Errors Errors
        {
            get
            {
                return errors;
            }
            set
            {
                errors = value;
            }
        }

        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                propertyName = value;
            }
        }

        public string TargetProperty
        {
            get
            {
                return targetProperty;
            }
            set
            {
                targetProperty = value;
            }
        }

        public string PropertyValue
        {
            get
            {
                return propertyValue;
            }
            set
            {
                propertyValue = value;
            }
        }

        /// <summary>
        /// Read-only and set only by the constructor, so changing PropertyValue afterwards does not
        /// update it.
        /// </summary>
        public BasementCallConfiguration PropertyValueBasementCall
        {
            get
            {
                return propertyValueBasementCall;
            }
        }

        public bool CheckValue
        {
            get
            {
                return checkValue;
            }
            set
            {
                checkValue = value;
            }
        }

        public string UserInput
        {
            get
            {
                return userInput;
            }
            set
            {
                userInput = value;
            }
        }

        public string ReturnProperty
        {
            get
            {
                return returnProperty;
            }
            set
            {
                returnProperty = value;
            }
        }

        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                identifier = value;
            }
        }
    }
}
