/*
 * Parses one where condition into raw strings: field name, value, data type, operator and an
 * optional in-list. The fieldValue attribute is sorted by prefix into FieldValue,
 * FieldValueFunction or both, which lets later code tell literal values from ones to be resolved
 * elsewhere. A null node adds a "not found" Error, and any read exception is caught into Errors.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsWhereAppend
    {
        #region constructors
        public LookUpQueryExtensionsWhereAppend()
        {

        }

        public LookUpQueryExtensionsWhereAppend(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    if(nodConfig.Attributes["fieldName"] != null) fieldName = nodConfig.Attributes["fieldName"].Value;

                    // Prefixes are checked in order, the first match wins, and matching is
                    // case-sensitive. For example, "BusinessEntityProperty:Name" and "Basement:Id"
                    // fill only FieldValueFunction, "SilverSession.UserId" fills both fields, and
                    // "42" fills only FieldValue. Whichever field is not filled keeps its ""
                    // default.
                    if (nodConfig.Attributes["fieldValue"] != null)
                    {
                        if (nodConfig.Attributes["fieldValue"].Value.StartsWith("BusinessEntityProperty:"))
                        {
                            fieldValueFunction = nodConfig.Attributes["fieldValue"].Value;
                        } 
                        else if (nodConfig.Attributes["fieldValue"].Value.StartsWith("SilverSession."))
                        {
                            // This prefix alone is stored in both fields, so FieldValue is not
                            // empty for session values.
                            fieldValue = nodConfig.Attributes["fieldValue"].Value;
                            fieldValueFunction = nodConfig.Attributes["fieldValue"].Value;
                        }
                        else if (nodConfig.Attributes["fieldValue"].Value.StartsWith("Basement:"))
                        {
                            fieldValueFunction = nodConfig.Attributes["fieldValue"].Value;
                        }
                        else
                        {
                            fieldValue = nodConfig.Attributes["fieldValue"].Value;
                        }
                    }
                    // Each of the remaining attributes is optional; when one is absent its field
                    // keeps its default.
                    if(nodConfig.Attributes["dataType"] != null) dataType = nodConfig.Attributes["dataType"].Value;
                    if(nodConfig.Attributes["operator"] != null) _operator = nodConfig.Attributes["operator"].Value;
                    if (nodConfig.Attributes["inValues"] != null) inValues = nodConfig.Attributes["inValues"].Value;
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading LookUpQueryExtensionsWhereAppend: " + exception.Message));
                }
            }
            else
            {
                errors.Add(new Error("LookUpQueryExtensionsWhereAppend not found."));
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// These fields default to "", so an absent attribute reads as empty, never null.
        /// </summary>
        private string fieldName = "";
        private string fieldValue = "";
        private string fieldValueFunction = "";
        private string dataType = "";

        /// <summary>
        /// EQ is used when the configuration gives no operator. A configured value is stored as
        /// given, with no check against a known set.
        /// </summary>
        private string _operator = "EQ";
        /// <summary>
        /// Kept as the raw attribute text; nothing here splits it into separate values.
        /// </summary>
        private string inValues = "";
        private Errors errors = new();
        #endregion

        #region Properties
        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }

        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
            }
        }

        public string FieldValue
        {
            get
            {
                return fieldValue;
            }
            set
            {
                fieldValue = value;
            }
        }

        public string FieldValueFunction
        {
            get
            {
                return fieldValueFunction;
            }
            set
            {
                fieldValueFunction = value;
            }
        }

        public string DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        public string Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
            }
        }

        public string InValues
        {
            get
            {
                return inValues;
            }
            set
            {
                inValues = value;
            }
        }
        #endregion
    }
}
