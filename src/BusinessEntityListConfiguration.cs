/*
 * Builds the settings of one business entity list from its XML node. Attributes supply the flags
 * for editing, adding, searching and Excel export, the scheduler field names, a navigation URL and
 * a default filter mask. The constructor then finds the matching BusinessEntity element by name in
 * the same document and maps each BusinessEntityListProperty child onto that entity's property
 * mappings. Last, it reads the optional Domain and OptimizedQueries children. A null node leaves
 * the defaults in place and records an error instead of throwing.
 */
using System;
using System.Linq;
using System.Xml;
using Silver.Core.Extensions;
using Silver.Models.EditModel.BusinessEnitytList;

namespace Silver.Configuration
{
    [System.Serializable()]
    public class BusinessEntityListConfiguration
    {
        private string name;
        private string businessEntityName;
        /// <summary>
        /// These string settings start as empty strings rather than null.
        /// silverConfigurationServerAddress and silverBusinessControllerConfigurationFileName are
        /// never read from XML and change only through their setters.
        /// </summary>
        private string version = "";
        private string domain = "";
        private string identifier = "";
        private string silverConfigurationServerAddress = "";
        private string silverBusinessControllerConfigurationFileName = "";
        private bool allowListEdit = false;
        private bool allowListAddNew = false;
        private bool allowListCreateNew = false;
        private bool allowLinkedListSearch = false;
        /// <summary>
        /// The scheduler fields, schedulerDefaultView and navigationUrl stay null unless their
        /// attributes are present.
        /// </summary>
        private string schedulerDataSubjectField;
        private string schedulerDataStartField;
        private string schedulerDataEndField;
        private string schedulerDateSelected;
        private bool schedulerUseCurrentDate = false;
        private string schedulerDefaultView;
        private string navigationUrl;
        private BusinessEntityConfiguration entityConfiguration;
        private bool allowSearch;
        private bool showTitle;
        /// <summary>
        /// Excel export is held in three forms that all come from one attribute: a plain flag, a
        /// raw "Basement:" string, or a parsed BasementCall configuration.
        /// </summary>
        private bool allowExcelExport = false;
        private string allowExcelExportFunction = "";
        private BasementCallConfiguration allowExcelExportBasementCall = null;
        private string defaultFilterMask = "";

        /// <summary>
        /// The collection fields start as empty instances, so a list without the matching child
        /// elements exposes empty collections rather than null.
        /// </summary>
        private BusinessEntityListOptimizedQueries optimizedQueries = new BusinessEntityListOptimizedQueries();
        private SilverBusinessEntityListExcludeProperties excludeProperties = new SilverBusinessEntityListExcludeProperties();
        private BusinessEntityListDomains domains = new BusinessEntityListDomains();
        private Core.Errors errors = new Core.Errors();

        private BusinessEntityPropertyMappings listPropertyMappings = new BusinessEntityPropertyMappings();

