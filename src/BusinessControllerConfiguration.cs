/*
 * Builds an in-memory model of one business controller from a configuration XmlDocument, and
 * creates new configuration documents. The main constructor finds the controller element by name,
 * correcting the name's case if needed. It reads the controller's attributes and child sections,
 * then walks its SilverBusinessEntities, resolving the main list, linked lists, copy actions and
 * matrix lists against the top-level sections of the same document. Every base entity mapping it
 * meets goes through InjectDomainSettings, which loads or reuses a BusinessObjectConfiguration
 * from the per-solution BusinessObjectCache. Problems are collected into Errors objects instead of
 * being thrown. The smaller classes parse the controller's Domain, ESERepository, ExtendedMethod
 * and Method nodes the same way, and BusinessControllerConfigurationFileManager builds a fresh
 * document seeded from App_Data/EssenceCore.xml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using Silver.Configuration;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Rules.Interfaces;
using Silver.Cache;
using Silver.Cache.Interfaces;
using Silver.Models.EditModel.Controller;
using Silver.Models.EditModel;

namespace Silver.Configuration
{
    /// <summary>
    /// Configuration of one business controller. The parameterless constructor leaves errors and
    /// every collection field null, so Errors, Entities, BusinessObjects and ExtendedMethods return
    /// null on such an instance until they are assigned.
    /// </summary>
    [Serializable()]
    [DataObject(true)]
    public class BusinessControllerConfiguration : IRuleBusinessControllerConfiguration, IDomainInjector
    {
        #region "Fields"
        /// <summary>
        /// Has no default. It is set only when the controller element is found, so it stays null
        /// when the lookup fails.
        /// </summary>
        private string name;
        /// <summary>
        /// Optional attributes default to an empty string, which lets the UiName getter call Length
        /// without a null check.
        /// </summary>
        private string uiName          = "";
        private string icon            = "";
        private string description     = "";
        private string group           = "";
        private string subGroup        = "";
        /// <summary>
        /// The three translation settings stay empty unless a non-empty solutionName matches a
        /// solution in the static application configuration.
        /// </summary>
        private string silverTranslationsIdentifier      = "";
        private string silverTranslationsDatabase       = "";
        private string silverTranslationsConnectionstring = "";
        /// <summary>
        /// Boolean attributes count as true only for "true" (any case) or "1". Any other value
        /// leaves them false.
        /// </summary>
        private bool isPublic          = false;
        private string createParams    = "";
        private bool showSaveAndNew    = false;
        private bool showSaveAndCopy   = false;
        private string searchControl   = "";
        private string viewerControl   = "";
        /// <summary>
        /// Collects problems found while parsing. The constructor creates it before its try block
        /// so both catch handlers can add to it.
        /// </summary>
        private Errors errors;

        private List<BusinessSubController> subControllers;
        private BusinessControllerDomains domains;
        private SilverBusinessEntityConfigurationMappings entities;
        /// <summary>
        /// Filled only by InjectDomainSettings. Each base entity mapping adds an entry, so the same
        /// business object can appear more than once.
        /// </summary>
        private BusinessObjectConfigurations businessObjectsConfiguration;
        private BusinessControllerExtendedMethods extendedMethods;
        private SilverBusinessEntityListConfiguration mainListConfiguration;
        private SilverSolutionSettings solutionSettings;
        /// <summary>
        /// Kept so InjectDomainSettings can look up BusinessObjects after construction. Because it
        /// is NonSerialized, it is null on a binary-deserialized copy.
        /// </summary>
        [NonSerialized]private XmlDocument docBusinessControllerConfiguration;
        [NonSerialized] private XmlDocument docSettings;
        /// <summary>
        /// Used here only to supply the file name that is stamped on list configurations.
        /// </summary>
        private ConfigurationFileReferences configFiles;
        private RolesEditModel roles;
        private KanbanModel kanban;
        private EventTriggers eventTriggers;

        #endregion

        #region "Constructor"

        public BusinessControllerConfiguration()
        {

        }

        /// <summary>
        /// Parses the controller named name from docBusinessControllersConfiguration. Only the
        /// configFiles construction can throw to the caller; all later failures, including a null
        /// name or solutionName, become entries in Errors. listName optionally replaces the main
        /// entity's list with another BusinessEntityList.
        /// </summary>
        public BusinessControllerConfiguration(string name, string applicationDirectory, XmlDocument docBusinessControllersConfiguration, string solutionName, XmlDocument applicationConfiguration, string listName = null)
        {
            // Built outside the try block, so an exception here reaches the caller instead of
            // Errors.
            this.configFiles = new ConfigurationFileReferences(
                applicationDirectory,
                solutionName,
                applicationConfiguration
                );

            errors = new Errors();
            docSettings = applicationConfiguration;
            docBusinessControllerConfiguration = docBusinessControllersConfiguration;

            try
            {

                // Collects every controller name so the requested name can be matched regardless
                // of case.
                var list = docBusinessControllersConfiguration.DocumentElement.SelectNodes("BusinessControllers/BusinessController/@name").Cast<XmlNode>().Select(x => x.Value).ToList();

                // The first case-insensitive match wins. For example, a request for "orders" finds
                // "Orders" when the document declares a controller named Orders.
                var correctControllerName = list.FirstOrDefault(x => x.ToLower() == name.ToLower());

                if (correctControllerName != null && name != correctControllerName)
                {
                    // The later XPath queries compare @name exactly, so the parameter is replaced
                    // with the declared spelling before they run.
                    name = correctControllerName;
                }


                XmlNode nodBusinessController = docBusinessControllersConfiguration.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + name + "']");

                // When no controller matches, every field except errors, configFiles and the two
                // documents keeps its default, and entities, extendedMethods and
                // businessObjectsConfiguration stay null.
                if (nodBusinessController == null)
                {
                    errors.Add(new Error("Referenced BusinessController configuration missing [" + name + "]. BusinessController names are case-sensitive."));
                }
                else
                {
                    // Gemeenschappelijke solution settings ook lezen en stoppen in controller.
                    solutionSettings = new SilverSolutionSettings(nodBusinessController.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings"));

                    // An empty solutionName skips the translation lookup, leaving the three
                    // translation strings empty.
                    if (solutionName.Length > 0)
                    {
                        // Matches the solution name exactly and case-sensitively.
                        SilverSolutionConfiguration solutionConfiguration = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(delegate(SilverSolutionConfiguration p) { return p.Name == solutionName; });

                        if (solutionConfiguration != null)
                        {
                            silverTranslationsConnectionstring = solutionConfiguration.SilverTranslationsOleDBConnectionString;
                            silverTranslationsIdentifier = solutionConfiguration.SilverTranslationsIdentifier;
                            silverTranslationsDatabase = solutionConfiguration.SilverTranslationsDatabase;
                        }

                    }
                    this.name = nodBusinessController.Attributes["name"].Value;

                    if (nodBusinessController.Attributes["description"] != null) description = nodBusinessController.Attributes["description"].Value;
                    if (nodBusinessController.Attributes["uiName"] != null) uiName = nodBusinessController.Attributes["uiName"].Value;
                    if (nodBusinessController.Attributes["icon"] != null) icon = nodBusinessController.Attributes["icon"].Value;

                    if (nodBusinessController.Attributes["group"] != null) group = nodBusinessController.Attributes["group"].Value;
                    if (nodBusinessController.Attributes["subGroup"] != null) subGroup = nodBusinessController.Attributes["subGroup"].Value;


                    if (nodBusinessController.Attributes["isPublic"] != null) isPublic = nodBusinessController.Attributes["isPublic"].Value.ToLower() == "true" || nodBusinessController.Attributes["isPublic"].Value == "1";

                    if (nodBusinessController.Attributes["createParams"] != null) createParams = nodBusinessController.Attributes["createParams"].Value;

                    if (nodBusinessController.Attributes["showSaveAndNew"] != null) showSaveAndNew = nodBusinessController.Attributes["showSaveAndNew"].Value.ToLower() == "true" || nodBusinessController.Attributes["showSaveAndNew"].Value == "1";
                    if (nodBusinessController.Attributes["showSaveAndCopy"] != null) showSaveAndCopy = nodBusinessController.Attributes["showSaveAndCopy"].Value.ToLower() == "true" || nodBusinessController.Attributes["showSaveAndCopy"].Value == "1";
                    if (nodBusinessController.Attributes["searchControl"] != null) searchControl = nodBusinessController.Attributes["searchControl"].Value;
                    if (nodBusinessController.Attributes["viewerControl"] != null) viewerControl = nodBusinessController.Attributes["viewerControl"].Value;


                    // domains is created only when a Domain child exists and otherwise stays null.
                    if (nodBusinessController.SelectSingleNode("Domain") != null)
                    {
                        domains = new BusinessControllerDomains(nodBusinessController.SelectSingleNode("Domain"));
                    }

                    XmlNodeList nodSubControllers = nodBusinessController.SelectNodes("SubController");

                    if (nodSubControllers != null)
                    {
                        // subControllers becomes a list here, empty when the controller has no
                        // SubController children.
                        subControllers = new List<BusinessSubController>();

                        foreach (XmlNode nodSubController in nodSubControllers)
                        {
                            subControllers.Add(new BusinessSubController(nodSubController));

                        }    
                    }
                    
                 
                    this.roles = nodBusinessController.TryParse<RolesEditModel>("Roles", null);
                    this.kanban = nodBusinessController.TryParse<KanbanModel>("Kanban", null);
                    this.eventTriggers = nodBusinessController.TryParse<EventTriggers>("EventTriggers", null);


                    // Both collections must exist before the entity loop, because
                    // InjectDomainSettings adds to businessObjectsConfiguration from inside it.
                    entities = new SilverBusinessEntityConfigurationMappings();
                    businessObjectsConfiguration = new BusinessObjectConfigurations();

                    // save entities
                    SilverBusinessEntityConfigurationMapping businessEntityMapping = null;
                    // These are the entity references under this controller. Their full
                    // definitions live in the document's top-level sections.
                    XmlNodeList nodSilverBusinessEntities = docBusinessControllersConfiguration.DocumentElement.SelectNodes("BusinessControllers/BusinessController[@name='" + name + "']/SilverBusinessEntities/SilverBusinessEntity");


                    foreach (XmlNode nodSilverBusinessEntity in nodSilverBusinessEntities)
                    {
                        // Each entity is handled in its own try block, so one bad entity records
                        // an error and the loop moves on to the next.
                        try
                        {
                            businessEntityMapping = new SilverBusinessEntityConfigurationMapping(nodSilverBusinessEntity);

                            // Only the exact Behaviour "Main" builds the main list. If several
                            // entities are Main, the last one processed sets
                            // mainListConfiguration.
                            if (businessEntityMapping.Behaviour == "Main")
                            {
                                // Resolves the reference to its definition in the top-level
                                // SilverBusinessEntities section by the mapping's name.
                                XmlNode nodSilverBusinessEntityReferenceInEntityConfiguration = nodSilverBusinessEntity.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + businessEntityMapping.Name + "']");

                                XmlNode nodMainList = nodSilverBusinessEntityReferenceInEntityConfiguration.SelectSingleNode("MainList/BusinessEntityList");

                                if (nodMainList != null)
                                {
                                    // Finds the list named by the MainList's baseListName
                                    // attribute. This lookup serves only to check that the list
                                    // exists.
                                    XmlNode nodBusinessEntityList = nodMainList.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + nodMainList.Attributes["baseListName"].Value + "']");

                                    // A requested listName overrides the base list. The comparison
                                    // ignores case: the XPath translate lowercases A-Z in each
                                    // @name, and the argument is lowercased with the invariant
                                    // culture, so "OrderList" matches a list named "ORDERLIST".
                                    if (listName != null)
                                    {
                                        string lcListName = listName.ToLowerInvariant();
                                        XmlNode otherList = nodMainList.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[translate(@name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + lcListName + "']");
                                        if (otherList != null)
                                        {
                                            nodBusinessEntityList = otherList;
                                        }
                                        else
                                        {
                                            errors.Add(new Error("SilverBusinessEntityConfiguration ctor: Referenced BusinessEntityList not found [" + listName + "] retreat to main list"));
                                            // Resetting listName makes the list configuration
                                            // below fall back to the entity's own main list, and
                                            // the error records that fallback.
                                            listName = null;
                                        }
                                    }
                                    if (nodBusinessEntityList != null)
                                    {
                                        // Built from the MainList node plus the optional override
                                        // name, not from the node that was just located.
                                        mainListConfiguration = new SilverBusinessEntityListConfiguration(nodMainList, listName);
                                        // When the list configuration did not resolve an entity,
                                        // the entity definition is looked up by the list's
                                        // SilverBusinessEntityName and parsed.
                                        if (mainListConfiguration.EntityConfiguration == null) 
                                        {
                                            XmlNode nodEntityDefinition = nodMainList.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + mainListConfiguration.SilverBusinessEntityName + "']");
                                            mainListConfiguration.EntityConfiguration = SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(nodEntityDefinition);
                                            
                                        }
                                        // Only the file name of the controllers configuration is
                                        // stored. Path.GetFileName drops the directory part.
                                        mainListConfiguration.Base.SilverConfigurationServerAddress = solutionSettings.ConfigurationServerAddress;
                                        mainListConfiguration.Base.SilverBusinessControllerConfigurationFileName = Path.GetFileName(configFiles.BusinessControllersConfigurationFile);

                                        // Domain inject

                                        if (mainListConfiguration.EntityConfiguration != null)
                                        {

                                            foreach (var bemc in mainListConfiguration.EntityConfiguration.Base.BaseEntityMappings)
                                            {
                                                InjectDomainSettings(bemc.BaseEntity, solutionName);
                                            }
                                        }


                                        // The list's own errors are merged into the controller's
                                        // errors so callers see everything in one place.
                                        foreach (Error error in (List<Error>)mainListConfiguration.Errors)
                                        {
                                            this.errors.Add(error);
                                        }
                                    }
                                    else
                                    {
                                        // The message names the MainList node's name attribute.
                                        errors.Add(new Error("SilverBusinessEntityConfiguration ctor: Referenced BusinessEntityList not found [" + nodMainList.Attributes["name"].Value + "]"));
                                    }
                                }
                                else
                                {
                                    errors.Add(new Error("Entity [" + businessEntityMapping.Name + "] lacks MainList configuration"));
                                }

                            }



                            // Only entity configurations without errors get their linked lists,
                            // copy actions and matrix lists resolved and are added to Entities.
                            // Entities with errors are left out of Entities, but their base
                            // mappings are still injected below.
                            if (businessEntityMapping.SilverBusinessEntityConfiguration.Errors.Count == 0)
                            {


                                // Add all really used BusinessEntityLists here
                                // Indien er meerdere listen gewisseld kunnen worden dan moeten deze ook geinjecteerd worden

                                foreach (SilverBusinessEntityListConfiguration le in businessEntityMapping.SilverBusinessEntityConfiguration.LinkedLists)
                                {
                                    foreach (SilverCopyAction ca in le.CopyActions)
                                    {
                                        // Among a linked list's copy actions, only those with
                                        // SourceType exactly "list" have their target entity's
                                        // business objects injected.
                                        if (ca.SourceType == "list")
                                        {
                                            if (ca.TargetEntityConfiguration != null)
                                            {
                                                foreach (var bemc in ca.TargetEntityConfiguration.BaseEntityMappings)
                                                {
                                                    InjectDomainSettings(bemc.BaseEntity, solutionName);
                                                }
                                            }
                                        }
                                    }

                                    // Each linked list's Base is replaced with a configuration
                                    // built from the top-level list named by BaseListName, then
                                    // stamped with the same server address and file name as the
                                    // main list.
                                    XmlNode nodBaseList = nodSilverBusinessEntity.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + le.BaseListName + "']");

                                    le.Base = new BusinessEntityListConfiguration(nodBaseList);
                                    le.Base.SilverConfigurationServerAddress = solutionSettings.ConfigurationServerAddress;
                                    le.Base.SilverBusinessControllerConfigurationFileName = Path.GetFileName(configFiles.BusinessControllersConfigurationFile);

                                    if (le.EntityConfiguration != null)
                                    {

                                        foreach (var bemc in le.EntityConfiguration.Base.BaseEntityMappings)
                                        {
                                            InjectDomainSettings(bemc.BaseEntity, solutionName);
                                        }

                                    }
                                }

                                // Entity-level copy actions are injected whatever their
                                // SourceType, provided they have a target entity configuration.
                                foreach (SilverCopyAction ca in businessEntityMapping.SilverBusinessEntityConfiguration.CopyActions)
                                {
                                    if (ca.TargetEntityConfiguration!=null)
                                    {

                                        foreach (var bemc in ca.TargetEntityConfiguration.BaseEntityMappings)
                                        {
                                            InjectDomainSettings(bemc.BaseEntity, solutionName);
                                        }

                                    }
                                }



                                foreach (SilverBusinessEntityMatrixList ml in businessEntityMapping.SilverBusinessEntityConfiguration.MatrixLists)
                                {
                                    // The matrix entity is resolved from the top-level
                                    // BusinessEntities section by the MatrixEntity name before its
                                    // base mappings are injected.
                                    ml.MatrixEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodSilverBusinessEntity.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + ml.MatrixEntity + "']"));

                                    foreach (var bemc in ml.MatrixEntityConfiguration.BaseEntityMappings)
                                    {
                                        InjectDomainSettings(bemc.BaseEntity, solutionName);
                                    }
                                }


                                // The mapping is added only after all its linked parts have been
                                // resolved.
                                entities.Add(businessEntityMapping);
                            }

                            // Runs whether or not the entity configuration had errors, so its
                            // business objects are loaded in either case.
                            if (businessEntityMapping.SilverBusinessEntityConfiguration.Base != null)
                            {

                                foreach (var bemc in businessEntityMapping.SilverBusinessEntityConfiguration.Base.BaseEntityMappings)
                                {
                                    InjectDomainSettings(bemc.BaseEntity, solutionName);
                                }

                            }

                            // Voeg fouten toe vanuit SilverBusinessEntityConfiguration
                            this.errors.AddRange(businessEntityMapping.SilverBusinessEntityConfiguration.Errors);
                        }
                        catch (Exception ex)
                        {
                            // businessEntityMapping keeps the previous iteration's value if its
                            // constructor throws. The error message carries only the exception
                            // text.
                            errors.Add(new Error("Error adding SilverBusinessEntityConfiguration to Controller: " + ex.Message));
                        }
                    }


                    // Created whenever the controller is found, so ExtendedMethods is an empty
                    // list when there is no ExtendedMethods element.
                    extendedMethods = new BusinessControllerExtendedMethods();

                    if (nodBusinessController.SelectSingleNode("ExtendedMethods")  != null)
                    {
                        XmlNodeList nodExtendedMethods = nodBusinessController.SelectNodes("ExtendedMethods/ExtendedMethod");

                        foreach (XmlNode nodExtendedMethod in nodExtendedMethods)
                        {
                            extendedMethods.Add(new BusinessControllerExtendedMethod(nodExtendedMethod));
                        }

                        // The enricher is created once, and only when at least one extended method
                        // has a Security section. Each of those sections is then enriched with it.
                        if (extendedMethods.Exists(p => p.Security != null))
                        {
                            var enricher = new ConfigurationEnricher(solutionName, docBusinessControllersConfiguration);

                            foreach (var item in extendedMethods.FindAll(p => p.Security != null))
                            {
                                item.Security.EnrichConfiguration(enricher);
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-entity handler ends parsing. Fields assigned up to
                // that point keep their values.
                errors.Add(new Error("Error in BusinessControllerConfiguration: " + ex.Message));
            }

        }

        /// <summary>
        /// Passes the injector to every collected business object in collection order.
        /// businessObjectsConfiguration is null when the controller was not found or the
        /// parameterless constructor was used, and the foreach then throws.
        /// </summary>
        public void InjectDomain(DomainInjector domainInjector)
        {
            foreach (var bo in businessObjectsConfiguration)
            {
                bo.InjectDomain(domainInjector);
            }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Returns this same instance, not a copy.
        /// </summary>
        public BusinessControllerConfiguration GetConfiguration()
        {
            return this;
        }

        #endregion

        #region "Properties"
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string UiName
        {
            // Falls back to the controller name when no uiName attribute was given. For example,
            // uiName "" and name "Orders" returns "Orders".
            get {
                if (uiName.Length > 0)
                    return uiName;
                else
                    return name;
            
            }
            set { uiName = value; }
        }

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        public string SubGroup
        {
            get { return subGroup; }
            set { subGroup = value; }
        }

        /// <summary>
        /// The translation settings, IsPublic and the save flags are read-only. They can only be
        /// set by the parsing constructor.
        /// </summary>
        public string SilverTranslationsDatabase
        {
            get { return silverTranslationsDatabase; }
        }

        public string SilverTranslationsIdentifier
        {
            get { return silverTranslationsIdentifier; }
        }

        public string SilverTranslationsConnectionString
        {
            get { return silverTranslationsConnectionstring; }
        }

        public bool IsPublic
        {
            get { return isPublic; }
        }

        public string CreateParams
        {
            get { return createParams; }
            set { createParams = value; }
        }

        public bool ShowSaveAndNew
        {
            get { return showSaveAndNew; }
        }

        public bool ShowSaveAndCopy
        {
            get { return showSaveAndCopy; }
        }


        public string SearchControl
        {
            get { return searchControl; }
            set { searchControl = value; }
        }

        public string ViewerControl
        {
            get { return viewerControl; }
            set { viewerControl = value; }
        }

        public BusinessControllerDomains Domains
        {
            get { return domains; }
            set { domains = value; }
        }

        public List<BusinessSubController> SubControllers
        {
            get { return subControllers; }
            set { subControllers = value; }
        }

        public RolesEditModel Roles
        {
            get { return roles; }
            set { roles = value; }
        }

        public KanbanModel Kanban
        {
            get { return kanban; }
            set { kanban = value; }
        }

        public EventTriggers EventTriggers
        {
            get { return eventTriggers; }
            set { eventTriggers = value; }
        }


        /// <summary>
        /// When serialized with XmlSerializer, this collection is written under a BusinessEntities
        /// element instead of the property name.
        /// </summary>
        [XmlArray(ElementName = "BusinessEntities")]
        public SilverBusinessEntityConfigurationMappings Entities
        {
            get { return entities; }
            set { entities = value; }
        }


        public BusinessObjectConfigurations BusinessObjects
        {
            get { return businessObjectsConfiguration; }
        }

        public Errors Errors
        {
            get { return errors; }
        }

        public BusinessControllerExtendedMethods ExtendedMethods
        {
            get {return extendedMethods;}
        }

        /// <summary>
        /// Stays null unless a Main entity's list was found and built.
        /// </summary>
        public SilverBusinessEntityListConfiguration MainListConfiguration
        {
            get { return mainListConfiguration; }
            set { mainListConfiguration = value; }
        }


        public SilverSolutionSettings SolutionSettings
        {
            get { return solutionSettings; }
            set { solutionSettings = value; }
        }

        /// <summary>
        /// Finds the BusinessObject whose name and domain both match the base entity, then reuses
        /// the solution's cached configuration or parses and caches a new one. In either case the
        /// result is added to businessObjectsConfiguration. The cache is looked up by name only, so
        /// two base entities with the same BusinessObjectName get the same cached object. When no
        /// BusinessObject matches, nothing is added.
        /// </summary>
        private void InjectDomainSettings(BaseEntityConfiguration bec, string solutionName)
        {
            XmlNode nodBaseBusinessObjects = docBusinessControllerConfiguration.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + bec.BusinessObjectName + "' and @domain='" + bec.Domain + "']");

            if (nodBaseBusinessObjects != null)
            {

                BusinessObjectConfiguration boc = null;
                
                string boName = nodBaseBusinessObjects.Attributes["name"].Value;
                
                // The cache is chosen per solutionName, so solutions do not share entries.
                ICacheable cachedBusinessObject = BusinessObjectCache.GetCache(solutionName).Get(boName);

                if (cachedBusinessObject != null)
                {
                    // The cache returns ICacheable, so the entry is cast back to the configuration
                    // type.
                    boc = (BusinessObjectConfiguration)cachedBusinessObject;
                    businessObjectsConfiguration.Add(boc);
                }
                else
                {            
                    boc = new BusinessObjectConfiguration(nodBaseBusinessObjects);
                    businessObjectsConfiguration.Add(boc);
                    // Cached after it is added here, so the next base entity with the same name
                    // takes the cached branch.
                    BusinessObjectCache.GetCache(solutionName).Add(boc.Name, boc);
                }
            }
        }

        private void SerializeToXmlNode(object theObject, string elementName, XmlNode parentNode)
        {
        }

        #endregion
    }

    /// <summary>
    /// Creates a new configuration document in memory. It does not save anything to disk.
    /// </summary>
    public class BusinessControllerConfigurationFileManager
    {
        public XmlDocument CreateNew(string applicationPath)
        {
            XmlDocument doc = new XmlDocument();


            // Skeleton with empty SolutionSettings children and one empty element per top-level
            // section, referencing SilverConfiguration.xsd as its schema.
            string xml = "<?xml version='1.0' encoding='UTF-8'?>" +
                "<SilverConfiguration xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='SilverConfiguration.xsd' version='1.0'><SolutionSettings><SolutionName/><SolutionFileName/><Stylesheet/><SilverTranslationsDatabase/><MenuFile/><ConfigurationServerAddress/></SolutionSettings>" +
                              "<SilverUserControls></SilverUserControls>" +
                              "<BusinessControllers></BusinessControllers>" +
                              "<SilverBusinessEntities></SilverBusinessEntities>" +
                              "<BusinessEntityLists></BusinessEntityLists>" +
                              "<BusinessEntities></BusinessEntities>" +
                              "<BusinessObjects></BusinessObjects>" +
                              "<BaseEntities></BaseEntities>" +
                              "<LookUps></LookUps>" +
                              "<CopyActions></CopyActions>" +
                               "</SilverConfiguration>";


            doc.LoadXml(xml);


            //Haal de ontbrekede gegevens uit een nieuw bestand.

            XmlDocument docEssenceCore = new XmlDocument();

            // The template path is applicationPath/App_Data/EssenceCore.xml. Load errors such as a
            // missing file are not caught and reach the caller.
            docEssenceCore.Load(Path.Combine(applicationPath, "App_Data", "EssenceCore.xml"));

            // Kopieer de controllers

            XmlNode nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BusinessControllers");

            // Each section's content is replaced wholesale with the template's content. A section
            // missing from the template leaves nodStore null and throws. SilverUserControls and
            // CopyActions are not copied and stay empty.
            doc.DocumentElement.SelectSingleNode("BusinessControllers").InnerXml = nodStore.InnerXml;


            // Kopieer de SilverBusinessEntities

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("SilverBusinessEntities");

            doc.DocumentElement.SelectSingleNode("SilverBusinessEntities").InnerXml = nodStore.InnerXml;


            // Kopieer de  BusinessEntityLists

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BusinessEntityLists");

            doc.DocumentElement.SelectSingleNode("BusinessEntityLists").InnerXml = nodStore.InnerXml;

            // Kopieer de BusinessEntityLists

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BusinessEntityLists");

            doc.DocumentElement.SelectSingleNode("BusinessEntityLists").InnerXml = nodStore.InnerXml;


            // Kopieer de BusinessEntities

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BusinessEntities");

            doc.DocumentElement.SelectSingleNode("BusinessEntities").InnerXml = nodStore.InnerXml;


            // Kopieer de BusinessObjects

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BusinessObjects");

            doc.DocumentElement.SelectSingleNode("BusinessObjects").InnerXml = nodStore.InnerXml;



            // Kopieer de BaseEntities

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("BaseEntities");

            doc.DocumentElement.SelectSingleNode("BaseEntities").InnerXml = nodStore.InnerXml;

            // Kopieer de LookUps

            nodStore = docEssenceCore.DocumentElement.SelectSingleNode("LookUps");

            doc.DocumentElement.SelectSingleNode("LookUps").InnerXml = nodStore.InnerXml;


            // Callers get the filled document and must persist it themselves if needed.
            return doc;

        }
    }

    /// <summary>
    /// A list of controller configurations exposed as a data-binding source.
    /// </summary>
    [Serializable()]
    [DataObject(true)]
    public class BusinessControllerConfigurations : List<BusinessControllerConfiguration>
    {
        #region "Functions"

        /// <summary>
        /// The default Select method for data binding. It returns the list itself.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<BusinessControllerConfiguration> GetEntities()
        {
            return this;
        }
        #endregion
    }

    /// <summary>
    /// Holds the controller's Domain settings, which currently consist only of an optional
    /// ESERepository. The constructor does not throw; parse problems go into this object's own
    /// Errors.
    /// </summary>
    [Serializable()]
    public class BusinessControllerDomains
    {
        private BusinessControllerDomainsESERepository eSERepository;
        private Errors errors = new Errors();
        public BusinessControllerDomains()
        {
        }

        /// <summary>
        /// A null node leaves eSERepository null and records no error.
        /// </summary>
        public BusinessControllerDomains(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    if (nodConfig.SelectSingleNode("ESERepository") != null)
                    {
                        eSERepository = new BusinessControllerDomainsESERepository(nodConfig.SelectSingleNode("ESERepository"));
                    }
                }
                catch (Exception exc)
                {
                    errors.Add(new Error("Error reading BusinessControllerDomain_node: " + exc.Message));
                }            
            }
        }


        public BusinessControllerDomainsESERepository ESERepository
        {
            get { return eSERepository; }
            set { eSERepository = value; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }



    }
    /// <summary>
    /// Holds the termID of an ESERepository node. It stays 0 when the attribute is absent or cannot
    /// be parsed.
    /// </summary>
    [Serializable()]
    public class BusinessControllerDomainsESERepository
    {
        private int termID = 0;
        private Errors errors = new Errors();
        public BusinessControllerDomainsESERepository()
        {
        }

        public BusinessControllerDomainsESERepository(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // int.Parse throws for values such as "12a" or out-of-range numbers. The catch
                    // records the error and termID keeps 0.
                    if (nodConfig.Attributes["termID"] != null) termID = int.Parse(nodConfig.Attributes["termID"].Value);
                }
                catch (Exception exc)
                {
                    errors.Add(new Error("Error reading termID_attribute: " + exc.Message));
                }

            }
        }



        public int TermID
        {
            get { return termID; }
            set { termID = value; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }

    /// <summary>
    /// One extended method of a controller, parsed from an ExtendedMethod node with its Security,
    /// Method, Domain and URL children. The controller enriches its Security section after
    /// construction.
    /// </summary>
    [Serializable()]
    public class BusinessControllerExtendedMethod
    {
        private string name;
        private string uiName              = "";
        private string accessKey           = "";
        /// <summary>
        /// Unlike the other string fields, domain has no default and stays null when the attribute
        /// is absent.
        /// </summary>
        private string domain;
        private string buttonState         = "";
        private string accumulatedUIMessage = "";
        private string executeConfirmation = "";
        /// <summary>
        /// Not read from XML. This field, buttonState and accumulatedUIMessage are set only through
        /// their property setters.
        /// </summary>
        private bool validationResult      = false;
        private bool inline                = false;
        /// <summary>
        /// These two flags default to true. Only an explicit "false" (any case) or "0" turns them
        /// off.
        /// </summary>
        private bool updatePermissionsRequired = true;
        private bool batchExecutionAllowed = true;
        private ExtendedMethodDomain domains;
        private BusinessControllerExtendedMethodReferences methodReferences;
        private UrlConstruction successUrl;
        private UrlConstruction failureUrl;
        private SecurityConfiguration security = null;
        private Errors errors = new Errors();

        public BusinessControllerExtendedMethod()
		{
		}

        /// <summary>
        /// The name attribute is required. If it is missing, Attributes["name"] is null, the
        /// resulting exception is caught, and every later step of the constructor is skipped.
        /// </summary>
        public BusinessControllerExtendedMethod(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    name = nodConfig.Attributes["name"].Value;

                    if (nodConfig.Attributes["accessKey"] != null) accessKey = nodConfig.Attributes["accessKey"].Value;
                    if (nodConfig.Attributes["uiName"] != null) uiName = nodConfig.Attributes["uiName"].Value;
                    if (nodConfig.Attributes["domain"] != null) domain = nodConfig.Attributes["domain"].Value;
                    if (nodConfig.Attributes["executeConfirmation"] != null) executeConfirmation = nodConfig.Attributes["executeConfirmation"].Value;
                    // inline turns on only for "true" or "1". It is the opposite sense of the two
                    // flags that follow.
                    if (nodConfig.Attributes["inline"] != null && (nodConfig.Attributes["inline"].Value.ToLower() == "true" || nodConfig.Attributes["inline"].Value == "1")) inline = true;
                    if (nodConfig.Attributes["updatePermissionsRequired"] != null && (nodConfig.Attributes["updatePermissionsRequired"].Value.ToLower() == "false" || nodConfig.Attributes["updatePermissionsRequired"].Value == "0")) updatePermissionsRequired = false;
                    if (nodConfig.Attributes["batchExecutionAllowed"] != null && (nodConfig.Attributes["batchExecutionAllowed"].Value.ToLower() == "false" || nodConfig.Attributes["batchExecutionAllowed"].Value == "0")) batchExecutionAllowed = false;

                    // security stays null without a Security child. The controller enriches only
                    // methods whose security is set.
                    if (nodConfig.SelectSingleNode("Security") != null)
                        security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));

                    XmlNodeList nodMethodReferencesCollection = nodConfig.SelectNodes("Method");

                    // Created even when there are no Method children, giving an empty list. An
                    // exception thrown by a reference constructor is caught below, leaving the
                    // list partly filled.
                    methodReferences = new BusinessControllerExtendedMethodReferences();

                    foreach (XmlNode nodMethodReference in nodMethodReferencesCollection)
                    {
                        methodReferences.Add(new BusinessControllerExtendedMethodReference(nodMethodReference));
                    }

                    if (nodConfig.SelectSingleNode("Domain") != null) domains = new ExtendedMethodDomain(nodConfig.SelectSingleNode("Domain"));

                    if (nodConfig.SelectSingleNode("SuccessUrl") != null)
                    {
                        successUrl = new UrlConstruction(nodConfig.SelectSingleNode("SuccessUrl"));
                    }

                    if (nodConfig.SelectSingleNode("FailureUrl") != null)
                    {
                        failureUrl = new UrlConstruction(nodConfig.SelectSingleNode("FailureUrl"));
                    }


                }
                catch (Exception exc)
                {
                    errors.Add(new Error("Error reading BusinessControllerExtendedMethod_node: " + exc.Message));
                }
            }
            else
            {
                // A null node records this error and leaves every field at its default.
                errors.Add(new Error("BusinessControllerExtendedMethod not found."));
            }

        }

        public string Name
        {
            get { return name; }
        }

        public string UiName
        {
            get {
                // Falls back to the method name when no uiName attribute was given.
                if (uiName.Length > 0)
                    return uiName;
                else
                    return name;
            
            }
            set { uiName = value; }
        }

        public string AccessKey
        {
            get { return accessKey; }
        }

        public string Domain
        {
            get { return domain; }
        }

        public string ExecuteConfirmation
        {
            get { return executeConfirmation; }
            set{executeConfirmation = value;}
        }

        public SecurityConfiguration Security
        {
            get { return security; }
        }

        public BusinessControllerExtendedMethodReferences MethodReferences
        {
            get { return methodReferences; }
        }

        public ExtendedMethodDomain Domains
        {
            get { return domains; }
        }


        public bool ValidationResult
        {
            get { return validationResult;}
            set { validationResult = value;}
        }

        public bool Inline
        {
            get { return inline;}
            set { inline = value;}
        }

        public bool UpdatePermissionsRequired
        {
            get { return updatePermissionsRequired;}
            set { updatePermissionsRequired = value;}
        }

        public bool BatchExecutionAllowed
        {
            get { return batchExecutionAllowed;}
            set { batchExecutionAllowed = value;}
        }

       
        public string ButtonState
        {
            get { return buttonState;}
            set { buttonState = value;}
        }

        public string AccumulatedUIMessage
        {
            get { return accumulatedUIMessage;}
            set { accumulatedUIMessage = value;}
        }
     

        public Errors Errors
        {
            get { return errors; }
        }

        public UrlConstruction SuccessUrl
        {
            get { return successUrl; }
        }

        public UrlConstruction FailureUrl
        {
            get { return failureUrl; }
        }
    }

    /// <summary>
    /// A Method reference inside an extended method. It carries a target name and origin, a type
    /// that defaults to "Method", and optional success and failure URLs.
    /// </summary>
    [Serializable()]
    public class BusinessControllerExtendedMethodReference
    {
        private string name;
        private string origin;
        private string type = "Method";
        private UrlConstruction failureUrlConstruction;
        private UrlConstruction successUrlConstruction;
        private Errors errors = new Errors();

        public BusinessControllerExtendedMethodReference()
		{
		}

        public BusinessControllerExtendedMethodReference(XmlNode nodConfig)
        {
            // There is no try block here. A missing name or origin attribute throws out of this
            // constructor, and the enclosing BusinessControllerExtendedMethod constructor catches
            // it.
            if (nodConfig != null)
            {
                name = nodConfig.Attributes["name"].Value;
                origin = nodConfig.Attributes["origin"].Value;

                if (nodConfig.Attributes["type"] != null) type = nodConfig.Attributes["type"].Value;

                if (nodConfig.SelectSingleNode("SuccessUrl") != null)
                {
                    successUrlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("SuccessUrl"));
                }

                if (nodConfig.SelectSingleNode("FailureUrl") != null)
                {
                    failureUrlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("FailureUrl"));
                }

            }
            else
            {
                errors.Add(new Error("BusinessControllerExtendedMethodReference not found."));
            }
        }

        public string Name
        {
            get { return name; }
        }

        public string Origin
        {
            get { return origin; }
        }

        public string Type
        {
            get { return type; }
        }

        public UrlConstruction FailureUrlConstruction
        {
            get { return failureUrlConstruction; }
        }

        public UrlConstruction SuccessUrlConstruction
        {
            get { return successUrlConstruction; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }

    /// <summary>
    /// Plain list of method references. It adds no members of its own.
    /// </summary>
    [Serializable()]
    public class BusinessControllerExtendedMethodReferences : List<BusinessControllerExtendedMethodReference>
    {
    }


    /// <summary>
    /// The extended methods of one controller, exposed as a data-binding source whose Select method
    /// returns the list itself.
    /// </summary>
    [Serializable()]
    [DataObject(true)]
    public class BusinessControllerExtendedMethods : List<BusinessControllerExtendedMethod>
    {
        #region "Functions"

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<BusinessControllerExtendedMethod> GetMethods()
        {
            return this;
        }
        #endregion
    }



}
