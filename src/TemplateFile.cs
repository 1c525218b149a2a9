/*
 * Holds a file name and an optional type, and writes them into an element whose name the caller
 * chooses. The same class therefore serves TemplateFile, UXFile and a template's single file
 * elements such as SolutionFile.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for TemplateFile.
	/// </summary>
	public class TemplateFile
    {
        private string filename = "";
        private string templateType = "";
        
        public TemplateFile()
        {
        }

        public TemplateFile(XmlNode nodTemplateFile)
        {
            if (nodTemplateFile != null)
            {
                try
                { 
                    // A missing fileName throws and is swallowed, leaving both fields empty. A
                    // missing type alone keeps the file name.
                    filename = nodTemplateFile.Attributes["fileName"].Value;
                    if (nodTemplateFile.Attributes["type"] != null) templateType = nodTemplateFile.Attributes["type"].Value;
                }
                catch (Exception)
                {
                }
            }
        }

        // Creates a xml element to be used from an XmlNode representation of a Silver
        // template.
        public XmlElement CreateNode(XmlDocument docConfig, string name)
        {
            XmlElement xmlTemplateFile = (XmlElement)docConfig.CreateElement(name);
            XmlHelper xmlHelper = new XmlHelper(xmlTemplateFile);
            xmlHelper.CreateAttribute("fileName", filename);
            // The type attribute is left off when empty, which is how a template's own file
            // elements, given an empty type, are written.
            if (templateType.Length > 0) xmlHelper.CreateAttribute("type", templateType);
            
            return xmlTemplateFile;
        }

        // Properties.

        public string Filename
        {
            get{ return filename;}
            set{filename = value;}
        }

        public string TemplateType
        {
            get { return templateType; }
            set { templateType = value; }
        }
    }
}
