/*
 * Plain list type for BusinessEntityListConfiguration entries that adds only a parameterless
 * constructor.
 */
using System.Collections.Generic;

namespace Silver.Configuration
{
    public class BusinessEntityListConfigurations : List<BusinessEntityListConfiguration>
    {
        public BusinessEntityListConfigurations()
        {
        }
    }
	
}
