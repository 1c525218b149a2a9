
namespace Silver.Configuration
{
    public interface IDomainInjector
    {
        /// <summary>
        /// Receives the DomainInjector (Silver.Configuration) to work with.
        /// </summary>
        void InjectDomain(DomainInjector domainInjector);
    }
}
