/*
 * A typed list of BusinessEntitySecurityFilter rules with no added behaviour.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityFilters : List<BusinessEntitySecurityFilter>
    {
        public BusinessEntitySecurityFilters() { }
    }

}
