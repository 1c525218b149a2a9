/*
 * Parses an external link definition for an entity property, together with the lookup list that
 * goes with it. The link constructor reads the provider, method, source, flags, description and
 * query format. It then builds one search property per SearchProperties/Property element and a
 * lookup from the LookUpList element. The lookup in turn holds one column per ListColumn element.
 * None of these constructors catch exceptions, so a missing required attribute makes the whole
 * construction fail.
 */
using System;
using System.Xml;
using Silver.Core;
using System.Collections.Generic;

#pragma warning disable 1591

namespace Silver.Configuration
{
    public class BusinessEntityPropertyExternalLink
    {
        #region Properties



        string providerName = "";

        public string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }


        string methodName = "";

        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        string externalSource = "";

        public string ExternalSource
        {
            get { return externalSource; }
            set { externalSource = value; }
        }



        string description = "";

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Created empty, so callers can iterate it even when the XML has no SearchProperties
        /// element.
        /// </summary>
        BusinessEntityPropertyExternalLinkSearchProperties searchProperties = new BusinessEntityPropertyExternalLinkSearchProperties();

        public BusinessEntityPropertyExternalLinkSearchProperties SearchProperties
        {
            get { return searchProperties; }
            set { searchProperties = value; }
        }

        bool isInitiator = false;

        public bool IsInitiator
        {
            get { return isInitiator; }
            set { isInitiator = value; }
        }

        bool excludeInternalProperty = false;

        public bool ExcludeInternalProperty
        {
            get { return excludeInternalProperty; }
            set { excludeInternalProperty = value; }
        }

        /// <summary>
        /// Single unless the XML asks for List.
        /// </summary>
        ServiceMethodResponseTypes responseType = ServiceMethodResponseTypes.Single;

        public ServiceMethodResponseTypes ResponseType
        {
            get { return responseType; }
            set { responseType = value; }
        }

        /// <summary>
        /// Starts as an empty lookup, so reading LookUp.ListColumns gives an empty list when the
        /// XML has no LookUpList.
        /// </summary>
        BusinessEntityPropertyExternalLinkLookUp lookUp = new BusinessEntityPropertyExternalLinkLookUp();

        public BusinessEntityPropertyExternalLinkLookUp LookUp
        {
            get { return lookUp; }
            set { lookUp = value; }
        }
        string queryFormat = "";