        public BusinessEntityListConfiguration()
        {
        }
        /// <summary>
        /// The name, version and businessEntityName attributes are required. Reading .Value of a
        /// missing one throws NullReferenceException, and this constructor catches nothing.
        /// </summary>
        public BusinessEntityListConfiguration(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                this.name = nodConfig.Attributes["name"].Value;
                this.version = nodConfig.Attributes["version"].Value;
                this.businessEntityName = nodConfig.Attributes["businessEntityName"].Value;
                if (nodConfig.Attributes["basementDomain"] != null)
                    this.domain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"] != null)
                    this.identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                if (nodConfig.Attributes["allowListEdit"] != null)
                    this.allowListEdit = (nodConfig.Attributes["allowListEdit"].Value.ToLower() == "true");
                if (nodConfig.Attributes["allowListAddNew"] != null)
                    this.allowListAddNew = (nodConfig.Attributes["allowListAddNew"].Value.ToLower() == "true");
                if (nodConfig.Attributes["allowListCreateNew"] != null)
                    this.allowListCreateNew = (nodConfig.Attributes["allowListCreateNew"].Value.ToLower() == "true");
                if (nodConfig.Attributes["allowLinkedListSearch"] != null)
                    this.allowLinkedListSearch = (nodConfig.Attributes["allowLinkedListSearch"].Value.ToLower() == "true");
                // One attribute drives three settings. For example, "TRUE" sets only the flag.
                // "Basement:Export" is kept verbatim in allowExcelExportFunction and leaves the
                // flag false. A value starting with "BasementCall:" is parsed by
                // GetBasementCallConfiguration together with the owner document. Any other value
                // leaves all three at their defaults.
                if (nodConfig.Attributes["allowExcelExportFunction"] != null)
                {
                    string nameAndParams = nodConfig.Attributes["allowExcelExportFunction"].Value;
                    this.allowExcelExport = (nameAndParams.ToLower() == "true");
                    if (nameAndParams.StartsWith("Basement:"))
                        this.allowExcelExportFunction = nameAndParams;
                    if (nameAndParams.StartsWith("BasementCall:"))
                        this.allowExcelExportBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, nameAndParams, nodConfig.OwnerDocument);
                }
                if (nodConfig.Attributes["schedulerDataSubjectField"] != null)
                    this.schedulerDataSubjectField = nodConfig.Attributes["schedulerDataSubjectField"].Value;
                if (nodConfig.Attributes["schedulerDataStartField"] != null)
                    this.schedulerDataStartField = nodConfig.Attributes["schedulerDataStartField"].Value;
                if (nodConfig.Attributes["schedulerDataEndField"] != null)
                    this.schedulerDataEndField = nodConfig.Attributes["schedulerDataEndField"].Value;
                if (nodConfig.Attributes["schedulerDateSelected"] != null)
                    this.schedulerDateSelected = nodConfig.Attributes["schedulerDateSelected"].Value;
                if (nodConfig.Attributes["schedulerUseCurrentDate"] != null)
                    this.schedulerUseCurrentDate = (nodConfig.Attributes["schedulerUseCurrentDate"].Value.ToLower() == "true");
                if (nodConfig.Attributes["schedulerDefaultView"] != null)
                    this.schedulerDefaultView = nodConfig.Attributes["schedulerDefaultView"].Value;
                if (nodConfig.Attributes["defaultFilterMask"] != null)
                    this.defaultFilterMask = nodConfig.Attributes["defaultFilterMask"].Value;
                if (nodConfig.Attributes["navigationUrl"] != null)
                    this.navigationUrl = nodConfig.Attributes["navigationUrl"].Value;
                if (nodConfig.Attributes["allowSearch"] != null)
                    this.allowSearch = (nodConfig.Attributes["allowSearch"].Value.ToLower() == "true");
                if (nodConfig.Attributes["showTitle"] != null)
                    this.showTitle = (nodConfig.Attributes["showTitle"].Value.ToLower() == "true");
                // The entity is found by matching businessEntityName against the
                // BusinessEntities/BusinessEntity elements of the whole document, so the list and
                // its entity must live in the same XML file. If nothing matches, entityCfgNode is
                // null and is passed on as null.
                XmlNode entityCfgNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + this.businessEntityName + "']");
                this.entityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(entityCfgNode);

                listPropertyMappings = new BusinessEntityPropertyMappings();
                // The guard skips the loop when no BusinessEntityListProperty child exists,
                // leaving ListPropertyMappings empty.
                var businessEntityListPropertyNodes = nodConfig.SelectNodes("BusinessEntityListProperty");
                if (businessEntityListPropertyNodes != null && businessEntityListPropertyNodes.Count > 0)
                {
                    foreach (XmlNode businessEntityListPropertyNode in businessEntityListPropertyNodes)
                    {
                        var businessEntityListProperty = businessEntityListPropertyNode.TryParse<BusinessEntityListProperty>(null, "BusinessEntityListProperty");
                        // The match needs both the same base entity name and the same base
                        // property name. This step depends on EntityConfiguration having been set
                        // just above, so the entity lookup must stay before this loop.
                        var businessEntityPropertyMapping = EntityConfiguration.PropertyMappings.FirstOrDefault(x =>
                                x.Base.BaseEntityName == businessEntityListProperty.BaseEntity
                                && x.PropertyName == businessEntityListProperty.Property.BaseEntityPropertyName);
                        // The new mapping takes its definition from the child's Property element
                        // but reuses the Base of the matched entity mapping.
                        listPropertyMappings.Add(new BusinessEntityPropertyMapping(businessEntityListPropertyNode.SelectSingleNode("Property"),
                            businessEntityPropertyMapping.Base));
                    }
                }

                // Only a Domain child replaces the default empty BusinessEntityListDomains; that
                // constructor catches its own read failures into its Errors list.
                if (nodConfig.SelectSingleNode("Domain") != null)
                {
                    this.domains = new BusinessEntityListDomains(nodConfig.SelectSingleNode("Domain"));
                }

