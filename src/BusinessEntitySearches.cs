/*
 * Typed list of BusinessEntitySearch entries.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntitySearches : List<BusinessEntitySearch>
	{
		public BusinessEntitySearches()
		{
		}
	}
}
