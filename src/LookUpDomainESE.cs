/*
 * Extends the shared domain settings with a schema attribute, then fills the OLE DB connection
 * string and type from the application's solution configuration. The base constructor runs first,
 * so Identifier is already read when InjectDomainSettings matches it against the solution's ESE
 * domain entries.
 */
using System;
using System.Xml;
using Silver.Cache;
using Silver.Cache.Interfaces;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpDomainESE : LookUpDomainBase, ICacheable
    {
        public LookUpDomainESE()
            : base()
        {
        }
        public LookUpDomainESE(XmlNode nodConfig)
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

        private string oleDBConnectionString = "";
        public string OleDBConnectionString
        {
            get { return oleDBConnectionString; }
            set { oleDBConnectionString = value; }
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
        /// Finds the solution by the document's SolutionSettings/SolutionName, then the ESE entry
        /// with the same Identifier. If either is missing, both values stay empty and no error is
        /// added; only an empty solution name is reported. A missing SolutionName element throws
        /// from here, outside the base constructor's try.
        /// </summary>
        private void InjectDomainSettings(XmlNode nodConfig)
        {
            string solutionName = nodConfig.OwnerDocument!.DocumentElement!.SelectSingleNode("SolutionSettings/SolutionName")!.InnerText;
            if (solutionName.Length > 0)
            {
                SilverSolutionConfiguration solutionConfig = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(p => p.Name == solutionName)!;
                if (solutionConfig != null)
                {
                    var domainConfig = solutionConfig.Domains.ESE.Find(p => p.Identifier == this.Identifier);
                    if (domainConfig != null)
                    {
                        this.oleDBConnectionString = domainConfig.OleDBConnectionString;
                        this.oleDBType = domainConfig.OleDBType;
                    }
                }
            }
            else
            {
                this.Errors.Add(new Core.Error("LookUpDomainESE.InjectDomainSettings: SolutionName may not be empty."));
            }
        }
    }
}
