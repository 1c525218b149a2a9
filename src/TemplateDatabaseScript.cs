/*
 * Describes one database script by file name and optional type, and reads it from or writes it to
 * a DatabaseScript element. TemplateDatabase builds these from its DatabaseScripts/DatabaseScript
 * children and serialises them back.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Summary description for TemplateDatabaseScript.
    /// </summary>
	public class TemplateDatabaseScript
	{
        private string filename = "";
        private string scriptType = "";
        
        public TemplateDatabaseScript()
        {
        }

        public TemplateDatabaseScript(XmlNode nodDatabaseScript)
        {
            if (nodDatabaseScript != null)
            {
                try
                {
                    // fileName is required: if it is missing, the exception is swallowed and both
                    // fields stay empty.
                    filename = nodDatabaseScript.Attributes["fileName"].Value;
                    if (nodDatabaseScript.Attributes["type"] != null) scriptType = nodDatabaseScript.Attributes["type"].Value;
                }
                catch (Exception)
                {
                }
            }
        }

        // Creates a database script element to be added to the DatabaseScripts element.
        public XmlElement CreateNode(XmlDocument docConfig)
        {
            XmlElement nodDatabaseScript = docConfig.CreateElement("DatabaseScript");
            XmlHelper xmlHelper = new XmlHelper(nodDatabaseScript);
            xmlHelper.CreateAttribute("fileName", filename);
            // type is written only when non-empty, so an empty type reads back as the empty
            // default.
            if (scriptType.Length > 0) xmlHelper.CreateAttribute("type", scriptType);
            
            return nodDatabaseScript;
        }

        // Properties.

        public string Filename
        {
            get{ return filename;}
            set{filename = value;}
        }

        public string ScriptType
        {
            get { return scriptType; }
            set { scriptType = value; }
        }
    }
}
