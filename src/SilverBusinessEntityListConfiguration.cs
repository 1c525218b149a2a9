/*
 * Reads one list definition from a configuration XML element into a settings object that adds
 * display, paging and visibility options on top of a referenced base list. The constructor reads
 * the element's attributes, falling back to the field defaults when they are absent. It then
 * searches the whole owner document for three things: copy actions whose source is the base list,
 * the base list itself, and every list that shares the base list's business entity. Copy actions
 * are taken from a per-solution cache and added to it when missing, so later lists reuse the same
 * instances. Attribute read failures and a missing base list are recorded in Errors rather than
 * thrown.
 */
using Silver.Cache;
using Silver.Cache.Interfaces;
using Silver.Core;
using Silver.Rules.Interfaces;
using System.Xml;



namespace Silver.Configuration;



/// <summary>
/// The list view json response, used by not standard repositories, like ESE and ESE Repository.
/// </summary>

[Serializable()]
[System.Xml.Serialization.XmlType(TypeName = "SilverBusinessEntityList")]
public class SilverBusinessEntityListConfiguration : IRuleSilverBusinessEntityListConfiguration
{
    private string name;
    private string uiName = "";
    private string gridTemplate;
    private BusinessEntityListConfiguration _base;
    private BusinessEntityListConfigurations listsConfigurations;
    private string baseListName = "";
    private BusinessEntityListDomains domains = new BusinessEntityListDomains();
    private string domain = "";
    private string identifier = "";
    private bool directSearch = true;
    private bool useLazyLoad = false;
    private string listViewMode = "table";
    private bool visible = true;
    private string visibleFunction = "";
    /// <summary>
    /// Set only when the visible attribute starts with BasementCall:, otherwise it stays null; the
    /// matching property has no setter.
    /// </summary>
    private BasementCallConfiguration visibleBasementCall = null;
    private int pageSize = 15;
    private int maxPages = 0;
    private string silverBusinessEntityName = "";
    private SilverBusinessEntityConfiguration entityConfiguration = null;
    /// <summary>
    /// This same instance is given to the base list configuration, so entries added here are also
    /// seen through Base.ExcludeProperties.
    /// </summary>
    private SilverBusinessEntityListExcludeProperties excludeProperties = new SilverBusinessEntityListExcludeProperties();
    private SilverCopyActions copyActions;

    private Core.Errors errors = new Core.Errors();


    private string gridContainerClass = "grid-default-container";

