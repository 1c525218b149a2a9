/*
 * Distinguishes internal from external, with Internal as the zero default.
 */
namespace Silver.Configuration
{
  public enum ExternalLinkSearchPropertyTypes
  {
    Internal = 0,
    External = 1
  }
}
