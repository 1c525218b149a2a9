using System.Xml;

namespace Silver.Configuration;

public class ConfigurationFileLoader
{
    public ConfigurationFileLoader()
    {
    }

    /// <summary>
    /// Loads the controllers file that the application in directoryName names for its solution,
    /// from the application's Xml folder.
    /// </summary>
    public XmlDocument ConfigurationFile(string directoryName)
    {
        var configFileRef = new ConfigurationFileReferences(directoryName);
        XmlDocument docConfig = new XmlDocument();
        docConfig.Load(Path.Combine(directoryName, "Xml", configFileRef.BusinessControllersConfigurationFile));

        return docConfig;
    }
}
