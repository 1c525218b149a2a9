/*
 * Holds one name/value pair and maps it to and from a "Parameter" element with name and value
 * attributes.
 */
using System;
using System.Xml;

namespace Silver.Configuration;

[Serializable()]
public class ReportParameter
{
    private String name;
    private String value;

    public ReportParameter()
    {
    }
    public ReportParameter(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            // Both attributes must be present; a null node leaves name and value null.
            name = nodConfig.Attributes["name"].Value;
            value = nodConfig.Attributes["value"].Value;
        }
    }

    public XmlNode CreateNode( XmlDocument docConfig)
    {
        XmlElement nodParameter = docConfig.CreateElement("Parameter");

        XmlAttribute atrName = docConfig.CreateAttribute("name");
        atrName.Value = name;
        nodParameter.Attributes.Append(atrName);

        XmlAttribute atrValue = docConfig.CreateAttribute("value");
        atrValue.Value = value;
        nodParameter.Attributes.Append(atrValue);

        return nodParameter;
    }
    /// <summary>
    /// Rewrites the two attribute values in place; both attributes must already exist on the node,
    /// and none is added.
    /// </summary>
    public void UpdateNode( XmlNode nodConfig)
    {
        XmlDocument docConfig = nodConfig.OwnerDocument;

        XmlAttribute atrName = nodConfig.Attributes["name"];
        atrName.Value = name;

        XmlAttribute atrValue = nodConfig.Attributes["value"];
        atrValue.Value = value;
    }

    public String Name
    {
        get { return name; }
        set { name = value; }
    }
    public String Value
    {
        get { return value; }
        // this.value is needed because the setter's implicit value parameter hides the field of
        // the same name.
        set { this.value = value; }
    }
}
