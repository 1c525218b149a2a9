/*
 * A typed list of BusinessEntityValidation entries with no added behaviour.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityValidations : List<BusinessEntityValidation>
    {
        public BusinessEntityValidations() { }
    }
}
