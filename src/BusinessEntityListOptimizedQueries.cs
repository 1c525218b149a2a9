/*
 * Plain list type for BusinessEntityListOptimizedQuery entries that adds no members of its own.
 */
using System.Collections.Generic;

namespace Silver.Configuration
{
    public class BusinessEntityListOptimizedQueries : List<BusinessEntityListOptimizedQuery>
    {
    }
}
