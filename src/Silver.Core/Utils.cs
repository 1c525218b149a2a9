using System;
using System.Globalization;
using System.Xml;

namespace Silver.Core
{
	/// <summary>
	/// Converts typed values to and from the text the configuration files store.
	/// </summary>
	public static class Utils
	{
		public static string XmlEncode(object value, string type)
		{
			if (value == null)
				return "";
			switch (type)
			{
				case "boolean":
					return XmlConvert.ToString((bool)value);
				case "int":
					return XmlConvert.ToString(Convert.ToInt32(value, CultureInfo.InvariantCulture));
				case "guid":
					return XmlConvert.ToString((Guid)value);
				default:
					return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// "time" gives today's date at that time of day.
		/// </summary>
		public static object XmlDecode(string text, string type)
		{
			switch (type)
			{
				case "guid":
					return XmlConvert.ToGuid(text);
				case "time":
					return DateTime.Today.Add(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
				default:
					return text;
			}
		}
	}
}
