/*
 * Pairs a setting name with a value and maps the pair to and from a Setting element with
 * settingName and settingValue attributes. This is the same element shape TemplateIdentifier reads
 * into its settings dictionary.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Name and value pairs used to identify connections.
    /// </summary>
	public class TemplateSetting
    {
        private string settingName = "";
        private string settingValue = "";

        public TemplateSetting()
        {
        }

        public TemplateSetting(XmlNode nodTemplateSetting)
        {
            if (nodTemplateSetting != null)
            {
                try
                {
                    // Both attributes are required. If settingName is missing, both fields stay
                    // empty; if only settingValue is missing, the name is kept.
                    settingName = nodTemplateSetting.Attributes["settingName"].Value;
                    settingValue = nodTemplateSetting.Attributes["settingValue"].Value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stores the arguments as given; a null one makes CreateNode throw, because
        /// XmlHelper.CreateAttribute calls ToString on each value.
        /// </summary>
        public TemplateSetting(string settingName, string settingValue)
        {
            this.settingName = settingName;
            this.settingValue = settingValue;
        }

        // Creates a setting element to be added to the Settings element.
        public XmlElement CreateNode(XmlDocument docConfig)
        {
            XmlElement nodTemplateSetting = docConfig.CreateElement("Setting");
            XmlHelper xmlHelper = new XmlHelper(nodTemplateSetting);
            // Both attributes are always written, even when empty.
            xmlHelper.CreateAttribute("settingName", settingName);
            xmlHelper.CreateAttribute("settingValue", settingValue);
            
            return nodTemplateSetting;
        }

        // Properties

        public string SettingName
        {
            get{ return settingName;}
            set{settingName = value;}
        }

        public string SettingValue
        {
            get{ return settingValue;}
            set{settingValue = value;}
        }
	}
}
