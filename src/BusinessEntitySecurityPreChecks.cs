/*
 * A typed list of BusinessEntitySecurityPreCheck entries with no added behaviour.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityPreChecks : List<BusinessEntitySecurityPreCheck>
    {
        public BusinessEntitySecurityPreChecks() { }
    }

}
