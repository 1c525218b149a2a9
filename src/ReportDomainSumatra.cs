/*
 * Holds the settings of the Sumatra domain, seven string fields covering server base URL, local
 * directory, view definition, credentials, database and module, and maps them to and from a
 * "Sumatra" element. Encrypt and Decrypt transform only the user name, password and database in
 * place, and the other four fields stay as read. CreateNode builds a new element from the fields
 * and UpdateAttributes overwrites an existing one; both write the fields in whatever form they
 * hold at that moment, so encrypting before writing stores the encrypted values.
 */
using System;
using System.Xml;
using Silver.Security;

namespace Silver.Configuration;

public class ReportDomainSumatra : IEncryption
{
    private String serverBaseURL;
    private String localDirectory;
    private String viewDefinition;
    private String userName;
    private String passWord;
    private String database;
    private String module;

    public ReportDomainSumatra()
    {
    }
    public ReportDomainSumatra( XmlNode nodConfig)
    {
        if (nodConfig != null)
        {
            // All seven attributes are required; any missing one makes the lookup throw, and a
            // null node leaves every field null.
            serverBaseURL = nodConfig.Attributes["serverBaseURL"].Value;
            localDirectory = nodConfig.Attributes["localDirectory"].Value;
            viewDefinition = nodConfig.Attributes["viewDefinition"].Value;
            userName = nodConfig.Attributes["userName"].Value;
            passWord = nodConfig.Attributes["passWord"].Value;
            database = nodConfig.Attributes["database"].Value;
            module = nodConfig.Attributes["module"].Value;
        }
    }

    public void Encrypt( IEncryptor encryptor)
    {
        // The values are replaced by the encryptor's output, so a second call encrypts already
        // encrypted text again.
        userName = encryptor.Encrypt(userName);
        passWord = encryptor.Encrypt(passWord);
        database = encryptor.Encrypt(database);
    }
    public void Decrypt( IDecryptor decryptor)
    {
        // Same three fields as Encrypt; serverBaseURL, localDirectory, viewDefinition and module
        // never pass through the decryptor.
        userName = decryptor.Decrypt(userName);
        passWord = decryptor.Decrypt(passWord);
        database = decryptor.Decrypt(database);
    }

    public XmlNode CreateNode( XmlDocument docConfig)
    {
        // This element name is the case label Report and ReportDefinition match to choose this
        // class when reading a Domain child.
        XmlNode nodDomain = docConfig.CreateElement("Sumatra");

        XmlAttribute atrServerBaseURL = docConfig.CreateAttribute("serverBaseURL");
        atrServerBaseURL.Value = serverBaseURL;
        nodDomain.Attributes.Append(atrServerBaseURL);
        
        XmlAttribute atrLocalDirectory = docConfig.CreateAttribute("localDirectory");
        atrLocalDirectory.Value = localDirectory;
        nodDomain.Attributes.Append(atrLocalDirectory);

        XmlAttribute atrViewDefinition = docConfig.CreateAttribute("viewDefinition");
        atrViewDefinition.Value = viewDefinition;
        nodDomain.Attributes.Append(atrViewDefinition);

        XmlAttribute atrUserName = docConfig.CreateAttribute("userName");
        atrUserName.Value = userName;
        nodDomain.Attributes.Append(atrUserName);

        XmlAttribute atrPassWord = docConfig.CreateAttribute("passWord");
        atrPassWord.Value = passWord;
        nodDomain.Attributes.Append(atrPassWord);

        XmlAttribute atrDatabase = docConfig.CreateAttribute("database");
        atrDatabase.Value = database;
        nodDomain.Attributes.Append(atrDatabase);

        XmlAttribute atrModule = docConfig.CreateAttribute("module");
        atrModule.Value = module;
        nodDomain.Attributes.Append(atrModule);

        return nodDomain;
    }
    /// <summary>
    /// Only values change: each of the seven attributes must already exist, and none is added or
    /// removed.
    /// </summary>
    public void UpdateAttributes(XmlNode nodConfig)
    {
        nodConfig.Attributes["serverBaseURL"].Value = serverBaseURL;
        nodConfig.Attributes["localDirectory"].Value = localDirectory;
        nodConfig.Attributes["viewDefinition"].Value = viewDefinition;
        nodConfig.Attributes["userName"].Value = userName;
        nodConfig.Attributes["passWord"].Value = passWord;
        nodConfig.Attributes["database"].Value = database;
        nodConfig.Attributes["module"].Value = module;
    }

    public String ServerBaseURL
    {
        get { return serverBaseURL; }
        set { serverBaseURL = value; }
    }
    public String LocalDirectory
    {
        get { return localDirectory; }
        set { localDirectory = value; }
    }
    public String ViewDefinition
    {
        get { return viewDefinition; }
        set { viewDefinition = value; }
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
    public String Database
    {
        get { return database; }
        set { database = value; }
    }
    public String Module
    {
        get { return module; }
        set { module = value; }
    }
}
