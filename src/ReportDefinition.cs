/*
 * Describes one report definition: its identity, title and flags, a report type GUID, security
 * settings, parameters, business entities and at most one domain block, read from and written to a
 * "ReportDefinition" element. The XML constructor reads attributes through ReadAttributes and then
 * the child elements, catching any exception and recording it in Errors instead of throwing, so
 * callers check Errors after construction. CreateNode writes a full element and omits attributes
 * that hold their defaults, while UpdateAttributes patches an existing element's attributes in the
 * same order. Encrypt and Decrypt delegate to the domain objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Core;
using Silver.Security;

namespace Silver.Configuration;

public class ReportDefinition : IEncryption
{
    /// <summary>
    /// These two fixed type GUIDs are the only values ReportType maps to a name.
    /// </summary>
    public static readonly Guid REPORTTYPEID_SUMATRASOFTWARE = new Guid("AADE46BC-7A3B-4C3B-9D61-29D7C8B95C78");
    public static readonly Guid REPORTTYPEID_MICROSOFTREPORTING = new Guid("D3F4B146-78BC-4378-AA5A-2C213BE08D96");

    public static readonly String REPORTTYPE_SUMATRASOFTWARE = "Sumatra";
    public static readonly String REPORTTYPE_MICROSOFTREPORTING = "MSSR";

    public static readonly String DOMAIN_SUMATRASOFTWARE = "Sumatra";
    public static readonly String DOMAIN_MICROSOFTREPORTING = "MSSR";

    private Guid definitionID;
    private String title;
    
    private Guid reportTypeID;

    /// <summary>
    /// These defaults are left out of the XML by CreateNode: active true, empty description, no
    /// publisher item, empty base URL, test mode off. ReadAttributes keeps them when the attributes
    /// are absent.
    /// </summary>
    private bool active = true;
    private String description = "";
    private Guid? publisherItemID = null;
    
    private String baseURL = "";

    private bool testMode = false;

    private ReportSecurity security = new ReportSecurity();

    private List<ReportParameter> parameters = new List<ReportParameter>();
    private List<ReportBusinessEntity> businessEntities = new List<ReportBusinessEntity>();

    private ReportDomainSumatra domainSumatra = null;
    private ReportDomainMSSR domainMSSR = null;

    /// <summary>
    /// Collects read problems; the XML constructor adds to it rather than throwing.
    /// </summary>
    private Errors errors = new Errors();

    public ReportDefinition()
    {
    }
    public ReportDefinition( XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            try
            {
                ReadAttributes(nodConfig );

                // Security parsing is left to ReportSecurity, which receives whatever
                // SelectSingleNode returns, null included when there is no Security child.
                security = new ReportSecurity(nodConfig.SelectSingleNode("Security"));

                foreach (XmlNode nodParameter in nodConfig.SelectNodes("Parameters/Parameter"))
                {
                    parameters.Add(new ReportParameter(nodParameter));
                }

                foreach (XmlNode nodBusinessEntity in nodConfig.SelectNodes("BusinessEntities/BusinessEntity"))
                {
                    businessEntities.Add(new ReportBusinessEntity(nodBusinessEntity));
                }

                XmlNode nodDomain = nodConfig.SelectSingleNode("Domain");
                // A missing Domain element, or one with no child, makes this line throw; the catch
                // records it, and every part read before it keeps its value.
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
            catch ( Exception ex)
            {
                // Any exception stops reading at that point, and only its message is kept in
                // Errors.
                errors.Add( new Error("ReportDefinition read failed: " + ex.Message));
            }
        }
        else
        {
            // A null node yields an object with default values and exactly one error.
            errors.Add(new Error("Configuration node is null"));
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

    public bool ReadAttributes( XmlNode nodConfig)
    {
        // The definitionID, title and reportTypeID attributes must be present or the lookup
        // throws; the optional ones are checked for null first.
        if (!Guid.TryParse(nodConfig.Attributes["definitionID"].Value, out definitionID))
        {
            definitionID = Guid.Empty;
            errors.Add(new Error("Attribute definitionID has invalid guid value"));
        }
        // Only "true" in any letter case turns the flag on; for example "True" gives true, while
        // "1" or "yes" give false.
        if (nodConfig.Attributes["active"] != null ) active = (nodConfig.Attributes["active"].Value.ToLower() == "true");
        title = nodConfig.Attributes["title"].Value;
        if (nodConfig.Attributes["description"] != null) description = nodConfig.Attributes["description"].Value;
        if (nodConfig.Attributes["publisherItemID"] != null)
        {
            Guid publisherItemGuid;
            // An unparseable publisherItemID is skipped without an error and leaves the field
            // null, unlike definitionID, which records one.
            if (Guid.TryParse(nodConfig.Attributes["publisherItemID"].Value, out publisherItemGuid))
            {
                publisherItemID = publisherItemGuid;
            }
        }

        // On a failed parse TryParse leaves reportTypeID as Guid.Empty, so ReportType then returns
        // "".
        if (!Guid.TryParse(nodConfig.Attributes["reportTypeID"].Value, out reportTypeID))
        { 
            errors.Add(new Error("ReportDefinition: Attribute reportTypeID can not be read"));
        }

        if (nodConfig.Attributes["baseURL"] != null) baseURL = nodConfig.Attributes["baseURL"].Value;

        if (nodConfig.Attributes["testMode"] != null ) testMode = (nodConfig.Attributes["testMode"].Value.ToLower() == "true");

        // Reports on the whole Errors collection, so errors added earlier to this instance also
        // make it return false.
        return (errors.Count == 0);
    }
    public XmlNode CreateNode( XmlDocument docConfig)
    {
        // Writing a definition with an empty ID gives this object a new GUID as well, so later
        // writes reuse the same ID.
        if (definitionID == Guid.Empty) definitionID = Guid.NewGuid();
        
        XmlElement nodReport = docConfig.CreateElement("ReportDefinition");
                    
        XmlAttribute atrDefinitionID = docConfig.CreateAttribute("definitionID");
        atrDefinitionID.Value = definitionID.ToString();
        nodReport.Attributes.Append(atrDefinitionID);
        // Only a false flag is written; a missing attribute reads back as true.
        if (!active)
        {
            XmlAttribute atrActive = docConfig.CreateAttribute("active");
            atrActive.Value = "false";
            nodReport.Attributes.Append(atrActive);
        }
        XmlAttribute atrTitle = docConfig.CreateAttribute("title");
        atrTitle.Value = title;
        nodReport.Attributes.Append(atrTitle);
        if (description.Length > 0)
        {
            XmlAttribute atrDescription = docConfig.CreateAttribute("description");
            atrDescription.Value = description;
            nodReport.Attributes.Append(atrDescription);
        }
        if (publisherItemID.HasValue)
        {
            XmlAttribute newAttribute = docConfig.CreateAttribute("publisherItemID");
            newAttribute.Value = publisherItemID.ToString();
            nodReport.Attributes.Append(newAttribute);
        }

        XmlAttribute atrReportTypeID = docConfig.CreateAttribute("reportTypeID");
        atrReportTypeID.Value = reportTypeID.ToString();
        nodReport.Attributes.Append(atrReportTypeID);

        if (baseURL.Length > 0)
        {
            XmlAttribute atrBaseURL = docConfig.CreateAttribute("baseURL");
            atrBaseURL.Value = baseURL;
            nodReport.Attributes.Append(atrBaseURL);
        }
        if (testMode)
        {
            XmlAttribute atrTestMode = docConfig.CreateAttribute("testMode");
            atrTestMode.Value = "true";
            nodReport.Attributes.Append(atrTestMode);
        }

        // Child order is fixed as Security, Parameters, BusinessEntities, Domain; the three
        // container elements are written even when empty.
        nodReport.AppendChild(security.CreateNode(docConfig));

        XmlElement nodParameters = docConfig.CreateElement("Parameters");
        nodReport.AppendChild(nodParameters);
        foreach ( ReportParameter parameter in parameters )
        {
            nodParameters.AppendChild( parameter.CreateNode( docConfig));
        }

        XmlElement nodBusinessEntities = docConfig.CreateElement("BusinessEntities");
        nodReport.AppendChild(nodBusinessEntities);
        foreach (ReportBusinessEntity businessEntity in businessEntities)
        {
            nodBusinessEntities.AppendChild(businessEntity.CreateNode(docConfig));
        }

        XmlElement nodDomain = docConfig.CreateElement("Domain");
        nodReport.AppendChild(nodDomain);
        // As in the Domain property, Sumatra is written when both domain objects are set.
        if (domainSumatra != null)
        {
            nodDomain.AppendChild(domainSumatra.CreateNode(docConfig));
        }
        else if (domainMSSR != null)
        {
            nodDomain.AppendChild(domainMSSR.CreateNode(docConfig));
        }

        return nodReport;
    }
    /// <summary>
    /// Patches an existing element's attributes without touching its children; definitionID, title
    /// and reportTypeID must already be present, and the definitionID value itself is not
    /// rewritten.
    /// </summary>
    public void UpdateAttributes(XmlNode nodConfig)
    {
        XmlDocument docConfig = nodConfig.OwnerDocument;

        XmlAttribute atrDefinitionID = nodConfig.Attributes["definitionID"];
        XmlAttribute atrActive = nodConfig.Attributes["active"];
        if (!active)
        {
            if (atrActive == null)
            {
                atrActive = docConfig.CreateAttribute("active");
                // From here on atrDefinitionID is the insertion anchor: after each attribute is
                // placed it is reassigned to that attribute, so a newly created optional attribute
                // lands right after the previous one and the order matches CreateNode. For
                // example, with active false and a new description, active goes after
                // definitionID, then description after title.
                nodConfig.Attributes.InsertAfter( atrActive, atrDefinitionID);
            }
            atrActive.Value = "false";

            atrDefinitionID = atrActive;
        }
        else
        {
            if (atrActive != null)
            {
                nodConfig.Attributes.Remove( atrActive);
            }
        }
        // The title attribute must exist; the anchor moves to it, so the next new attribute
        // follows title.
        XmlAttribute atrTitle = nodConfig.Attributes["title"];
        atrTitle.Value = title;

        atrDefinitionID = atrTitle;

        XmlAttribute atrDescription = nodConfig.Attributes["description"];
        if (description.Length > 0)
        {
            if (atrDescription == null)
            {
                atrDescription = docConfig.CreateAttribute("description");
                nodConfig.Attributes.InsertAfter(atrDescription, atrDefinitionID);
            }
            atrDescription.Value = description;

            atrDefinitionID = atrDescription;
        }
        else
        {
            // An empty value removes the attribute, just as CreateNode would omit it.
            if (atrDescription != null)
            {
                nodConfig.Attributes.Remove(atrDescription);
            }
        }

        XmlAttribute atrpublisherItemID = nodConfig.Attributes["publisherItemID"];
        if (publisherItemID.HasValue)
        {
            if (atrpublisherItemID == null)
            {
                atrpublisherItemID = docConfig.CreateAttribute("publisherItemID");
                nodConfig.Attributes.InsertAfter(atrpublisherItemID, atrDefinitionID);
            }
            atrpublisherItemID.Value = publisherItemID.ToString();

            atrDefinitionID = atrpublisherItemID;
        }
        else
        {
            if (atrpublisherItemID != null)
            {
                nodConfig.Attributes.Remove(atrpublisherItemID);
            }
        }

        XmlAttribute atrReportTypeID = nodConfig.Attributes["reportTypeID"];
        // reportTypeID must already exist; it becomes the anchor for baseURL and testMode.
        atrReportTypeID.Value = reportTypeID.ToString();

        atrDefinitionID = atrReportTypeID;

        XmlAttribute atrBaseURL = nodConfig.Attributes["baseURL"];
        if (baseURL.Length > 0)
        {
            if (atrBaseURL == null)
            {
                atrBaseURL = docConfig.CreateAttribute("baseURL");
                nodConfig.Attributes.InsertAfter(atrBaseURL, atrDefinitionID);
            }
            atrBaseURL.Value = baseURL;

            atrDefinitionID = atrBaseURL;
        }
        else
        {
            if (atrBaseURL != null)
            {
                nodConfig.Attributes.Remove(atrBaseURL);
            }
        }

        XmlAttribute atrTestMode = nodConfig.Attributes["testMode"];
        if (testMode)
        {
            if (atrTestMode == null)
            {
                atrTestMode = docConfig.CreateAttribute("testMode"); 
                nodConfig.Attributes.InsertAfter(atrTestMode, atrDefinitionID);
            }
            atrTestMode.Value = "true";

            atrDefinitionID = atrTestMode;
        }
        else
        {
            if (atrTestMode != null)
            {
                nodConfig.Attributes.Remove(atrTestMode);
            }
        }
    }

    public Guid DefinitionID
    {
        get { return definitionID; }
        set { definitionID = value; }
    }
    public bool Active
    {
        get { return active; }
        set { active = value; }
    }
    public String Title
    {
        get { return title; }
        set { title = value; }
    }
    public String Description
    {
        get { return description; }
        set { description = value; }
    }
    public Nullable<Guid> PublisherItemID
    {
        get { return publisherItemID; }
        set { publisherItemID = value; }
    }
    public Guid ReportTypeID
    {
        get { return reportTypeID; }
        set { reportTypeID = value; }
    }
    public String ReportType
    {
        get
        {
            // Any other GUID, Guid.Empty included, yields "".
            if (reportTypeID == REPORTTYPEID_SUMATRASOFTWARE) return REPORTTYPE_SUMATRASOFTWARE;
            else if (reportTypeID == REPORTTYPEID_MICROSOFTREPORTING) return REPORTTYPE_MICROSOFTREPORTING;
            return "";
        }
    }
    public String BaseURL
    {
        get { return baseURL; }
        set { baseURL = value; }
    }
    public bool TestMode
    {
        get { return testMode; }
        set { testMode = value; }
    }
    /// <summary>
    /// Security and the two lists are get-only, so callers change them through the returned objects
    /// and cannot replace them.
    /// </summary>
    public ReportSecurity Security
    {
        get { return security; }
    }

    public List<ReportParameter> Parameters
    {
        get { return parameters; }
    }
    public List<ReportBusinessEntity> BusinessEntities
    {
        get { return businessEntities; }
    }

    public String Domain
    {
        get
        {
            // Sumatra takes precedence when both are set.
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

    public Errors Errors
    {
        get { return errors; }
    }
}
