using System;
using System.Xml;

namespace Silver.Configuration.ESCRepository
{
	/// <summary>
	/// The ESCRepository settings of one base entity property: its Domain/ESCRepository element.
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
