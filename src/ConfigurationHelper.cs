/*
 * Builds XPath expressions over an XML configuration document and returns the matching elements,
 * element lists, or path strings. Each query either starts at the document's root element, so
 * paths begin with a top-level section such as BusinessControllers, BusinessEntities,
 * BaseEntities, LookUps or CopyActions, or starts at a node the caller passes in. Many lookups
 * come in pairs: one walks from the root by name, and one continues from a node already found, so
 * callers can fetch a parent once and reuse it for child lookups. Single lookups give null when
 * nothing matches. List lookups give an empty list.
 */
using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Xpath helper to get xml nodes and node paths from a configuration file.
    /// </summary>
    public class ConfigurationHelper
    {
        /// <summary>
        /// The one document all root-based queries read from. It is set only in the constructor and
        /// never changed afterwards, so every call on an instance sees the same configuration tree.
        /// </summary>
        private XmlDocument configurationDocument = null;

        /// <summary>
        /// Stores the document reference as given, with no null check. Methods that start from
        /// DocumentElement need a loaded document with a root element, or they fail when called.
        /// Methods that take an XmlNode argument never touch this field.
        /// </summary>
        public ConfigurationHelper(XmlDocument configurationDocument)
        {
            this.configurationDocument = configurationDocument;
        }

        #region GetSolutionSettingsNode
        /// <summary>
        /// The path has no leading slash, so it is evaluated from the root element. For a document
        /// shaped like &lt;Root&gt;&lt;SolutionSettings/&gt;&lt;/Root&gt; this returns the
        /// SolutionSettings element, whatever the root element is called. If there are several, the
        /// first in document order is returned.
        /// </summary>
        public XmlNode GetSolutionSettingsNode()
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SolutionSettings");
        }
        #endregion

        #region GetBusinessControllerNodes
        /// <summary>
        /// Returns every BusinessController under the top-level BusinessControllers section, in
        /// document order. If the section is missing the list is empty, not null, so callers can
        /// loop over it without a check.
        /// </summary>
        public XmlNodeList GetBusinessControllerNodes()
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessControllers/BusinessController");
        }
        #endregion

        #region GetBusinessControllerNode
        /// <summary>
        /// The name is inserted verbatim into an equality test on the name attribute, so the match
        /// is exact and case-sensitive. If two controllers share a name, the first one in document
        /// order is returned.
        /// </summary>
        public XmlNode GetBusinessControllerNode(string businessControllerName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessControllers/BusinessController[@name='{businessControllerName}']");
        }
        #endregion

        #region GetBusinessControllerMainSilverBusinessEntityNode
        /// <summary>
        /// Both conditions must hold: the entity's name attribute equals the given name and its
        /// behaviour attribute is exactly 'Main'. A matching name with any other behaviour value,
        /// or with no behaviour attribute, gives null.
        /// </summary>
        public XmlNode GetBusinessControllerMainSilverBusinessEntityNode(XmlNode nodBusinessController, string silverBusinessEntityName)
        {
            return nodBusinessController.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}' and @behaviour='Main']");
        }
        #endregion

        #region GetSilverBusinessEntityReferenceNodes
        /// <summary>
        /// Returns all SilverBusinessEntity references under the given controller node, whatever
        /// their behaviour, so the Main entity is included.
        /// </summary>
        public XmlNodeList GetSilverBusinessEntityReferenceNodes(XmlNode nodBusinessController)
        {
            return nodBusinessController.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity");
        }

        /// <summary>
        /// Does the same as the node-based overload but first finds the controller by name. If no
        /// controller has that name the result is an empty list. If several share the name, the
        /// entities of all of them are returned together.
        /// </summary>
        public XmlNodeList GetSilverBusinessEntityReferenceNodes(string businessControllerName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessControllers/BusinessController[@name='{businessControllerName}']/SilverBusinessEntities/SilverBusinessEntity");
        }
        #endregion

        #region GetSilverBusinessEntityReferenceNode
        /// <summary>
        /// Finds the controller by name, then the entity reference by name inside that controller
        /// only. The same entity name under a different controller is never matched.
        /// </summary>
        public XmlNode GetSilverBusinessEntityReferenceNode(string businessControllerName, string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessControllers/BusinessController[@name='{businessControllerName}']/SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']");
        }
        #endregion

        #region GetMainSilverBusinessEntityReferenceNode
        /// <summary>
        /// Selects by behaviour alone, without an entity name. If several references under the
        /// controller are marked Main, the first in document order wins.
        /// </summary>
        public XmlNode GetMainSilverBusinessEntityReferenceNode(string businessControllerName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessControllers/BusinessController[@name='{businessControllerName}']/SilverBusinessEntities/SilverBusinessEntity[@behaviour='Main']");
        }
        #endregion

        #region GetExtendedMethodsByBusinessEntityName
        /// <summary>
        /// Searches across every controller, not just one. It returns the Method elements whose
        /// origin attribute equals the given name, not their ExtendedMethod parents. Callers that
        /// need the enclosing extended method must move up from each result themselves.
        /// </summary>
        public XmlNodeList GetExtendedMethodsByBusinessEntityName(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessControllers/BusinessController/ExtendedMethods/ExtendedMethod/Method[@origin='{businessEntityName}']");
        }
        #endregion

        #region GetExtendedMethodNodes
        /// <summary>
        /// Works only relative to the controller node passed in. A null node fails at the call
        /// instead of returning an empty list.
        /// </summary>
        public XmlNodeList GetExtendedMethods(XmlNode businessControllerNode)
        {
            return businessControllerNode.SelectNodes($"ExtendedMethods/ExtendedMethod");
        }
        #endregion

        #region GetExtendedMethodNode
        /// <summary>
        /// Finds the ExtendedMethod by its name attribute inside the named controller. This gives
        /// the same node as the overload below when that overload is passed the matching controller
        /// node.
        /// </summary>
        public XmlNode GetExtendedMethodNode(string businessControllerName, string extendedMethodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessControllers/BusinessController[@name='{businessControllerName}']/ExtendedMethods/ExtendedMethod[@name='{extendedMethodName}']");
        }

        /// <summary>
        /// A relative path under an existing controller node, which avoids searching the whole
        /// document by controller name again.
        /// </summary>
        public XmlNode GetExtendedMethodNode(XmlNode businessControllerNode, string extendedMethodName)
        {
            return businessControllerNode.SelectSingleNode($"ExtendedMethods/ExtendedMethod[@name='{extendedMethodName}']");
        }
        #endregion

        #region GetMethodReferenceNode
        /// <summary>
        /// Looks for a Method child directly under the given ExtendedMethod node, matched on the
        /// name attribute. Deeper descendants are never searched.
        /// </summary>
        public XmlNode GetMethodReferenceNode(XmlNode nodExtendedMethod, string methodName)
        {
            return nodExtendedMethod.SelectSingleNode($"Method[@name='{methodName}']");
        }
        #endregion

        #region GetExtendedMethodNavigateUrl
        /// <summary>
        /// Returns an XPath string, not a node. The last step is urlName itself, so urlName is
        /// treated as a child element name. The path is relative to the root element and has no
        /// leading slash, so callers must evaluate it against DocumentElement for it to resolve.
        /// </summary>
        public string GetExtendedMethodNavigateUrl(string businessControllerName, string extendeMethodName, string urlName)
        {
            return $"BusinessControllers/BusinessController[@name='{businessControllerName}']/ExtendedMethods/ExtendedMethod[@name='{extendeMethodName}']/{urlName}";
        }
        #endregion

        #region GetSilverBusinessEntityNodesByBusinessEntityName
        /// <summary>
        /// Queries the top-level SilverBusinessEntities section, not the references held under
        /// BusinessControllers. It matches on the businessEntityName attribute, so it can return
        /// several definitions that are built on the same business entity.
        /// </summary>
        public XmlNodeList GetSilverBusinessEntityNodesByBusinessEntityName(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@businessEntityName='{businessEntityName}']");
        }
        #endregion

        #region GetSilverBusinessEntityNode
        /// <summary>
        /// Looks up a definition in the top-level SilverBusinessEntities section by its own name
        /// attribute. Controller references with the same name are never returned.
        /// </summary>
        public System.Xml.XmlNode GetSilverBusinessEntityNode(string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']");
        }
        #endregion

        #region GetLinkedListNodes
        /// <summary>
        /// Returns the BusinessEntityList children of the named entity's LinkedLists element. If
        /// the entity or the LinkedLists element is missing, the list is empty.
        /// </summary>
        public XmlNodeList GetLinkedLists(string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/LinkedLists/BusinessEntityList");
        }

        /// <summary>
        /// Does the same as the name-based overload but starts from an entity node already found,
        /// which saves a search from the root.
        /// </summary>
        public XmlNodeList GetLinkedListNodes(XmlNode nodSilverBusinessEntity)
        {
            return nodSilverBusinessEntity.SelectNodes($"LinkedLists/BusinessEntityList");
        }

        /// <summary>
        /// Searches the linked lists of every top-level entity for those whose baseListName
        /// attribute matches. This finds every place that is built on a given base list.
        /// </summary>
        public XmlNodeList GetLinkedListNodes(string baseListName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity/LinkedLists/BusinessEntityList[@baseListName='{baseListName}']");
        }
        #endregion

        #region GetLinkedListNode
        /// <summary>
        /// Finds the entity first and then the linked list inside it. A list with the same name
        /// under another entity never matches.
        /// </summary>
        public XmlNode GetLinkedListNode(string silverBusinessEntityName, string linkedListName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/LinkedLists/BusinessEntityList[@name='{linkedListName}']");
        }

        /// <summary>
        /// Returns the path that GetLinkedListNode(string, string) evaluates, as a string. It is
        /// relative to the root element, so it only resolves when evaluated from DocumentElement.
        /// </summary>
        public string GetLinkedListPath(string silverBusinessEntityName, string linkedListName)
        {
            return $"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/LinkedLists/BusinessEntityList[@name='{linkedListName}']";
        }

        /// <summary>
        /// A relative path under the given entity node. Only direct LinkedLists children of that
        /// node are searched.
        /// </summary>
        public XmlNode GetLinkedListNode(XmlNode nodSilverBusinessEntity, string linkedListName)
        {
            return nodSilverBusinessEntity.SelectSingleNode($"LinkedLists/BusinessEntityList[@name='{linkedListName}']");
        }
        #endregion

        #region GetExcludeProperty
        /// <summary>
        /// Checks whether a property appears under the list node's ExcludeProperties. A non-null
        /// result means an element names that property, and null means none does. The attribute
        /// must match exactly.
        /// </summary>
        public XmlNode GetExcludeProperty(XmlNode nodSilverBusinessEntityList, string propertyName)
        {
            return nodSilverBusinessEntityList.SelectSingleNode($"ExcludeProperties/Property[@name='{propertyName}']");
        }
        #endregion

        #region GetMatrixListNodes
        /// <summary>
        /// Finds the entity first, then the MatrixList with the given name under its MatrixLists
        /// element. If several match, the first in document order is returned.
        /// </summary>
        public XmlNode GetMatrixListNode(string silverBusinessEntityName, string matrixListName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/MatrixLists/MatrixList[@name='{matrixListName}']");
        }

        /// <summary>
        /// Returns every MatrixList under the named top-level entity, in document order. If none
        /// exist the list is empty.
        /// </summary>
        public XmlNodeList GetMatrixListNodes(string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/MatrixLists/MatrixList");
        }

        /// <summary>
        /// Does the same as the name-based overload but starts from an entity node already found.
        /// </summary>
        public XmlNodeList GetMatrixListNodes(XmlNode nodSilverBusinessEntity)
        {
            return nodSilverBusinessEntity.SelectNodes($"MatrixLists/MatrixList");
        }
        #endregion

        #region GetPrintNodes
        /// <summary>
        /// Print definitions sit under Prints in a top-level SilverBusinessEntity. This returns all
        /// of them for the named entity.
        /// </summary>
        public XmlNodeList GetPrintNodes(string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print");
        }

        /// <summary>
        /// The entity name and print name together identify one Print. A print name reused under
        /// another entity is never matched.
        /// </summary>
        public XmlNode GetPrintNode(string silverBusinessEntityName, string printName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']");
        }

        /// <summary>
        /// Returns the Constraint children of the named print's Constraints element. If the print
        /// is missing the list is empty.
        /// </summary>
        public XmlNodeList GetPrintConstraintNodes(string silverBusinessEntityName, string printName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/Constraints/Constraint");
        }
        /// <summary>
        /// A constraint is identified by its propertyName and its operator together. For example,
        /// propertyName 'Date' with operator '&gt;=' matches only if one Constraint carries both
        /// values. A Constraint with 'Date' and '&lt;=' does not match.
        /// </summary>
        public XmlNode GetPrintConstraintNode(string silverBusinessEntityName, string printName, string propertyName, string operatorType)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/Constraints/Constraint[@propertyName='{propertyName}' and @operator='{operatorType}']");
        }
        /// <summary>
        /// Uses the same two-attribute match as the name-based overload, but relative to a Print
        /// node the caller already holds.
        /// </summary>
        public XmlNode GetPrintConstraintNode(XmlNode nodPrint, string propertyName, string operatorType)
        {
            return nodPrint.SelectSingleNode($"Constraints/Constraint[@propertyName='{propertyName}' and @operator='{operatorType}']");
        }

        /// <summary>
        /// Pre-methods sit under SaveAction/PreMethods of a print. If there is no SaveAction or no
        /// PreMethods element, the result is an empty list.
        /// </summary>
        public XmlNodeList GetPrintPreMethodNodes(string silverBusinessEntityName, string printName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/PreMethods/Method");
        }
        /// <summary>
        /// Matches a pre-method by name inside the named print. If the same method name is listed
        /// twice, the first entry wins.
        /// </summary>
        public XmlNode GetPrintPreMethodNode(string silverBusinessEntityName, string printName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/PreMethods/Method[@name='{methodName}']");
        }
        /// <summary>
        /// A relative lookup under a Print node. The path also goes through SaveAction, so a Method
        /// placed directly under PreMethods without SaveAction is never found.
        /// </summary>
        public XmlNode GetPrintPreMethodNode(XmlNode nodPrint, string methodName)
        {
            return nodPrint.SelectSingleNode($"SaveAction/PreMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Mirrors the pre-method lookup, but reads the PostMethods element under the print's
        /// SaveAction.
        /// </summary>
        public XmlNodeList GetPrintPostMethodNodes(string silverBusinessEntityName, string printName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/PostMethods/Method");
        }
        /// <summary>
        /// Finds the post-method by name, starting from the root through the entity and the print.
        /// </summary>
        public XmlNode GetPrintPostMethodNode(string silverBusinessEntityName, string printName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/PostMethods/Method[@name='{methodName}']");
        }
        /// <summary>
        /// A relative lookup of a post-method under an existing Print node.
        /// </summary>
        public XmlNode GetPrintPostMethodNode(XmlNode nodPrint, string methodName)
        {
            return nodPrint.SelectSingleNode($"SaveAction/PostMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Returns every Transformation under the print's SaveAction/Transformations, in document
        /// order.
        /// </summary>
        public XmlNodeList GetPrintTransformationNodes(string silverBusinessEntityName, string printName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/Transformations/Transformation");
        }
        /// <summary>
        /// Transformations are keyed by targetProperty, not by name. The first one whose
        /// targetProperty equals the given value is returned.
        /// </summary>
        public XmlNode GetPrintTransformationNode(string silverBusinessEntityName, string printName, string targetProperty)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/SaveAction/Transformations/Transformation[@targetProperty='{targetProperty}']");
        }
        /// <summary>
        /// Uses the same targetProperty match as above, relative to a Print node the caller already
        /// holds.
        /// </summary>
        public XmlNode GetPrintTransformationNode(XmlNode nodPrint, string targetProperty)
        {
            return nodPrint.SelectSingleNode($"SaveAction/Transformations/Transformation[@targetProperty='{targetProperty}']");
        }

        /// <summary>
        /// Returns a path string, not a node, that ends in the print's NavigateUrl element. It is
        /// relative to the root element, so it resolves only when evaluated from DocumentElement.
        /// </summary>
        public string GetPrintNavigateUrlPath(string silverBusinessEntityName, string printName)
        {
            return $"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Prints/Print[@name='{printName}']/NavigateUrl";
        }
        #endregion

        #region GetExportNodes
        /// <summary>
        /// Export definitions have the same layout as prints, under Exports/Export of a top-level
        /// entity. This returns all of them for the named entity.
        /// </summary>
        public XmlNodeList GetExportNodes(string silverBusinessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export");
        }
        /// <summary>
        /// Finds one Export by entity name and export name.
        /// </summary>
        public XmlNode GetExportNode(string silverBusinessEntityName, string exportName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']");
        }

        /// <summary>
        /// Returns the Constraint children of the named export. If the export has no Constraints
        /// element the list is empty.
        /// </summary>
        public XmlNodeList GetExportConstraintNodes(string silverBusinessEntityName, string exportName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']/Constraints/Constraint");
        }
        /// <summary>
        /// Both propertyName and operator must match on the same Constraint element. The search is
        /// relative to the given Export node.
        /// </summary>
        public XmlNode GetExportConstraintNode(XmlNode nodExport, string propertyName, string operatorType)
        {
            return nodExport.SelectSingleNode($"Constraints/Constraint[@propertyName='{propertyName}' and @operator='{operatorType}']");
        }

        /// <summary>
        /// Returns the methods listed under the export's SaveAction/PreMethods element.
        /// </summary>
        public XmlNodeList GetExportPreMethodNodes(string silverBusinessEntityName, string exportName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']/SaveAction/PreMethods/Method");
        }
        /// <summary>
        /// Finds a pre-method by name under an Export node already found.
        /// </summary>
        public XmlNode GetExportPreMethodNode(XmlNode nodExport, string methodName)
        {
            return nodExport.SelectSingleNode($"SaveAction/PreMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Returns every Transformation under the export's SaveAction/Transformations element.
        /// </summary>
        public XmlNodeList GetExportTransformationNodes(string silverBusinessEntityName, string exportName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']/SaveAction/Transformations/Transformation");
        }
        /// <summary>
        /// Matches on targetProperty, relative to the Export node passed in.
        /// </summary>
        public XmlNode GetExportTransformationNode(XmlNode nodExport, string targetProperty)
        {
            return nodExport.SelectSingleNode($"SaveAction/Transformations/Transformation[@targetProperty='{targetProperty}']");
        }

        /// <summary>
        /// Returns the methods listed under the export's SaveAction/PostMethods element.
        /// </summary>
        public XmlNodeList GetExportPostMethodNodes(string silverBusinessEntityName, string exportName)
        { 
            return configurationDocument.DocumentElement.SelectNodes($"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']/SaveAction/PostMethods/Method");
        }
        /// <summary>
        /// Finds a post-method by name under an Export node already found.
        /// </summary>
        public XmlNode GetExportPostMethodNode(XmlNode nodExport, string methodName)
        {
            return nodExport.SelectSingleNode($"SaveAction/PostMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Returns the NavigateUrl path for an export as a string. It must be evaluated from
        /// DocumentElement, the same as the print variant.
        /// </summary>
        public string GetExportNavigateUrlPath(string silverBusinessEntityName, string exportName)
        {
            return $"SilverBusinessEntities/SilverBusinessEntity[@name='{silverBusinessEntityName}']/Exports/Export[@name='{exportName}']/NavigateUrl";
        }
        #endregion

        #region GetBusinessEntityListNodes
        /// <summary>
        /// Returns every list in the top-level BusinessEntityLists section. These are separate from
        /// the linked lists held under SilverBusinessEntity elements.
        /// </summary>
        public System.Xml.XmlNodeList GetBusinessEntityListNodes()
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntityLists/BusinessEntityList");
        }
        /// <summary>
        /// Finds a top-level list definition by its name attribute. Returns null if there is none.
        /// </summary>
        public System.Xml.XmlNode GetBusinessEntityListNode(string businessEntityListName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntityLists/BusinessEntityList[@name='{businessEntityListName}']");
        }

        /// <summary>
        /// Returns every top-level list whose businessEntityName attribute matches. One business
        /// entity can have several lists.
        /// </summary>
        public System.Xml.XmlNodeList GetBusinessEntityListNodesByBusinessEntity(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntityLists/BusinessEntityList[@businessEntityName='{businessEntityName}']");
        }

        /// <summary>
        /// Uses the same filter as the plural method above but keeps only the first match in
        /// document order. Any further lists for the same entity are ignored.
        /// </summary>
        public System.Xml.XmlNode GetBusinessEntityListNodeByBusinessEntity(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntityLists/BusinessEntityList[@businessEntityName='{businessEntityName}']");
        }

        /// <summary>
        /// The path is fixed to the OleDB domain, so query extensions under any other domain
        /// element are never returned.
        /// </summary>
        public XmlNode GetQueryExtensionsNode(XmlNode nodBusinessEntityList)
        {
            return nodBusinessEntityList.SelectSingleNode($"Domain/OleDB/QueryExtensions");
        }
        /// <summary>
        /// Returns the Append elements under Where, going straight from the list node through
        /// Domain/OleDB/QueryExtensions. This skips the step of looking up the QueryExtensions node
        /// first.
        /// </summary>
        public XmlNodeList GetQueryExtensionsWhereAppendNodes(XmlNode nodBusinessEntityList)
        {
            return nodBusinessEntityList.SelectNodes($"Domain/OleDB/QueryExtensions/Where/Append");
        }
        /// <summary>
        /// Returns the Append elements under OrderBy, following the same OleDB path as the Where
        /// variant.
        /// </summary>
        public XmlNodeList GetQueryExtensionsOrderByAppendNodes(XmlNode nodBusinessEntityList)
        {
            return nodBusinessEntityList.SelectNodes($"Domain/OleDB/QueryExtensions/OrderBy/Append");
        }

        /// <summary>
        /// Expects a QueryExtensions node, such as one from GetQueryExtensionsNode, not a list
        /// node. Passing a list node gives null, because Where is not its direct child.
        /// </summary>
        public XmlNode GetQueryExtensionsWhereNode(XmlNode nodQueryExtensions)
        {
            return nodQueryExtensions.SelectSingleNode($"Where");
        }
        /// <summary>
        /// Matches on propertyName alone. If the same property has several Where appends with
        /// different operators, only the first is returned.
        /// </summary>
        public XmlNode GetQueryExtensionsWhereAppendNode(XmlNode nodQueryExtensions, string propertyName)
        {
            return nodQueryExtensions.SelectSingleNode($"Where/Append[@propertyName='{propertyName}']");
        }
        /// <summary>
        /// Narrows the match to one propertyName and operator pair. For example, 'Status' with '='
        /// and 'Status' with '&lt;&gt;' can then be told apart.
        /// </summary>
        public XmlNode GetQueryExtensionsWhereAppendNode(XmlNode nodQueryExtensions, string propertyName, string _operator)
        {
            return nodQueryExtensions.SelectSingleNode($"Where/Append[@propertyName='{propertyName}' and @operator='{_operator}']");
        }

        /// <summary>
        /// Returns the OrderBy child of a QueryExtensions node, or null if there is none.
        /// </summary>
        public XmlNode GetQueryExtensionsOrderByNode(XmlNode nodQueryExtensions)
        {
            return nodQueryExtensions.SelectSingleNode($"OrderBy");
        }
        /// <summary>
        /// Returns the first OrderBy Append for the given property.
        /// </summary>
        public XmlNode GetQueryExtensionsOrderByAppendNode(XmlNode nodQueryExtensions, string propertyName)
        {
            return nodQueryExtensions.SelectSingleNode($"OrderBy/Append[@propertyName='{propertyName}']");
        }

        /// <summary>
        /// Only ExcelExportQuery elements under OptimizedQueries are selected. Any other element
        /// type placed there is left out.
        /// </summary>
        public XmlNodeList GetBusinessEntityListOptimizedQueries(string businessEntityListName)
        { 
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntityLists/BusinessEntityList[@name='{businessEntityListName}']/OptimizedQueries/ExcelExportQuery");
        }

        /// <summary>
        /// Finds an ExcelExportQuery by name under a list node the caller already holds.
        /// </summary>
        public XmlNode GetBusinessEntityListOptimizedQuery(XmlNode nodBusinessEntityList, string optimizedQueryName)
        { 
            return nodBusinessEntityList.SelectSingleNode($"OptimizedQueries/ExcelExportQuery[@name='{optimizedQueryName}']");
        }

        /// <summary>
        /// Finds the list by name from the root, then the query inside it. Gives the same node as
        /// the node-based overload when that overload is passed the matching list node.
        /// </summary>
        public XmlNode GetBusinessEntityListOptimizedQuery(string businessEntityListName, string optimizedQueryName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntityLists/BusinessEntityList[@name='{businessEntityListName}']/OptimizedQueries/ExcelExportQuery[@name='{optimizedQueryName}']");
        }
        #endregion

        #region BusinessEntities
        /// <summary>
        /// Looks up a BusinessEntity by name in the top-level BusinessEntities section.
        /// </summary>
        public XmlNode GetBusinessEntityNode(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']");
        }

        /// <summary>
        /// Returns BaseEntity elements, not BusinessEntity elements. Each result is a BaseEntity
        /// child of some business entity whose name attribute equals the argument. Callers that
        /// want the business entities themselves must take each result's parent.
        /// </summary>
        public XmlNodeList GetBusinessEntityNodes(string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity/BaseEntity[@name='{baseEntityName}']");
        }
        #endregion

        #region GetBusinessEntitySecurityNode
        /// <summary>
        /// Returns the Security element of the named business entity. The methods below reach its
        /// PreChecks, Filters and Exceptions sections from the root in the same way.
        /// </summary>
        public XmlNode GetBusinessEntitySecurityNode(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security");
        }

		/// <summary>
		/// Returns the PreChecks container, or null if the entity has no Security or no PreChecks
		/// element.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityPreChecksNode(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/PreChecks");
		}

		/// <summary>
		/// Returns every PreCheck under the entity's security section, in document order.
		/// </summary>
		public XmlNodeList GetBusinessEntitySecurityPreCheckNodes(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/PreChecks/PreCheck");
		}

		/// <summary>
		/// A pre-check is identified by its name and its crudMethod together. The same name can
		/// exist once for each CRUD method, and only the entry with both values matching is
		/// returned.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityPreCheckNode(string businessEntityName, string preCheck, string preCheckMethod)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/PreChecks/PreCheck[@name='{preCheck}' and @crudMethod='{preCheckMethod}']");
		}

		/// <summary>
		/// Returns the Filters container of the entity's security section.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityFiltersNode(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Filters");
		}

		/// <summary>
		/// Returns every Filter under the entity's security section.
		/// </summary>
		public XmlNodeList GetBusinessEntitySecurityFilterNodes(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Filters/Filter");
		}

		/// <summary>
		/// Like pre-checks, filters are keyed by name plus crudMethod. A filter named 'Owner' for
		/// 'Read' and one for 'Update' are separate entries.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityFilterNode(string businessEntityName, string filterName, string crudMethod)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Filters/Filter[@name='{filterName}' and @crudMethod='{crudMethod}']");
		}

		/// <summary>
		/// Returns the Exceptions container of the entity's security section.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityExceptionsNode(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Exceptions");
		}

		/// <summary>
		/// Returns every Exception element under the entity's security section.
		/// </summary>
		public XmlNodeList GetBusinessEntitySecurityExceptionNodes(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Exceptions/Exception");
		}

		/// <summary>
		/// Matches on both name and crudMethod, the same two-attribute rule used for pre-checks and
		/// filters.
		/// </summary>
		public XmlNode GetBusinessEntitySecurityExceptionNode(string businessEntityName, string exceptionName, string crudMethod)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Security/Exceptions/Exception[@name='{exceptionName}' and @crudMethod='{crudMethod}']");
		}
		#endregion

		#region GetBusinessEntityTriggerNode
		/// <summary>
		/// Returns every Trigger defined for the named business entity.
		/// </summary>
		public System.Xml.XmlNodeList GetBusinessEntityTriggerNodes(string businessEntityName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger");
		}

		/// <summary>
		/// A relative lookup of a trigger by name under a BusinessEntity node already found.
		/// </summary>
		public XmlNode GetBusinessEntityTriggerNode(XmlNode nodBusinessEntity, string triggerName)
		{
			return nodBusinessEntity.SelectSingleNode($"Triggers/Trigger[@name='{triggerName}']");
		}

		/// <summary>
		/// Finds a trigger by entity name and trigger name, starting from the root.
		/// </summary>
		public System.Xml.XmlNode GetBusinessEntityTriggerNode(string businessEntityName, string triggerName)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger[@name='{triggerName}']");
		}
		/// <summary>
		/// Returns the EmailRecipient children of the named trigger's EmailRecipients element.
		/// </summary>
		public System.Xml.XmlNodeList GetBusinessEntityTriggerEmailRecipientNodes(string businessEntityName, string triggerName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger[@name='{triggerName}']/EmailRecipients/EmailRecipient");
		}
		/// <summary>
		/// Matches a recipient on its name attribute inside the one trigger that is identified by
		/// entity name and trigger name.
		/// </summary>
		public System.Xml.XmlNode GetBusinessEntityTriggerEmailRecipientNode(string businessEntityName, string triggerName, string emailRecipient)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger[@name='{triggerName}']/EmailRecipients/EmailRecipient[@name='{emailRecipient}']");
		}

		/// <summary>
		/// A relative lookup of a recipient under a Trigger node already found.
		/// </summary>
		public XmlNode GetBusinessEntityTriggerEmailRecipientNode(XmlNode nodTrigger, string emailRecipient)
		{
			return nodTrigger.SelectSingleNode($"EmailRecipients/EmailRecipient[@name='{emailRecipient}']");
		}

		/// <summary>
		/// These ExtendedMethod elements sit under a trigger. They are separate from the
		/// ExtendedMethods held under BusinessControllers.
		/// </summary>
		public System.Xml.XmlNodeList GetBusinessEntityTriggerExtendedMethodNodes(string businessEntityName, string triggerName)
		{
			return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger[@name='{triggerName}']/ExtendedMethods/ExtendedMethod");
		}
		/// <summary>
		/// Trigger extended methods are matched on the methodName attribute, not on name as the
		/// controller-level extended methods are.
		/// </summary>
		public System.Xml.XmlNode GetBusinessEntityTriggerExtendedMethodNode(string businessEntityName, string triggerName, string methodName)
		{
			return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Triggers/Trigger[@name='{triggerName}']/ExtendedMethods/ExtendedMethod[@methodName='{methodName}']");
		}

		/// <summary>
		/// Uses the same methodName match as the overload above, relative to a Trigger node.
		/// </summary>
		public XmlNode GetBusinessEntityTriggerExtendedMethodNode(XmlNode nodTrigger, string methodName)
		{
			return nodTrigger.SelectSingleNode($"ExtendedMethods/ExtendedMethod[@methodName='{methodName}']");
		}
		#endregion

		#region BaseEntities
		/// <summary>
		/// Returns BaseEntity mapping elements across all business entities that match both the
		/// name and the domain attribute. As with GetBusinessEntityNodes, the results are the
		/// BaseEntity children, not the business entities themselves.
		/// </summary>
		public XmlNodeList GetBusinessEntitiesByBaseEntityMapping(string baseEntityName, string domain)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity/BaseEntity[@name='{baseEntityName}' and @domain='{domain}']");
        }

        #region GetBusinessEntityBaseEntityNode
        /// <summary>
        /// Returns every BaseEntity mapping of the named business entity, Main and others alike.
        /// </summary>
        public XmlNodeList GetBusinessEntityBaseEntityNodes(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity");
        }
        /// <summary>
        /// Returns the mapping whose behaviour is exactly 'Main'. If several are marked Main, the
        /// first in document order is returned.
        /// </summary>
        public XmlNode GetBusinessEntityMainBaseEntityNode(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity[@behaviour='Main']");
        }
        /// <summary>
        /// Uses the same Main selection, relative to a BusinessEntity node already found.
        /// </summary>
        public XmlNode GetBusinessEntityMainBaseEntityNode(XmlNode nodBusinessEntity)
        {
            return nodBusinessEntity.SelectSingleNode($"BaseEntity[@behaviour='Main']");
        }
        /// <summary>
        /// XPath != compares against the attribute's value, so a BaseEntity with no behaviour
        /// attribute is excluded. The comparison on an empty node set is false. As a result, a
        /// mapping with behaviour='Sync' is returned, a Main one is not, and one without the
        /// attribute is not.
        /// </summary>
        public XmlNodeList GetBusinessEntitySynchedBaseEntityNodes(XmlNode nodBusinessEntity)
        {
            return nodBusinessEntity.SelectNodes($"BaseEntity[@behaviour!='Main']");
        }
        /// <summary>
        /// Finds a specific base entity mapping by business entity name and base entity name.
        /// </summary>
        public XmlNode GetBusinessEntityBaseEntityNode(string businessEntityName, string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity[@name='{baseEntityName}']");
        }
        /// <summary>
        /// Finds a mapping by base entity name under a BusinessEntity node already found.
        /// </summary>
        public XmlNode GetBusinessEntityBaseEntityNode(XmlNode nodBusinessEntity, string baseEntityName)
        {
            return nodBusinessEntity.SelectSingleNode($"BaseEntity[@name='{baseEntityName}']");
        }
        #endregion

        #region GetBusinessEntityPropertyNode
        /// <summary>
        /// Returns the Property elements from every BaseEntity mapping of the business entity, one
        /// list spanning all mappings in document order.
        /// </summary>
        public XmlNodeList GetBusinessEntityPropertyNodes(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity/Property");
        }
        /// <summary>
        /// Searches all business entities and keeps the properties that map a given base entity
        /// property. This shows every business entity that uses that column.
        /// </summary>
        public XmlNodeList GetBusinessEntityPropertyNodes(string baseEntityName, string baseEntityPropertyName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity/BaseEntity[@name='{baseEntityName}']/Property[@baseEntityPropertyName='{baseEntityPropertyName}']");
        }
        /// <summary>
        /// Narrows the search to one business entity and one mapping, matching the property on its
        /// baseEntityPropertyName attribute.
        /// </summary>
        public XmlNode GetBusinessEntityPropertyNode(string businessEntityName, string baseEntityName, string baseEntityPropertyName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity[@name='{baseEntityName}']/Property[@baseEntityPropertyName='{baseEntityPropertyName}']");
        }

        /// <summary>
        /// Searches all BaseEntity mappings under the node. If two mappings expose the same
        /// baseEntityPropertyName, only the first in document order is returned.
        /// </summary>
        public XmlNode GetBusinessEntityPropertyNode(XmlNode nodBusinessEntity, string baseEntityPropertyName)
        {
            return nodBusinessEntity.SelectSingleNode($"BaseEntity/Property[@baseEntityPropertyName='{baseEntityPropertyName}']");
        }
        /// <summary>
        /// Returns the Label children of every mapped property of the entity, not the Property
        /// elements themselves.
        /// </summary>
        public XmlNodeList GetBusinessEntityPropertyLabels(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/BaseEntity/Property/Label");
        }

        #endregion

        #region GetBusinessEntityMethodsNode
        /// <summary>
        /// Returns the Methods container of the named business entity.
        /// </summary>
        public XmlNode GetBusinessEntityMethodsNode(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods");
        }
        /// <summary>
        /// Finds one Method by name under the entity's Methods element.
        /// </summary>
        public XmlNode GetBusinessEntityMethodNode(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']");
        }
        /// <summary>
        /// Returns the Parameters container of the given method, or null if the method or the
        /// container is missing.
        /// </summary>
        public XmlNode GetBusinessEntityMethodParametersNode(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/Parameters");
        }
        /// <summary>
        /// Returns every Parameter of the given method, in document order.
        /// </summary>
        public XmlNodeList GetBusinessEntityMethodParameterNodes(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/Parameters/Parameter");
        }
        /// <summary>
        /// Parameters are matched on propertyName, not on name.
        /// </summary>
        public XmlNode GetBusinessEntityMethodParameterNode(string businessEntityName, string methodName, string propertyName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/Parameters/Parameter[@propertyName='{propertyName}']");
        }
        #endregion

        #region GetBusinessEntityMethodPreValidationNode
        /// <summary>
        /// Returns the PreValidation element of the given method. The methods below go further down
        /// through Validations.
        /// </summary>
        public XmlNode GetBusinessEntityMethodPreValidationNode(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation");
        }
        /// <summary>
        /// Returns the Validations container inside the method's PreValidation element.
        /// </summary>
        public XmlNode GetBusinessEntityMethodValidationsNode(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations");
        }
        /// <summary>
        /// Returns every Validation element of the method's pre-validation, in document order.
        /// </summary>
        public XmlNodeList GetBusinessEntityMethodValidationNodes(string businessEntityName, string methodName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations/Validation");
        }
        /// <summary>
        /// Finds one Validation by name inside the method's pre-validation.
        /// </summary>
        public XmlNode GetBusinessEntityMethodValidationNode(string businessEntityName, string methodName, string validationName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations/Validation[@name='{validationName}']");
        }

        /// <summary>
        /// Returns the Parameters element of a named validation. This is separate from the method's
        /// own Parameters.
        /// </summary>
        public XmlNode GetBusinessEntityMethodValidationParametersNode(string businessEntityName, string methodName, string validationName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations/Validation[@name='{validationName}']/Parameters");
        }
        /// <summary>
        /// Returns every Parameter of the named validation.
        /// </summary>
        public XmlNodeList GetBusinessEntityMethodValidationParameterNodes(string businessEntityName, string methodName, string validationName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations/Validation[@name='{validationName}']/Parameters/Parameter");
        }

        /// <summary>
        /// Validation parameters are matched on name, unlike method parameters, which use
        /// propertyName.
        /// </summary>
        public XmlNode GetBusinessEntityMethodValidationParameterNode(string businessEntityName, string methodName, string validationName, string parameterName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Methods/Method[@name='{methodName}']/PreValidation/Validations/Validation[@name='{validationName}']/Parameters/Parameter[@name='{parameterName}']");
        }
        #endregion

        #region GetBusinessEntityExternalReportNode
        /// <summary>
        /// Returns every ExternalReport defined for the named business entity.
        /// </summary>
        public System.Xml.XmlNodeList GetBusinessEntityExternalReportNodes(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/ExternalReports/ExternalReport");
        }
        /// <summary>
        /// Finds an external report by entity name and report name, starting from the root.
        /// </summary>
        public System.Xml.XmlNode GetBusinessEntityExternalReportNode(string businessEntityName, string reportName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/ExternalReports/ExternalReport[@name='{reportName}']");
        }
        /// <summary>
        /// A relative lookup of a report by name under a BusinessEntity node already found.
        /// </summary>
        public XmlNode GetBusinessEntityExternalReportNode(XmlNode nodBusinessEntity, string reportName)
        {
            return nodBusinessEntity.SelectSingleNode($"ExternalReports/ExternalReport[@name='{reportName}']");
        }

        /// <summary>
        /// Returns a path string ending in the report's NavigateUrl element. It is relative to the
        /// root element, so it must be evaluated from DocumentElement.
        /// </summary>
        public string GetBusinessEntityExternalReportNavigateUrlNodePath(string businessEntityName, string reportName)
        {
            return $"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/ExternalReports/ExternalReport[@name='{reportName}']/NavigateUrl";
        }
        #endregion

        #region GetBusinessEntitySearchNode
        /// <summary>
        /// Returns every Search defined for the named business entity.
        /// </summary>
        public System.Xml.XmlNodeList GetBusinessEntitySearchNodes(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Searches/Search");
        }
        /// <summary>
        /// Finds a search by entity name and search name, starting from the root.
        /// </summary>
        public System.Xml.XmlNode GetBusinessEntitySearchNode(string businessEntityName, string searchName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Searches/Search[@name='{searchName}']");
        }
        /// <summary>
        /// A relative lookup of a search by name under a BusinessEntity node already found.
        /// </summary>
        public XmlNode GetBusinessEntitySearchNode(XmlNode nodBusinessEntity, string searchName)
        {
            return nodBusinessEntity.SelectSingleNode($"Searches/Search[@name='{searchName}']");
        }

        /// <summary>
        /// Returns a path string ending in the search's NavigateUrl element, relative to the root
        /// element.
        /// </summary>
        public string GetBusinessEntitySearchNavigateUrlNodePath(string businessEntityName, string searchName)
        {
            return $"BusinessEntities/BusinessEntity[@name='{businessEntityName}']/Searches/Search[@name='{searchName}']/NavigateUrl";
        }
        #endregion
        #endregion

        #region GetBusinessObjectNodes
        /// <summary>
        /// Looks up a BusinessObject by name in the top-level BusinessObjects section.
        /// </summary>
        public XmlNode GetBusinessObjectNode(string businessObjectName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BusinessObjects/BusinessObject[@name='{businessObjectName}']");
        }
        #endregion

        #region BaseEntities
        /// <summary>
        /// Looks up a definition in the top-level BaseEntities section. These are separate from the
        /// BaseEntity mapping elements nested under business entities.
        /// </summary>
        public XmlNode GetBaseEntityNode(string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BaseEntities/BaseEntity[@name='{baseEntityName}']");
        }
        /// <summary>
        /// Searches every base entity's OleDB domain element for a match on both the table name and
        /// the oleDBIdentifier attribute. The results are the OleDB elements, not their base
        /// entities.
        /// </summary>
        public XmlNodeList GetBaseEntityOleDBNodes(string tableName, string identifier)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity/Domain/OleDB[@dataTableName='{tableName}' and @oleDBIdentifier='{identifier}']");
        }
        /// <summary>
        /// Matches OData domain elements on resourceName and identifier. Note that the OleDB
        /// variant uses the oleDBIdentifier attribute instead of identifier.
        /// </summary>
        public XmlNodeList GetBaseEntityExactOnlineNodes(string resourceName, string identifier)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity/Domain/OData[@resourceName='{resourceName}' and @identifier='{identifier}']");
        }
        /// <summary>
        /// All three attributes must match on the same ESE element. The results are the ESE
        /// elements from every base entity.
        /// </summary>
        public XmlNodeList GetBaseEntityESENodes(string topicName, string dataTableName, string identifier)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity/Domain/ESE[@topicName='{topicName}' and @dataTableName='{dataTableName}' and @identifier='{identifier}']");
        }
        /// <summary>
        /// Relative to a BaseEntity node. The identifier is matched against oleDBIdentifier, not
        /// identifier.
        /// </summary>
        public XmlNode GetBaseEntityOleDBNode(XmlNode nodBaseEntity, string identifier)
        {
            return nodBaseEntity.SelectSingleNode($"Domain/OleDB[@oleDBIdentifier='{identifier}']");
        }
        /// <summary>
        /// Relative to a BaseEntity node. ESE domains are matched on the identifier attribute.
        /// </summary>
        public XmlNode GetBaseEntityESENode(XmlNode nodBaseEntity, string identifier)
        {
            return nodBaseEntity.SelectSingleNode($"Domain/ESE[@identifier='{identifier}']");
        }
        /// <summary>
        /// Relative to a BaseEntity node. OData domains are also matched on identifier.
        /// </summary>
        public XmlNode GetBaseEntityExactOnlineNode(XmlNode nodBaseEntity, string identifier)
        {
            return nodBaseEntity.SelectSingleNode($"Domain/OData[@identifier='{identifier}']");
        }

        /// <summary>
        /// Returns the Properties container of a base entity node.
        /// </summary>
        public XmlNode GetBaseEntityPropertiesNode(XmlNode nodBaseEntity)
        {
            return nodBaseEntity.SelectSingleNode($"Properties");
        }
        /// <summary>
        /// The attribute must be the exact string 'true', so values such as 'True' or '1' do not
        /// mark a key. With a composite key only the first flagged property is returned.
        /// </summary>
        public XmlNode GetBaseEntityPrimaryKeyNode(XmlNode nodBaseEntity)
        {
            return nodBaseEntity.SelectSingleNode($"Properties/Property[@primaryKey='true']");
        }

        /// <summary>
        /// Returns every Property of the named base entity, in document order.
        /// </summary>
        public XmlNodeList GetBaseEntityPropertyNodes(string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Properties/Property");
        }
        /// <summary>
        /// Keeps only the properties whose dataType attribute equals filterDataType exactly.
        /// </summary>
        public XmlNodeList GetBaseEntityPropertyNodes(string baseEntityName, string filterDataType)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Properties/Property[@dataType='{filterDataType}']");
        }
        /// <summary>
        /// Properties are matched on baseEntityPropertyName, even though the parameter is called
        /// propertyName.
        /// </summary>
        public XmlNode GetBaseEntityPropertyNode(string baseEntityName, string propertyName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Properties/Property[@baseEntityPropertyName='{propertyName}']");
        }

        /// <summary>
        /// Uses the same baseEntityPropertyName match, relative to a BaseEntity node.
        /// </summary>
        public XmlNode GetBaseEntityPropertyNode(XmlNode nodBaseEntity, string propertyName)
        {
            return nodBaseEntity.SelectSingleNode($"Properties/Property[@baseEntityPropertyName='{propertyName}']");
        }

        /// <summary>
        /// The domain argument becomes an element name step, not a predicate. For example, domain
        /// 'OleDB' yields .../Domain/OleDB and returns that child element of the property's Domain.
        /// </summary>
        public XmlNode GetBaseEntityPropertyDomainNode(string baseEntityName, string propertyName, string domain)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Properties/Property[@baseEntityPropertyName='{propertyName}']/Domain/{domain}");
        }

        /// <summary>
        /// Searches the OleDB domain elements of all properties and returns the OleDB element whose
        /// dataColumnName matches, not the Property that holds it.
        /// </summary>
        public XmlNode GetBaseEntityPropertyDomainOleDBNode(XmlNode nodBaseEntity, string dataColumnName)
        {
            return nodBaseEntity.SelectSingleNode($"Properties/Property/Domain/OleDB[@dataColumnName='{dataColumnName}']");
        }
        /// <summary>
        /// Both dataColumnName and propertyName must match on the same ESE element. The result is
        /// that ESE element.
        /// </summary>
        public XmlNode GetBaseEntityPropertyDomainESENode(XmlNode nodBaseEntity, string dataColumnName, string propertyName)
        {
            return nodBaseEntity.SelectSingleNode($"Properties/Property/Domain/ESE[@dataColumnName='{dataColumnName}' and @propertyName='{propertyName}']");
        }
        /// <summary>
        /// The OData element is matched on its property attribute. The result is the OData element,
        /// not the owning Property.
        /// </summary>
        public XmlNode GetBaseEntityPropertyDomainExactOnlineNode(XmlNode nodBaseEntity, string propertyName)
        {
            return nodBaseEntity.SelectSingleNode($"Properties/Property/Domain/OData[@property='{propertyName}']");
        }

        /// <summary>
        /// Returns the Relationships container of the named base entity.
        /// </summary>
        public XmlNode GetBaseEntityRelationsNode(string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Relationships");
        }
        /// <summary>
        /// Returns every Relationship under the named base entity, in document order.
        /// </summary>
        public XmlNodeList GetBaseEntityRelationNodes(string baseEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Relationships/Relationship");
        }
        /// <summary>
        /// index is inserted as a positional predicate. XPath positions start at 1, so "1" gives
        /// the first Relationship and "2" the second, while "0" or a number past the end gives
        /// null.
        /// </summary>
        public XmlNode GetBaseEntityRelationNode(string baseEntityName, string index)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"BaseEntities/BaseEntity[@name='{baseEntityName}']/Relationships/Relationship[{index}]");
        }
        #endregion

        #region GetGetLookUpNodes
        /// <summary>
        /// Looks up a LookUp by name in the top-level LookUps section.
        /// </summary>
        public XmlNode GetLookUpNode(string lookUpName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"LookUps/LookUp[@name='{lookUpName}']");
        }

        /// <summary>
        /// As with base entity properties, domain becomes an element name. For example, 'OleDB'
        /// returns the LookUp's Domain/OleDB child.
        /// </summary>
        public XmlNode GetLookUpDomainNode(string lookUpName, string domain)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"LookUps/LookUp[@name='{lookUpName}']/Domain/{domain}");
        }

        /// <summary>
        /// Returns the Select appends under the chosen domain's QueryExtensions, relative to a
        /// LookUp node.
        /// </summary>
        public XmlNodeList GetLookUpSelectAppendNodes(XmlNode nodLookUp, string domain)
        {
            return nodLookUp.SelectNodes($"Domain/{domain}/QueryExtensions/Select/Append");
        }
        /// <summary>
        /// Select appends are matched on fieldName. The first match is returned.
        /// </summary>
        public XmlNode GetLookUpSelectAppendNode(XmlNode nodLookUp, string domain, string fieldName)
        {
            return nodLookUp.SelectSingleNode($"Domain/{domain}/QueryExtensions/Select/Append[@fieldName='{fieldName}']");
        }

        /// <summary>
        /// Returns every Where append for the given domain of the lookup.
        /// </summary>
        public XmlNodeList GetLookUpWhereAppendNodes(XmlNode nodLookUp, string domain)
        {
            return nodLookUp.SelectNodes($"Domain/{domain}/QueryExtensions/Where/Append");
        }
        /// <summary>
        /// A Where append is identified by fieldName and operator together, the same pairing used
        /// for list query extensions.
        /// </summary>
        public XmlNode GetLookUpWhereAppendNode(XmlNode nodLookUp, string domain, string fieldName, string _operator)
        {
            return nodLookUp.SelectSingleNode($"Domain/{domain}/QueryExtensions/Where/Append[@fieldName='{fieldName}' and @operator='{_operator}']");
        }

        /// <summary>
        /// Finds an OrderBy append by fieldName under the chosen domain.
        /// </summary>
        public XmlNode GetLookUpOrderByAppendNode(XmlNode nodLookUp, string domain, string fieldName)
        {
            return nodLookUp.SelectSingleNode($"Domain/{domain}/QueryExtensions/OrderBy/Append[@fieldName='{fieldName}']");
        }
        /// <summary>
        /// Returns every OrderBy append for the chosen domain, in document order.
        /// </summary>
        public XmlNodeList GetLookUpOrderByAppendNodes(XmlNode nodLookUp, string domain)
        {
            return nodLookUp.SelectNodes($"Domain/{domain}/QueryExtensions/OrderBy/Append");
        }
        #endregion

        #region GetCopyActionsNode
        /// <summary>
        /// Returns the top-level CopyActions container, or null if the configuration defines none.
        /// </summary>
        public XmlNode GetCopyActionsNode()
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"CopyActions");
        }

        #region GetCopyActionsBySourceName
        /// <summary>
        /// Filters on the source attribute and on sourceType being exactly 'single'. Copy actions
        /// with any other sourceType, or with none, are never returned even when source matches.
        /// </summary>
        public XmlNodeList GetCopyActionsBySourceName(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@source='{businessEntityName}' and @sourceType='single']");
        }
        #endregion

        #region GetCopyActionsByTargetName
        /// <summary>
        /// Filters on the target attribute, with the same sourceType='single' condition as the
        /// source lookup.
        /// </summary>
        public XmlNodeList GetCopyActionsByTargetName(string businessEntityName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@target='{businessEntityName}' and @sourceType='single']");
        }
        #endregion

        /// <summary>
        /// Finds a copy action by its name attribute. Returns null if there is none.
        /// </summary>
        public XmlNode GetCopyActionNode(string copyActionName)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"CopyActions/CopyAction[@name='{copyActionName}']");
        }

        /// <summary>
        /// Returns the Constraint children of the named copy action. Unlike prints and exports,
        /// copy actions have no SaveAction step in these paths.
        /// </summary>
        public XmlNodeList GetCopyActionConstraintNodes(string copyActionName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@name='{copyActionName}']/Constraints/Constraint");
        }
        /// <summary>
        /// Matches a constraint on both propertyName and operator inside the named copy action.
        /// </summary>
        public XmlNode GetCopyActionConstraintNode(string copyActionName, string propertyName, string _operator)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"CopyActions/CopyAction[@name='{copyActionName}']/Constraints/Constraint[@propertyName='{propertyName}' and @operator='{_operator}']");
        }
        /// <summary>
        /// Uses the same two-attribute match, relative to a CopyAction node already found.
        /// </summary>
        public XmlNode GetCopyActionConstraintNode(XmlNode nodCopyAction, string propertyName, string _operator)
        {
            return nodCopyAction.SelectSingleNode($"Constraints/Constraint[@propertyName='{propertyName}' and @operator='{_operator}']");
        }

        /// <summary>
        /// Returns every Transformation directly under the copy action's Transformations element.
        /// </summary>
        public XmlNodeList GetCopyActionTransformationNodes(string copyActionName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@name='{copyActionName}']/Transformations/Transformation");
        }
        /// <summary>
        /// Finds a transformation by targetProperty inside the named copy action.
        /// </summary>
        public XmlNode GetCopyActionTransformationNode(string copyActionName, string targetProperty)
        {
            return configurationDocument.DocumentElement.SelectSingleNode($"CopyActions/CopyAction[@name='{copyActionName}']/Transformations/Transformation[@targetProperty='{targetProperty}']");
        }

        /// <summary>
        /// Uses the same targetProperty match, relative to a CopyAction node.
        /// </summary>
        public XmlNode GetCopyActionTransformationNode(XmlNode nodCopyAction, string targetProperty)
        {
            return nodCopyAction.SelectSingleNode($"Transformations/Transformation[@targetProperty='{targetProperty}']");
        }

        /// <summary>
        /// Returns the methods under the copy action's PreMethods element.
        /// </summary>
        public XmlNodeList GetCopyActionPreMethodNodes(string copyActionName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@name='{copyActionName}']/PreMethods/Method");
        }
        /// <summary>
        /// Finds a pre-method by name under a CopyAction node already found.
        /// </summary>
        public XmlNode GetCopyActionPreMethodNode(XmlNode nodCopyAction, string methodName)
        {
            return nodCopyAction.SelectSingleNode($"PreMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Returns the methods under the copy action's PostMethods element.
        /// </summary>
        public XmlNodeList GetCopyActionPostMethodNodes(string copyActionName)
        {
            return configurationDocument.DocumentElement.SelectNodes($"CopyActions/CopyAction[@name='{copyActionName}']/PostMethods/Method");
        }
        /// <summary>
        /// Finds a post-method by name under a CopyAction node already found.
        /// </summary>
        public XmlNode GetCopyActionPostMethodNode(XmlNode nodCopyAction, string methodName)
        {
            return nodCopyAction.SelectSingleNode($"PostMethods/Method[@name='{methodName}']");
        }

        /// <summary>
        /// Returns a path string, not a node. It is relative to the root element, so it must be
        /// evaluated from DocumentElement to reach the copy action's NavigateUrl.
        /// </summary>
        public string GetCopyActionNavigateUrl(string copyActionName)
        {
            return $"CopyActions/CopyAction[@name='{copyActionName}']/NavigateUrl";
        }
        #endregion
    }
}
