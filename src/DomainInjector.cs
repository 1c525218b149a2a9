/*
 * Decides which domain identifiers need injecting and looks up OData, OleDB and ESE domain
 * definitions by identifier in the solution configuration's Domains lists.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    public class DomainInjector
    {
        #region Members

        SilverSolutionConfiguration solutionConfiguration = null;
        /// <summary>
        /// Null means no filter, so every identifier needs injection.
        /// </summary>
        List<string> identifiers = null;

        /// <summary>
        /// Defaults to true and changes only through the DeepInjection setter.
        /// </summary>
        private bool deepInjection = true;

        #endregion

        public DomainInjector(SilverSolutionConfiguration solutionConfiguration)
        {
            this.solutionConfiguration = solutionConfiguration;
        }

        public DomainInjector(SilverSolutionConfiguration solutionConfiguration, List<string> identifiers)
        {
            this.solutionConfiguration = solutionConfiguration;
            this.identifiers = identifiers;
        }

        #region Methods

        public bool NeedDomainInjection(string identifier)
        {
            // With identifiers {"a","b"}, "a" gives true and "c" false; an empty list gives false
            // for every identifier, and the match is case-sensitive.
            if (identifiers == null) return true;

            else return identifiers.Contains(identifier);
        }

        public SilverSolutionDomainOData GetODataDomain(string identifier)
        {
           // Returns the first domain whose Identifier equals the argument, or null when none
           // matches; the OleDB and ESE lookups below work the same way.
           return solutionConfiguration.Domains.OData.Find(d => { return d.Identifier == identifier; });
        }

        public SilverSolutionDomainOleDB GetOleDBDomain(string identifier)
        {
            return solutionConfiguration.Domains.OleDB.Find(d => { return d.Identifier == identifier; });
        }

        public SilverSolutionDomainESE GetESEDomain(string identifier)
        {
            return solutionConfiguration.Domains.ESE.Find(d => { return d.Identifier == identifier; });
        }

        #endregion

        #region Properties

        public bool DeepInjection
        {
            get { return deepInjection; }
            set { deepInjection = value; }
        }

        #endregion
    }
}
