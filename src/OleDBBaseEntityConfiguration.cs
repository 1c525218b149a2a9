/*
 * Holds the OLE DB source settings of a base entity, read from XML. A data table name and an
 * identifier are required; a schema and an alias are optional. Read failures are caught into
 * Errors, and a null node leaves the defaults.
 */
using Silver.Core;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Silver.Configuration
{
    [Serializable]
    public class OleDBBaseEntityConfiguration
    {
        #region constructors
        public OleDBBaseEntityConfiguration()
        {

        }

        public OleDBBaseEntityConfiguration(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // If dataTableName is missing, the read throws before oleDBIdentifier is
                    // reached. The catch keeps whatever was already read and records an Error.
                    dataTableName = nodConfig.Attributes["dataTableName"].Value;
                    oleDBIdentifier = nodConfig.Attributes["oleDBIdentifier"].Value;
                    if(nodConfig.Attributes["schema"] != null) schema = nodConfig.Attributes["schema"].Value;
                    if(nodConfig.Attributes["alias"] != null) alias = nodConfig.Attributes["alias"].Value;
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading OleDBBaseEntityConfiguration: " + exception.Message));
                }
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Never read from XML; it is set only through ConnectionString. It stays null until then,
        /// unlike the string fields below, which start empty.
        /// </summary>
        private string connectionString;

        private string dataTableName = "";
        private string oleDBIdentifier = "";

        private string schema = "";
        private string alias = "";

        /// <summary>
        /// Like connectionString, this is filled only through its property; the XML constructor
        /// never sets it.
        /// </summary>
        private string type = "";
        private Errors errors = new();
        #endregion

        #region Properties
        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }

        /// <summary>
        /// XmlSerializer writes DataTableName as a dataTableName attribute; the remaining
        /// properties have no mapping attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "dataTableName")]
        public string DataTableName
        {
            get => dataTableName;
            set => dataTableName = value;
        }

        public string OleDBIdentifier
        {
            get => oleDBIdentifier;
            set => oleDBIdentifier = value;
        }

        public string Schema
        {
            get => schema;
            set => schema = value;
        }

        public string Alias
        {
            get => alias;
            set => alias = value;
        }
        public string Type
        {
            get => type;
            set => type = value;
        }

        public string ConnectionString
        {
            get => connectionString;
            set => connectionString = value;
        }
        #endregion
    }
}
