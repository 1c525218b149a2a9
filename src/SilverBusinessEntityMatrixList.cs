/*
 * Holds the settings of a matrix grid read from one configuration element. These are the x and y
 * list names with their key and header properties, a matrix entity with its x, y and display
 * properties, and optional edit, visibility and basement-domain settings. The constructor also
 * looks up the list definition for the matrix entity in the owner document and collects the
 * variants. All of this runs in one try block, so the first failure records an error and every
 * later setting keeps its default.
 */
using Silver.Core;
using System.Xml;

namespace Silver.Configuration;


/// <summary>
/// A matrixgrid 
/// </summary>

[Serializable()]
public class SilverBusinessEntityMatrixList
{
    private string name;
    private string uiName;
    private string xList;
    private string xListKeyProperty;
    private string xListColHeader;
    private string yList;
    private string yListKeyProperty;
    private string yListRowHeader;
    private string matrixEntity;
    private string xProperty;
    private string yProperty;
    private string displayProperty;
    private bool fillAutomatically = true;
    private string basementDomain = "";
    private string basementIdentifier = "";
    private bool editable = true;
    private string editableBasementFunction = "";
    private BasementCallConfiguration editableBasementCall = null;

    private bool visible = true;
    private string visibleBasementFunction = "";
    private BasementCallConfiguration visibleBasementCall = null;

    private SilverBusinessEntityConfiguration entityConfiguration;

    private BusinessEntityConfiguration matrixEntityConfiguration;
    private BusinessEntityListConfiguration matrixEntityListConfiguration;
    private SilverBusinessEntityMatrixListVariants variants;
    private Core.Errors errors = new Core.Errors();

    public SilverBusinessEntityMatrixList() { }

    /// <summary>
    /// Unlike the other readers, a null node adds no error here; every field simply keeps its
    /// default.
    /// </summary>
    public SilverBusinessEntityMatrixList(XmlNode nodConfig)
    {


        if (nodConfig != null)
        {
            try
            {
                // These eleven attributes are required. The first missing one throws a
                // NullReferenceException that the catch records, and nothing after it is read: not
                // the optional settings, the matrix list or the variants.
                name = nodConfig.Attributes["name"].Value;
                xList = nodConfig.Attributes["xList"].Value;
                xListKeyProperty = nodConfig.Attributes["xListKeyProperty"].Value;
                xListColHeader = nodConfig.Attributes["xListColHeader"].Value;
                yList = nodConfig.Attributes["yList"].Value;
                yListKeyProperty = nodConfig.Attributes["yListKeyProperty"].Value;
                yListRowHeader = nodConfig.Attributes["yListRowHeader"].Value;
                matrixEntity = nodConfig.Attributes["matrixEntity"].Value;
                xProperty = nodConfig.Attributes["xProperty"].Value;
                yProperty = nodConfig.Attributes["yProperty"].Value;
                displayProperty = nodConfig.Attributes["displayProperty"].Value;

                if (nodConfig.Attributes["uiName"] != null) uiName = nodConfig.Attributes["uiName"].Value;
                // The basementDomainIdentifier attribute is stored in basementIdentifier.
                if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                if (nodConfig.Attributes["editable"] != null)
                {
                    string e = nodConfig.Attributes["editable"].Value;
                    // The comparison ignores case but does not trim. Only true enables editing, so
                    // a Basement: or BasementCall: value sets editable to false and is kept as a
                    // function string or a resolved call instead.
                    editable = e.ToLower() == "true";
                    if (e.StartsWith("Basement:")) editableBasementFunction = e;
                    if (e.StartsWith("BasementCall:")) editableBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, e, nodConfig.OwnerDocument);
                }
                if (nodConfig.Attributes["visible"] != null)
                {
                    string v = nodConfig.Attributes["visible"].Value;
                    // Same rule as editable: visible stays true only for the text true, in any
                    // case.
                    visible = v.ToLower() == "true";
                    if (v.StartsWith("Basement:")) visibleBasementFunction = v;
                    if (v.StartsWith("BasementCall:")) visibleBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, v, nodConfig.OwnerDocument);
                }

                // Defaults to true when the attribute is absent; any value other than true, in any
                // case, turns it off.
                if (nodConfig.Attributes["fillAutomatically"] != null) fillAutomatically = nodConfig.Attributes["fillAutomatically"].Value.ToLower() == "true";

                // Finds the first list whose businessEntityName equals matrixEntity exactly. The
                // node found, or null, is passed straight into the list configuration.
                XmlNode xMatrixEntity = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + matrixEntity + "']");
                matrixEntityListConfiguration = new BusinessEntityListConfiguration(xMatrixEntity);

