/*
 * Declares a stateless class whose only member is a parameterless constructor that does nothing.
 */
namespace Silver.Configuration
{
    public class ConfigurationLoader
    {
        public ConfigurationLoader()
        {
        }
    }
}
