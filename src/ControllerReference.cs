/*
 * Describes one controller link, read from an XML node's uiName, controllerName, active, optional
 * alternateURL and target attributes and an optional Security child element. EnrichConfiguration
 * forwards the enricher to that security configuration when one exists and otherwise does nothing.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    public class ControllerReference : IEnrichConfiguration
    {
        #region Members
        private string uiName;
        private string controllerName;
        private bool active;
        private string alternateURL = "";
        private string target = "";
        /// <summary>
        /// Null when the node has no Security child; exposed read-only.
        /// </summary>
        private SecurityConfiguration security = null;
        #endregion

        public ControllerReference() { }

        public ControllerReference(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // uiName, controllerName and active are required: unlike alternateURL and target
                // they are read without a null check, so a missing one throws to the caller.
                uiName = nodConfig.Attributes["uiName"].Value;
                controllerName = nodConfig.Attributes["controllerName"].Value;
                if (nodConfig.Attributes["alternateURL"]!=null) alternateURL = nodConfig.Attributes["alternateURL"].Value;
                // Case-insensitive match: "True" or "TRUE" give true, any other text such as "yes"
                // or "1" gives false.
                active = nodConfig.Attributes["active"].Value.ToLower() == "true";
                if (nodConfig.Attributes["target"] != null) target = nodConfig.Attributes["target"].Value;

                if (nodConfig.SelectSingleNode("Security") != null) security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
            }
        }

        #region EnrichConfiguration

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if (security != null) security.EnrichConfiguration(configurationEnricher);
        }

        #endregion

        #region Properties

        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }

        public string ControllerName
        {
            get { return controllerName; }
            set { controllerName = value; }
        }

        public string AlternateURL
        {
            get { return alternateURL; }
            set { alternateURL = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        public SecurityConfiguration Security
        {
            get { return security; }
        }

        #endregion
    }
}
