using Silver.Utility;

namespace Silver.Configuration
{
    public interface IDomainInjector
    {
        /// <summary>
        /// Receives the DomainInjector from Silver.Utility to work with.
        /// </summary>
        void InjectDomain(DomainInjector domainInjector);
    }
}
