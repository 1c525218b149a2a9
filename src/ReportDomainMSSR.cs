/*
 * Holds the connection settings of the MSSR domain (server URL, report path, user name, password,
 * domain) and maps them to and from an "MSSR" element. Encrypt and Decrypt rewrite the user name,
 * password and domain fields in place, while server URL and report path stay as read. CreateNode
 * and UpdateAttributes write whatever form the fields hold at that moment.
 */
using System;
using System.Xml;

using Silver.Security;

namespace Silver.Configuration;

public class ReportDomainMSSR : IEncryption
{
    private String serverURL;
    private String reportPath;
    private String userName;
    private String passWord;
    private String domain;

    public ReportDomainMSSR()
    {
    }
    public ReportDomainMSSR(XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            // All five attributes must be present; a missing one makes the lookup throw, and a
            // null node leaves every field null.
            serverURL = nodConfig.Attributes["serverURL"].Value;
            reportPath = nodConfig.Attributes["reportPath"].Value;
            userName = nodConfig.Attributes["userName"].Value;
            passWord = nodConfig.Attributes["passWord"].Value;
            domain = nodConfig.Attributes["domain"].Value;
        }
    }

    public void Encrypt( IEncryptor encryptor)
    {
        // Each call feeds the current values through the encryptor, so calling it twice encrypts
        // already encrypted text again.
        userName = encryptor.Encrypt(userName);
        passWord = encryptor.Encrypt(passWord);
        domain = encryptor.Encrypt(domain);
    }
    public void Decrypt( IDecryptor decryptor)
    {
        // Works on the same three fields as Encrypt; serverURL and reportPath never pass through
        // the decryptor.
        userName = decryptor.Decrypt(userName);
        passWord = decryptor.Decrypt(passWord);
        domain = decryptor.Decrypt(domain);
    }
    public XmlNode CreateNode( XmlDocument docConfig)
    {
        // This element name is the case label Report and ReportDefinition match to choose this
        // class when reading a Domain child.
        XmlElement nodDomain = docConfig.CreateElement("MSSR");

        XmlAttribute atrServerURL = docConfig.CreateAttribute("serverURL");
        atrServerURL.Value = serverURL;
        nodDomain.Attributes.Append(atrServerURL);
        
        XmlAttribute atrReportPath = docConfig.CreateAttribute("reportPath");
        atrReportPath.Value = reportPath;
        nodDomain.Attributes.Append(atrReportPath);

        XmlAttribute atrUserName = docConfig.CreateAttribute("userName");
        atrUserName.Value = userName;
        nodDomain.Attributes.Append(atrUserName);
        
        XmlAttribute atrPassWord = docConfig.CreateAttribute("passWord");
        atrPassWord.Value = passWord;
        nodDomain.Attributes.Append(atrPassWord);
        
        XmlAttribute atrDomain = docConfig.CreateAttribute("domain");
        atrDomain.Value = domain;
        nodDomain.Attributes.Append(atrDomain);

        return nodDomain;
    }
    /// <summary>
    /// Overwrites values only: all five attributes must already exist on the node, and none is
    /// added or removed.
    /// </summary>
    public void UpdateAttributes( XmlNode nodConfig)
    {
        nodConfig.Attributes["serverURL"].Value = serverURL;
        nodConfig.Attributes["reportPath"].Value = reportPath;
        nodConfig.Attributes["userName"].Value = userName;
        nodConfig.Attributes["passWord"].Value = passWord;
        nodConfig.Attributes["domain"].Value = domain;
    }

    public String ServerURL
    {
        get { return serverURL; }
        set { serverURL = value; }
    }
    public String ReportPath
    {
        get { return reportPath; }
        set { reportPath = value; }
    }
    public String UserName
    {
        get { return userName; }
        set { userName = value; }
    }
    public String PassWord
    {
        get { return passWord; }
        set { passWord = value; }
    }
    public String Domain
    {
        get { return domain; }
        set { domain = value; }
    }
}
