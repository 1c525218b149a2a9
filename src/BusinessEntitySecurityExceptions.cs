/*
 * A typed list of BusinessEntitySecurityException rules with no behaviour beyond List.
 */
using Silver.Core;
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityExceptions : List<BusinessEntitySecurityException>
    {
        public BusinessEntitySecurityExceptions() { }
    }
}
