using System;
using System.Xml;

namespace Silver.Configuration.ESERepository
{
	/// <summary>
	/// The ESERepository query settings of an entity list: its Domain/ESERepository element.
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
