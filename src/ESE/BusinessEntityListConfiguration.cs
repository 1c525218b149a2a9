using System;
using System.Xml;

namespace Silver.Configuration.ESE
{
	/// <summary>
	/// The ESE query settings of an entity list: its Domain/ESE element.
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
