/*
 * Loads a whole report definitions document: it keeps the XmlDocument and file name it was given,
 * reads template ID, method, domain and identifier from the root element, and builds one
 * ReportDefinition per ReportDefinition child. Each ReportDefinition records its own read errors
 * instead of throwing, so one bad entry does not stop the rest from loading, and callers check
 * each entry's Errors. Encrypt and Decrypt run over every loaded definition.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Security;

namespace Silver.Configuration;

[Serializable()]
public class ReportDefinitions : IEncryption
{
    private Guid templateID;
    
    private XmlDocument docReportDefinitions = null;
    private String fileName = "";
    private String method = "";
    private String domain = "";
    private String identifier = "";
    private List<ReportDefinition> reportDefinitions = new List<ReportDefinition>();

    public ReportDefinitions()
    {
    }
    public ReportDefinitions(XmlDocument docReportDefinitions, String fileName)
    {
        // The document and file name are stored before the root check, so they are kept even when
        // nothing is read.
        this.docReportDefinitions = docReportDefinitions;
        this.fileName = fileName;

        XmlNode nodReportDefinitions = docReportDefinitions.DocumentElement;
        // A missing root, or one with any other name, leaves templateID empty and the list empty
        // without recording an error.
        if (nodReportDefinitions != null && nodReportDefinitions.Name == "ReportDefinitions")
        {
            // templateID must be present on the root; a non-GUID value becomes Guid.Empty.
            if (!Guid.TryParse(nodReportDefinitions.Attributes["templateID"].Value, out templateID)) templateID = Guid.Empty;
            if (nodReportDefinitions.Attributes["method"] != null) method = nodReportDefinitions.Attributes["method"].Value;
            if (nodReportDefinitions.Attributes["domain"] != null) domain = nodReportDefinitions.Attributes["domain"].Value;
            if (nodReportDefinitions.Attributes["identifier"] != null) identifier = nodReportDefinitions.Attributes["identifier"].Value;
            foreach ( XmlNode nodReportDefinition in nodReportDefinitions.SelectNodes("ReportDefinition"))
            {
                reportDefinitions.Add(new ReportDefinition(nodReportDefinition));
            }
        }
    }

    public void Encrypt( IEncryptor encryptor)
    {
        foreach (ReportDefinition reportDefinition in reportDefinitions)
        {
            reportDefinition.Encrypt(encryptor);
        }
    }
    public void Decrypt( IDecryptor decryptor)
    {
        foreach (ReportDefinition reportDefinition in reportDefinitions)
        {
            reportDefinition.Decrypt(decryptor);
        }
    }

    public XmlDocument ReportDefinitionsDocument
    {
        get { return docReportDefinitions; }
        set { docReportDefinitions = value; }
    }
    public String FileName
    {
        get { return fileName; }
        set { fileName = value; }
    }

    public Guid TemplateID
    {
        get { return templateID; }
        set { templateID = value; }
    }
    public String Method
    {
        get { return method; }
        set { method = value; }
    }
    public String Domain
    {
        get { return domain; }
        set { domain = value; }
    }
    public String Identifier
    {
        get { return identifier; }
        set { identifier = value; }
    }

    /// <summary>
    /// Returns the live list, so callers add or remove definitions through it.
    /// </summary>
    public List<ReportDefinition> ReportDefinitionList
    {
        get { return reportDefinitions; }
    }
}
