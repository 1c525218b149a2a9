/*
 * Builds the in-memory configuration of one business entity from its XML element in a solution
 * configuration document, and caches it per solution under the entity name. The static factories
 * find the element, check BusinessEntityCache and call the private constructor only on a cache
 * miss. The constructor hands all parsing to Instantiate, which works in stages. It reads
 * attributes, then repositories, then base entity mappings, which are resolved against the
 * document's BaseEntities section and cached in BaseEntityCache. After that come property
 * mappings, methods, security, triggers, reports and searches, followed by generated and declared
 * business rules and collected identifiers. Afterwards, PropertyMapping resolves a plain or dotted
 * property name against the mappings built there.
 */
using Silver.Cache;
using Silver.Cache.Interfaces;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.EditModel.BusinessEntity;
using Silver.Rules;
using Silver.Rules.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ESCRepository = Silver.Configuration.ESCRepository;
using ESERepository = Silver.Configuration.ESERepository;

namespace Silver.Configuration
{
    /// <summary>
    /// Serializable and ICacheable so that whole instances can be stored in and returned from
    /// BusinessEntityCache. Every value below is fixed during construction by Instantiate, and a
    /// cached instance is shared by every caller that asks for the same solution and entity name.
    /// </summary>
    [Serializable]
    public class BusinessEntityConfiguration : IRuleBusinessEntityConfiguration, ICacheable
    {
        /// <summary>
        /// Read from the required name attribute; also used by Instantiate to filter the Rules/Rule
        /// elements it accepts.
        /// </summary>
        private string name;
        private string uiName = "";
        private string domain;
        private string version = "";
        /// <summary>
        /// The default "SingleEntity" is the value PropertyMapping(string) tests to skip
        /// duplicate-name resolution; any other composition attribute value switches that method to
        /// its multi-entity path.
        /// </summary>
        private string composition = "SingleEntity";
        private string description;
        private string googleAddToCalendarURL = "";
        private string googleMapsProperties = "";
        private string defaultBusinessController = "";
        private string defaultFilterMask = "";
        /// <summary>
        /// Keeps the default "single" unless the element carries a colMode attribute.
        /// </summary>
        private string colMode = "single";
        /// <summary>
        /// Starts true; an attribute whose value is anything other than "true" in any letter case
        /// turns it off.
        /// </summary>
        private bool useShareCollaborate = true;
        private string previewerClassName = "";
        /// <summary>
        /// Stays 0 unless a previewSize attribute is present and parses as an integer.
        /// </summary>
        private int previewSize = 0;
        private int previewerHeight = 0;
        private bool blockForUI = false;
        /// <summary>
        /// Remains null when the cardTemplate attribute is absent, unlike most string fields here,
        /// which default to an empty string.
        /// </summary>
        private string cardTemplate;
        /// <summary>
        /// Filled by the TryParse extension from the ReplyModeConfiguration child element.
        /// </summary>
        private ReplyModeConfiguration replyModeConfiguration;

        /// <summary>
        /// Taken from SolutionSettings/SolutionName of the owning document, not from the
        /// solutionName argument given to the factories; it is also the key used for
        /// BaseEntityCache inside Instantiate.
        /// </summary>
        private string solutionName = "";
        /// <summary>
        /// Left null until Instantiate runs its property-mapping step, so an instance built from a
        /// null node exposes a null PropertyMappings.
        /// </summary>
        private BusinessEntityPropertyMappings propertyMappings;
        /// <summary>
        /// Holds one entry for each BaseEntity child whose name and domain match an element in the
        /// document's BaseEntities section, in document order.
        /// </summary>
        private BaseEntityConfigurationMappings baseEntityConfigurationMappings = new BaseEntityConfigurationMappings();

        /// <summary>
        /// Created empty by Instantiate even when the element has no Methods child.
        /// </summary>
        private BusinessEntityMethods businessEntityMethods;
        private BusinessEntityTriggers businessEntityTriggers = new BusinessEntityTriggers();
        private BusinessEntityExternalReports businessEntityExternalReports = new BusinessEntityExternalReports();

        /// <summary>
        /// Always assigned by Instantiate, with a null node when there is no Security child.
        /// </summary>
        private BusinessEntitySecurity businessEntitySecurity;
        private BusinessEntitySearches businessEntitySearches = new BusinessEntitySearches();
        /// <summary>
        /// Generated rules are added first, then declared Rules/Rule elements whose RuleName is not
        /// already present, so a generated rule wins over a declared rule with the same name.
        /// </summary>
        private SilverBusinessRulesConfigurationList businessRules = new SilverBusinessRulesConfigurationList();
        /// <summary>
        /// Collects problems found while parsing instead of throwing them; only the null-node case
        /// and the property-mapping step report here.
        /// </summary>
        private Errors errors = new Errors();

        /// <summary>
        /// Stays null unless the element has a Domain/ESERepository child.
        /// </summary>
        private ESERepository.BusinessEntityConfiguration eSERepository;
        /// <summary>
        /// Stays null unless the element has a Domain/ESCRepository child.
        /// </summary>
        private ESCRepository.BusinessEntityConfiguration eSCRepository;

        private BusinessEntityPropertyExternalLinks externalLinks = new BusinessEntityPropertyExternalLinks();

        /// <summary>
        /// Filled at the end of Instantiate with the identifiers of every base entity and of every
        /// lookup in base properties and security filters and exceptions.
        /// </summary>
        private Identifiers identifiers = new Identifiers();