                // One ConfigurationEnricher is created for the whole loop from the solution name
                // and the owner document. If SolutionSettings/SolutionName is missing, reading
                // InnerText throws NullReferenceException.
                if (nodConfig.SelectSingleNode("OptimizedQueries") != null)
                {
                    string applicationName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                    ConfigurationEnricher configurationEnricher = new ConfigurationEnricher(applicationName, nodConfig.OwnerDocument);

                    foreach (XmlNode optimizedQueryNode in nodConfig.SelectNodes("OptimizedQueries/ExcelExportQuery"))
                    {
                        BusinessEntityListOptimizedQuery optimizedQuery = new BusinessEntityListOptimizedQuery(optimizedQueryNode);
                        // Enrichment must follow construction, because EnrichConfiguration reads
                        // the method value that the constructor stored.
                        optimizedQuery.EnrichConfiguration(configurationEnricher);
                        optimizedQueries.Add(optimizedQuery);
                    }
                }
            }
            else
            {
                // The error goes into the private errors list, which no member of this class
                // exposes; the instance otherwise keeps its defaults.
                errors.Add(new Core.Error("BusinessEntityListConfiguration not found."));
            }
        }
        /// <summary>
        /// Delegates entirely to the single-argument constructor; the second argument is not read.
        /// </summary>
        public BusinessEntityListConfiguration(XmlNode nodConfig, object test)
            : this(nodConfig)
        {            
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string BusinessEntityName
        {
            get { return businessEntityName; }
            set { businessEntityName = value; }
        }
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// This property, AllowListAddNew, AllowListCreateNew, and the scheduler, navigation,
        /// search and title properties have no setters. Their values can therefore come only from
        /// the XML constructor.
        /// </summary>
        public bool AllowListEdit
        {
            get { return allowListEdit; }
        }

        /// <summary>
        /// Holds one mapping per BusinessEntityListProperty child, in document order.
        /// </summary>
        public BusinessEntityPropertyMappings ListPropertyMappings
        {
            get { return listPropertyMappings; }
        }
        public bool AllowListAddNew
        {
            get { return allowListAddNew; }
        }
        public bool AllowListCreateNew
        {
            get { return allowListCreateNew; }
        }

        public BusinessEntityListDomains Domains
        {
            get { return domains; }
            set { domains = value; }
        }
        
        public BusinessEntityConfiguration EntityConfiguration
        {
            get { return entityConfiguration; }
            set { entityConfiguration = value; }
        }
        public string SilverConfigurationServerAddress
        {
            get { return silverConfigurationServerAddress; }
            set { silverConfigurationServerAddress = value; }
        }
        public string SilverBusinessControllerConfigurationFileName
        {
            get { return silverBusinessControllerConfigurationFileName; }
            set { silverBusinessControllerConfigurationFileName = value; }
        }

        public string SchedulerDataSubjectField
        {
            get { return schedulerDataSubjectField; }
        }
        public string SchedulerDataStartField
        {
            get { return schedulerDataStartField; }
        }
        public string SchedulerDataEndField
        {
            get { return schedulerDataEndField; }
        }
        public string SchedulerDateSelected
        {
            get { return schedulerDateSelected; }
        }
        public bool SchedulerUseCurrentDate
        {
            get { return schedulerUseCurrentDate; }
        }
        public string SchedulerDefaultView
        {
            get { return schedulerDefaultView; }
        }
        public string NavigationUrl
        {
            get { return navigationUrl; }
        }
        public bool AllowSearch
        {
            get { return allowSearch; }
        }
        public bool ShowTitle
        {
            get { return showTitle; }
        }

        public SilverBusinessEntityListExcludeProperties ExcludeProperties
        {
            get { return excludeProperties; }
            set { excludeProperties = value; }
        }

        /// <summary>
        /// This property, AllowExportExcelFunction and AllowExportExcelBasementCall are filled from
        /// a single attribute whose three accepted forms exclude each other. After construction, at
        /// most one of the three differs from its default.
        /// </summary>
        public bool AllowExportExcel
        {
            get { return allowExcelExport; }
            set { allowExcelExport = value; }
        }

        public string AllowExportExcelFunction
        {
            get { return allowExcelExportFunction; }
            set { allowExcelExportFunction = value; }
        }

        /// <summary>
        /// Read-only; stays null unless the attribute started with "BasementCall:".
        /// </summary>
        public BasementCallConfiguration AllowExportExcelBasementCall
        {
            get { return allowExcelExportBasementCall;  }
        }

        /// <summary>
        /// Entries built from XML have already had EnrichConfiguration called by the constructor
        /// before being added.
        /// </summary>
        public BusinessEntityListOptimizedQueries OptimizedQueries
        {
            get { return optimizedQueries; }
            set { optimizedQueries = value; }
        }
        public bool AllowLinkedListSearch
        {
            get { return allowLinkedListSearch; }
            set { allowLinkedListSearch = value; }
        }

        public string DefaultFilterMask
        {
            get { return defaultFilterMask; }
            set { defaultFilterMask = value; }
        }
    }
}
