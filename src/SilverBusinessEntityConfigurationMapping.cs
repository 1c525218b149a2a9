/*
 * Reads one mapping element that places a named business entity in the user interface: display
 * options, the activation rule, the basement domain, the user control and its template file, and
 * the not-found message. At the end it gets the entity's shared configuration through
 * SilverBusinessEntityConfiguration's factory, so mappings with the same name use one cached
 * object. UiName prefers the mapping's own value and otherwise defers to that configuration.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class SilverBusinessEntityConfigurationMapping
    {
        private SilverBusinessEntityConfiguration silverBusinessEntityConfiguration;
        private string name;
        private string uiName = "";
        private string silverUserControlName;
        private string silverUserControlTemplateFileName;
        private string gridTemplate;
        private string detailsPageLayout;
        private string entityNotFoundMessage;
        /// <summary>
        /// Behaviour defaults to "Main" and listViewMode to "table" when their attributes are
        /// absent.
        /// </summary>
        private string behaviour = "Main";
        private bool useLazyLoad = false;
        private string listViewMode = "table";
        private bool active = true;
        private String activeFunction = "";
        private BasementCallConfiguration activeBasementCall = null;
        private String basementDomain = "";
        private String basementDomainIdentifier = "";

        public SilverBusinessEntityConfigurationMapping(XmlNode nodConfig)
        {
            // name is required; every other attribute is optional and keeps its field's initial
            // value when missing.
            name = nodConfig.Attributes["name"].Value;
            if (nodConfig.Attributes["uiName"] != null) uiName = nodConfig.Attributes["uiName"].Value;
            // Here only the exact lowercase "true" turns lazy loading on, while active below
            // ignores case.
            if (nodConfig.Attributes["useLazyLoad"] != null) useLazyLoad = nodConfig.Attributes["useLazyLoad"].Value == "true";
            if (nodConfig.Attributes["listViewMode"] != null) listViewMode = nodConfig.Attributes["listViewMode"].Value;
            if (nodConfig.Attributes["gridTemplate"] != null) gridTemplate = nodConfig.Attributes["gridTemplate"].Value;
            if (nodConfig.Attributes["detailsPageLayout"] != null) detailsPageLayout = nodConfig.Attributes["detailsPageLayout"].Value;
            // The active attribute holds either a flag or an expression. For active="true", Active
            // is true and nothing else is set. For active="Basement:X", Active is false and
            // ActiveFunction holds the whole text. For an expression starting with
            // "BasementCall:", Active is false and a call configuration is built from the whole
            // text and the owner document.
            if (nodConfig.Attributes["active"] != null)
            {
                string activeValue = nodConfig.Attributes["active"].Value;
                active = activeValue.ToLower() == "true";
                if (activeValue.StartsWith("Basement:"))
                    activeFunction = activeValue;
                if (activeValue.StartsWith("BasementCall:"))
                    activeBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, activeValue, nodConfig.OwnerDocument);
            }
            if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
            if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
            if (nodConfig.Attributes["silverUserControlName"] != null) silverUserControlName = nodConfig.Attributes["silverUserControlName"].Value;
            // The user control is looked up by name among the document's SilverUserControls; when
            // none matches or it has no templateFileName attribute, the template file name stays
            // null.
            XmlNode silverUserControlNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverUserControls/SilverUserControl[@name='" + SilverUserControlName + "']");
            if (silverUserControlNode != null)
            {
                if (silverUserControlNode.Attributes["templateFileName"] != null)
                {
                    silverUserControlTemplateFileName = silverUserControlNode.Attributes["templateFileName"].Value;
                }
            }
            if (nodConfig.SelectSingleNode("EntityNotFoundMessage") != null)
            {
                entityNotFoundMessage = nodConfig.SelectSingleNode("EntityNotFoundMessage").InnerText;
            }
            if (nodConfig.Attributes["behaviour"] != null) behaviour = nodConfig.Attributes["behaviour"].Value;

            // The named SilverBusinessEntity must exist: the factory reads the owner document
            // through the node it is given.
            XmlNode silverBusinessEntityConfigurationNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + Name + "']");
            silverBusinessEntityConfiguration = SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(silverBusinessEntityConfigurationNode);
        }

        public SilverBusinessEntityConfiguration SilverBusinessEntityConfiguration
        {
            get { return silverBusinessEntityConfiguration; }
            set { silverBusinessEntityConfiguration = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string UiName
        {
            // The fallback chain runs from the mapping to the entity configuration and then to its
            // base entity, so an empty uiName at both levels needs all of them to be present.
            get { if (uiName.Length > 0) return uiName; else return silverBusinessEntityConfiguration.UiName; }
            set { uiName = value; }
        }

        public bool UseLazyLoad
        {
            get { return useLazyLoad; }
            set { useLazyLoad = value; }
        }

        public string ListViewMode
        {
            get { return listViewMode; }
            set { listViewMode = value; }
        }

        public string GridTemplate
        {
            get { return gridTemplate; }
            set { gridTemplate = value; }
        }

        public string DetailsPageLayout
        {
            get { return detailsPageLayout; }
            set { detailsPageLayout = value; }
        }

        public Boolean Active
        {
            get { return active; }
            set { active = value; }
        }

        public String ActiveFunction
        {
            get { return activeFunction; }
            set { activeFunction = value; }
        }

        public BasementCallConfiguration ActiveBasementCall
        {
            get { return activeBasementCall; }
        }

        public String BasementDomain
        {
            get { return basementDomain; }
            set { basementDomain = value; }
        }

        public String BasementDomainIdentifier
        {
            get { return basementDomainIdentifier; }
            set { basementDomainIdentifier = value; }
        }

        public string Behaviour
        {
            get { return behaviour; }
            set { behaviour = value; }
        }

        public string SilverUserControlName
        {
            get { return silverUserControlName; }
            set { silverUserControlName = value; }
        }

        public string SilverUserControlTemplateFileName
        {
            get { return silverUserControlTemplateFileName; }
            set { silverUserControlTemplateFileName = value; }
        }

        public string EntityNotFoundMessage
        {
            get { return entityNotFoundMessage; }
            set { entityNotFoundMessage = value; }
        }

        /// <summary>
        /// The constructor never sets this, and it is independent of the Behaviour text; it stays
        /// false unless code in the same assembly sets it.
        /// </summary>
        public bool BehaviourIsMain { get; internal set; }
    }
}