        /// <summary>
        /// Leaves all fields at their initializer values; nothing is parsed.
        /// </summary>
        private BusinessEntityConfiguration()
        { }
        /// <summary>
        /// Private, so instances come only from the static factories; all parsing happens in
        /// Instantiate.
        /// </summary>
        private BusinessEntityConfiguration(XmlNode nodConfig)
        {
            Instantiate(nodConfig);
        }
        /// <summary>
        /// Passes null names so that the three-argument overload reads the solution name from the
        /// owning document and the entity name from the node's name attribute; a null node returns
        /// null without touching the cache.
        /// </summary>
        public static BusinessEntityConfiguration GetBusinessEntityConfiguration(XmlNode nodBusinessEntityConfiguration)
        {
            if (nodBusinessEntityConfiguration != null)
                return GetBusinessEntityConfiguration(null, null, nodBusinessEntityConfiguration);
            return null;
        }
        /// <summary>
        /// Returns null when the entity name or document is null, or when no BusinessEntity element
        /// under BusinessEntities has that name; otherwise it defers to the caching overload.
        /// </summary>
        public static BusinessEntityConfiguration GetBusinessEntityConfiguration(String solutionName, String businessEntityName, XmlDocument docSolutionConfiguration)
        {
            if (businessEntityName != null && docSolutionConfiguration != null)
            {
                // For businessEntityName "Order" the query is
                // BusinessEntities/BusinessEntity[@name='Order'], evaluated from the document
                // element.
                XmlNode nodBusinessEntity = docSolutionConfiguration.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']");
                if (nodBusinessEntity != null)
                {
                    return GetBusinessEntityConfiguration(solutionName, businessEntityName, nodBusinessEntity);
                }
            }
            return null;
        }
        /// <summary>
        /// Cache-backed factory: missing names are derived from the node before the lookup, so the
        /// node must not be null whenever either name is null. A hit returns the stored instance
        /// without reading the node at all.
        /// </summary>
        public static BusinessEntityConfiguration GetBusinessEntityConfiguration(String solutionName, String businessEntityName, XmlNode nodBusinessEntityConfiguration)
        {
            String mySolutionName = solutionName;
            String myBusinessEntityName = businessEntityName;
            if ((mySolutionName == null))
                mySolutionName = nodBusinessEntityConfiguration.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
            if ((myBusinessEntityName == null))
                myBusinessEntityName = nodBusinessEntityConfiguration.Attributes["name"].InnerText;


            BusinessEntityConfiguration ce = null;
            // Lookup is two-level, first by solution and then by entity name; an entry added
            // earlier with a different node still wins here.
            ICacheable cacheable = BusinessEntityCache.GetCache(mySolutionName).Get(myBusinessEntityName);
            if (cacheable != null)
            {
                ce = (BusinessEntityConfiguration)cacheable;
            }
            else
            {
                // Construction does not throw for errors recorded in Errors, so an instance with
                // parsing errors is still cached and returned to later callers.
                ce = new BusinessEntityConfiguration(nodBusinessEntityConfiguration);
                BusinessEntityCache.GetCache(mySolutionName).Add(myBusinessEntityName, ce);
            }

            return ce;
        }

