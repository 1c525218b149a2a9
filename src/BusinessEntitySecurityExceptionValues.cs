/*
 * A list of BusinessEntitySecurityExceptionValue entries, filled by the
 * BusinessEntitySecurityException XML constructor.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityExceptionValues : List<BusinessEntitySecurityExceptionValue>
    {
        public BusinessEntitySecurityExceptionValues() { }
    }
}
