/*
 * Holds one report entry that points at a report definition by GUID, carries an optional sort
 * position and at most one domain block, and converts itself to and from a "Report" XML element.
 * The XML constructor reads the element, CreateNode builds a new one and UpdateNode patches an
 * existing one, and all three share the position field, where int.MaxValue stands for "no
 * position". CompareTo orders reports by that field, so reports without a position sort after
 * those with one. Encrypt and Decrypt pass straight through to whichever domain objects are set.
 */
using System;
using System.Xml;
using Silver.Security;

namespace Silver.Configuration;

[Serializable()]
public class Report : IEncryption, IComparable<Report>
{
    public static readonly String DOMAIN_SUMATRASOFTWARE = "Sumatra";
    public static readonly String DOMAIN_MICROSOFTREPORTING = "MSSR";

    private Guid definitionID;
    /// <summary>
    /// int.MaxValue marks "unset": Position reads it back as an empty string, and CompareTo places
    /// such reports last.
    /// </summary>
    private int position = int.MaxValue;

    private ReportDomainSumatra domainSumatra = null;
    private ReportDomainMSSR domainMSSR = null;

    public Report()
    {
    }
    public Report( XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            // The definitionID attribute must exist; a value that is not a GUID becomes Guid.Empty
            // instead of failing.
            if (!Guid.TryParse(nodConfig.Attributes["definitionID"].Value, out definitionID)) definitionID = Guid.Empty;
            if (nodConfig.Attributes["position"] != null) Position = nodConfig.Attributes["position"].Value;

            XmlNode nodDomain = nodConfig.SelectSingleNode("Domain");
            if (nodDomain != null && nodDomain.FirstChild != null)
            {
                // Only the first child of Domain is examined; any name other than Sumatra or MSSR
                // leaves both domain fields null.
                switch (nodDomain.FirstChild.Name)
                {
                    case "Sumatra":
                        domainSumatra = new ReportDomainSumatra(nodDomain.FirstChild);
                        break;
                    case "MSSR":
                        domainMSSR = new ReportDomainMSSR(nodDomain.FirstChild);
                        break;
                }
            }
        }
    }

    public void Encrypt( IEncryptor encryptor)
    {
        if (domainSumatra != null) domainSumatra.Encrypt(encryptor);
        if (domainMSSR != null) domainMSSR.Encrypt(encryptor);
    }
    public void Decrypt( IDecryptor decryptor)
    {
        if (domainSumatra != null) domainSumatra.Decrypt(decryptor);
        if (domainMSSR != null) domainMSSR.Decrypt(decryptor);
    }

    public XmlNode CreateNode( XmlDocument docReport)
    {
        XmlElement nodReport = docReport.CreateElement("Report");
                    
        XmlAttribute atrDefinitionID = docReport.CreateAttribute("definitionID");
        atrDefinitionID.Value = definitionID.ToString();
        nodReport.Attributes.Append( atrDefinitionID);
        // An empty Position stands for the int.MaxValue marker, so no attribute is written and a
        // later read restores the same marker.
        if (Position != "")
        {
            XmlAttribute atrPosition = docReport.CreateAttribute("position");
            atrPosition.Value = Position;
            nodReport.Attributes.Append(atrPosition);
        }
        XmlElement nodDomain = docReport.CreateElement("Domain");
        nodReport.AppendChild(nodDomain);
        // When both domains are set only the Sumatra one is written, the same precedence the
        // Domain property uses.
        if (domainSumatra != null)
        {
            nodDomain.AppendChild(domainSumatra.CreateNode(docReport));
        }
        else if (domainMSSR != null)
        {
            nodDomain.AppendChild(domainMSSR.CreateNode(docReport));
        }

        return nodReport;
    }
    public void UpdateNode( XmlNode nodReport)
    {
        // Keeps the position attribute in step with the field: it is set or added when a position
        // exists and removed when it does not.
        if (Position != "")
        {
            if (nodReport.Attributes["position"] != null)
            {
                nodReport.Attributes["position"].Value = Position;
            }
            else
            {
                XmlAttribute atrPosition = nodReport.OwnerDocument.CreateAttribute("position");
                atrPosition.Value = Position;
                nodReport.Attributes.Append(atrPosition);
            }
        }
        else
        {
            if (nodReport.Attributes["position"] != null) nodReport.Attributes.RemoveNamedItem("position");
        }

        XmlNode nodDomain = nodReport.SelectSingleNode("Domain");
        // An existing Domain element is left untouched; a new one is added only when absent, and
        // only if a domain object produced a child for it.
        if (nodDomain == null)
        {
            nodDomain = nodReport.OwnerDocument.CreateElement("Domain");
            if (domainSumatra != null)
            {
                nodDomain.AppendChild(domainSumatra.CreateNode(nodReport.OwnerDocument));
            }
            else if (domainMSSR != null)
            {
                nodDomain.AppendChild(domainMSSR.CreateNode(nodReport.OwnerDocument));
            }

            if (nodDomain.ChildNodes.Count > 0)
            {
                nodReport.AppendChild( nodDomain);
            }
        }
    }

    public int CompareTo(Report compareReport)
    {
        // Any report compares greater than null, so nulls sort first.
        if (compareReport == null) return 1;
        return position.CompareTo(compareReport.PositionAsInteger);
    }

    public Guid DefinitionID
    {
        get { return definitionID; }
        set { definitionID = value; }
    }
    public String Position
    {
        get { if (position == int.MaxValue) return ""; else return position.ToString(); }
        // Blank and non-numeric text both fall back to int.MaxValue; for example "3" stores 3,
        // while "abc" stores int.MaxValue and reads back as "". The text "2147483647" also reads
        // back as "".
        set { if (value == "") position = int.MaxValue; else if (!int.TryParse(value, out position)) position = int.MaxValue; }
    }
    protected int PositionAsInteger
    {
        get { return position; }
    }
    
    public String Domain
    {
        get
        {
            // Sumatra wins when both domain objects are set.
            if (domainSumatra != null) return DOMAIN_SUMATRASOFTWARE;
            else if (domainMSSR != null) return DOMAIN_MICROSOFTREPORTING;
            return "";
        }
    }

    public ReportDomainSumatra DomainSumatra
    {
        get { return domainSumatra; }
        set { domainSumatra = value; }
    }
    public ReportDomainMSSR DomainMSSR
    {
        get { return domainMSSR; }
        set { domainMSSR = value; }
    }
}
