/*
 * Builds one security filter rule from an XML element, much like BusinessEntitySecurityException
 * but with an operator defaulting to EQ, an overruleExceptions flag and trimmed values. Attributes
 * are read inside a try whose failures go to Errors. The values list and the inLookUp resolution
 * run after that try, outside it, so they still run when name is missing, but any exception they
 * raise reaches the caller. Callers should inspect Errors after construction.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityFilter
    {
        public BusinessEntitySecurityFilter() { }
        /// <summary>
        /// When name or businessEntityProperty is missing, the throw skips the rest of the try.
        /// _operator then stays null rather than EQ, and overruleExceptions, crudMethod and
        /// filterGroup keep their field defaults.
        /// </summary>
        public BusinessEntitySecurityFilter(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    this.name = nodConfig.Attributes["name"].Value;
                    this.businessEntityProperty = nodConfig.Attributes["businessEntityProperty"].Value;
                    if (nodConfig.Attributes["crudMethod"] != null) this.crudMethod = nodConfig.Attributes["crudMethod"].Value;
                    if (nodConfig.Attributes["filterGroup"] != null) this.filterGroup = nodConfig.Attributes["filterGroup"].Value;
                    if (nodConfig.Attributes["operator"] != null)
                    {
                        this._operator = nodConfig.Attributes["operator"].Value;
                    }
                    else
                    {
                        this._operator = "EQ";
                    }

                    if (nodConfig.Attributes["overruleExceptions"] != null)
                    {
                        // Compared case-insensitively: "True" and "TRUE" give true, while any
                        // other text, such as "yes" or "1", gives false.
                        this.overruleExceptions = (nodConfig.Attributes["overruleExceptions"].Value.ToLower() == "true");
                    }
                    else
                    {
                        this.overruleExceptions = false;
                    }
                }
                catch (Exception ex)
                {
                    this.errors.Add(new Error("Error reading BusinessEntitySecurityFilter: " + ex.Message));
                }

                // As in BusinessEntitySecurityException, the values attribute is optional.
                XmlAttribute xmlAttValues = nodConfig.Attributes["values"];

                // Created for every non-null node, even without a values attribute, so
                // FilterValues is then empty rather than null. Through the parameterless
                // constructor or a null node it stays null.
                this.filterValues = new BusinessEntitySecurityFilterValues();

                // Each entry is trimmed: values="A; B" yields "A" and "B", and "A;" yields "A" and
                // an empty value.
                if (xmlAttValues != null && xmlAttValues.Value.Contains(";"))
                {
                    string[] values = xmlAttValues.Value.Split(';');

                    foreach(string value in values)
                    {
                        this.filterValues.Add(new BusinessEntitySecurityFilterValue(value.Trim()));
                    }
                }
                else if (xmlAttValues != null)
                {
                    this.filterValues.Add(new BusinessEntitySecurityFilterValue(xmlAttValues.Value.Trim()));
                }

                if (nodConfig.Attributes["inLookUp"] != null)
                {
                    // Unlike inside the try above, a missing SolutionSettings/SolutionName node
                    // here throws out of the constructor instead of being recorded in Errors.
                    string solutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                    string lookUpName = nodConfig.Attributes["inLookUp"].Value;

                    XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

                    this.inLookUpConfiguration = LookUpConfiguration.GetLookUpConfiguration(solutionName, lookUpName, nodLookUp);
                    // Only a null result from GetLookUpConfiguration is reported; nodLookUp itself
                    // is not checked here.
                    if (this.inLookUpConfiguration == null)
                    {
                        this.errors.Add(new Error("BusinessEntitySecurityFilter: LookUp not defined"));
                    }
                }
            }
            else
            {
                this.errors.Add(new Error("BusinessEntitySecurityFilter not found."));
            }
        }


        #region ConfigMembers
        private string name;
        private string businessEntityProperty;
        private string _operator;
        private BusinessEntitySecurityFilterValues filterValues;
        private string crudMethod = "Retrieve";
        private string filterGroup = "";
        private bool overruleExceptions = false;
        private LookUpConfiguration inLookUpConfiguration = null;

        #endregion

        #region Members
        private Silver.Core.Errors errors = new Silver.Core.Errors();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string BusinessEntityProperty
        {
            get { return businessEntityProperty; }
            set { businessEntityProperty = value; }
        }

        public string CrudMethod
        {
            get { return crudMethod; }
            set { crudMethod = value; }
        }

        public string FilterGroup
        {
            get { return filterGroup; }
            set { filterGroup = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { this._operator = value; }
        }

        public BusinessEntitySecurityFilterValues FilterValues
        {
            get { return filterValues; }
            set { filterValues = value; }
        }

        public bool OverruleExceptions
        {
            get { return this.overruleExceptions; }
            set { this.overruleExceptions = value; }
        }

        public LookUpConfiguration InLookUpConfiguration
        {
            get { return this.inLookUpConfiguration; }
            set { this.inLookUpConfiguration = value; }
        }

        public Silver.Core.Errors Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }
        #endregion
    }
}