        /// <summary>
        /// Builds a fresh instance on every call and neither reads nor writes BusinessEntityCache,
        /// although base entities resolved inside Instantiate still go through BaseEntityCache.
        /// </summary>
        public static BusinessEntityConfiguration GetBusinessEntityConfigurationNoCache(XmlNode nodBusinessEntityConfiguration)
        {
            return new BusinessEntityConfiguration(nodBusinessEntityConfiguration);
        }
        /// <summary>4.0
        /// Instanciarne la clase con el nodo que representa la entidad negocio
        /// </summary>
        /// <param name="nodConfig">Nodo con la configuracion de la entidad</param>
        private void Instantiate(XmlNode nodConfig)
        {
            // With a null node only a "not found" error is recorded and every collection except
            // those with initializers stays null.
            if (nodConfig != null)
            {
                // name, domain and version are required: the attribute indexer yields null for a
                // missing attribute, so reading Value throws before any error can be recorded.
                this.name = nodConfig.Attributes["name"].Value;
                this.domain = nodConfig.Attributes["domain"].Value;
                this.version = nodConfig.Attributes["version"].Value;
                // Optional attributes leave the field initializers in place when absent.
                if (nodConfig.Attributes["composition"] != null) this.composition = nodConfig.Attributes["composition"].Value;
                if (nodConfig.Attributes["description"] != null) this.description = nodConfig.Attributes["description"].Value;
                if (nodConfig.Attributes["cardTemplate"] != null) this.cardTemplate = nodConfig.Attributes["cardTemplate"].Value;
                this.replyModeConfiguration = nodConfig.TryParse<ReplyModeConfiguration>("ReplyModeConfiguration");
                if (nodConfig.Attributes["uiName"] != null) this.uiName = nodConfig.Attributes["uiName"].Value;
                if (nodConfig.Attributes["googleAddToCalendarURL"] != null) this.googleAddToCalendarURL = nodConfig.Attributes["googleAddToCalendarURL"].Value;
                if (nodConfig.Attributes["googleMapsProperties"] != null) this.googleMapsProperties = nodConfig.Attributes["googleMapsProperties"].Value;
                if (nodConfig.Attributes["defaultBusinessController"] != null) this.defaultBusinessController = nodConfig.Attributes["defaultBusinessController"].Value;
                if (nodConfig.Attributes["defaultFilterMask"] != null) this.defaultFilterMask = nodConfig.Attributes["defaultFilterMask"].Value;
                if (nodConfig.Attributes["colMode"] != null) this.colMode = nodConfig.Attributes["colMode"].Value;
                // Case-insensitive comparison: "True" and "TRUE" give true, while "yes" or "1"
                // give false.
                if (nodConfig.Attributes["useShareCollaborate"] != null) this.useShareCollaborate = nodConfig.Attributes["useShareCollaborate"].Value.ToLower() == "true";
                if (nodConfig.Attributes["previewerClassName"] != null) this.previewerClassName = nodConfig.Attributes["previewerClassName"].Value;
                if (nodConfig.Attributes["previewerClassName"] != null) this.previewerClassName = nodConfig.Attributes["previewerClassName"].Value;
                // int.Parse runs outside the try block, so a non-numeric previewerHeight or
                // previewSize throws out of the constructor instead of being recorded in Errors.
                if (nodConfig.Attributes["previewerHeight"] != null) this.previewerHeight = int.Parse(nodConfig.Attributes["previewerHeight"].Value);
                if (nodConfig.Attributes["previewSize"] != null) this.previewSize = int.Parse(nodConfig.Attributes["previewSize"].Value);
                if (nodConfig.Attributes["blockForUI"] != null) this.blockForUI = nodConfig.Attributes["blockForUI"].Value.ToLower() == "true";
                // Must be set before the base entity loop, which uses this field as the
                // BaseEntityCache key.
                this.solutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;

                if (nodConfig.SelectSingleNode("Domain/ESERepository") != null)
                {
                    this.eSERepository = new ESERepository.BusinessEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESERepository"));
                }
                if (nodConfig.SelectSingleNode("Domain/ESCRepository") != null)
                {
                    this.eSCRepository = new ESCRepository.BusinessEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESCRepository"));
                }

                XmlNode nodBaseENtity;
                XmlNodeList nodPropertyMappingList;

                // Covers only base entity resolution and explicit property mappings; the first
                // exception stops both loops, adds a single Error with its message, and keeps
                // whatever mappings were built before it.
                try
                {
                    propertyMappings = new BusinessEntityPropertyMappings();
                    // Each BaseEntity child refers to a top-level BaseEntities/BaseEntity by both
                    // name and domain; a reference with no match is skipped without an error.
                    foreach (XmlNode nodPropertyMappingBaseEntity in nodConfig.SelectNodes("BaseEntity"))
                    {
                        nodBaseENtity = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + nodPropertyMappingBaseEntity.Attributes["name"].Value + "' and @domain='" + nodPropertyMappingBaseEntity.Attributes["domain"].Value + "']");
                        if (nodBaseENtity != null)
                        {
                            BaseEntityConfigurationMapping beMap = new BaseEntityConfigurationMapping();
                            // Added to the list before its settings are filled in; being a
                            // reference, the later assignments still apply to the listed entry.
                            this.BaseEntityMappings.Add(beMap);

                            if (nodPropertyMappingBaseEntity.Attributes["behaviour"] != null)
                            {
                                beMap.Behaviour = nodPropertyMappingBaseEntity.Attributes["behaviour"].Value;
                            }
                            else
                            {
                                // A base entity without a behaviour attribute is treated as the
                                // main one.
                                beMap.Behaviour = "Main";
                            }

                            if (nodPropertyMappingBaseEntity.Attributes["groupName"] != null) beMap.GroupName = nodPropertyMappingBaseEntity.Attributes["groupName"].Value;
                            // Matched case-insensitively; a value outside none, retrieve, create
                            // and both assigns nothing.
                            if (nodPropertyMappingBaseEntity.Attributes["addNewMode"] != null)
                            {
                                switch (nodPropertyMappingBaseEntity.Attributes["addNewMode"].Value.ToLower())
                                {
                                    case "none":
                                        beMap.AddNewMode = AddNewModes.None;
                                        break;
                                    case "retrieve":
                                        beMap.AddNewMode = AddNewModes.Retrieve;
                                        break;
                                    case "create":
                                        beMap.AddNewMode = AddNewModes.Create;
                                        break;
                                    case "both":
                                        beMap.AddNewMode = AddNewModes.Both;
                                        break;
                                }
                            }
                            else
                            {
                                // Without an addNewMode attribute, a mapping that BehaviourIsMain
                                // reports as main gets Create and any other gets None; AddNewMode
                                // later decides which required-field and server-validation
                                // mappings count as creatable.
                                if (!beMap.BehaviourIsMain)
                                    beMap.AddNewMode = AddNewModes.None;
                                else
                                    beMap.AddNewMode = AddNewModes.Create;
                            }
                            // Matched case-insensitively; absent means None, and a value other
                            // than none or delete assigns nothing. Only Delete mappings produce
                            // the deletion rules built further down.
                            if (nodPropertyMappingBaseEntity.Attributes["deleteMode"] != null)
                            {
                                switch (nodPropertyMappingBaseEntity.Attributes["deleteMode"].Value.ToLower())
                                {
                                    case "none":
                                        beMap.DeleteMode = DeleteModes.None;
                                        break;
                                    case "delete":
                                        beMap.DeleteMode = DeleteModes.Delete;
                                        break;
                                }
                            }
                            else
                            {
                                beMap.DeleteMode = DeleteModes.None;
                            }
                            // Optional; PropertyMapping(string) orders synced base entities by
                            // this value when choosing among duplicate property names.
                            if (nodPropertyMappingBaseEntity.Attributes["crudPosition"] != null)
                            {
                                beMap.CrudPosition = int.Parse(nodPropertyMappingBaseEntity.Attributes["crudPosition"].Value);
                            }
                            beMap.Name = nodPropertyMappingBaseEntity.Attributes["name"].Value;
                            // Reuses a BaseEntityConfiguration cached under this name for the
                            // solution, so several business entities that map the same base entity
                            // share one instance; on a miss it is built from the matched element
                            // and cached under its Name.
                            ICacheable cacheable = BaseEntityCache.GetCache(solutionName).Get(nodPropertyMappingBaseEntity.Attributes["name"].Value);
                            if (cacheable != null)
                                beMap.BaseEntity = (BaseEntityConfiguration)cacheable;
                            else
                            {
                                beMap.BaseEntity = new BaseEntityConfiguration(nodBaseENtity);
                                BaseEntityCache.GetCache(solutionName).Add(beMap.BaseEntity.Name, beMap.BaseEntity);
                            }
                        }
                    }

                    // Selects Property children of every BaseEntity child, resolved or not; a
                    // Property under an unresolved BaseEntity finds no beMap, throws on the next
                    // lookup and ends the whole loop through the catch.
                    nodPropertyMappingList = nodConfig.SelectNodes("BaseEntity/Property");
                    foreach (XmlNode nodPropertyMapping in nodPropertyMappingList)
                    {
                        string parentName = nodPropertyMapping.ParentNode.Attributes["name"].Value;
                        string baseEntityPropertyName = nodPropertyMapping.Attributes["baseEntityPropertyName"].Value;
                        BaseEntityConfigurationMapping beMap = this.BaseEntityMappings.Find(p => p.Name == parentName);
                        // Matched by baseEntityPropertyName against the base entity's own
                        // mappings; no match falls through to the injection branch.
                        BaseEntityPropertyMapping baseEntityPropertyMapping = beMap.BaseEntity.PropertyMappings.Find(o => o.BaseEntityPropertyName == baseEntityPropertyName);
                        if (baseEntityPropertyMapping != null)
                        {
                            BusinessEntityPropertyMapping pm = new BusinessEntityPropertyMapping(nodPropertyMapping, baseEntityPropertyMapping);
                            if (nodPropertyMapping.Attributes["businessEntityPropertyName"] != null)
                            {
                                // businessEntityPropertyName renames the property inside this
                                // business entity; without it the base property name is kept.
                                pm.PropertyName = nodPropertyMapping.Attributes["businessEntityPropertyName"].Value;
                            }
                            else
                            {
                                pm.PropertyName = pm.Base.BaseEntityPropertyName;
                            }
                            // Lookup settings are inherited per data domain: only when both
                            // lookups use the same domain and the business-level connection
                            // setting is empty is the base value copied. Example: both OleDB and
                            // pm's ConnectionString is "" gives pm the base connection string; a
                            // non-empty one is kept.
                            if (pm.Input.LookUp != null && baseEntityPropertyMapping.InputControl.LookUp != null)
                            {
                                if (pm.Input.LookUp.Domain == CommonHelper.OleDBDataDomainName && baseEntityPropertyMapping.InputControl.LookUp.Domain == CommonHelper.OleDBDataDomainName)
                                {
                                    if (pm.Input.LookUp.Domains.OleDB.ConnectionString.Length == 0) pm.Input.LookUp.Domains.OleDB.ConnectionString = baseEntityPropertyMapping.InputControl.LookUp.Domains.OleDB.ConnectionString;
                                }

                                if (pm.Input.LookUp.Domain == CommonHelper.ODataDataDomainName && baseEntityPropertyMapping.InputControl.LookUp.Domain == CommonHelper.ODataDataDomainName)
                                {
                                    if (pm.Input.LookUp.Domains.OData.ServiceRootURL.Length == 0) pm.Input.LookUp.Domains.OData.ServiceRootURL = baseEntityPropertyMapping.InputControl.LookUp.Domains.OData.ServiceRootURL;
                                }

                                if (pm.Input.LookUp.Domain == CommonHelper.ESEDataDomainName && baseEntityPropertyMapping.InputControl.LookUp.Domain == CommonHelper.ESEDataDomainName)
                                {
                                    if (pm.Input.LookUp.Domains.ESE.OleDBConnectionString.Length == 0) pm.Input.LookUp.Domains.ESE.OleDBConnectionString = baseEntityPropertyMapping.InputControl.LookUp.Domains.ESE.OleDBConnectionString;
                                }
                            }

                            // Same inheritance as above, applied to the label control's lookup.
                            if (pm.Label.LookUp != null && baseEntityPropertyMapping.LabelControl.LookUp != null)
                            {
                                if (pm.Label.LookUp.Domain == CommonHelper.OleDBDataDomainName && baseEntityPropertyMapping.LabelControl.LookUp.Domain == CommonHelper.OleDBDataDomainName)
                                {
                                    if (pm.Label.LookUp.Domains.OleDB.ConnectionString.Length == 0) pm.Label.LookUp.Domains.OleDB.ConnectionString = baseEntityPropertyMapping.LabelControl.LookUp.Domains.OleDB.ConnectionString;
                                }

                                if (pm.Label.LookUp.Domain == CommonHelper.ODataDataDomainName && baseEntityPropertyMapping.LabelControl.LookUp.Domain == CommonHelper.ODataDataDomainName)
                                {
                                    if (pm.Label.LookUp.Domains.OData.ServiceRootURL.Length == 0) pm.Label.LookUp.Domains.OData.ServiceRootURL = baseEntityPropertyMapping.LabelControl.LookUp.Domains.OData.ServiceRootURL;
                                }

                                if (pm.Label.LookUp.Domain == CommonHelper.ESEDataDomainName && baseEntityPropertyMapping.LabelControl.LookUp.Domain == CommonHelper.ESEDataDomainName)
                                {
                                    if (pm.Label.LookUp.Domains.ESE.OleDBConnectionString.Length == 0) pm.Label.LookUp.Domains.ESE.OleDBConnectionString = baseEntityPropertyMapping.LabelControl.LookUp.Domains.ESE.OleDBConnectionString;
                                }
                            }

                            propertyMappings.Add(pm);
                        }
                        else
                        {
                            // A Property with no counterpart in the base entity is kept only when
                            // type is "Injection", and then its dataType attribute is required;
                            // any other unmatched Property is dropped without an error.
                            if (nodPropertyMapping.Attributes["type"] != null)
                            {
                                if (nodPropertyMapping.Attributes["type"].Value == "Injection")
                                {
                                    //Se está inyectando una propiedad que no existe en la BE
                                    BusinessEntityPropertyMapping pm = new BusinessEntityPropertyMapping(nodPropertyMapping, null);
                                    pm.DataType = nodPropertyMapping.Attributes["dataType"].Value;
                                    propertyMappings.Add(pm);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error adding BusinessEntityPropertyMapping: " + ex.Message));
                }

                //Ahora por cada BaseEntityPropertyMapping que no esté mapeada crearemos una BusinessEntityPropertyMapping
                List<BusinessEntityPropertyMapping> list;
                BusinessEntityPropertyMapping bpropM;
                BusinessEntityPropertyMapping pmNew;
                // Runs even after an exception in the block above, so defaults are added on top of
                // whatever explicit mappings were parsed.
                foreach (BaseEntityConfigurationMapping beMap in BaseEntityMappings)
                {
                    foreach (BaseEntityPropertyMapping bepm in beMap.BaseEntity.PropertyMappings)
                    {
                        // Injected mappings carry a minimal Base built from their own node.
                        list = PropertyMappings.FindAll(p => p.Base.BaseEntityName == bepm.BaseEntityName);
                        // A base property counts as mapped when a mapping already exists with the
                        // same base entity name and base property name, whatever name it was
                        // renamed to.
                        bpropM = list.Find(p => p.Base.BaseEntityPropertyName == bepm.BaseEntityPropertyName);
                        if (bpropM == null)
                        {
                            // Example: base entity Customer with properties Id and Name, where
                            // only Name appears in the XML, gets a default mapping for Id with
                            // PropertyName "Id".
                            pmNew = new BusinessEntityPropertyMapping(bepm);
                            pmNew.PropertyName = bepm.BaseEntityPropertyName;

                            propertyMappings.Add(pmNew);
                        }
                    }
                }

                businessEntityMethods = new BusinessEntityMethods();
                XmlNodeList nodMethodList;

                // Methods/Method is read only when a Methods element exists; otherwise Methods
                // stays empty.
                if (nodConfig.SelectSingleNode("Methods") != null)
                {
                    nodMethodList = nodConfig.SelectNodes("Methods/Method");
                    foreach (XmlNode nodMethod in nodMethodList)
                    {
                        businessEntityMethods.Add(new BusinessEntityMethod(nodMethod));
                    }
                }

                // Receives null when there is no Security child; the null check further down still
                // guards the identifier step.
                this.businessEntitySecurity = new BusinessEntitySecurity(nodConfig.SelectSingleNode("Security"));
                //Triggers

                foreach (XmlNode trigger in nodConfig.SelectNodes("Triggers/Trigger"))
                {
                    // One trigger per Triggers/Trigger element, in document order, appended to the
                    // list created by the field initializer.
                    BusinessEntityTrigger triggerObj = new BusinessEntityTrigger(trigger);

                    this.businessEntityTriggers.Add(triggerObj);
                }
                foreach (XmlNode exReport in nodConfig.SelectNodes("ExternalReports/ExternalReport"))
                {
                    // One report per ExternalReports/ExternalReport element, in document order.
                    BusinessEntityExternalReport exRepObj = new BusinessEntityExternalReport(exReport);

                    this.businessEntityExternalReports.Add(exRepObj);
                }
                // Si alguna de las propiedades del ME de la BE tiene la propiedad requireField con true, se añade una regla de negocio con el querido RequiredFieldRule
                if (this.PropertyMappings.Any(pm => pm.Validators != null && pm.Validators.RequiredField))
                {                    
                    // If every required mapping belongs to a creatable base entity (AddNewMode
                    // Create or Both), one rule covers create and update. Otherwise one rule over
                    // all required mappings runs on update only, plus, when any are creatable, a
                    // create-only rule over just those. Example: A on creatable X and B on
                    // non-creatable Y give an update rule over A and B and a create rule over A.
                    var requiredFieldMappings = this.PropertyMappings.FindAll(pm => pm.Validators != null && pm.Validators.RequiredField);
                    var creatableBaseEntities = this.BaseEntityMappings.FindAll(p => p.AddNewMode == AddNewModes.Create || p.AddNewMode == AddNewModes.Both).ToList();
                    // A mapping is creatable when its base entity name matches the Name of a
                    // creatable base entity mapping.
                    var requiredFieldCreatableMappings = requiredFieldMappings.FindAll(p => creatableBaseEntities.Exists(b => b.Name == p.Base.BaseEntityName));

                    if (requiredFieldMappings.Count == requiredFieldCreatableMappings.Count)
                    {
                        var requiredFieldRule = SilverBusinessRulesConverter.CreateRequiredFieldRule(this, requiredFieldMappings);
                        this.businessRules.Add(requiredFieldRule);
                    }
                    else
                    {
                        SilverBusinessRulesConfiguration requiredFieldRuleOnCreate = SilverBusinessRulesConverter.CreateRequiredFieldRule(this, requiredFieldMappings);
                        // Setting FireOnCreate to false makes this rule apply to updates only,
                        // because non-creatable base entities are not written on create.
                        requiredFieldRuleOnCreate.FireOnCreate = false;
                        this.businessRules.Add(requiredFieldRuleOnCreate);
                        if (requiredFieldCreatableMappings.Count > 0)
                        {
                            var requiredFieldRuleOnUpdate = SilverBusinessRulesConverter.CreateRequiredFieldRule(this, requiredFieldCreatableMappings);
                            // FireOnUpdate false makes this rule apply on create only; the update
                            // rule above already covers these mappings.
                            requiredFieldRuleOnUpdate.FireOnUpdate = false;
                            this.businessRules.Add(requiredFieldRuleOnUpdate);
                        }
                    }
                }

                // Si alguna de las propiedades del ME de la BE tiene validación en servidor, se añade una regla de negocio que la valide
                if (this.propertyMappings.Any(pm => pm.Validators != null && pm.Validators.ServerValidation))
                {
                    // Same create/update split as the required-field rules, applied to mappings
                    // that ask for server validation.
                    var serverValidationMappings = this.propertyMappings.FindAll(pm => pm.Validators != null && pm.Validators.ServerValidation);
                    var creatableBaseEntities = this.BaseEntityMappings.FindAll(p => p.AddNewMode == AddNewModes.Create || p.AddNewMode == AddNewModes.Both).ToList();
                    var serverValidationCreatableMappings = serverValidationMappings.FindAll(p => creatableBaseEntities.Exists(b => b.Name == p.Base.BaseEntityName));

                    if (serverValidationMappings.Count == serverValidationCreatableMappings.Count)
                    {
                        var serverValidationRule = SilverBusinessRulesConverter.CreateServerValidationRule(this, serverValidationMappings);
                        businessRules.Add(serverValidationRule);
                    }
                    else
                    {
                        SilverBusinessRulesConfiguration serverValidationRuleOnCreate = SilverBusinessRulesConverter.CreateServerValidationRule(this, serverValidationMappings);
                        serverValidationRuleOnCreate.FireOnCreate = false;
                        this.businessRules.Add(serverValidationRuleOnCreate);
                        if (serverValidationCreatableMappings.Count > 0)
                        {
                            var serverValidationRuleOnUpdate = SilverBusinessRulesConverter.CreateServerValidationRule(this, serverValidationCreatableMappings);
                            serverValidationRuleOnUpdate.FireOnUpdate = false;
                            this.businessRules.Add(serverValidationRuleOnUpdate);
                        }
                    }
                }

                // For every base entity mapping with DeleteMode Delete, each relationship whose
                // ActionWhenParentDeleted is "prohibitparentsdeletion", in any letter case, adds a
                // rule that blocks deletion while children exist.
                this.BaseEntityMappings.Where(bam => bam.DeleteMode == DeleteModes.Delete)
                    .ToList()
                    .ForEach(bam =>
                    {
                        bam.BaseEntity.Relationships.Where(rel => rel.ActionWhenParentDeleted.ToLower() == "prohibitparentsdeletion")
                            .ToList()
                            .ForEach(rel =>
                            {
                                SilverBusinessRulesConfiguration rule = SilverBusinessRulesConverter.CreateChildrenExistDeletionProhibitionRule(this, rel);
                                this.businessRules.Add(rule);
                            });
                    });

                // Runs after the loop above, so all prohibition rules precede all cascading-delete
                // rules in BusinessRules; same case-insensitive match on "cascadingdelete".
                this.BaseEntityMappings.Where(bam => bam.DeleteMode == DeleteModes.Delete)
                    .ToList()
                    .ForEach(bam =>
                    {
                        bam.BaseEntity.Relationships.Where(rel => rel.ActionWhenParentDeleted.ToLower() == "cascadingdelete")
                            .ToList()
                            .ForEach(rel =>
                            {
                                SilverBusinessRulesConfiguration rule = SilverBusinessRulesConverter.CreateCascadingDeleteRule(this, rel);
                                this.businessRules.Add(rule);
                            });
                    });

                //Rule
                foreach (XmlNode nodRule in nodConfig.SelectNodes("Rules/Rule"))
                {
                    // Only rules whose SourceEntityName equals this entity's Name, compared
                    // case-sensitively, are kept, and a RuleName already in the list is skipped. A
                    // rule without either attribute throws, because SelectSingleNode returns null.
                    if (nodRule.SelectSingleNode("@SourceEntityName").InnerText == this.Name && !businessRules.Exists(r => r.RuleName == nodRule.SelectSingleNode("@RuleName").InnerText))
                        this.businessRules.Add(new SilverBusinessRulesConfiguration(nodRule));
                }

                //Search
                foreach (XmlNode search in nodConfig.SelectNodes("Searches/Search"))
                {
                    // One search per Searches/Search element, in document order.
                    BusinessEntitySearch bSearch = new BusinessEntitySearch(search);
                    this.businessEntitySearches.Add(bSearch);
                }

                // Identifiers come from each base entity's own data domain, owned by BaseEntity,
                // and from every base property's input and label lookups, owned by LookUp. Domains
                // other than OleDB, OData and ESE add nothing.
                foreach (var baseEntityConfigurationMapping in this.baseEntityConfigurationMappings)
                {
                    switch (baseEntityConfigurationMapping.BaseEntity.Domain)
                    {
                        case CommonHelper.OleDBDataDomainName:
                            identifiers.Add(baseEntityConfigurationMapping.BaseEntity.Domain, baseEntityConfigurationMapping.BaseEntity.Domains.OleDB.OleDBIdentifier, IdentifierOwner.BaseEntity);
                            break;
                        case CommonHelper.ODataDataDomainName:
                            identifiers.Add(baseEntityConfigurationMapping.BaseEntity.Domain, baseEntityConfigurationMapping.BaseEntity.Domains.OData.Identifier, IdentifierOwner.BaseEntity);
                            break;
                        case CommonHelper.ESEDataDomainName:
                            identifiers.Add(baseEntityConfigurationMapping.BaseEntity.Domain, baseEntityConfigurationMapping.BaseEntity.Domains.ESE.Identifier, IdentifierOwner.BaseEntity);
                            break;
                    }

                    // Reads the base entity's property mappings, so lookup settings changed at
                    // business-entity level above are not what is collected here.
                    foreach (var propertyMapping in baseEntityConfigurationMapping.BaseEntity.PropertyMappings)
                    {
                        if (propertyMapping.InputControl.LookUp != null)
                        {
                            switch (propertyMapping.InputControl.LookUp.Domain)
                            {
                                case CommonHelper.OleDBDataDomainName:
                                    identifiers.Add(propertyMapping.InputControl.LookUp.Domain, propertyMapping.InputControl.LookUp.Domains.OleDB.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ODataDataDomainName:
                                    identifiers.Add(propertyMapping.InputControl.LookUp.Domain, propertyMapping.InputControl.LookUp.Domains.OData.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ESEDataDomainName:
                                    identifiers.Add(propertyMapping.InputControl.LookUp.Domain, propertyMapping.InputControl.LookUp.Domains.ESE.Identifier, IdentifierOwner.LookUp);
                                    break;
                            }

                        }
                        if (propertyMapping.LabelControl.LookUp != null)
                        {
                            switch (propertyMapping.LabelControl.LookUp.Domain)
                            {
                                case CommonHelper.OleDBDataDomainName:
                                    identifiers.Add(propertyMapping.LabelControl.LookUp.Domain, propertyMapping.LabelControl.LookUp.Domains.OleDB.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ODataDataDomainName:
                                    identifiers.Add(propertyMapping.LabelControl.LookUp.Domain, propertyMapping.LabelControl.LookUp.Domains.OData.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ESEDataDomainName:
                                    identifiers.Add(propertyMapping.LabelControl.LookUp.Domain, propertyMapping.LabelControl.LookUp.Domains.ESE.Identifier, IdentifierOwner.LookUp);
                                    break;
                            }
                        }
                    }
                }
                // Security filters and exceptions contribute their lookup identifiers by the same
                // domain switch.
                if (this.businessEntitySecurity != null)
                {
                    foreach (var securityFilter in this.businessEntitySecurity.Filters)
                    {
                        if (securityFilter.InLookUpConfiguration != null)
                        {
                            switch (securityFilter.InLookUpConfiguration.Domain)
                            {
                                case CommonHelper.OleDBDataDomainName:
                                    this.identifiers.Add(securityFilter.InLookUpConfiguration.Domain, securityFilter.InLookUpConfiguration.Domains.OleDB.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ODataDataDomainName:
                                    this.identifiers.Add(securityFilter.InLookUpConfiguration.Domain, securityFilter.InLookUpConfiguration.Domains.OData.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ESEDataDomainName:
                                    this.identifiers.Add(securityFilter.InLookUpConfiguration.Domain, securityFilter.InLookUpConfiguration.Domains.ESE.Identifier, IdentifierOwner.LookUp);
                                    break;
                            }

                        }
                    }
                    foreach (var securityException in this.businessEntitySecurity.Exceptions)
                    {
                        if (securityException.InLookUpConfiguration != null)
                        {
                            switch (securityException.InLookUpConfiguration.Domain)
                            {
                                case CommonHelper.OleDBDataDomainName:
                                    this.identifiers.Add(securityException.InLookUpConfiguration.Domain, securityException.InLookUpConfiguration.Domains.OleDB.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ODataDataDomainName:
                                    this.identifiers.Add(securityException.InLookUpConfiguration.Domain, securityException.InLookUpConfiguration.Domains.OData.Identifier, IdentifierOwner.LookUp);
                                    break;
                                case CommonHelper.ESEDataDomainName:
                                    this.identifiers.Add(securityException.InLookUpConfiguration.Domain, securityException.InLookUpConfiguration.Domains.ESE.Identifier, IdentifierOwner.LookUp);
                                    break;
                            }

                        }
                    }
                }
            }
            else
            {
                // Reached only when Instantiate was given a null node.
                errors.Add(new Error("BusinessEntityConfiguration not found."));
            }
        }

        /// <summary>
        /// Devuelve la propiedad buscada
        /// </summary>
        /// <param name="baseEntityName">Nombre de la entidad a la que pertenece la propiedad</param>
        /// <param name="propertyName">Nombre de la propiedad que se esta buscando</param>
        /// <returns>La propiedad de esa entidad con ese nombre o nulo si no esta o no existe la entidad</returns>
        public BusinessEntityPropertyMapping PropertyMapping(string baseEntityName, string propertyName)
        {
            // Filters by the business-level PropertyName, which may be a rename, then by base
            // entity name; returns the first match or null.
            List<BusinessEntityPropertyMapping> list = propertyMappings.FindAll(p => p.PropertyName == propertyName);
            return list.Find(p => p.Base.BaseEntityName == baseEntityName);
        }

        /// <summary>
        /// A dotted name such as "Customer.Name" is split into base entity and property and only
        /// the first two parts are used. A plain name in a SingleEntity composition returns the
        /// first mapping with that name. In other compositions a unique match is returned, and with
        /// duplicates the main base entity is preferred, then synced ones by ascending
        /// CrudPosition.
        /// </summary>
        public BusinessEntityPropertyMapping PropertyMapping(string propertyName)
        {
            BusinessEntityPropertyMapping bepm = null;
            if (propertyName.Contains("."))
            {
                string[] propertyNames = propertyName.Split('.');
                // Segments are trimmed, so "Customer . Name" resolves the same as "Customer.Name".
                bepm = this.PropertyMapping(propertyNames[0].Trim(), propertyNames[1].Trim());
            }
            else
            {
                BaseEntityConfigurationMapping baseEntityMapping = null;

                if (this.Composition == "SingleEntity")
                {
                    bepm = this.propertyMappings.Find(p => p.PropertyName == propertyName);
                }
                else
                {
                    List<BusinessEntityPropertyMapping> props = propertyMappings.FindAll(p => p.PropertyName == propertyName);

                    if (props.Count == 1)
                    {
                        bepm = props[0];
                    }
                    else
                    {
                        if (props.Count > 1)
                        {
                            // With duplicates, a mapping for which BehaviourIsMain holds must
                            // exist, since its Name is read in the next lookup.
                            baseEntityMapping = baseEntityConfigurationMappings.Find(p => p.BehaviourIsMain);
                            bepm = props.Find(p => p.Base.BaseEntityName == baseEntityMapping.Name);
                            if (bepm == null)
                            {
                                //Not in BaseEneityMain
                                //CrudPosition
                                baseEntityConfigurationMappings.Where(p => p.BehaviourIsSynced).OrderBy(p => p.CrudPosition).ToList().ForEach(b =>
                                {
                                    if (bepm == null)
                                    {
                                        bepm = props.Find(p => p.Base.BaseEntityName == b.Name);
                                    }
                                });
                            }
                        }
                    }
                }
            }
            // Null when no mapping matches, including when duplicates exist only in base entities
            // that are neither main nor synced.
            return bepm;
        }

        /// <summary>4.0
        /// El nombre técnico de la entidad de negocio
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        // <summary>4.0
        /// El nombre descriptivo de la entidad de negocio
        /// </summary>
        public string UiName
        {
            get
            {
                return uiName;
            }
            set
            {
                uiName = value;
            }
        }
        /// <summary>4.0
        /// Dominio al que pertenece la entidad de negocio, comunmente se estable dominios de negocio para cada aplicación
        /// </summary>
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }
        /// <summary>4.0
        /// Versión de la entidad de negocio
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }
        /// <summary>4.0
        /// Composición de la entidad de negocio
        /// </summary>
        public string Composition
        {
            get
            {
                return composition;
            }
        }
        /// <summary>
        /// Null when the cardTemplate attribute is absent.
        /// </summary>
        public string CardTemplate
        {
            get
            {
                return cardTemplate;
            }
        }
        public ReplyModeConfiguration ReplyModeConfiguration
        {
            get
            {
                return replyModeConfiguration;
            }
        }



        /// <summary>4.0
        /// Descripción de la entidad de negocio
        /// </summary>
        public string Description
        {
            // Read-only; null when the description attribute is absent.
            get
            {
                return description;
            }
        }
        // Para la url de google calendar
        public string GoogleAddToCalendarURL
        {
            get
            {
                return this.googleAddToCalendarURL;
            }
            set
            {
                this.googleAddToCalendarURL = value;
            }
        }
        public string GoogleMapsProperties
        {
            get
            {
                return this.googleMapsProperties;
            }
            set
            {
                this.googleMapsProperties = value;
            }
        }
        public string DefaultBusinessController
        {
            get
            {
                return this.defaultBusinessController;
            }
            set
            {
                this.defaultBusinessController = value;
            }
        }
        public string DefaultFilterMask
        {
            get
            {
                return this.defaultFilterMask;
            }
            set
            {
                this.defaultFilterMask = value;
            }
        }
        /// <summary>
        /// "single" unless overridden by the colMode attribute.
        /// </summary>
        public string ColMode
        {
            get
            {
                return this.colMode;
            }
            set
            {
                this.colMode = value;
            }
        }
        public string PreviewerClassName
        {
            get
            {
                return this.previewerClassName;
            }
            set
            {
                this.previewerClassName = value;
            }
        }
        /// <summary>
        /// 0 unless given by the previewSize attribute; the setter accepts any integer without
        /// checks.
        /// </summary>
        public int PreviewSize
        {
            get
            {
                return this.previewSize;
            }
            set
            {
                this.previewSize = value;
            }
        }
        public int PreviewerHeight
        {
            get
            {
                return this.previewerHeight;
            }
            set
            {
                this.previewerHeight = value;
            }
        }

        // use to Share & Collaborate
        public bool UseShareCollaborate
        {
            get
            {
                return this.useShareCollaborate;
            }
            set
            {
                this.useShareCollaborate = value;
            }
        }
        public bool BlockForUI
        {
            get
            {
                return this.blockForUI;
            }
            set
            {
                this.blockForUI = value;
            }
        }



        /// <summary>4.0
        /// Relación de mapeados de propiedades pertenecientes a la entidad de negocio de cara a la presentación
        /// Estos mapeados serán los que conforme el Map Entity (ME)
        /// </summary>
        public BusinessEntityPropertyMappings PropertyMappings
        {
            // The same list is searched by PropertyMapping and used to build the generated rules.
            get
            {
                return this.propertyMappings;
            }
            // Replacing the list afterwards does not regenerate BusinessRules or Identifiers,
            // which were computed from the list built during construction.
            set {
                this.propertyMappings = value;
            }
        }
        /// <summary>4.0
        /// Relación de Entidades que conforman el repositorio de información que será manejado por la entidad de negocio
        /// El contenedor de el propertyMappings
        /// </summary>
        public BaseEntityConfigurationMappings BaseEntityMappings
        {
            get
            {
                return this.baseEntityConfigurationMappings;
            }
            // Replacing the mappings afterwards does not rebuild property mappings, rules or
            // identifiers derived from them.
            set {
                this.baseEntityConfigurationMappings = value;
            }
        }
        /// <summary>4.0
        /// Metodos de BusinessEntityConfiguration (busquedas,datos, etc)
        /// </summary>
        public BusinessEntityMethods Methods
        {
            // Never null after Instantiate has been given a non-null node, even when there is no
            // Methods element.
            get
            {
                return this.businessEntityMethods;
            }
        }
        /// <summary>4.0
        /// Seguridad disponible en la entidad de negocio, para controlar quién puede hacer que
        /// </summary>
        public BusinessEntitySecurity Security
        {
            // Built from the Security child, or from a null node when there is none.
            get
            {
                return this.businessEntitySecurity;
            }
        }
        /// <summary>
        /// Disparadores para funcionalidades adicionales, no pertenecientes a ningún otro grupo
        /// </summary>
        public BusinessEntityTriggers Triggers
        {
            get
            {
                return this.businessEntityTriggers;
            }
            set
            {
                this.businessEntityTriggers = value;
            }
        }
        /// <summary>
        /// External reports
        /// </summary>
        public BusinessEntityExternalReports ExternalReports
        {
            get
            {
                return businessEntityExternalReports;
            }
            set
            {
                businessEntityExternalReports = value;
            }
        }
        public BusinessEntitySearches Searches
        {
            get
            {
                return this.businessEntitySearches;
            }
        }
        /// <summary>
        /// Callers should check this list, since parsing problems in the property-mapping step are
        /// recorded here instead of being thrown.
        /// </summary>
        public Errors Errors
        {
            get
            {
                return errors;
            }
        }
        /// <summary>
        /// Changing this afterwards does not move the instance to another solution's cache entry.
        /// </summary>
        public string SolutionName
        {
            get
            {
                return solutionName;
            }
            set
            {
                solutionName = value;
            }
        }
        /// <summary>
        /// Starts empty; Instantiate never fills it, so content comes only through this setter or
        /// the returned collection.
        /// </summary>
        public BusinessEntityPropertyExternalLinks ExternalLinks
        {
            get
            {
                return this.externalLinks;
            }
            set
            {
                this.externalLinks = value;
            }
        }
        /// <summary>
        /// Read-only; filled once at the end of Instantiate.
        /// </summary>
        public Identifiers Identifiers
        {
            get
            {
                return identifiers;
            }
        }

        /// <summary>
        /// Lista de reglas de negocio.
        /// </summary>
        public SilverBusinessRulesConfigurationList BusinessRules
        {
            // Order is required-field rules, then server-validation rules, then
            // deletion-prohibition and cascading-delete rules, then declared rules with new names.
            get
            {
                return businessRules;
            }
        }

    }
}