    /// <summary>
    /// Returns the first BusinessEntityList under BusinessEntityLists whose name equals listName
    /// exactly, case included. Returns null when the document or its root element is missing.
    /// </summary>
    private static XmlNode GetBusinessEntityListNode(XmlDocument mainDoc, string listName)
    {
        if (mainDoc?.DocumentElement == null) return null;
        return mainDoc.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + listName + "']");
    }

    public SilverBusinessEntityListConfiguration() { }

    /// <summary>
    /// A non-null overWriteBaseListName replaces the baseListName attribute, which lets the same
    /// list element be bound to a different base list. A null nodConfig only records an error and
    /// leaves every field at its default.
    /// </summary>
    public SilverBusinessEntityListConfiguration(XmlNode nodConfig, string overWriteBaseListName  = null)
    {

        if (nodConfig != null)
        {
            // This is read outside the try, so the owner document must contain
            // SolutionSettings/SolutionName or the constructor throws. The solution name selects
            // which copy-action cache is used below.
            string solutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
            try
            {
                // name, and baseListName unless it is overridden, are required. If one is missing,
                // the resulting NullReferenceException is recorded by the catch, and every
                // attribute read after it keeps its default.
                name = nodConfig.Attributes["name"].Value;
                if (overWriteBaseListName != null) //for when there is used a list with differend innerbusinessentityname/identifiers
                {
                    baseListName = overWriteBaseListName;
                }
                else
                {
                    baseListName = nodConfig.Attributes["baseListName"].Value;
                }

                if (nodConfig.Attributes["uiName"] != null) uiName = nodConfig.Attributes["uiName"].Value;

                if (nodConfig.Attributes["visible"] != null)
                {
                    string v = nodConfig.Attributes["visible"].Value;
                    // Only the text true, in any case and ignoring surrounding spaces, makes the
                    // list visible. A Basement: or BasementCall: expression therefore leaves
                    // visible false and is kept separately below.
                    visible = v.ToLower().Trim() == "true";
                    if (v.StartsWith("Basement:"))
                    {
                        visibleFunction = v;
                    }
                    if (v.StartsWith("BasementCall:"))
                    {
                        visibleBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, v, nodConfig.OwnerDocument);
                    }
                }

                if (nodConfig.Attributes["basementDomain"] != null) domain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"] != null) identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                // directSearch and useLazyLoad are compared case-sensitively, so True or TRUE
                // reads as false.
                if (nodConfig.Attributes["directSearch"] != null) directSearch = nodConfig.Attributes["directSearch"].Value == "true";
                // A failed parse writes 0 into pageSize, and the check below turns that back into
                // 15.
                if (nodConfig.Attributes["pageSize"] != null) int.TryParse(nodConfig.Attributes["pageSize"].Value, out pageSize);
                if (nodConfig.Attributes["useLazyLoad"] != null) useLazyLoad = nodConfig.Attributes["useLazyLoad"].Value == "true";
                if (nodConfig.Attributes["listViewMode"] != null) listViewMode = nodConfig.Attributes["listViewMode"].Value;
                if (nodConfig.Attributes["gridTemplate"] != null) gridTemplate = nodConfig.Attributes["gridTemplate"].Value;
                if (nodConfig.Attributes["gridContainerClass"] != null) gridContainerClass = nodConfig.Attributes["gridContainerClass"].Value;
                // Example: pageSize="abc" parses to 0 and pageSize="-5" stays -5, so both end up
                // as 15. Any value above zero is kept as given.
                if (pageSize <= 0)
                {
                    pageSize = 15;
                }

                // There is no fallback here: an unparsable maxPages becomes 0, which is also the
                // default.
                if (nodConfig.Attributes["maxPages"] != null) int.TryParse(nodConfig.Attributes["maxPages"].Value, out maxPages);

            }
            catch (Exception ex)
            {
                errors.Add(new Core.Error("Error reading SilverBusinessEntityListConfiguration: " + ex.Message));
            }

            if (nodConfig.SelectSingleNode("Domain") != null)
            {
                // Without a Domain child the field keeps its empty collection.
                domains = new(nodConfig.SelectSingleNode("Domain"));
            }


            // A copy action matches only when its source equals baseListName exactly, case
            // included. If reading failed before baseListName was set, the lookup runs with an
            // empty name.
            XmlNodeList copyActionNodes = nodConfig.OwnerDocument.DocumentElement.SelectNodes("CopyActions/CopyAction[@source='" + baseListName + "']");
            // This is created even when nothing matches, so for a non-null element CopyActions is
            // an empty collection rather than null.
            copyActions = new();
            if (copyActionNodes != null)
            {
                foreach (XmlNode XNodCopyAction in copyActionNodes)
                {
                    if (XNodCopyAction.Attributes["sourceType"] != null)
                    {
                        // Only actions with sourceType list are taken; actions without the
                        // attribute or with any other type are skipped.
                        if (XNodCopyAction.Attributes["sourceType"].Value == "list")
                        {
                            var copyActionName = XNodCopyAction.Attributes["name"].Value;
                            // The cache is keyed by solution and then by action name. A hit reuses
                            // the cached object. A miss builds a new action and stores it under
                            // its own Name, so the next list that references it gets the same
                            // instance.
                            ICacheable cachedObject = CopyActionCache.GetCache(solutionName).Get(copyActionName);
                            if (cachedObject != null)
                                copyActions.Add((SilverCopyAction)cachedObject);
                            else
                            {
                                SilverCopyAction copyAction = new SilverCopyAction(XNodCopyAction);
                                copyActions.Add(copyAction);
                                CopyActionCache.GetCache(solutionName).Add(copyAction.Name, copyAction);
                            }
                        }
                    }
                }
            }

            // translate lowercases A-Z in each list's name, so the match ignores ASCII case. For
            // example, a baseListName of Orders finds a list named orders or ORDERS.
            XmlNode XNodBaseList = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[translate(@name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = '" + baseListName.ToLowerInvariant() + "']");
            if (XNodBaseList != null)
            {
                _base = new BusinessEntityListConfiguration(XNodBaseList);
                // The reference is shared before the exclude loop below runs, so properties added
                // afterwards still reach the base list. If ExcludeProperties is later replaced
                // through its setter, Base keeps the old list.
                _base.ExcludeProperties = this.excludeProperties;
                //get child lists
                XmlNodeList nodChildLists = nodConfig.OwnerDocument.DocumentElement.SelectNodes("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + _base.BusinessEntityName + "']");
                // Every list whose businessEntityName equals the base list's entity is collected,
                // in document order. When the base list is not found this stays null.
                listsConfigurations = new();
                foreach (XmlNode xmlNode in nodChildLists)
                {
                    listsConfigurations.Add(new BusinessEntityListConfiguration(xmlNode));
                }
            }
            else
            {
                errors.Add(new Core.Error("Referenced BusinessEntityList [@name=" + baseListName + "] not found in configuration"));
            }

            //Properties to exclude from view
            if (nodConfig.SelectSingleNode("ExcludeProperties") != null)
            {
                // Each Property element needs a name attribute. This loop is outside the try, so a
                // missing name throws out of the constructor.
                foreach (XmlNode xmlNode in nodConfig.SelectNodes("ExcludeProperties/Property"))
                {
                    SilverBusinessEntityListExcludeProperty property = new(xmlNode);
                    excludeProperties.Add(property);
                }


            }
        }
        else
        {
            errors.Add(new Core.Error("SilverBusinessEntityListConfiguration not found."));
        }

    }



    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public string UiName
    {
        // Falls back to name when no uiName was given.
        get { if (uiName.Length > 0) return uiName; else return name; }
        set { uiName = value; }
    }
    public BusinessEntityListConfiguration Base
    {
        get { return _base; }
        set { _base = value; }
    }
    public BusinessEntityListConfigurations ListsConfigurations
    {
        get { return listsConfigurations; }
        set { listsConfigurations = value; }
    }
    public string BaseListName
    {
        get { return baseListName; }
        set { baseListName = value; }
    }
    public BusinessEntityListDomains Domains
    {
        get { return domains; }
        set { domains = value; }
    }
    public Core.Errors Errors
    {
        get { return errors; }
        set { errors = value; }
    }
    public string SilverBusinessEntityName
    {
        // Falls back to the base list's entity name, so Base must be set whenever no name has been
        // assigned here.
        get { if (silverBusinessEntityName.Length > 0) return silverBusinessEntityName; else return _base.BusinessEntityName; }
        set { silverBusinessEntityName = value; }
    }

    public SilverBusinessEntityConfiguration EntityConfiguration
    {
        get { return entityConfiguration; }
        set { entityConfiguration = value; }
    }

    public SilverCopyActions CopyActions
    {
        get { return copyActions; }
        set { copyActions = value; }
    }
    public bool Visible
    {
        get { return visible; }
        set { visible = value; }
    }

    public string VisibleFunction
    {
        get { return visibleFunction; }
        set { visibleFunction = value; }
    }

    public BasementCallConfiguration VisibleBasementCall
    {
        get { return visibleBasementCall; }
    }

    public bool DirectSearch
    {
        get { return directSearch; }
        set { directSearch = value; }
    }
    public bool UseLazyLoad
    {
        get { return useLazyLoad; }
        set { useLazyLoad = value; }
    }
    public string ListViewMode
    {
        get { return listViewMode; }
        set { listViewMode = value; }
    }
    public string GridTemplate
    {
        get { return gridTemplate; }
        set { gridTemplate = value; }
    }
    public string GridContainerClass
    {
        get { return gridContainerClass; }
        set { gridContainerClass = value; }
    }
    public int PageSize
    {
        get { return pageSize; }
        set { pageSize = value; }
    }
    public int MaxPages
    {
        get { return maxPages; }
        set { maxPages = value; }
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

    public SilverBusinessEntityListExcludeProperties ExcludeProperties {
        get { return excludeProperties; }
        set { excludeProperties = value; }
    }

}

/// <summary>
/// Collection of silver list entities
/// </summary>

[Serializable()]
public class SilverBusinessEntityListConfigurations : List<SilverBusinessEntityListConfiguration>
{
    public SilverBusinessEntityListConfigurations() { }
}

/// <summary>
/// Collection of silver list exclude properties
/// </summary>

public class SilverBusinessEntityListExcludeProperties : List<SilverBusinessEntityListExcludeProperty>
{
    public SilverBusinessEntityListExcludeProperties() { }

}


/// <summary>
/// A silver list exclude property represents a list properties that should be excluded in a given list.
/// </summary>

[Serializable()]
public class SilverBusinessEntityListExcludeProperty
{
    private string name = "";

    public SilverBusinessEntityListExcludeProperty() { }

    public SilverBusinessEntityListExcludeProperty(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            name = nodConfig.Attributes["name"].Value;
        }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

}
