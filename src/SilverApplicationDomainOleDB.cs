/*
 * Holds the database server, table prefix and default flag for one OleDB application domain, read
 * from an XML element's attributes or set through the properties afterwards.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    public class SilverApplicationDomainOleDB
    {
        private String databaseServer = "";
        private String databasePrefix = "";
        private bool isDefault = false;

        public SilverApplicationDomainOleDB() { }

        public SilverApplicationDomainOleDB(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // databaseServer is required here: without it this line throws, while the prefix
                // and default attributes are optional and keep their initial values when absent.
                databaseServer = nodConfig.Attributes["databaseServer"].Value;
                if (nodConfig.Attributes["databasePrefix"] != null) databasePrefix = nodConfig.Attributes["databasePrefix"].Value;
                // The comparison ignores case, so "True" or "TRUE" mark the default; any other
                // text, such as "yes", leaves it false.
                if (nodConfig.Attributes["default"] != null) isDefault = nodConfig.Attributes["default"].Value.ToLower() == "true";
            }
        }

        public String DatabaseServer
        {
            get { return databaseServer; }
            set { databaseServer = value; }
        }

        public String DatabasePrefix
        {
            get { return databasePrefix; }
            set { databasePrefix = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }
    }
}
