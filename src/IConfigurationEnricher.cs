/*
 * Contract for looking up basement call and business entity configurations by string.
 */
namespace Silver.Configuration
{
  public interface IConfigurationEnricher
  {
    BasementCallConfiguration GetBasementCall(string expression);
    BusinessEntityConfiguration GetBusinessEntity(string businessEntity);
  }
}
