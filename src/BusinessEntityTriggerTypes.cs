/*
 * Trigger kinds: none, notification or extended method, None being zero.
 */
namespace Silver.Configuration
{
  public enum BusinessEntityTriggerTypes
  {
    None = 0,
    Notification = 1,
    ExtendedMethod = 2
  }
}
