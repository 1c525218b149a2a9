/*
 * A list of entity configurations marked so design-time data source tools can bind to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Silver.Configuration
{
	[Serializable]
	[DataObject(true)]
	public class BaseEntityConfigurations : System.Collections.Generic.List<BaseEntityConfiguration>
	{
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<BaseEntityConfiguration> GetBaseEntityConfigurations()
        {
            // Returns this same instance rather than a copy.
            return this;
        }
	}
}
