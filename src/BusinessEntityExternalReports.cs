/*
 * Serializable list type that holds BusinessEntityExternalReport entries and adds no members of
 * its own.
 */
using System.Collections.Generic;

namespace Silver.Configuration
{
    [System.Serializable()]
    public class BusinessEntityExternalReports : List<BusinessEntityExternalReport>
    {
    }
}
