/*
 * Builds a lookup's settings from an XML configuration node and stores them, keyed by lookup name,
 * in the cache returned for the solution name. The static getters take the solution name from the
 * owning document and the lookup name from the node. They return the cached object when there is
 * one, and otherwise parse the node and add the result. Parsing reads the flat attributes first,
 * then uses the domain attribute to parse only the matching Domain child into one slot of Domains.
 * Failures while reading are caught into Errors, and the LookUpDomainBase property later picks the
 * domain object by the same domain string.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Newtonsoft.Json;
using Silver.Models.EditModel;
using Silver.Cache;
using Silver.Cache.Interfaces;
using Silver.Models.EditModel.Lookup;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpConfiguration : ICacheable
    {
        /// <summary>
        /// Passes null for both names, so the overload below reads them from the node and its
        /// document.
        /// </summary>
        public static LookUpConfiguration GetLookUpConfiguration(XmlNode nodLookUpConfiguration)
        {
            return GetLookUpConfiguration(null, null, nodLookUpConfiguration);
        }

        /// <summary>
        /// On a cache hit the stored object is cast back; on a miss the node is parsed once and
        /// stored under the lookup name, so later calls with the same solution and lookup name skip
        /// parsing. Names given by the caller take precedence over those in the XML.
        /// </summary>
        public static LookUpConfiguration GetLookUpConfiguration(string solutionName, string lookUpName, XmlNode nodLookUpConfiguration)
        {
            // A lookup that is not defined gives null; the input, label, filter and exception
            // readers test for that and fall back on the base.
            if (nodLookUpConfiguration is null) return null;
            // A missing SolutionSettings/SolutionName element or a node without a name attribute
            // throws here, because the ! operators only silence nullable warnings and nothing in
            // this method catches.
            solutionName ??= nodLookUpConfiguration.OwnerDocument!.DocumentElement!.SelectSingleNode("SolutionSettings/SolutionName")!.InnerText;
            lookUpName ??= nodLookUpConfiguration.Attributes!["name"]!.InnerText;
            LookUpConfiguration? lookUpConfiguration = null;
            var lookUp = LookupCache
                .GetCache(solutionName)
                .Get(lookUpName);
            if (lookUp is not null)
            {
                // The cache hands back the interface type, so the entry is cast; an object of
                // another type stored under the same name would throw InvalidCastException.
                lookUpConfiguration = (LookUpConfiguration)lookUp;
            }
            else
            {
                lookUpConfiguration = new LookUpConfiguration(nodLookUpConfiguration);
                LookupCache.GetCache(solutionName)
                    .Add(lookUpName, lookUpConfiguration);
            }
            return lookUpConfiguration;
        }

        /// <summary>
        /// Parses a fresh object on each call and bypasses the cache both ways: nothing is read
        /// from it or added to it.
        /// </summary>
        public static LookUpConfiguration GetLookUpConfigurationNoCache(XmlNode nodLookUpConfiguration)
        {
            return new LookUpConfiguration(nodLookUpConfiguration);
        }

        public LookUpConfiguration()
        {
        }

        /// <summary>
        /// Unlike the static getters, this always reads the solution name and lookup name from the
        /// XML. A null node yields an object with defaults and one error rather than an exception.
        /// </summary>
        public LookUpConfiguration(XmlNode? nodConfig)
        {
            if (nodConfig is not null)
            {
                // Any exception inside stops reading at that point: later attributes and the
                // domain child keep their defaults, and the message goes into errors. For example,
                // a non-numeric expandWidth makes int.Parse throw, so controller, caching, create
                // settings and the domain are never read.
                try
                {
                    this.solutionName = nodConfig
                        .OwnerDocument!
                        .DocumentElement!
                        .SelectSingleNode("SolutionSettings/SolutionName")!
                        .InnerText;

                    this.name = nodConfig.Attributes!["name"]!.Value;

                    if (nodConfig.Attributes["lookupType"] != null)
                    {
                        string lookupTypeValue = nodConfig.Attributes["lookupType"]!.Value.Trim();
                        // All three tests must pass. TryParse alone also accepts numeric text and
                        // comma lists, and IsDefined rejects values that are not a single member.
                        // The name comparison rejects numeric text, since "1" never equals a
                        // member name. Case is ignored, so "aggregate" is accepted, and
                        // surrounding spaces were trimmed above.
                        if (Enum.TryParse<LookupType>(lookupTypeValue, true, out LookupType parsedLookupType)
                            && Enum.IsDefined(typeof(LookupType), parsedLookupType)
                            && string.Equals(lookupTypeValue, parsedLookupType.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            this.lookupType = parsedLookupType;
                        }
                        else
                        {
                            // The default Select stays in place; the bad value is only reported.
                            this.errors.Add(new Core.Error($"Invalid lookupType '{lookupTypeValue}' for lookup '{this.name}'. Expected Select or Aggregate."));
                        }
                    }

                    if (nodConfig.Attributes["domain"] != null)
                    {
                        this.domain = nodConfig.Attributes["domain"]!.Value;
                    }
                    if (nodConfig.Attributes["editable"] != null)
                    {
                        // Only the exact lower-case text "true" gives true, so "True" or "1" gives
                        // false; the same holds for the animation and enableCache flags.
                        this.editable = (nodConfig.Attributes["editable"]!.Value == "true");
                    }
                    if (nodConfig.Attributes["expandAnimation"] != null)
                    {
                        this.expandAnimation = (nodConfig.Attributes["expandAnimation"]!.Value == "true");
                    }
                    if (nodConfig.Attributes["collapseAnimation"] != null)
                    {
                        this.collapseAnimation = (nodConfig.Attributes["collapseAnimation"]!.Value == "true");
                    }
                    if (nodConfig.Attributes["expandWidth"] != null)
                    {
                        // int.Parse throws on empty or non-numeric text, and the catch below turns
                        // that into an error.
                        this.expandWidth = int.Parse(nodConfig.Attributes["expandWidth"]!.Value);
                    }

                    if (nodConfig.Attributes["controller"] != null)
                    {
                        this.controller = nodConfig.Attributes["controller"]!.Value;
                    }

                    if (nodConfig.Attributes["enableCache"] != null)
                    {
                        this.enableCache = (nodConfig.Attributes["enableCache"]!.Value == "true");
                    }

                    if (nodConfig.Attributes["cacheExpirationDuration"] != null)
                    {
                        this.cacheExpirationDuration = int.Parse(nodConfig.Attributes["cacheExpirationDuration"]!.Value);
                    }

                    if (nodConfig.Attributes["allowCreate"] != null)
                    {
                        var tv = nodConfig.Attributes["allowCreate"]!.Value;
                        // Looser than the other flags: any casing of "true", or the text "1",
                        // enables it.
                        this.allowCreate = tv.ToLower() == "true" || tv == "1";
                    }

                    if (nodConfig.Attributes["controllerForCreate"] != null)
                    {
                        this.controllerForCreate = nodConfig.Attributes["controllerForCreate"]!.Value;
                    }

                    if (nodConfig.Attributes["entityForCreate"] != null)
                    {
                        this.entityForCreate = nodConfig.Attributes["entityForCreate"]!.Value;
                    }


                    var path = "";
                    // The switch depends on domain already being set from the attribute above.
                    switch (domain)
                    {
                        // Only the child named after the domain is parsed; for example, domain
                        // "OData" reads Domain/OData into Domains.OData. Matching is
                        // case-sensitive, and an unknown domain or a missing child leaves every
                        // slot as the empty default from LookUpDomains.
                        case "ESERepository":
                            path = "Domain/ESERepository";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                // Both repository kinds are read as OleDB domains, each into its
                                // own slot.
                                this.Domains.ESERepository = new LookUpDomainOleDB(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                        case "ESCRepository":
                            path = "Domain/ESCRepository";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                this.Domains.ESCRepository = new LookUpDomainOleDB(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                        case "OleDB":
                            path = "Domain/OleDB";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                this.Domains.OleDB = new LookUpDomainOleDB(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                        case "OData":
                            path = "Domain/OData";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                this.Domains.OData = new LookUpDomainOData(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                        case "ExactOnline":
                            path = "Domain/ExactOnline";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                this.Domains.ExactOnline = new LookUpDomainExactOnline(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                        case "ESE":
                            path = "Domain/ESE";
                            if (nodConfig.SelectSingleNode(path) is not null)
                            {
                                this.Domains.ESE = new LookUpDomainESE(nodConfig.SelectSingleNode(path)!);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    this.errors.Add(new Core.Error($"Error reading BaseEntityProperty: {ex.Message}"));
                }
            }
            else
            {
                // Reached only when the constructor is called directly with null, since the static
                // getter returns null before that.
                this.errors.Add(new Core.Error("LookUpConfiguration not found."));
            }
        }
        private string name;
        private string solutionName;
        public string SolutionName
        {
            get { return solutionName; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string domain;
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        /// <summary>
        /// Used when lookupType is absent or invalid.
        /// </summary>
        private LookupType lookupType = LookupType.Select;
        public LookupType LookupType
        {
            get { return lookupType; }
            set { lookupType = value; }
        }
        private string controller = "";
        private bool editable = false;
        public bool Editable
        {
            get { return editable; }
            set { editable = value; }
        }
        /// <summary>
        /// Used when expandWidth is absent.
        /// </summary>
        private int expandWidth = 500;
        public int ExpandWidth
        {
            get { return expandWidth; }
            set { expandWidth = value; }
        }
        private bool expandAnimation = true;
        public bool ExpandAnimation
        {
            get { return expandAnimation; }
            set { expandAnimation = value; }
        }
        private bool collapseAnimation = true;
        public bool CollapseAnimation
        {
            get { return collapseAnimation; }
            set { collapseAnimation = value; }
        }
        private bool allowCreate = false;
        public bool AllowCreate
        {
            get { return allowCreate; }
            set { allowCreate = value; }
        }
        private string controllerForCreate = string.Empty;
        public string ControllerForCreate
        {
            get { return controllerForCreate; }
            set { controllerForCreate = value; }
        }
        private string entityForCreate = string.Empty;
        public string EntityForCreate
        {
            get { return entityForCreate; }
            set { entityForCreate = value; }
        }

        /// <summary>
        /// Holds the constructor's read problems; since the constructor does not throw, a non-empty
        /// list is how a failed parse shows.
        /// </summary>
        private Core.Errors errors = new Silver.Core.Errors();
        public Core.Errors Errors
        {
            get
            {
                return this.errors;
            }
            set
            {
                this.errors = value;
            }
        }

        /// <summary>
        /// Every slot starts with an empty object, so Domains.X is not null even when the XML had
        /// no such child. Errors gathered while parsing a domain stay in that domain object's
        /// Errors and are not copied into this object's list.
        /// </summary>
        private LookUpDomains domains = new LookUpDomains();
        public LookUpDomains Domains
        {
            get { return domains; }
            set { domains = value; }
        }

        public string Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        private bool enableCache = false;
        public bool EnableCache
        {
            get { return enableCache; }
            set { enableCache = value; }
        }

        private int cacheExpirationDuration = 0;
        public int CacheExpirationDuration
        {
            get { return cacheExpirationDuration; }
            set { cacheExpirationDuration = value; }
        }

        /// <summary>
        /// Maps the domain string to its slot with the same case-sensitive names the constructor
        /// uses. It gives null only for an unknown or unset domain, and gives the empty default
        /// object when the domain is known but its child node was missing.
        /// </summary>
        public LookUpDomainBase? LookUpDomainBase
        {
            get
            {
                switch (this.domain)
                {
                    case "OleDB":
                        return this.Domains.OleDB;
                    case "OData":
                        return this.Domains.OData;
                    case "ExactOnline":
                        return this.Domains.ExactOnline;
                    case "ESE":
                        return this.Domains.ESE;
                    case "ESERepository":
                        return this.Domains.ESERepository;
                    case "ESCRepository":
                        return this.Domains.ESCRepository;
                    default:
                        return null;
                }
            }
        }
    }
}
