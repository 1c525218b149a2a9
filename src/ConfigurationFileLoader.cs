using System.Xml;

namespace Silver.Configuration;

public class ConfigurationFileLoader
{
    public ConfigurationFileLoader()
    {
    }

    /// <summary>
    /// directoryName is joined to the file name as plain text, so it must end with a path
    /// separator.
    /// </summary>
    public XmlDocument ConfigurationFile(string directoryName)
    {
        var configFileRef = new ConfigurationFileReferences(directoryName);
        XmlDocument docConfig = new XmlDocument();
        docConfig.Load(directoryName + configFileRef.BusinessControllersConfigurationFile);

        return docConfig;
    }
}
