/*
 * Adds a service root URL to the shared domain settings, taken from the solution's ExactOnline
 * entry with the same Identifier.
 */
using System;
using System.Linq;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpDomainExactOnline : LookUpDomainBase
    {
        public LookUpDomainExactOnline() : base() { }
        public LookUpDomainExactOnline(XmlNode configuration) : base(configuration)
        {
            // The null-conditional reads make a missing document, SolutionName element or
            // application configuration lead to null lookups instead of an exception.
            string? solutionName = configuration.OwnerDocument?.DocumentElement?.SelectSingleNode("SolutionSettings/SolutionName")?.InnerText;

            SilverSolutionConfiguration? solutionConfiguration = SilverApplicationConfiguration.StaticApplicationConfiguration?.Solutions.FirstOrDefault(item => item.Name == solutionName);
            // ExactOnline entries are picked by runtime type from the solution's OData domain
            // list. The URL is copied only when that entry has a non-blank Division; otherwise
            // ServiceRootURL stays empty.
            SilverSolutionDomainExactOnline? solutionDomainConfiguration = solutionConfiguration?.Domains.OData.OfType<SilverSolutionDomainExactOnline>().FirstOrDefault(item => item.Identifier == this.Identifier);
            if (!string.IsNullOrWhiteSpace(solutionDomainConfiguration?.Division))
            {
                this.ServiceRootURL = solutionDomainConfiguration.ServiceRootURL;
            }
        }

        public string ServiceRootURL { get; set; } = string.Empty;
    }
}
