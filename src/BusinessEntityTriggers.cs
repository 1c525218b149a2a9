/*
 * A typed list of BusinessEntityTrigger entries with no added behaviour.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTriggers : List<BusinessEntityTrigger>
    {
        public BusinessEntityTriggers() { }
    }

}
