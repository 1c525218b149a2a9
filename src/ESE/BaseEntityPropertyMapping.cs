using System;
using System.Xml;

namespace Silver.Configuration.ESE
{
	/// <summary>
	/// The ESE settings of one base entity property: its Domain/ESE element.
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
