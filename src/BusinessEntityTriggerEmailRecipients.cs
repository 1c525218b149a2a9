/*
 * A typed list of BusinessEntityTriggerEmailRecipient entries, filled by the BusinessEntityTrigger
 * XML constructor.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTriggerEmailRecipients : List<BusinessEntityTriggerEmailRecipient>
    {
        public BusinessEntityTriggerEmailRecipients() { }
    }

}
