/*
 * A typed list of BusinessEntityTriggerExtendedMethod entries, filled by the BusinessEntityTrigger
 * XML constructor.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTriggerExtendedMethods : List<BusinessEntityTriggerExtendedMethod>
    {
        public BusinessEntityTriggerExtendedMethods() { }
    }

}
