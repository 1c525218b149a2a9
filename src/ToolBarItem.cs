/*
 * Describes one toolbar button read from an XML element: a name, a type, an optional display name
 * and icon, plus extra data whose shape depends on the type. The constructor reads the common
 * attributes, then switches on the lower-cased type to read either a copy action, an extended
 * method or a list of quick-edit property names. Other types carry only the common values.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
	public class ToolBarItem
	{
        /// <summary>
        /// name and type have no initializer, so they stay null when the instance is built from a
        /// null node or with the parameterless constructor; the other strings default to empty.
        /// </summary>
        private string name;
        private string type;
        private string uiName = "";
        private string icon = "";
        private string copyActionName = "";
        private string copyActionTextDescription = "";
        private string extendedMethodName = "";
        private string extendedMethodTextDescription = "";
        private List<string> quickEditPropertyNames = new List<string>();
        public ToolBarItem()
        {
        }
        public ToolBarItem(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // name and type are required: a missing attribute makes the indexer return null,
                // and reading Value throws.
                name = (string)nodConfig.Attributes["name"].Value;
                if (nodConfig.Attributes["uiName"] != null)
                    uiName = (string)nodConfig.Attributes["uiName"].Value;
                
                type = (string)nodConfig.Attributes["type"].Value;
                if (nodConfig.Attributes["icon"] != null)
                    icon = (string)nodConfig.Attributes["icon"].Value;

                // Matching uses the lower-cased type, so "CopyAction" and "copyaction" both match;
                // an unknown type falls through with no extra data read.
                switch (type.ToLower())
                {
                    case "copyaction":
                        { 
                            // For a copy action, a CopyAction child with a name attribute is
                            // required, since the XPath returns null when it is missing and Value
                            // throws; textDescription stays empty when absent. The extended method
                            // case below follows the same rule.
                            copyActionName = (string)nodConfig.SelectSingleNode("CopyAction/@name").Value;
                            if (nodConfig.SelectSingleNode("CopyAction/@textDescription") != null)
                                copyActionTextDescription = (string)nodConfig.SelectSingleNode("CopyAction/@textDescription").Value;
                        }
                        break;
                    case "extendedmethod":
                        {
                            extendedMethodName = (string)nodConfig.SelectSingleNode("ExtendedMethod/@name").Value;
                            if (nodConfig.SelectSingleNode("ExtendedMethod/@textDescription") != null)
                                extendedMethodTextDescription = (string)nodConfig.SelectSingleNode("ExtendedMethod/@textDescription").Value;
                        }
                        break;
                    case "quickedit":
                        {
                            // Collects the name attribute of each QuickEdit/Property in document
                            // order. Properties without a name are not matched by the XPath, and
                            // with no matches the list stays empty.
                            foreach (XmlNode nod in nodConfig.SelectNodes("QuickEdit/Property/@name"))
                            {
                                quickEditPropertyNames.Add(nod.Value);
                            }
                        }
                        break; 
                }
            }
        }
        public string Name
        {
            set { this.name = (string)value; }
            get { return (string)this.name; }
        }
        public string UiName
        {
            set { this.uiName = (string)value; }
            get { return (string)this.uiName; }
        }
        public string Type
        {
            set { this.type = (string)value; }
            get { return (string)this.type; }
        }
        public string Icon
        {
            set { this.icon = (string)value; }
            get { return (string)this.icon; }
        }
        public string CopyActionName
        {
            set { this.copyActionName = (string)value; }
            get { return (string)this.copyActionName; }
        }
        public string CopyActionTextDescription
        {
            set { this.copyActionTextDescription = (string)value; }
            get { return (string)this.copyActionTextDescription; }
        }
        public string ExtendedMethodName
        {
            set { this.extendedMethodName = (string)value; }
            get { return (string)this.extendedMethodName; }
        }
        public string ExtendedMethodTextDescription
        {
            set { this.extendedMethodTextDescription = (string)value; }
            get { return (string)this.extendedMethodTextDescription; }
        }
        public List<string> QuickEditPropertyNames
        {
            // Returns the stored list itself, so callers can add or remove names; there is no
            // setter.
            get { return quickEditPropertyNames; }
        }
    }	
}
