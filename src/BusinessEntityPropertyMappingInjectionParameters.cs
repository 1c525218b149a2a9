/*
 * A serializable list of BusinessEntityPropertyMappingInjectionParameter items, with no members
 * beyond List itself.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingInjectionParameters : List<BusinessEntityPropertyMappingInjectionParameter>
	{	
		public BusinessEntityPropertyMappingInjectionParameters()
		{
		}
	}
}
