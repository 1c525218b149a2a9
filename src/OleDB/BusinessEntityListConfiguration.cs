using System;
using System.Xml;

namespace Silver.Configuration.OleDB
{
	/// <summary>
	/// The OleDB query settings of an entity list: its Domain/OleDB element.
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
