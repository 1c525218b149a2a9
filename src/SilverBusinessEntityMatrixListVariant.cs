/*
 * Reads one matrix variant from an XML element: a required name and display property, plus an
 * optional editable flag and UI name. Read failures are recorded in Errors rather than thrown, and
 * the plural class is a plain list of variants.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration;

/// <summary>
/// A silver matrixentity variant represents a variant property, the fields to be filled or shown in a matrix cel.
/// </summary>

[Serializable()]
public class SilverBusinessEntityMatrixListVariant
{
    private string name = "";
    private string uiName = "";
    private string displayProperty = "";
    private bool editable = false;

    private Core.Errors errors = new Core.Errors();

    public SilverBusinessEntityMatrixListVariant() { }

    public SilverBusinessEntityMatrixListVariant(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            try
            {
                // name and displayProperty are required. If one is missing, the catch records it
                // and the optional attributes after it keep their defaults.
                name = nodConfig.Attributes["name"].Value;
                displayProperty = nodConfig.Attributes["displayProperty"].Value;
                // editable stays false unless the attribute reads true, in any case.
                if (nodConfig.Attributes["editable"] != null) editable = nodConfig.Attributes["editable"].Value.ToLower() == "true";
                if (nodConfig.Attributes["uiName"] != null) uiName = nodConfig.Attributes["uiName"].Value;
            }
            catch (Exception ex)
            {
                errors.Add(new Core.Error("Error reading SilverBusinessEntityMatrixListVariant: " + ex.Message));
            }
        }
        else
        {
            errors.Add(new Core.Error("SilverBusinessEntityMatrixListVariant not found."));
        }
    }

    public string Name
    {
        get { return name; }
        set { name = value;}
    }
    public string UiName
    {
        // When no uiName was given, the name is shown instead.
        get { if (uiName.Length > 0) return uiName; else return name; }
        set { uiName = value; }
    }
    public string DisplayProperty
    {
        get { return displayProperty; }
        set { displayProperty = value; }
    }
    public bool Editable
    {
        get { return editable; }
        set { editable = value; }
    }
    public Core.Errors Errors
    {
        get { return errors; }
        set { errors = value; }
    }
}

/// <summary>
/// Collection of matrixentity variants
/// </summary>

[Serializable()]
public class SilverBusinessEntityMatrixListVariants : List<SilverBusinessEntityMatrixListVariant>
{
    public SilverBusinessEntityMatrixListVariants() { }
}
