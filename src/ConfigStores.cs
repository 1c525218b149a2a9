/*
 * Two stores, Application and Session, with Application as zero.
 */
namespace Silver.Configuration
{
  public enum ConfigStores
  {
    Application = 0,
    Session = 1
  }
}
