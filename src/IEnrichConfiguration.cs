/*
 * Contract for types that receive an IConfigurationEnricher to enrich configuration.
 */
namespace Silver.Configuration
{
    public interface IEnrichConfiguration
    {
        void EnrichConfiguration(IConfigurationEnricher configurationEnricher);
    }
}
