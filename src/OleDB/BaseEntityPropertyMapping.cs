using System;
using System.Xml;

namespace Silver.Configuration.OleDB
{
	/// <summary>
	/// The OleDB settings of one base entity property: its Domain/OleDB element.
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
