/*
 * Builds the configuration of one named business entity from the whole solution XML document and
 * keeps it in a per-solution cache. A node's name attribute is the key: the constructor finds the
 * SilverBusinessEntities entry with that name and gathers from sibling sections the matching
 * business controller, base business entity and methods, linked and matrix lists, copy actions,
 * prints, exports and domains. Problems are mostly added to Errors rather than thrown. Callers go
 * through GetSilverBusinessEntityConfiguration, which caches the instance and then attaches entity
 * configurations to the linked lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Core;
using Silver.Cache;
using Silver.Cache.Interfaces;
using System.Xml.Serialization;

namespace Silver.Configuration
{
    [Serializable]
    [XmlType(TypeName = "SilverBusinessEntity")]
    public class SilverBusinessEntityConfiguration : ICacheable
    {
        private string name;
        private string uiName = "";
        private string businessEntityName;
        private string silverBusinessEntityListName;
        private string displayText;
        private string businessControllerName = "";
        private BusinessEntityConfiguration _baseConfiguration;
        private SilverBusinessEntityDomains domains;
        private BusinessEntityMethods businessEntityMethods;
        private string pageDetailsLayout;

        private SilverBusinessEntityListConfigurations linkedLists = new SilverBusinessEntityListConfigurations();
        private SilverBusinessEntityMatrixLists matrixLists = new SilverBusinessEntityMatrixLists();
        private SilverCopyActions copyActions = new SilverCopyActions();

        private SilverPrints prints = new SilverPrints();
        private SilverExports exports = new SilverExports();

        private Identifiers identifiers = new Identifiers();
        private Errors errors = new Errors();

        /// <summary>
        /// Instances come only from the static factory below, which also puts them in the cache.
        /// </summary>
        private SilverBusinessEntityConfiguration() { }

        /// <summary>
        /// Every lookup searches the owner document's root, so nodConfig supplies only the name
        /// attribute, and the first SilverBusinessEntity with that name in the document is the one
        /// read.
        /// </summary>
        private SilverBusinessEntityConfiguration(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // The solution name selects the cache that copy actions are shared through, and it
                // must be present in the document.
                string businessSolutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                name = nodConfig.Attributes["name"].Value;
                XmlNode silverBusinessEntityConfigurationNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + name + "']");
                if (silverBusinessEntityConfigurationNode != null)
                {
                    if (silverBusinessEntityConfigurationNode.Attributes["uiName"] != null)
                    {
                        uiName = silverBusinessEntityConfigurationNode.Attributes["uiName"].Value;
                    }
                    if (silverBusinessEntityConfigurationNode.Attributes["displayText"] != null)
                    {
                        displayText = silverBusinessEntityConfigurationNode.Attributes["displayText"].Value;
                    }
                    if (silverBusinessEntityConfigurationNode.Attributes["pageDetailsLayout"] != null)
                    {
                        pageDetailsLayout = silverBusinessEntityConfigurationNode.Attributes["pageDetailsLayout"].Value;
                    }
                    // Unlike uiName, displayText and pageDetailsLayout, these two attributes are
                    // required and throw when missing.
                    silverBusinessEntityListName = silverBusinessEntityConfigurationNode.Attributes["silverBusinessEntityListName"].Value;
                    businessEntityName = silverBusinessEntityConfigurationNode.Attributes["businessEntityName"].Value;

                    // The controller is matched on the entity's own name, not on
                    // businessEntityName; with no match, BusinessControllerName stays an empty
                    // string.
                    XmlNode businessControllerNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + name + "']");
                    if (businessControllerNode != null)
                    {
                        businessControllerName = businessControllerNode.Attributes["name"].Value;
                    }

                    // The base entity is found through businessEntityName, which can differ from
                    // this entity's name; when it is missing, an error is recorded and Methods
                    // stays null.
                    XmlNode businessEntityNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']");
                    if (businessEntityNode != null)
                    {
                        // A failure here is recorded, and the entity then has no methods.
                        try
                        {
                            _baseConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(businessEntityNode);
                        }
                        catch (Exception ex)
                        {
                            errors.Add(new Error("Error adding BusinessEntityConfiguration: " + ex.Message));
                        }

                        // Methods is created only when the BusinessEntity node exists, even if
                        // building the base configuration failed.
                        businessEntityMethods = new BusinessEntityMethods();
                        // Every base method is kept unless the entity lists a Method of the same
                        // name with suppress="true".
                        if (_baseConfiguration != null)
                        foreach (BusinessEntityMethod method in _baseConfiguration.Methods)
                        {
                            XmlNode bem = silverBusinessEntityConfigurationNode.SelectSingleNode("Methods/Method[@name='" + method.Name + "']");
                            if (bem != null)
                            {
                                // The null-conditional covers the whole chain, so a Method entry
                                // with no suppress attribute gives null, which is not "true", and
                                // the method is kept; suppress="TRUE" drops it.
                                if (bem.Attributes["suppress"]?.Value.ToLower() != "true")
                                {
                                    businessEntityMethods.Add(method);
                                }
                            }
                            else
                            {
                                businessEntityMethods.Add(method);
                            }
                        }
                    }
                    else
                    {
                        errors.Add(new Error("BusinessEntityConfiguration not found for [@name='" + silverBusinessEntityConfigurationNode.Attributes["businessEntityName"].Value + "']"));
                    }

                    linkedLists = new SilverBusinessEntityListConfigurations();
                    // This repeats the lookup above, so it finds the same node and is not null at
                    // this point.
                    XmlNode businessEntityListNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + name + "']");
                    if (businessEntityListNode.SelectSingleNode("LinkedLists") != null)
                    {
                        XmlNodeList linkedListNodes = businessEntityListNode.SelectNodes("LinkedLists/BusinessEntityList");
                        foreach (XmlNode linkedListNode in linkedListNodes)
                        {
                            // The global list named by baseListName only has to exist; the list
                            // object is built from the local LinkedLists entry, and a list with
                            // errors is left out while its errors move onto this entity.
                            XmlNode globalList = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + linkedListNode.Attributes["baseListName"].Value + "']");
                            if (globalList != null)
                            {
                                SilverBusinessEntityListConfiguration businessEntityList = new SilverBusinessEntityListConfiguration(linkedListNode, null);
                                if (businessEntityList.Errors.Count == 0)
                                {
                                    linkedLists.Add(businessEntityList);
                                }
                                else
                                {
                                    errors.AddRange(businessEntityList.Errors);
                               }
                            }
                            else
                            {
                                // The error names the linked entry by its own name attribute,
                                // which is a separate attribute from the baseListName that was
                                // looked up.
                                errors.Add(new Error("SilverBusinessEntityConfiguration ctor: Referenced BusinessEntityList not found [" + linkedListNode.Attributes["name"].Value + "]"));
                            }
                        }
                    }

                    matrixLists = new SilverBusinessEntityMatrixLists();
                    if (businessEntityListNode.SelectSingleNode("MatrixLists") != null)
                    {
                        XmlNodeList matrixListNodes = businessEntityListNode.SelectNodes("MatrixLists/MatrixList");
                        foreach (XmlNode matrixListNode in matrixListNodes)
                        {
                            // A matrix list is kept only when both its xList and yList name global
                            // BusinessEntityList entries; if either is missing, one error is
                            // recorded for the entry.
                            XmlNode xList = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + matrixListNode.Attributes["xList"].Value + "']");
                            XmlNode yList = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + matrixListNode.Attributes["yList"].Value + "']");
                            if (xList != null && yList != null)
                            {
                                SilverBusinessEntityMatrixList businessEntityMatrixList = new SilverBusinessEntityMatrixList(matrixListNode);
                                if (businessEntityMatrixList.Errors.Count == 0)
                                {
                                    matrixLists.Add(businessEntityMatrixList);
                                }
                                else
                                {
                                    errors.AddRange(businessEntityMatrixList.Errors);
                                }
                            }
                            else
                            {
                                errors.Add(new Error("SilverBusinessEntityConfiguration ctor: Referenced BusinessEntityList not found [" + matrixListNode.Attributes["name"].Value + "]"));
                            }
                        }
                    }

                    // Copy actions are matched on businessEntityName rather than on the entity
                    // name, so entities sharing a base business entity get the same copy actions.
                    XmlNodeList copyActionNodes = nodConfig.OwnerDocument.DocumentElement.SelectNodes("CopyActions/CopyAction[@source='" + businessEntityName + "']");
                    copyActions = new SilverCopyActions();
                    foreach (XmlNode copyActionNode in copyActionNodes)
                    {
                        // Only sourceType "single", matched case-sensitively, is handled; entries
                        // with another or no sourceType are skipped without an error.
                        if (copyActionNode.Attributes["sourceType"] != null)
                        {
                            if (copyActionNode.Attributes["sourceType"].Value == "single")
                            {
                                string copyActionName = copyActionNode.Attributes["name"].Value;
                                // The cache is shared within the solution, so a copy action built
                                // for one entity is reused as the same object by every later
                                // entity that refers to it.
                                ICacheable c = CopyActionCache.GetCache(businessSolutionName).Get(copyActionName);
                                if (c != null)
                                    copyActions.Add((SilverCopyAction)c);
                                else
                                {
                                    SilverCopyAction sca = new SilverCopyAction(copyActionNode);
                                    copyActions.Add(sca);
                                    CopyActionCache.GetCache(businessSolutionName).Add(sca.Name, sca);
                                }
                            }
                        }
                    }

                    // Without a Prints element the empty collection made by the field initializer
                    // stays, so Prints is never null; Exports works the same way.
                    if (businessEntityListNode.SelectSingleNode("Prints") != null)
                    {
                        XmlNodeList printNodes = businessEntityListNode.SelectNodes("Prints/Print");
                        prints = new SilverPrints();
                        foreach (XmlNode printNode in printNodes)
                        {
                            prints.Add(new SilverPrint(printNode));
                        }
                    }
					
					if (businessEntityListNode.SelectSingleNode("Exports") != null)
                    {
                        XmlNodeList exportNodes = businessEntityListNode.SelectNodes("Exports/Export");
                        exports = new SilverExports();
                        foreach (XmlNode exportNode in exportNodes)
                        {
                            exports.Add(new SilverExport(exportNode));
                        }
                    }

                    // Unlike Prints and Exports, Domains stays null when the entity has no Domain
                    // element.
                    if (silverBusinessEntityConfigurationNode.SelectSingleNode("Domain") != null)
                    {
                        domains = new SilverBusinessEntityDomains(silverBusinessEntityConfigurationNode.SelectSingleNode("Domain"));
                    }

                    string basementDomain = "";
                    string basementDomainIdentifier = "";
                    // If no mapping has BehaviourIsMain, Find returns null and reading .BaseEntity
                    // throws. An unknown domain name leaves the identifier empty. Without a
                    // BusinessEntity, whose error is recorded above, there is no base entity.
                    BaseEntityConfiguration bec = Base?.BaseEntityMappings.Find(p => (p.BehaviourIsMain)).BaseEntity;
                    if (bec != null)
                    {
                        basementDomain = bec.Domain;
                        // The domain name is matched case-sensitively against five values; any
                        // other value keeps the domain name but leaves the identifier empty.
                        switch (basementDomain)
                        {
                            case "OleDB":
                                basementDomainIdentifier = bec.Domains.OleDB.OleDBIdentifier;
                                break;
                            case "OData":
                                basementDomainIdentifier = bec.Domains.OData.Identifier;
                                break;
                            case "ESE":
                                basementDomainIdentifier = bec.Domains.ESE.Identifier;
                                break;
                            case "ESERepository":
                                basementDomainIdentifier = bec.Domains.ESERepository.Identifier;
                                break;
                            case "ESCRepository":
                                basementDomainIdentifier = bec.Domains.ESCRepository.Identifier;
                                break;
                        }

                        // This runs after exports were read above, so every export gets the main
                        // base entity's domain and identifier; with no base entity the exports
                        // keep their own values.
                        foreach (var export in exports)
                        {
                            export.basementDomain = basementDomain;
                            export.basementIdentifier = basementDomainIdentifier;
                        }
                    }
                }
                else
                {
                    // When the entity is missing, only the name and this error are set, and the
                    // collections stay empty.
                    errors.Add(new Error("SilverBusinessEntity not found [" + name + "]"));
                }
            }
        }

        /// <summary>
        /// Public entry point. Through the internal factory, one solution and entity name always
        /// give back the same object. Each linked list that still has no entity configuration gets
        /// one, built or fetched through the internal factory, so the linked entity's own linked
        /// lists are not resolved here.
        /// </summary>
        public static SilverBusinessEntityConfiguration GetSilverBusinessEntityConfiguration(XmlNode nodSilverBusinessEntityConfiguration)
        {
            SilverBusinessEntityConfiguration result = GetSilverBusinessEntityConfigurationInternal(nodSilverBusinessEntityConfiguration);
            foreach (SilverBusinessEntityListConfiguration linkedList in result.LinkedLists)
            {
                // Lists resolved on an earlier call for the same cached entity are skipped, so
                // repeated calls only fill gaps.
                if (linkedList.EntityConfiguration == null)
                {
                    XmlNode sben = nodSilverBusinessEntityConfiguration.OwnerDocument.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + linkedList.SilverBusinessEntityName + "']");
                    if (sben != null) 
                    {
                        // When no SilverBusinessEntity has the list's entity name, the
                        // configuration stays null and the check below records it.
                        linkedList.EntityConfiguration = GetSilverBusinessEntityConfigurationInternal(sben);
                    }    
                }
                
                // A linked list whose entity cannot be resolved gets an error on the list itself,
                // not on this entity, once: a linked list is kept only while it has no errors.
                if (linkedList.EntityConfiguration == null && linkedList.Errors.Count == 0)
                {
                    linkedList.Errors.Add(new Error(string.Format("SilverBusinessEntity '{0}' not configured", linkedList.SilverBusinessEntityName)));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the cached instance for the solution and entity name, or builds one and caches
        /// it. A cache hit returns that exact object, so changes made through one caller are seen
        /// by all others.
        /// </summary>
        private static SilverBusinessEntityConfiguration GetSilverBusinessEntityConfigurationInternal(XmlNode nodSilverBusinessEntityConfiguration)
        {
            string businessSolutionName = nodSilverBusinessEntityConfiguration.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
            // For an attribute, InnerText gives the same text as Value, so the key matches the
            // name read in the constructor.
            string name = nodSilverBusinessEntityConfiguration.Attributes["name"].InnerText;
            SilverBusinessEntityConfiguration result = null;
            ICacheable c = SilverBusinessEntityCache.GetCache(businessSolutionName).Get(name);
            if (c != null)
            {
                result = (SilverBusinessEntityConfiguration)c;
            }
            else
            {
                result = new SilverBusinessEntityConfiguration(nodSilverBusinessEntityConfiguration);
                SilverBusinessEntityCache.GetCache(businessSolutionName).Add(name, result);
            }
            return result;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string UiName
        {
            // An empty uiName falls back to the base business entity's UiName, so that path needs
            // Base to be set.
            get { if (uiName.Length > 0) return uiName; else return _baseConfiguration.UiName; }
            set { uiName = value; }
        }

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        public string BusinessEntityName
        {
            get { return businessEntityName; }
            set { businessEntityName = value; }
        }

        public string SilverBusinessEntityListName
        {
            get { return silverBusinessEntityListName; }
            set { silverBusinessEntityListName = value; }
        }

        public string BusinessControllerName
        {
            get { return businessControllerName; }
            set { businessControllerName = value; }
        }

        public SilverBusinessEntityListConfigurations LinkedLists
        {
            get { return linkedLists; }
        }

        public SilverBusinessEntityMatrixLists MatrixLists
        {
            get { return matrixLists; }
        }

        public SilverBusinessEntityDomains Domains
        {
            get { return domains; }
        }

        public SilverPrints Prints
        {
            get { return prints; }
        }
        
        public SilverExports Exports
        {
            get { return exports; }
        }

        public BusinessEntityConfiguration Base
        {
            get { return _baseConfiguration; }
            set { _baseConfiguration = value; }
        }

        public BusinessEntityMethods Methods
        {
            get { return businessEntityMethods; }
        }

        /// <summary>
        /// Nothing in this class fills Identifiers; it starts as an empty collection.
        /// </summary>
        public Identifiers Identifiers
        {
            get { return identifiers; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        public SilverCopyActions CopyActions
        {
            get { return copyActions; }
            set { copyActions = value; }
        }

        public string PageDetailsLayout
        {
            get => pageDetailsLayout;
            set => pageDetailsLayout = value;
        }
    }
}
