/*
 * A list of BusinessEntitySecurityFilterValue entries, filled by the BusinessEntitySecurityFilter
 * XML constructor.
 */
using Silver.Core;
using System;
using System.Collections.Generic;
namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityFilterValues : List<BusinessEntitySecurityFilterValue>
    {
        public BusinessEntitySecurityFilterValues() { }
    }
}
