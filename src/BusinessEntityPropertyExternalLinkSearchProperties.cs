/*
 * Holds the search parameters of an external link. Each
 * BusinessEntityPropertyExternalLinkSearchProperty is read from one Property element: a required
 * name, plus an optional Internal or External type, label, entry helper, required flag and maximum
 * length. The constructor parses without catching, so a missing name or a non-numeric maxLength
 * stops construction.
 */
using System;
using System.Xml;
using Silver.Core;
using System.Collections.Generic;
#pragma warning disable 1591

namespace Silver.Configuration
{
    public class BusinessEntityPropertyExternalLinkSearchProperties : List<BusinessEntityPropertyExternalLinkSearchProperty>
    {
        public BusinessEntityPropertyExternalLinkSearchProperties()
        {
        }




    }
    public class BusinessEntityPropertyExternalLinkSearchProperty
    {
        #region Properties
        string name = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string uiName = "";
        /// <summary>
        /// Parameter will have this as the label.
        /// </summary>
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }
        string entryHelper = "";

        public string EntryHelper
        {
            get { return entryHelper; }
            set { entryHelper = value; }
        }
        bool required = false;

        public bool Required
        {
            get { return required; }
            set { required = value; }
        }
        ExternalLinkSearchPropertyTypes type = ExternalLinkSearchPropertyTypes.External;

        public ExternalLinkSearchPropertyTypes Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// Not read from XML: it starts null and changes only through the setter.
        /// </summary>
        object _myValue = null;
        public object Value
        {
            get { return _myValue; }
            set { _myValue = value; }
        }
        /// <summary>
        /// Zero when the XML gives no maxLength.
        /// </summary>
        int maxLength = 0;
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }
        #endregion
        #region Constructors
        public BusinessEntityPropertyExternalLinkSearchProperty() { }

        public BusinessEntityPropertyExternalLinkSearchProperty(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {

                // name is required. Without it, the Value access throws and no search property is
                // built.
                name = nodConfig.Attributes["name"].Value;

                // Case-sensitive: only "Internal" selects Internal. Any other value, "internal"
                // included, keeps External.
                if (nodConfig.Attributes["type"] != null)
                    if (nodConfig.Attributes["type"].Value == "Internal")
                        type = ExternalLinkSearchPropertyTypes.Internal;


                if (nodConfig.Attributes["uiName"] != null)
                    uiName = nodConfig.Attributes["uiName"].Value;
                if (nodConfig.Attributes["entryHelper"] != null)
                    entryHelper = nodConfig.Attributes["entryHelper"].Value;
                // Lower-cased without trimming, so "TRUE" is true and " true" is false.
                if (nodConfig.Attributes["required"] != null)
                    required = nodConfig.Attributes["required"].Value.ToLower() == "true"; ;
                // Int32.Parse has no fallback here: a non-numeric value such as "ten" throws out
                // of the constructor.
                if (nodConfig.Attributes["maxLength"] != null)
                    maxLength = Int32.Parse(nodConfig.Attributes["maxLength"].Value);


            }
        }
        #endregion




    }
}
