/*
 * Reads the settings shared by every lookup domain from the attributes of a domain node: data
 * source, key and display columns with their headers and types, calculated display data, and an
 * optional QueryExtensions child. Each attribute is copied only when present, so absent ones keep
 * the field defaults. Exceptions during reading, and a null node, are recorded in Errors instead
 * of thrown. The derived domain types run this constructor first and then add their own settings.
 */
using System;
using System.Xml;
using Newtonsoft.Json;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpDomainBase
    {
        public LookUpDomainBase()
        {

        }
        public LookUpDomainBase(XmlNode? nodConfig)
        {
            if (nodConfig is not null)
            {
                try
                {
                    if (nodConfig.Attributes!["identifier"] != null)
                    {
                        this.identifier = nodConfig.Attributes["identifier"]!.Value;
                    }

                    if (nodConfig.Attributes!["dataSourceName"] != null)
                    {
                        this.dataSourceName = nodConfig.Attributes["dataSourceName"]!.Value;
                    }

                    if (nodConfig.Attributes["dataKeyColumnName"] != null)
                    {
                        this.dataKeyColumnName = (nodConfig.Attributes["dataKeyColumnName"]!).Value;
                    }

                    if (nodConfig.Attributes["displayDataColumnName"] != null)
                    {
                        this.displayDataColumnName = (nodConfig.Attributes["displayDataColumnName"]!).Value;
                    }

                    // Always assigned: a missing attribute, or any text other than the exact
                    // "true", yields false.
                    this.useCalculatedDisplayData = (nodConfig.Attributes["useCalculatedDisplayData"] != null &&
                                                     nodConfig.Attributes["useCalculatedDisplayData"]!.Value == "true");


                    if (nodConfig.Attributes["calculatedDisplayData"] != null)
                    {
                        this.calculatedDisplayData = nodConfig.Attributes["calculatedDisplayData"]!.Value;
                    }

                    if (nodConfig.Attributes["calculatedDisplayDataHeader"] != null)
                    {
                        this.calculatedDisplayDataHeader = nodConfig.Attributes["calculatedDisplayDataHeader"]!.Value;
                    }

                    if (nodConfig.Attributes["displayDataColumnName"] != null)
                    {
                        this.displayDataColumnName = (nodConfig.Attributes["displayDataColumnName"]!).Value;
                    }
                    if (nodConfig.Attributes["dataKeyDataType"] != null)
                    {
                        this.dataKeyDataType = (nodConfig.Attributes["dataKeyDataType"]!).Value;
                    }

                    if (nodConfig.Attributes["dataKeyColumnHeader"] != null)
                    {
                        this.dataKeyColumnHeader = (nodConfig.Attributes["dataKeyColumnHeader"]!).Value;
                    }

                    if (nodConfig.Attributes["displayDataColumnHeader"] != null)
                    {
                        this.displayDataColumnHeader = (nodConfig.Attributes["displayDataColumnHeader"]!).Value;
                    }

                    if (nodConfig.Attributes["displayCodeColumnName"] != null)
                    {
                        this.displayCodeColumnName = (nodConfig.Attributes["displayCodeColumnName"]!).Value;
                    }

                    if (nodConfig.Attributes["displayCodeDataType"] != null)
                    {
                        this.displayCodeDataType = (nodConfig.Attributes["displayCodeDataType"]!).Value;
                    }

                    if(nodConfig.SelectSingleNode("QueryExtensions") is not null)
                    {
                        // Errors from the QueryExtensions child stay in that object's Errors and
                        // are not merged into this list.
                        this.queryExtensions = new LookUpQueryExtensions(nodConfig.SelectSingleNode("QueryExtensions"));
                    }
                    
                }
                catch (Exception ex)
                {
                    // GetType() gives the runtime type even inside this base constructor, so the
                    // message names the derived domain, for example LookUpDomainOleDB.
                    this.errors.Add(new Core.Error($"Error reading {this.GetType().Name} node: {ex.Message}"));
                }
            }
            else
            {
                this.errors.Add(new Core.Error($"{this.GetType().Name}: node not found."));
            }
        }
        string identifier = "";
        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        /// <summary>
        /// Stays null when the attribute is missing, unlike identifier and the header fields, which
        /// start as empty strings.
        /// </summary>
        string dataSourceName;
        public string DataSourceName
        {
            get { return dataSourceName; }
            set { dataSourceName = value; }
        }
        private string dataKeyColumnName;
        public string DataKeyColumnName
        {
            get { return dataKeyColumnName; }
            set { dataKeyColumnName = value; }
        }
        private string dataKeyDataType;
        public string DataKeyDataType
        {
            get { return dataKeyDataType; }
            set { dataKeyDataType = value; }
        }
        string displayDataColumnName;
        public string DisplayDataColumnName
        {
            get { return displayDataColumnName; }
            set { displayDataColumnName = value; }
        }
        /// <summary>
        /// A display column name containing ";" is replaced by the key column name plus
        /// "LookUpValue": key "Id" with display "Code;Name" gives "IdLookUpValue". A plain name
        /// such as "Name" is returned as is, and null stays null.
        /// </summary>
        public string DisplayDataColumnAlias
        {
            get=>(this.displayDataColumnName != null
                ? (this.displayDataColumnName.Contains(";") ? this.dataKeyColumnName + "LookUpValue" : displayDataColumnName)
                : displayDataColumnName);
        }

        /// <summary>
        /// Starts empty, so QueryExtensions is not null when the node has no QueryExtensions child.
        /// </summary>
        private LookUpQueryExtensions queryExtensions = new LookUpQueryExtensions();
        public LookUpQueryExtensions QueryExtensions
        {
            get { return this.queryExtensions; }
            set { this.queryExtensions = value; }
        }

        private string dataKeyColumnHeader = "";
        public string DataKeyColumnHeader
        {
            get { return dataKeyColumnHeader; }
            set { dataKeyColumnHeader = value; }
        }

        private string displayDataColumnHeader = "";
        public string DisplayDataColumnHeader
        {
            get { return displayDataColumnHeader; }
            set { displayDataColumnHeader = value; }
        }

        private string displayCodeColumnName = "";
        public string DisplayCodeColumnName
        {
            get { return displayCodeColumnName; }
            set { displayCodeColumnName = value; }
        }

        private bool useCalculatedDisplayData = false;
        public bool UseCalculatedDisplayData
        {
            get { return useCalculatedDisplayData; }
            set { useCalculatedDisplayData = value; }
        }

        private string calculatedDisplayData;
        public string CalculatedDisplayData
        {
            get { return calculatedDisplayData; }
            set { calculatedDisplayData = value; }
        }

        /// <summary>
        /// Header used when calculatedDisplayDataHeader is absent.
        /// </summary>
        private string? calculatedDisplayDataHeader = "CalculatedDisplayData";
        public string? CalculatedDisplayDataHeader
        {
            get { return calculatedDisplayDataHeader; }
            set { calculatedDisplayDataHeader = value; }
        }


        /// <summary>
        /// Used when displayCodeDataType is absent.
        /// </summary>
        private string displayCodeDataType = "string";
        public string DisplayCodeDataType
        {
            get { return displayCodeDataType; }
            set { displayCodeDataType = value; }
        }
        private Core.Errors errors = new Core.Errors();
        public Core.Errors Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }
    }
}
