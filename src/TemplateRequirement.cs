using System;
using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Any requirements needed to run a Silver application.
    /// </summary>
	public class TemplateRequirement
    {
        /// <summary>
        /// setting and value have no default. After the default constructor, or a failed read, they
        /// are null and CreateNode throws.
        /// </summary>
        private string setting;
        private string value;
        private string comments = "";


        public TemplateRequirement()
        {
        }

        /// <summary>
        /// setting and value are required. A read failure is swallowed and leaves the item partly
        /// filled.
        /// </summary>
        public TemplateRequirement(XmlNode nodRequirement)
        {
            if (nodRequirement != null)
            {
                try
                {
                    setting = nodRequirement.Attributes["setting"].Value;
                    value = nodRequirement.Attributes["value"].Value;
                    if (nodRequirement.Attributes["comments"] != null) comments = nodRequirement.Attributes["comments"].Value;
                }
                catch (Exception)
                {
                }
            }
        }

        // Creates a requirement element to be added to the Template element.
        public XmlElement CreateNode(XmlDocument docConfig)
        {
            XmlElement nodRequirement = docConfig.CreateElement("Requirement");
            XmlHelper xmlHelper = new XmlHelper(nodRequirement);
            xmlHelper.CreateAttribute("setting", setting);
            xmlHelper.CreateAttribute("value", value);
            // comments is optional and is written only when non-empty.
            if (comments.Length > 0) xmlHelper.CreateAttribute("comments", comments);
            
            return nodRequirement;
        }

        // Properties

        // A setting that will allow to look for a given application requirement such as web server or
        // browser configuration.
        public string Setting
        {
            get{ return setting;}
            set{setting = value;}
        }

        public string Value
        {
            get{ return value;}
            // The parameter hides the field here, so this. is needed. Without it the assignment
            // would write to the parameter and have no effect.
            set{this.value = value;}
        }

        public string Comments
        {
            get{ return comments;}
            set{comments = value;}
        }
	}
}
