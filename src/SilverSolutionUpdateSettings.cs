/*
 * Holds four update switches, all true by default, and moves them to and from attributes of an
 * UpdateSettings element. An instance is built empty or from a node through ReadNode. It then
 * either writes a new element with CreateNode or rewrites an existing one in place with
 * UpdateNode. Reading and writing use the same attribute names, so an element written here reads
 * back to the same values.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Settings for what can be updated from a template.
    /// </summary>
    public class SilverSolutionUpdateSettings
    {
        /// <summary>
        /// Each default of true stays in place for any attribute that is missing from the node
        /// being read.
        /// </summary>
        bool startPage = true;
        bool printTemplates = true;
        bool exportTemplates = true;
        bool translations = true;


        public SilverSolutionUpdateSettings()
        {
        }

        public SilverSolutionUpdateSettings(XmlNode nodConfig) 
        {
            if (nodConfig != null) 
            {
                // Any exception from ReadNode is swallowed, so a malformed node leaves the
                // defaults plus whatever values were read before the failure.
                try 
                {
                    ReadNode(nodConfig);
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Only attributes that exist overwrite a field. The value is lowercased before the
        /// comparison, so "True" or "TRUE" gives true while "1" or "yes" gives false. A null node
        /// throws here, whereas the constructor checks for null first.
        /// </summary>
        public void ReadNode(XmlNode nodUpdateSettings)
        {
            if (nodUpdateSettings.Attributes["startPage"] != null) startPage = nodUpdateSettings.Attributes["startPage"].Value.ToLower() == "true";
            if (nodUpdateSettings.Attributes["printTemplates"] != null) printTemplates = nodUpdateSettings.Attributes["printTemplates"].Value.ToLower() == "true";
            if (nodUpdateSettings.Attributes["exportTemplates"] != null) exportTemplates = nodUpdateSettings.Attributes["exportTemplates"].Value.ToLower() == "true";
            if (nodUpdateSettings.Attributes["translations"] != null) translations = nodUpdateSettings.Attributes["translations"].Value.ToLower() == "true";
        }

        /// <summary>
        /// Builds a detached element owned by xmlDocument, with all four attributes always written;
        /// the caller must append it to place it in a tree.
        /// </summary>
        public XmlNode CreateNode(XmlDocument xmlDocument)
        {
            XmlElement nodUpdateSettings = xmlDocument.CreateElement("UpdateSettings");
            
            XmlAttribute xmlStartPage = xmlDocument.CreateAttribute("startPage");
            xmlStartPage.Value = Silver.Core.Utils.XmlEncode(startPage, "boolean");
            nodUpdateSettings.Attributes.Append(xmlStartPage);

            XmlAttribute xmlPrintTemplates = xmlDocument.CreateAttribute("printTemplates");
            xmlPrintTemplates.Value = Silver.Core.Utils.XmlEncode(printTemplates, "boolean");
            nodUpdateSettings.Attributes.Append(xmlPrintTemplates);

            XmlAttribute xmlExportTemplates = xmlDocument.CreateAttribute("exportTemplates");
            xmlExportTemplates.Value = Silver.Core.Utils.XmlEncode(exportTemplates, "boolean");
            nodUpdateSettings.Attributes.Append(xmlExportTemplates);

            XmlAttribute xmlTranslations = xmlDocument.CreateAttribute("translations");
            xmlTranslations.Value = Silver.Core.Utils.XmlEncode(translations, "boolean");
            nodUpdateSettings.Attributes.Append(xmlTranslations);
            
            return nodUpdateSettings;
        }

        /// <summary>
        /// Overwrites the four attributes in place, so each must already exist on the node;
        /// otherwise the indexer yields null and the assignment throws. A null node is ignored.
        /// </summary>
        public void UpdateNode(XmlNode nodUpdateSettings)
        {
            if (nodUpdateSettings != null)
            {
                nodUpdateSettings.Attributes["startPage"].Value = Silver.Core.Utils.XmlEncode(startPage, "boolean");
                // A buildingMenu attribute, if present, is removed, so a node rewritten here
                // carries only the attributes this class reads.
                if (nodUpdateSettings.Attributes["buildingMenu"] != null) nodUpdateSettings.Attributes.RemoveNamedItem("buildingMenu");
                nodUpdateSettings.Attributes["printTemplates"].Value = Silver.Core.Utils.XmlEncode(printTemplates, "boolean");
                nodUpdateSettings.Attributes["exportTemplates"].Value = Silver.Core.Utils.XmlEncode(exportTemplates, "boolean");
                nodUpdateSettings.Attributes["translations"].Value = Silver.Core.Utils.XmlEncode(translations, "boolean");
            }
        }

        // Properties.
        public bool StartPage
        {
            get { return startPage; }
            set { startPage = value; }
        }
        
        public bool PrintTemplates
        {
            get { return printTemplates; }
            set { printTemplates = value; }
        }

        public bool ExportTemplates
        {
            get { return exportTemplates; }
            set { exportTemplates = value; }
        }

        public bool Translations
        {
            get { return translations; }
            set { translations = value; }
        }
    }
}