        public string QueryFormat
        {
            get { return queryFormat; }
            set { queryFormat = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityPropertyExternalLink() { }

        /// <summary>
        /// A null node yields a link with all defaults: empty strings, false flags, the Single
        /// response type, no search properties and an empty lookup.
        /// </summary>
        public BusinessEntityPropertyExternalLink(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {

                // providerName is the only required attribute here. If it is absent, the Value
                // access throws out of the constructor.
                providerName = nodConfig.Attributes["providerName"].Value;
                if (nodConfig.Attributes["methodName"] != null)
                    methodName = nodConfig.Attributes["methodName"].Value;
                if (nodConfig.Attributes["externalSource"] != null)
                    externalSource = nodConfig.Attributes["externalSource"].Value;

                // Only the exact trimmed text "List" switches the response type. "list" or any
                // other value keeps Single.
                if (nodConfig.Attributes["responseType"] != null)
                    if (nodConfig.Attributes["responseType"].Value.Trim() == "List")responseType = ServiceMethodResponseTypes.List;
                // The value is trimmed and lower-cased before comparing, so " TRUE " counts as
                // true and anything else as false. The same rule applies to
                // excludeInternalProperty.
                if (nodConfig.Attributes["isInitiator"] != null)
                    isInitiator = nodConfig.Attributes["isInitiator"].Value.ToLower().Trim() == "true";
                if (nodConfig.Attributes["excludeInternalProperty"] != null)
                    excludeInternalProperty = nodConfig.Attributes["excludeInternalProperty"].Value.ToLower().Trim() == "true";
                // Description and QueryFormat come from the inner text of child elements, not from
                // attributes, so any markup inside them is flattened to text.
                if (nodConfig.SelectSingleNode("Description") != null)
                    description = nodConfig.SelectSingleNode("Description").InnerText;
                if (nodConfig.SelectSingleNode("QueryFormat") != null)
                    queryFormat = nodConfig.SelectSingleNode("QueryFormat").InnerText;

                // Only Property elements directly under SearchProperties are read. They are
                // appended to the existing list in document order.
                if (nodConfig.SelectSingleNode("SearchProperties") != null)
                {
                    XmlNodeList nodList = nodConfig.SelectNodes("SearchProperties/Property");
                    foreach (XmlNode nod in nodList)
                    {
                        BusinessEntityPropertyExternalLinkSearchProperty prp = new BusinessEntityPropertyExternalLinkSearchProperty(nod);
                        searchProperties.Add(prp);
                    }
                }
                // Without a LookUpList element, the empty lookup from the field initializer stays
                // in place.
                if (nodConfig.SelectSingleNode("LookUpList") != null)
                {

                    lookUp = new BusinessEntityPropertyExternalLinkLookUp(nodConfig.SelectSingleNode("LookUpList"));
                }
               





            }
        }
        #endregion
    }

    /// <summary>
    /// Holds a lookup description and its ordered list columns.
    /// </summary>
    public class BusinessEntityPropertyExternalLinkLookUp
    {
        string description = "";

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        BusinessEntityPropertyExternalLinkLookUpListColumns listColumns = new BusinessEntityPropertyExternalLinkLookUpListColumns();

        public BusinessEntityPropertyExternalLinkLookUpListColumns ListColumns
        {
            get { return listColumns; }
            set { listColumns = value; }
        }
        public BusinessEntityPropertyExternalLinkLookUp() { }

        /// <summary>
        /// Reads the optional description attribute and one column per ListColumn child, in
        /// document order. A null node leaves both empty.
        /// </summary>
        public BusinessEntityPropertyExternalLinkLookUp(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                if (nodConfig.Attributes["description"] != null)
                    description = nodConfig.Attributes["description"].Value;


                XmlNodeList nodList = nodConfig.SelectNodes("ListColumn");

                foreach (XmlNode nod in nodList)
                {
                    BusinessEntityPropertyExternalLinkLookUpListColumn col = new BusinessEntityPropertyExternalLinkLookUpListColumn(nod);
                    listColumns.Add(col);
                }

            }
        }
     
    }

    public class BusinessEntityPropertyExternalLinkLookUpListColumn
    {
        string name = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string externalPropertyName = "";

        public string ExternalPropertyName
        {
            get { return externalPropertyName; }
            set { externalPropertyName = value; }
        }




        string uiName = "";
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }
        bool isLookUpValue = false;
        public bool IsLookUpValue
        {
            get { return isLookUpValue; }
            set { isLookUpValue = value; }
        }
        public BusinessEntityPropertyExternalLinkLookUpListColumn() { }
        public BusinessEntityPropertyExternalLinkLookUpListColumn(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                if (nodConfig.Attributes["name"] != null)
                    name = nodConfig.Attributes["name"].Value;

                // externalName is required: a missing attribute throws out of the constructor. By
                // contrast, name and uiName default to empty strings.
                externalPropertyName = nodConfig.Attributes["externalName"].Value;

                if (nodConfig.Attributes["uiName"] != null)
                    uiName = nodConfig.Attributes["uiName"].Value;
                // The value is lower-cased but not trimmed, so "True" counts as true while " true"
                // does not.
                if (nodConfig.Attributes["isLookUpValue"] != null)
                    isLookUpValue = nodConfig.Attributes["isLookUpValue"].Value.ToLower() == "true";


            }
        }

    }


    /// <summary>
    /// Ordered list of lookup columns, in the order of the ListColumn elements.
    /// </summary>
    public class BusinessEntityPropertyExternalLinkLookUpListColumns : List<BusinessEntityPropertyExternalLinkLookUpListColumn>
    {
        public BusinessEntityPropertyExternalLinkLookUpListColumns()
        {
        }
    }

    /// <summary>
    /// Ordered list of external links, filled by BusinessEntityPropertyMapping from its
    /// ExternalLinks element.
    /// </summary>
    public class BusinessEntityPropertyExternalLinks : List<BusinessEntityPropertyExternalLink>
    {
        public BusinessEntityPropertyExternalLinks()
        {
        }
    }
}
