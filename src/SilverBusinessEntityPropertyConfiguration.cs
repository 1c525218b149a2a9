/*
 * Reads how one business entity property is exposed: its name, its transfer direction, flags to
 * hide it from the UI or make it read-only, and, for key segments, the matching foreign property
 * name. Read problems are added to Errors and do not stop construction.
 */
using Silver.Rules.Interfaces;
using System.Xml;

namespace Silver.Configuration;


/// <summary>
/// Collection of silver businessentity properties configurations
/// </summary>

[Serializable()]
public class SilverBusinessEntityPropertiesConfiguration : List<SilverBusinessEntityPropertyConfiguration>
{
    public SilverBusinessEntityPropertiesConfiguration() { }
}


/// <summary>
/// A silver businessentity property configuration represents a property of silver businessentity, like labelization , or json representation.
/// </summary>

[Serializable()]
public class SilverBusinessEntityPropertyConfiguration
{
    private string propertyName;
    private string foreignPropertyName;
    /// <summary>
    /// This holds the raw attribute text; nothing here limits it to the values listed in the
    /// constructor.
    /// </summary>
    private string direction;
    private bool hideFromUI = false;
    private bool readOnly = false;
    private bool isKeySegment = false;
    private Core.Errors errors = new Core.Errors();

    public SilverBusinessEntityPropertyConfiguration() { }

    public SilverBusinessEntityPropertyConfiguration(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            try
            {
                // propertyName and direction are required. If either is missing, the catch records
                // the error and the flags below keep their defaults.
                propertyName = nodConfig.Attributes["propertyName"].Value;

                //direction: upload (E->J), download (J->E), both (E<->J), none
                direction = nodConfig.Attributes["direction"].Value;

                // Each flag is true only for the text true, in any case; an absent attribute or
                // any other value leaves it false.
                if (nodConfig.Attributes["hideFromUI"] != null) hideFromUI = nodConfig.Attributes["hideFromUI"].Value.ToLower() == "true";
                if (nodConfig.Attributes["readOnly"] != null) readOnly = nodConfig.Attributes["readOnly"].Value.ToLower() == "true";
                if (nodConfig.Attributes["isKeySegment"] != null) isKeySegment = nodConfig.Attributes["isKeySegment"].Value.ToLower() == "true";
                // A key segment must name its foreign property. Without it an error is recorded,
                // but the object is still built with ForeignPropertyName null.
                if (isKeySegment)
                {
                    if (nodConfig.Attributes["foreignPropertyName"] != null)
                    {
                        foreignPropertyName = nodConfig.Attributes["foreignPropertyName"].Value;
                    }
                    else
                    {
                        errors.Add(new Core.Error("Property is missing a foreignPropertyName attributeValue"));
                    }
                }

            }
            catch (Exception ex)
            {
                errors.Add(new Core.Error("Error reading SilverBusinessEntityPropertyConfiguration: " + ex.Message));
            }
        }
        else
        {
            errors.Add(new Core.Error("SilverBusinessEntityPropertyConfiguration not found."));
        }
    }


    public string PropertyName
    {
        get { return propertyName; }
        set { propertyName = value; }
    }
    public string ForeignPropertyName
    {
        get { return foreignPropertyName; }
        set { foreignPropertyName = value; }
    }
    public string Direction
    {
        get { return direction; }
        set { direction = value; }
    }
    public bool HideFromUI
    {
        get { return hideFromUI; }
        set { hideFromUI = value; }
    }
    public bool ReadOnly
    {
        get { return readOnly; }
        set { readOnly = value; }
    }
    public bool IsKeySegment
    {
        get { return isKeySegment; }
        set { isKeySegment = value; }
    }
    public Core.Errors Errors
    {
        get { return errors; }
        set { errors = value; }
    }
}
