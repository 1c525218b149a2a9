using System.Xml;

namespace Silver.Configuration.ExactOnline
{
	/// <summary>
	/// Reads and writes the division of an ExactOnline domain element (its division attribute).
	/// </summary>
	public static class ExactOnlineDomainConfiguration
	{
		/// <summary>
		/// Null when the element has no division.
		/// </summary>
		public static string ReadDivision(XmlNode nodExactOnline)
		{
			return nodExactOnline?.Attributes["division"]?.Value;
		}

		/// <summary>
		/// A null division removes the attribute.
		/// </summary>
		public static void WriteDivision(XmlNode nodExactOnline, string division)
		{
			if (division == null)
			{
				nodExactOnline.Attributes.RemoveNamedItem("division");
				return;
			}
			XmlAttribute attribute = nodExactOnline.Attributes["division"];
			if (attribute == null)
			{
				attribute = nodExactOnline.OwnerDocument.CreateAttribute("division");
				nodExactOnline.Attributes.Append(attribute);
			}
			attribute.Value = division;
		}
	}
}
