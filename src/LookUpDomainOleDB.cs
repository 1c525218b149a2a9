/*
 * Adds a schema, connection string and OLE DB type to the shared domain settings. Connection
 * details come from the solution's OleDB entry with the same Identifier, looked up after the base
 * constructor has set it. LookUpConfiguration also uses this type for the two repository domains.
 */
using System;
using System.Xml;
using Silver.Cache;
using Silver.Cache.Interfaces;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpDomainOleDB : LookUpDomainBase, ICacheable
    {
        public LookUpDomainOleDB()
            : base()
        {
        }
        public LookUpDomainOleDB(XmlNode nodConfig)
            : base(nodConfig)
        {
            if (nodConfig.Attributes!["schema"] != null)
            {
                this.schema = nodConfig.Attributes!["schema"]!.Value;
            }
            this.InjectDomainSettings(nodConfig);
        }

        private string schema = "";

        /// <summary>
        /// Another name for DataSourceName; both read and write the same value.
        /// </summary>
        public string DataTableName
        {
            get { return this.DataSourceName; }
            set { this.DataSourceName = value; }
        }

        public string Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        private string connectionString = "";
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        private string oleDBType = "";
        public string OleDBType
        {
            get { return oleDBType; }
            set { oleDBType = value; }
        }

        private string dataKeyValue;

        /// <summary>
        /// The true argument makes any use of this property a compile error, not a warning.
        /// </summary>
        [Obsolete("This property is obsolete. Use lookUp.FieldValue instead.", true)]
        public string DataKeyValue
        {
            get { return dataKeyValue; }
            set { dataKeyValue = value; }
        }

        /// <summary>
        /// An empty solution name falls back to the application-wide user database connection
        /// string and type instead of reporting an error. A named solution with no matching entry
        /// leaves both values empty.
        /// </summary>
        private void InjectDomainSettings(XmlNode nodConfig)
        {
            string solutionName = nodConfig.OwnerDocument!.DocumentElement!.SelectSingleNode("SolutionSettings/SolutionName")!.InnerText;
            if (solutionName.Length > 0)
            {
                SilverSolutionConfiguration solutionConfig = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(p => p.Name == solutionName)!;
                if (solutionConfig != null)
                {
                    var domainConfig = solutionConfig.Domains.OleDB.Find(p => p.Identifier == this.Identifier);
                    if (domainConfig != null)
                    {
                        this.connectionString = domainConfig.ConnectionString;
                        this.oleDBType = domainConfig.OleDBType;
                    }
                }
            }
            else
            {
                this.connectionString = SilverApplicationConfiguration.StaticApplicationConfiguration.UserDatabaseConnectionString;
                this.oleDBType = SilverApplicationConfiguration.StaticApplicationConfiguration.UserDatabaseOleDBType;
            }
        }
    }
}
