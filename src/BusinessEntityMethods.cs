/*
 * Serializable list of BusinessEntityMethod entries with only a parameterless constructor.
 */
using System;
using Silver.Core;
using System.Collections.Generic;
#pragma warning disable 1591

namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityMethods : List<BusinessEntityMethod>
    {
        public BusinessEntityMethods()
        {
        }
    }
}
