using System;
using System.Xml;

namespace Silver.Configuration.ESCRepository
{
	/// <summary>
	/// The ESC repository settings of a business entity: its Domain/ESCRepository element.
	/// </summary>
	[Serializable]
	public class BusinessEntityConfiguration
	{
		public BusinessEntityConfiguration()
		{
		}

		public BusinessEntityConfiguration(XmlNode nodConfig)
		{
		}
	}
}
