/*
 * Holds one index button's configuration with an optional security block, built either from an XML
 * node or by copying an edit-model button. EnrichConfiguration passes the enricher to that
 * security block only.
 */
using System;
using System.Xml;
using Silver.Models.EditModel.Buildings;

namespace Silver.Configuration
{
	[Serializable]
	public class IndexButton : IEnrichConfiguration
	{
		private string uiName;
		private string controllerName;
		/// <summary>
		/// False unless set, so a button without an active attribute is inactive.
		/// </summary>
		private bool active;
        private string tooltip = "";
		private string alternateURL = "";
		private string icon = "";
		private bool newWindow = false;
        private SecurityConfiguration security = null;

        public IndexButton()
		{
		}

		public IndexButton(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				// Only uiName is required, and a missing one throws out of the constructor.
				// controllerName stays null when absent, while the other optional strings default
				// to "".
				uiName = nodConfig.Attributes["uiName"].Value;
                if (nodConfig.Attributes["tooltip"] != null) tooltip = nodConfig.Attributes["tooltip"].Value;
                if (nodConfig.Attributes["controllerName"] != null)
				{
					controllerName = nodConfig.Attributes["controllerName"].Value;
				}
				if (nodConfig.Attributes["alternateURL"] != null) alternateURL = nodConfig.Attributes["alternateURL"].Value;
				// Booleans compare case-insensitively with "true".
				if (nodConfig.Attributes["active"] != null) active = nodConfig.Attributes["active"].Value.ToLower() == "true";
				if (nodConfig.Attributes["icon"] != null) icon = nodConfig.Attributes["icon"].Value;
				if (nodConfig.Attributes["newWindow"] != null) newWindow = nodConfig.Attributes["newWindow"].Value.ToLower() == "true";

                if (nodConfig.SelectSingleNode("Security") != null)
                    security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
            }
		}

        /// <summary>
        /// Copies each value from the edit model as is, so null strings there stay null here; a
        /// null button leaves the field defaults.
        /// </summary>
        public IndexButton(Silver.Models.EditModel.Buildings.IndexButton button)
        {
            if (button != null)
            {
                uiName = button.UiName;
                tooltip = button.Tooltip;
                controllerName = button.ControllerName;
                alternateURL = button.AlternateURL;
                active = button.Active;
                icon = button.Icon;
                newWindow = button.NewWindow;

                // The model's security object is converted through the SecurityConfiguration
                // constructor that takes it.
                if (button.Security != null)
                 security = new SecurityConfiguration(button.Security);
            }
        }

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
		{
            if (security != null) security.EnrichConfiguration(configurationEnricher);
        }

		public string UIName
		{
			get { return uiName; }
			set { uiName = value; }
		}

        public string Tooltip
        {
            get { return tooltip; }
            set { tooltip = value; }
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

		public string Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		public bool NewWindow
		{
			get { return newWindow; }
			set { newWindow = value; }
		}

        public SecurityConfiguration Security
        {
            get { return security; }
        }
    }
}