                //Add variants
                if (nodConfig.SelectSingleNode("Variants") != null)
                {
                    // variants stays null when there is no Variants element, and the Variants
                    // property has no setter.
                    variants = new();
                    // Enumerating the element walks all of its child nodes, whatever their names,
                    // and each one becomes a variant.
                    foreach (XmlNode xmlNode in nodConfig.SelectSingleNode("Variants"))
                    {
                        SilverBusinessEntityMatrixListVariant p = new(xmlNode);
                        variants.Add(p);
                    }


                }
            }
            catch (Exception ex)
            {
                errors.Add(new Core.Error("Error reading SilverBusinessEntityMatrixList: " + ex.Message));
            }

        }

    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public string UiName
    {
        // Uses IsNullOrEmpty because uiName has no default and is null when the attribute is
        // absent.
        get { if (!string.IsNullOrEmpty(uiName)) return uiName; else return name;}
        set { uiName = value; }
    }
    public string XList
    {
        get { return xList; }
        set { xList = value; }
    }
    public string XListKeyProperty
    {
        get { return xListKeyProperty; }
        set { xListKeyProperty = value; }
    }
    public string XListColHeader
    {
        get { return xListColHeader; }
        set { xListColHeader = value; }
    }
    public string YList
    {
        get { return yList; }
        set { yList = value; }
    }
    public string YListKeyProperty
    {
        get { return yListKeyProperty; }
        set { yListKeyProperty = value; }
    }
    public string YListRowHeader
    {
        get { return yListRowHeader; }
        set { yListRowHeader = value; }
    }
    public string MatrixEntity
    {
        get { return matrixEntity; }
        set { matrixEntity = value; }
    }
    public string XProperty
    {
        get { return xProperty; }
        set { xProperty = value; }
    }
    public string YProperty
    {
        get { return yProperty; }
        set { yProperty = value; }
    }
    public string DisplayProperty
    {
        get { return displayProperty; }
        set { displayProperty = value; }
    }
    public bool FillAutomatically
    {
        get { return fillAutomatically; }
        set { fillAutomatically = value; }
    }

    public string BasementDomain
    {
        get { return basementDomain; }
        set { basementDomain = value; }
    }
    public string BasementIdentifier
    {
        get { return basementIdentifier; }
        set { basementIdentifier = value; }
    }
    public bool Editable
    {
        get { return editable; }
        set { editable = value; }
    }
    public string EditableBasementFunction
    {
        get { return editableBasementFunction; }
        set { editableBasementFunction = value; }
    }

    public BasementCallConfiguration EditableBasementCall
    {
        get { return editableBasementCall; }
    }
    public bool Visible
    {
        get { return visible; }
        set { visible = value; }
    }
    public string VisibleBasementFunction
    {
        get { return visibleBasementFunction; }
        set { visibleBasementFunction = value; }
    }
    public BasementCallConfiguration VisibleBasementCall
    {
        get { return visibleBasementCall; }
    }


    public SilverBusinessEntityConfiguration EntityConfiguration
    {
        get { return entityConfiguration; }
        set { entityConfiguration = value; }
    }

    public BusinessEntityConfiguration MatrixEntityConfiguration
    {
        get { return matrixEntityConfiguration; }
        set { matrixEntityConfiguration = value; }
    }
    public BusinessEntityListConfiguration MatrixEntityListConfiguration
    {
        get { return matrixEntityListConfiguration; }
        set { matrixEntityListConfiguration = value; }
    }

    public SilverBusinessEntityMatrixListVariants Variants
    {
        get { return variants; }
    }
    public Core.Errors Errors
    {
        get { return errors; }
        set { errors = value; }
    }

}

/// <summary>
/// Collection of silver matrixlists
/// </summary>

[Serializable()]
public class SilverBusinessEntityMatrixLists : List<SilverBusinessEntityMatrixList>
{
    public SilverBusinessEntityMatrixLists() { }
}
