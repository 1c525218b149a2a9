/*
 * Builds the business-level view of one entity property from a configuration element and an
 * optional base property mapping. The XML constructor first reads simple attributes inside a try
 * that records failures. When no base mapping is given, it then creates one from the element and
 * its parent. The data type, property name, input, label, source, search, order, list, domain,
 * validators and external links follow, several of them falling back to values from the base. The
 * steps depend on their order: the label placeholder uses PropertyName, the search settings
 * consult source, and the storage properties read through Base.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.Actions;
using System.Collections.Generic;
#pragma warning disable 1591

namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityPropertyMapping
    {
        #region Properties
        string propertyName;
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        string fullyQualifiedPropertyName = "";
        public string FullyQualifiedPropertyName
        {
            get { return fullyQualifiedPropertyName; }
            set { fullyQualifiedPropertyName = value; }
        }
        string fullyQualifiedListPropertyName = "";
        public string FullyQualifiedListPropertyName
        {
            get { return fullyQualifiedListPropertyName; }
            set { fullyQualifiedListPropertyName = value; }
        }


        string fullyQualifiedPropertyAlias = "";
        public string FullyQualifiedPropertyAlias
        {
            get { return fullyQualifiedPropertyAlias; }
            set { fullyQualifiedPropertyAlias = value; }
        }
        string fullyQualifiedListPropertyAlias = "";
        public string FullyQualifiedListPropertyAlias
        {
            get { return fullyQualifiedListPropertyAlias; }
            set { fullyQualifiedListPropertyAlias = value; }
        }

        string type = "";
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        string dataType = "";
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Base mapping that supplies defaults. A successfully built XML mapping always has one,
        /// created when none is passed, while the parameterless constructor leaves it null.
        /// </summary>
        BaseEntityPropertyMapping baseEntityPropertyMapping;

        public BaseEntityPropertyMapping Base
        {
            get { return baseEntityPropertyMapping; }
            set { baseEntityPropertyMapping = value; }
        }




        bool hideFromUI = false;

        public bool HideFromUI
        {
            get { return hideFromUI; }
            set { hideFromUI = value; }
        }

        MethodCallerAction hideFromUIMethod;

        public MethodCallerAction HideFromUIMethod
        {
            get { return hideFromUIMethod; }
            set { hideFromUIMethod = value; }
        }

        /// <summary>
        /// Holds the raw hideFromUI text when it starts with "Basement:". The text is not
        /// interpreted here.
        /// </summary>
        string hideFromUIFunction = "";

        public string HideFromUIFunction
        {
            get { return hideFromUIFunction; }
            set { hideFromUIFunction = value; }
        }
        /// <summary>
        /// Set only by the XML constructor, when hideFromUI starts with "BasementCall:".
        /// </summary>
        BasementCallConfiguration hideFromUIBasementCall = null;

        public BasementCallConfiguration HideFromUIBasementCall
        {
            get { return hideFromUIBasementCall; }
        }



        string domain = "";

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        string identifier = "";

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        /// <summary>
        /// Read-only, and filled only from the synchMasterPropertyName attribute.
        /// </summary>
        string synchMasterPropertyName = "";

        public string SynchMasterPropertyName
        {
            get { return synchMasterPropertyName; }
        }
        bool isForeignKeySegment = false;

        public bool IsForeignKeySegment
        {
            get { return isForeignKeySegment; }
            set { isForeignKeySegment = value; }
        }
        int identifierPart = 0;

        public int IdentifierPart
        {
            get { return identifierPart; }
            set { identifierPart = value; }
        }
        string externalLink = "";

        public string ExternalLink
        {
            get { return externalLink; }
            set { externalLink = value; }
        }

        string externalSource = "";

        public string ExternalSource
        {
            get { return externalSource; }
            set { externalSource = value; }
        }

        /// <summary>
        /// The XML constructor always sets this to true; the other constructors leave it false.
        /// </summary>
        bool promote = false;
        public bool Promote
        {
            get { return promote; }
            set { promote = value; }
        }
        BusinessEntityPropertyMappingLabel label;

        public BusinessEntityPropertyMappingLabel Label
        {
            get { return label; }
            set { label = value; }
        }
        BusinessEntityPropertyMappingInput input;

        public BusinessEntityPropertyMappingInput Input
        {
            get { return input; }
            set { input = value; }
        }

        BusinessEntityPropertyMappingSource source;

        public BusinessEntityPropertyMappingSource Source
        {
            get { return source; }
            set { source = value; }
        }

        BusinessEntityPropertyMappingDomains domains = new BusinessEntityPropertyMappingDomains();

        public BusinessEntityPropertyMappingDomains Domains
        {
            get { return domains; }
            set { domains = value; }
        }


        /// <summary>
        /// Default search object, kept when the XML does not switch search on.
        /// </summary>
        BusinessEntityPropertyMappingSearch search = new BusinessEntityPropertyMappingSearch();

        public BusinessEntityPropertyMappingSearch Search
        {
            get { return search; }
            set { search = value; }
        }
        BusinessEntityPropertyMappingList list = new BusinessEntityPropertyMappingList();

        public BusinessEntityPropertyMappingList List
        {
            get { return list; }
            set { list = value; }
        }
        BusinessEntityPropertyMappingOrder order = new BusinessEntityPropertyMappingOrder();

        public BusinessEntityPropertyMappingOrder Order
        {
            get { return order; }
            set { order = value; }
        }
        /// <summary>
        /// Left null by every constructor here; only its setter fills it.
        /// </summary>
        BusinessEntityPropertyMappingInjection injection = null;

        public BusinessEntityPropertyMappingInjection Injection
        {
            get { return injection; }
            set { injection = value; }
        }
        /// <summary>
        /// Collects problems met while reading the XML. It is created by the parameterless
        /// constructor, which the other constructors chain to.
        /// </summary>
        Errors errors;

        /// <summary>
        /// Null unless the XML has a Validators element carrying at least one attribute.
        /// </summary>
        BusinessEntityPropertyMappingValidators validators;

        public BusinessEntityPropertyMappingValidators Validators
        {
            get { return validators; }
        }

        public int OrdinalPosition
        {
            get { return ordinalPosition; }
            set { ordinalPosition = value; }
        }
        int ordinalPosition = 0;

        /// <summary>
        /// Starts empty and grows by one link per ExternalLinks child.
        /// </summary>
        BusinessEntityPropertyExternalLinks externalLinks = new BusinessEntityPropertyExternalLinks();

        public BusinessEntityPropertyExternalLinks ExternalLinks
        {
            get { return externalLinks; }
            set { externalLinks = value; }
        }

        /// <summary>
        /// Defaults to 1 when the XML gives no uiPriority.
        /// </summary>
        int uiPriority = 1;

        public int UiPriority
        {
            get { return uiPriority; }
            set { uiPriority = value; }
        }

        /// <summary>
        /// This and the following storage properties read straight through Base, so they throw a
        /// NullReferenceException when Base is null, as it is after the parameterless constructor.
        /// </summary>
        public string DataStorage
        {
            get
            {
                return Base.DataStorage;
            }
        }
        public string DataStorageMethod
        {
            get
            {
                return Base.DataStorageMethod;
            }
        }
        public string DataStorageType
        {
            get
            {
                return Base.DataStorageType;
            }
        }
        public string DataStorageFileDirectory
        {
            get
            {
                return Base.DataStorageFileDirectory;
            }
        }
        public bool StorageNamingEncryption
        {
            get
            {
                return Base.StorageNamingEncryption;
            }
        }
        public string RangeEndProperty
        {
            get
            {
                return Base.RangeEndProperty;
            }
        }
        public string FileServerEndpoint
        {
            get
            {
                return Base.FileServerEndpoint;
            }
        }

        #endregion
        #region Constructors
        public BusinessEntityPropertyMapping()
        {
            errors = new Errors();
        }
        /// <summary>
        /// Wraps an existing base mapping and takes its property name. Label, input, source,
        /// validators and injection stay null.
        /// </summary>
        public BusinessEntityPropertyMapping(BaseEntityPropertyMapping baseEntityPropertyMapping)
            : this()
        {
            this.baseEntityPropertyMapping = baseEntityPropertyMapping;
            this.PropertyName = baseEntityPropertyMapping.BaseEntityPropertyName;

        }
        /// <summary>
        /// nodConfig must not be null and needs a grandparent element with a name attribute for the
        /// search control ID. When baseConfiguration is null, the parent's name and this element's
        /// baseEntityPropertyName attribute are required too. Failures outside the try below
        /// propagate to the caller.
        /// </summary>
        public BusinessEntityPropertyMapping(XmlNode nodConfig, BaseEntityPropertyMapping baseConfiguration)
            : this()
        {
            baseEntityPropertyMapping = baseConfiguration;
            promote = true; //Promotion mechanism to add properties that are in the base but not in the masster.
            try
            {
                //Manage the hideFromUI
                if (nodConfig.Attributes["hideFromUI"] != null)
                {
                    // Only "true", ignoring case and surrounding spaces, hides the property. A
                    // "Basement:" or "BasementCall:" value leaves hideFromUI false and is kept in
                    // its own field instead.
                    string hideString = nodConfig.Attributes["hideFromUI"].Value;
                    hideFromUI = hideString.Trim().ToLower() == "true";
                    hideFromUIMethod = nodConfig.TryParse<MethodCallerAction>("HideFromUiMethod", null);
                    // The two prefixes exclude each other: "BasementCall:" differs from
                    // "Basement:" at its ninth character, so at most one of the two fields is set.
                    if (hideString.StartsWith("Basement:"))
                    {
                        hideFromUIFunction = hideString;
                   } 
                   if (hideString.StartsWith("BasementCall:"))
                    {
                        hideFromUIBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, hideString, nodConfig.OwnerDocument);
                     
                    } 

                }
                else
                {
                    hideFromUI = false;
                }

                // The optional basement domain and identifier are read the same way as in
                // BusinessEntityMethodParameter.
                if (nodConfig.Attributes["basementDomain"] != null)
                    domain = nodConfig.Attributes["basementDomain"].Value;


                if (nodConfig.Attributes["basementDomainIdentifier"] != null)
                    identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

                if (nodConfig.Attributes["synchMasterPropertyName"] != null)
                    synchMasterPropertyName = nodConfig.Attributes["synchMasterPropertyName"].Value;

                // Compared case-sensitively, unlike hideFromUI, so "True" leaves the flag false.
                if (nodConfig.Attributes["isForeignKeySegment"] != null)
                    isForeignKeySegment = (nodConfig.Attributes["isForeignKeySegment"].Value == "true") ? true : false;

                // Int32.Parse throws on non-numeric text, and the catch ends the block. Every
                // attribute read after the failing one keeps its default: for example, a bad
                // identifierPart leaves ordinalPosition, type, externalLink, externalSource and
                // uiPriority unset.
                if (nodConfig.Attributes["identifierPart"] != null)
                    identifierPart = Int32.Parse(nodConfig.Attributes["identifierPart"].Value);

                if (nodConfig.Attributes["ordinalPosition"] != null)
                    ordinalPosition = Int32.Parse(nodConfig.Attributes["ordinalPosition"].Value);
                if (nodConfig.Attributes["type"] != null)
                    type = nodConfig.Attributes["type"].Value;
                if (nodConfig.Attributes["externalLink"] != null)
                    externalLink = nodConfig.Attributes["externalLink"].Value;

                if (nodConfig.Attributes["externalSource"] != null)
                    externalSource = nodConfig.Attributes["externalSource"].Value;
                if (nodConfig.Attributes["uiPriority"] != null)
                    uiPriority = Int32.Parse(nodConfig.Attributes["uiPriority"].Value);
            }
            catch (Exception ex)
            {
                errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));

            }
            // Without a base mapping, a minimal one is made from the XML, taking the entity name
            // from the parent element. These reads are outside the try, so missing attributes
            // throw to the caller.
            if (baseConfiguration == null)
            {
                baseEntityPropertyMapping = new BaseEntityPropertyMapping();
                baseEntityPropertyMapping.BaseEntityName = nodConfig.ParentNode.Attributes["name"].Value;
                baseEntityPropertyMapping.BaseEntityPropertyName = nodConfig.Attributes["baseEntityPropertyName"].Value;
                baseEntityPropertyMapping.PrimaryKey = false;
            }

            // With no type, the data type is inherited from Base and may only be narrowed: a
            // datetime base accepts "date" or "time". For example, base "datetime" with dataType
            // "date" gives "date", while "string" silently stays "datetime". A base "int" with any
            // dataType stays "int" and records an error.
            if (type =="")
            {
                if (nodConfig.Attributes["dataType"] != null)
                {
                    if (Base.DataType == "datetime")
                    {
                        string bepDatatype = nodConfig.Attributes["dataType"].Value;
                        if (bepDatatype == "date" || bepDatatype == "time")
                        {
                            dataType = bepDatatype;
                        }
                        else
                        {
                            dataType = Base.DataType;
                        }
                    }
                    else
                    {
                        dataType = Base.DataType;
                        errors.Add(new Error("Error in dataType configuration of property " + Base.BaseEntityPropertyName));
                    }
                }
                else
                {
                    dataType = Base.DataType;
                }
            }
            else
            {
                // When type is set, the base data type is ignored and dataType must come from the
                // attribute. Without it, an error is recorded and dataType stays empty.
                if (nodConfig.Attributes["dataType"] != null)
                {
                    dataType = nodConfig.Attributes["dataType"].Value;
                }
                else
                {
                    errors.Add(new Error("Unspecified dataType"));
                }
            }



            // A non-blank businessEntityPropertyName wins and is trimmed; otherwise the
            // baseEntityPropertyName attribute is used as written. This must come before the label
            // and search steps, which build text from PropertyName.
            if (nodConfig.Attributes["businessEntityPropertyName"] != null && nodConfig.Attributes["businessEntityPropertyName"].Value.Trim().Length > 0)
            {
                PropertyName = nodConfig.Attributes["businessEntityPropertyName"].Value.Trim();
            }
            else
            {
                PropertyName = nodConfig.Attributes["baseEntityPropertyName"].Value;
            }



            // With an Input node, the base input control is passed only when a base mapping was
            // supplied and it has an InputControl. With no Input node, an input is built from the
            // base control alone when a base was supplied; otherwise input stays null.
            if (nodConfig.SelectSingleNode("Input") != null)
            {
                if (baseEntityPropertyMapping.InputControl != null)
                {
                    if (baseConfiguration != null)
                    {
                        input = new BusinessEntityPropertyMappingInput(nodConfig.SelectSingleNode("Input"), baseEntityPropertyMapping.InputControl);
                    }
                    else
                    {
                        input = new BusinessEntityPropertyMappingInput(nodConfig.SelectSingleNode("Input"), null);

                    }
                }
                else
                {
                    input = new BusinessEntityPropertyMappingInput(nodConfig.SelectSingleNode("Input"), null);
                }
            }
            else
            {
                if (baseConfiguration != null)
                {
                    input = new BusinessEntityPropertyMappingInput(null, baseEntityPropertyMapping.InputControl);

                }
            }
         
            // A Label node is read with the supplied base label control, if any, as its second
            // argument. Without a Label node, an untyped property copies the base label text. A
            // typed property gets a placeholder, e.g. "[undefined label:Discount]" for
            // PropertyName Discount.
            if (nodConfig.SelectSingleNode("Label") != null)
            {
                if (baseConfiguration != null)
                {
                    label = new BusinessEntityPropertyMappingLabel(nodConfig.SelectSingleNode("Label"), baseConfiguration.LabelControl);

                }
                else
                {
                    label = new BusinessEntityPropertyMappingLabel(nodConfig.SelectSingleNode("Label"), null);
                }

            }
            else
            {
                if (type == "")
                {
                    label = new BusinessEntityPropertyMappingLabel();
                    label.LabelText = Base.LabelControl.LabelText;
                }
                else
                {
                    label = new BusinessEntityPropertyMappingLabel();
                    label.LabelText = "[undefined label:" + PropertyName + "]";
                }
               
            }


            if (nodConfig.SelectSingleNode("Source") != null)
            {
                // An element with no attributes is ignored, so source stays null. The same rule
                // applies to Order, List and Validators below.
                if (nodConfig.SelectSingleNode("Source").Attributes.Count > 0)
                {
                    source = new BusinessEntityPropertyMappingSource(nodConfig.SelectSingleNode("Source"));
                }
            }

            // For example, a grandparent named Customer and PropertyName Code give
            // "CSSilverSearchInputCustomerByCode".
            string controlID = "CSSilverSearchInput"
                                + nodConfig.ParentNode.ParentNode.Attributes["name"].Value
                                + "By" + PropertyName;

            // Non-guid primary keys are searchable by default: with no Search node they get a
            // search field, and with one they only need searchField="true" in any case. In both
            // cases a new default search object is used, and the Search node's other attributes
            // are not read.
            if (Base.PrimaryKey && Base.DataType != "guid")
            {

                if (nodConfig.SelectSingleNode("Search") != null)
                {
                    if(nodConfig.SelectSingleNode("Search").Attributes["searchField"] != null)
                    if (nodConfig.SelectSingleNode("Search").Attributes["searchField"].Value.ToLower() == "true")
                    {

                        search = new BusinessEntityPropertyMappingSearch();
                        search.SearchField = true;
                        search.ControlID = controlID;
                    }
                }
                else
                {
                    search = new BusinessEntityPropertyMappingSearch();
                    search.SearchField = true;
                    search.ControlID = controlID;
                    
                }

            }
            else
            {

                // Other properties are searchable only when Search has searchField set to true,
                // ignoring case; the full Search node is then parsed. Otherwise, search keeps the
                // default object from the field initializer.
                if (nodConfig.SelectSingleNode("Search") != null)
                {
                    if (nodConfig.SelectSingleNode("Search").Attributes["searchField"] != null)
                    {
                        if (nodConfig.SelectSingleNode("Search").Attributes["searchField"].Value.ToLower() == "true")
                        {
                            search = new BusinessEntityPropertyMappingSearch(nodConfig.SelectSingleNode("Search"));

                            search.ControlID = controlID;

                            // Signature sources and encrypted inputs have SearchField turned back
                            // off after parsing. This step relies on source having been read
                            // above.
                            if (source!=null)
                            if (source.IsSignature)
                                search.SearchField = false;

                            if (baseEntityPropertyMapping.InputControl.UseEncryption)
                                search.SearchField = false;

                        }
                    }
                }



            }


            // Order and List keep their field-initializer defaults unless their element carries
            // attributes.
            if (nodConfig.SelectSingleNode("Order") != null)
            {
                if (nodConfig.SelectSingleNode("Order").Attributes.Count > 0)
                {
                    order = new BusinessEntityPropertyMappingOrder(nodConfig.SelectSingleNode("Order"));
                }
            }
            if (nodConfig.SelectSingleNode("List") != null)
            {
                if (nodConfig.SelectSingleNode("List").Attributes.Count > 0)
                {
                    list = new BusinessEntityPropertyMappingList(nodConfig.SelectSingleNode("List"));
                }
            }
   




            // A Domain element takes precedence even without an ESERepository child, in which case
            // no repository is set. Without a Domain element, only the TermID of the base
            // mapping's repository is copied into a fresh configuration.
            if (nodConfig.SelectSingleNode("Domain") != null)
            {
                if (nodConfig.SelectSingleNode("Domain/ESERepository") != null)
                {
                    // The repository configuration parses the ESERepository element itself.
                    domains.ESERepository = new Silver.Configuration.ESERepository.BusinessEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESERepository"));

                }
            }
            else
            {
                if (baseConfiguration != null)
                {
                    if (baseConfiguration.Domains != null)
                    {
                        if (baseConfiguration.Domains.ESERepository != null)
                        {
                            // Only TermID is carried over; the base's other repository settings
                            // are not copied.
                            domains.ESERepository = new Silver.Configuration.ESERepository.BusinessEntityConfiguration();
                            domains.ESERepository.TermID = baseConfiguration.Domains.ESERepository.TermID;

                        }
                    }
                }

            }



            if (nodConfig.SelectSingleNode("Validators") != null)
            {
                if (nodConfig.SelectSingleNode("Validators").Attributes.Count > 0)
                {
                    validators = new BusinessEntityPropertyMappingValidators(nodConfig.SelectSingleNode("Validators"));
                }
            }
            // Each child node of ExternalLinks becomes one BusinessEntityPropertyExternalLink,
            // appended in document order.
            if (nodConfig.SelectSingleNode("ExternalLinks") != null)
            {

                foreach (XmlNode icp in nodConfig.SelectSingleNode("ExternalLinks").ChildNodes)
                {
                    BusinessEntityPropertyExternalLink extLink = new BusinessEntityPropertyExternalLink(icp);
                    externalLinks.Add(extLink);

                }
            }

        }
        #endregion
    }
}
