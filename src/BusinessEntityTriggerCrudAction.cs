/*
 * Enumerates create, retrieve, update and delete actions, with None as zero.
 */
namespace Silver.Configuration
{
  public enum BusinessEntityTriggerCrudAction
  {
    None = 0,
    Create = 1,
    Retrieve = 2,
    Update = 3,
    Delete = 4
  }
}
