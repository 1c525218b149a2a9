using System;
using System.Xml;

namespace Silver.Configuration.OData
{
	/// <summary>
	/// The OData query settings of an entity list: its Domain/OData element.
	/// </summary>
	[Serializable]
	public class BusinessEntityListConfiguration : BusinessEntityListDomainConfiguration
	{
		public BusinessEntityListConfiguration()
		{
		}

		public BusinessEntityListConfiguration(XmlNode nodConfig) : base(nodConfig)
		{
		}
	}
}
