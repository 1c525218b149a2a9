using System.Xml.Serialization;

namespace Silver.Models.EditModel.BusinessEnitytList
{
	/// <summary>
	/// One property of a business entity list: the base entity and its property.
	/// </summary>
	public class BusinessEntityListProperty
	{
		[XmlAttribute("baseEntity")]
		public string BaseEntity { get; set; }

		public BusinessEntityListPropertyReference Property { get; set; }
	}

	public class BusinessEntityListPropertyReference
	{
		[XmlAttribute("baseEntityPropertyName")]
		public string BaseEntityPropertyName { get; set; }
	}
}
