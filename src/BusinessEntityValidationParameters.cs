/*
 * A typed list of BusinessEntityValidationParameter entries, filled by the
 * BusinessEntityValidation XML constructor.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityValidationParameters : List<BusinessEntityValidationParameter>
    {
        public BusinessEntityValidationParameters() { }
    }
}
