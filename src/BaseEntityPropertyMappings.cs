/*
 * Lists property mappings; GetPropertyMappings returns the list itself, marked as the default
 * select method for data-source binding.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	[DataObject(true)]
	public class BaseEntityPropertyMappings : List<BaseEntityPropertyMapping>
	{
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public List<BaseEntityPropertyMapping> GetPropertyMappings()
		{
			return this;
		}
	}
}
