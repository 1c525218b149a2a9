/*
 * Holds a business entity name with its list of report parameters and maps them to and from a
 * "BusinessEntity" element with a nested "Parameters/Parameter" list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration;

[Serializable()]
public class ReportBusinessEntity
{
    private String businessEntity;
    private List<ReportParameter> parameters = new List<ReportParameter>();

    public ReportBusinessEntity()
    {
    }
    public ReportBusinessEntity(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            // The businessEntity attribute must be present; each Parameter child under Parameters
            // becomes one ReportParameter, in document order.
            businessEntity = nodConfig.Attributes["businessEntity"].Value;

            foreach (XmlNode nodParameter in nodConfig.SelectNodes("Parameters/Parameter"))
            {
                parameters.Add(new ReportParameter(nodParameter));
            }
        }
    }

    public XmlNode CreateNode(XmlDocument docConfig)
    {
        XmlNode nodBusinessEntity = docConfig.CreateElement("BusinessEntity");
                    
        XmlAttribute atrBusinessEntity = docConfig.CreateAttribute("businessEntity");
        atrBusinessEntity.Value = businessEntity;
        nodBusinessEntity.Attributes.Append(atrBusinessEntity);

        XmlElement nodParameters = docConfig.CreateElement("Parameters");
        // The Parameters element is always written, even when the list is empty.
        nodBusinessEntity.AppendChild(nodParameters);
        foreach (ReportParameter parameter in parameters)
        {
            nodParameters.AppendChild( parameter.CreateNode( docConfig));
        }

        return nodBusinessEntity;
    }
    /// <summary>
    /// Rewrites only the businessEntity attribute, which must already exist; the Parameter children
    /// in the node are not touched.
    /// </summary>
    public void UpdateAttributes(XmlNode nodConfig)
    {
        XmlDocument docConfig = nodConfig.OwnerDocument;

        XmlAttribute atrBusinessEntity = nodConfig.Attributes["businessEntity"];
        atrBusinessEntity.Value = businessEntity;
    }

    public String BusinessEntity
    {
        get { return businessEntity; }
        set { businessEntity = value; }
    }
    /// <summary>
    /// Returns the live list, so callers add or remove parameters through it directly.
    /// </summary>
    public List<ReportParameter> Parameters
    {
        get { return parameters; }
    }
}
