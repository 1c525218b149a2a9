/*
 * Builds one security exception rule from an XML element. The constructor copies the element's
 * attributes into fields and splits the values attribute into a
 * BusinessEntitySecurityExceptionValues list. When inLookUp is given, it also resolves a
 * LookUpConfiguration from the LookUps section of the same document. Problems are not thrown to
 * the caller but appended to Errors, so callers should check Errors after construction. The
 * parameterless constructor leaves every field at its initializer, for set-up through the
 * properties.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityException
    {
        public BusinessEntitySecurityException() { }
        /// <summary>
        /// name and businessEntityProperty are read without a null check. A missing one throws
        /// inside the try and is recorded in Errors, and every later attribute, including values
        /// and inLookUp, is skipped.
        /// </summary>
        public BusinessEntitySecurityException(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    this.name = nodConfig.Attributes["name"].Value;
                    this.businessEntityProperty = nodConfig.Attributes["businessEntityProperty"].Value;
                    if (nodConfig.Attributes["operator"] != null) this._operator = nodConfig.Attributes["operator"].Value; 
                    if (nodConfig.Attributes["crudMethod"] != null) this.crudMethod = nodConfig.Attributes["crudMethod"].Value;                   
                    if (nodConfig.Attributes["exceptionGroup"] != null) this.exceptionGroup = nodConfig.Attributes["exceptionGroup"].Value;
                   
                    if (nodConfig.Attributes["values"] != null)
                    {
                        string items = nodConfig.Attributes["values"].Value;

                        // Entries are neither trimmed nor dropped when empty: values="A; B;"
                        // yields "A", " B" and "". Without a semicolon the whole string becomes
                        // one value, even when it is empty.
                        if (items.Contains(";"))
                        {
                            string[] itemsArray = items.Split(';');

                            foreach (string itemValue in itemsArray)
                            {
                                BusinessEntitySecurityExceptionValue exceptionValue = new BusinessEntitySecurityExceptionValue(itemValue);
                                this.exceptionValues.Add(exceptionValue);
                            }
                        }
                        else
                        {
                            BusinessEntitySecurityExceptionValue exceptionValue = new BusinessEntitySecurityExceptionValue(items);
                            this.exceptionValues.Add(exceptionValue);
                        }
                    }

                    if (nodConfig.Attributes["inLookUp"] != null)
                    {
                        // The solution name comes from the document root, not from this element.
                        // If SolutionSettings/SolutionName is absent, InnerText is read on null
                        // and the resulting exception lands in Errors.
                        string solutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                        string lookUpName = nodConfig.Attributes["inLookUp"].Value;

                        // nodLookUp is null when no LookUp element carries that name. It is passed
                        // on as is, and only a null return from GetLookUpConfiguration is reported
                        // as an undefined lookup.
                        XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

                        this.inLookUpConfiguration = LookUpConfiguration.GetLookUpConfiguration(solutionName, lookUpName, nodLookUp);
                        if (this.inLookUpConfiguration == null)
                        {
                            this.errors.Add(new Error("BusinessEntitySecurityException: LookUp not defined"));
                        }
                    }
                        
                }
                catch(Exception ex)
                {
                    this.errors.Add(new Error("Error reading BusinessEntitySecurityException: " + ex.Message));
                }
            }
            else
            {
                this.errors.Add(new Error("BusinessEntitySecurityException not found."));
            }
        }                

        #region ConfigMembers
        private string name;
        private string businessEntityProperty;
        private string _operator;
        /// <summary>
        /// These defaults are used when the element omits crudMethod or exceptionGroup. _operator
        /// has no default and stays null when operator is absent.
        /// </summary>
        private string crudMethod = "Retrieve";
        private string exceptionGroup = "";
        private BusinessEntitySecurityExceptionValues exceptionValues = new BusinessEntitySecurityExceptionValues();
        private LookUpConfiguration inLookUpConfiguration = null;
        /// <summary>
        /// Collects parse problems from the XML constructor instead of throwing them.
        /// </summary>
        private Silver.Core.Errors errors = new Silver.Core.Errors();

    
        #endregion

        #region Members

        public Silver.Core.Errors Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }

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

        public string ExceptionGroup
        {
            get { return exceptionGroup; }
            set { exceptionGroup = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { this._operator = value; }
        }

        public BusinessEntitySecurityExceptionValues ExceptionValues
        {
            get { return this.exceptionValues; }
            set { this.exceptionValues = value; }
        }

        public LookUpConfiguration InLookUpConfiguration
        {
            get { return this.inLookUpConfiguration; }
            set { this.inLookUpConfiguration = value; }
        }

        #endregion
    }
}
