using System;
using System.Xml;

namespace Silver.Configuration.OData
{
	/// <summary>
	/// The OData settings of one base entity property: its Domain/OData element.
	/// </summary>
	[Serializable]
	public class BaseEntityPropertyMapping
	{
		public BaseEntityPropertyMapping()
		{
		}

		public BaseEntityPropertyMapping(XmlNode nodConfig)
		{
		}
	}
}
