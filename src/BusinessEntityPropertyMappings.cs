/*
 * Holds BusinessEntityPropertyMapping items as a list marked as a data object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Silver.Configuration
{
	/// <summary>
	/// Collection of BusinessEntityPropertyMapping
	/// </summary>
	[Serializable]
	[DataObject(true)]
	public class BusinessEntityPropertyMappings : List<BusinessEntityPropertyMapping>
	{
		/// <summary>
		/// Returns this instance, not a copy, so changes to the result change the collection.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public List<BusinessEntityPropertyMapping> GetPropertyMappings()
		{
			return this;
		}
	}
}
