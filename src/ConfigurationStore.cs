/*
 * Mirrors ConfigStores, each member taking the same underlying value.
 */
namespace Silver.Configuration
{
  public enum ConfigurationStore
  {
    Application = ConfigStores.Application,
    Session = ConfigStores.Session
  }
}
