using System;
using System.Xml;
using System.Collections.Generic;


namespace Silver.Configuration
{
    /// <summary>
    /// Needed to connect to databases.
    /// </summary>
	public class TemplateDatabase
    {
        // Identifier used from code to lookup specific ADO.NET providers, data adapters or profiles.
        // Only the identifier is used to identify the provider, subtype will be ignored here.
        private string identifier = "";

        private string databaseNamePrefix = "";
        // Identifies the ADO.NET provider to connect to the server, like SQLOLeDB, MySQL,
        // SQLClient, ..
        private string databaseType = "";
        // Database server identifier, such as .\SQLEXPRESS
        private string databaseServer = "";
        // Explicitly declared connection string.
        private string connectionString = "";
        // Identifies the first user to log, most often the default content administrator.
        private string firstUserScript = "";

        private List<TemplateDatabaseScript> databaseScripts = new List<TemplateDatabaseScript>();

        public TemplateDatabase()
        {
        }

        /// <summary>
        /// identifier, databaseNamePrefix, databaseType and databaseServer are required, in that
        /// order. A missing one stops the read silently, and the fields after it keep their
        /// defaults.
        /// </summary>
        public TemplateDatabase(XmlNode nodDatabase)
        {
            if (nodDatabase != null)
            {
                try
                {
                    identifier = nodDatabase.Attributes["identifier"].Value;
                    databaseNamePrefix = nodDatabase.Attributes["databaseNamePrefix"].Value;
                    databaseType = nodDatabase.Attributes["databaseType"].Value;
                    databaseServer = nodDatabase.Attributes["databaseServer"].Value;
                    if (nodDatabase.Attributes["connectionString"] != null) connectionString = nodDatabase.Attributes["connectionString"].Value;
                    if (nodDatabase.Attributes["firstUserScript"] != null) firstUserScript = nodDatabase.Attributes["firstUserScript"].Value;
                }
                catch (Exception)
                {
                }
            }

            // Retrieve database scripts.
            if (nodDatabase != null)
            {
                XmlNodeList nodDatabaseScripts = nodDatabase.SelectNodes("DatabaseScripts/DatabaseScript");
                foreach (XmlNode nodDatabaseScript in nodDatabaseScripts)
                {
                    databaseScripts.Add(new TemplateDatabaseScript(nodDatabaseScript));
                }
            }
        }

        // Creates a database element to be added to the Template element.
        public XmlNode CreateNode(XmlDocument docConfig)
        {
            XmlElement nodDatabase = docConfig.CreateElement("Database");
            XmlHelper xmlHelper = new XmlHelper(nodDatabase);
            xmlHelper.CreateAttribute("identifier", identifier);
            xmlHelper.CreateAttribute("databaseNamePrefix", databaseNamePrefix);
            xmlHelper.CreateAttribute("databaseType", databaseType);
            xmlHelper.CreateAttribute("databaseServer", databaseServer);

            // The optional attributes are written only when non-empty, which matches the null
            // checks used when reading.
            if (connectionString.Length > 0)
            {
                xmlHelper.CreateAttribute("connectionString", connectionString);
            }
            if (firstUserScript.Length > 0)
            {
                xmlHelper.CreateAttribute("firstUserScript", firstUserScript);
            }

            // Create DatabaseScript elements.
            XmlElement nodDatabaseScripts = xmlHelper.CreateElement("DatabaseScripts");
            foreach (TemplateDatabaseScript databaseScript in databaseScripts)
            {
                nodDatabaseScripts.AppendChild(databaseScript.CreateNode(docConfig));
            }

            return nodDatabase;
        }

        // Properties

        public string Identifier
        {
            get {return identifier;}
            set {identifier = value;}
        }

        /// <summary>
        /// Used to create a new database name and convention for databases. Usually consists of the prefix,
        /// followed by an underscore, and then the label given in the database script element.
        /// </summary>
        public string DatabaseNamePrefix
        {
            get{ return databaseNamePrefix;}
            set{databaseNamePrefix = value;}
        }

        /// <summary>
        /// Name of the ADO.NET data provider.
        /// </summary>
        public string DatabaseType
        {
            get{ return databaseType;}
            set{databaseType = value;}
        }

        public string DatabaseServer
        {
            get{ return databaseServer;}
            set{databaseServer = value;}
        }

        /// <summary>
        /// Explicitly declared value for the database connection string, usually is formed
        /// when generated from a known structure for a given data provider.
        /// </summary>
        public string ConnectionString
        {
            get{ return connectionString;}
            set{connectionString = value;}
        }

        /// <summary>
        /// Script with the first user to log, usually the default content application administrator.
        /// </summary>
        public string FirstUserScript
        {
            get {return firstUserScript;}
            set {firstUserScript = value;}
        }

        public List<TemplateDatabaseScript> DatabaseScripts
        {
            get{ return databaseScripts;}
        }
	}
}
