using System.Data;
using System.Linq;
using System.Xml;

namespace Silver.Configuration.ExactOnline
{
	/// <summary>
	/// Reads the resources (entity sets) of an Exact Online OData metadata document, and the
	/// properties of one, in the columns the topic readers give.
	/// </summary>
	public static class ExactOnlineResourceReader
	{
		/// <summary>
		/// One row a resource: name and the entity type it holds, sorted by name.
		/// </summary>
		public static DataTable ReadResources(XmlDocument document)
		{
			DataTable resources = new DataTable("Resource");
			resources.Columns.Add("name");
			resources.Columns.Add("entityType");
			foreach (XmlElement entitySet in Elements(document, "EntitySet").OrderBy(element => element.GetAttribute("Name")))
				resources.Rows.Add(entitySet.GetAttribute("Name"), entitySet.GetAttribute("EntityType"));
			return resources;
		}

		/// <summary>
		/// One row a property of the resource's entity type; an unknown resource gives no rows.
		/// </summary>
		public static DataTable ReadResource(XmlDocument document, string resourceName)
		{
			DataTable properties = new DataTable(resourceName);
			properties.Columns.Add("ColumnName");
			properties.Columns.Add("DataType");
			properties.Columns.Add("IsKey");
			properties.Columns.Add("IsReadOnly");
			properties.Columns.Add("ColumnSize");

			XmlElement entitySet = Elements(document, "EntitySet").FirstOrDefault(element => element.GetAttribute("Name") == resourceName);
			if (entitySet == null)
				return properties;
			string typeName = entitySet.GetAttribute("EntityType");
			typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
			XmlElement entityType = Elements(document, "EntityType").FirstOrDefault(element => element.GetAttribute("Name") == typeName);
			if (entityType == null)
				return properties;

			var keys = entityType.ChildNodes.OfType<XmlElement>().Where(element => element.LocalName == "Key")
				.SelectMany(key => key.ChildNodes.OfType<XmlElement>()).Select(reference => reference.GetAttribute("Name")).ToList();
			foreach (XmlElement property in entityType.ChildNodes.OfType<XmlElement>().Where(element => element.LocalName == "Property"))
			{
				string name = property.GetAttribute("Name");
				properties.Rows.Add(name, MapEdmTypeToDataType(property.GetAttribute("Type")), keys.Contains(name) ? "True" : "False",
					"False", property.GetAttribute("MaxLength"));
			}
			return properties;
		}

		/// <summary>
		/// The dataType word the configuration writes for an Edm type; an unknown type is a string.
		/// </summary>
		public static string MapEdmTypeToDataType(string edmType)
		{
			switch (edmType)
			{
				case "Edm.Int16":
				case "Edm.Int32":
				case "Edm.Int64":
				case "Edm.Byte":
					return "int";
				case "Edm.Double":
				case "Edm.Single":
				case "Edm.Decimal":
					return "float";
				case "Edm.DateTime":
				case "Edm.DateTimeOffset":
					return "datetime";
				case "Edm.Guid":
					return "guid";
				case "Edm.Boolean":
					return "boolean";
				case "Edm.Binary":
					return "oledbimage";
				default:
					return "string";
			}
		}

		private static IEnumerable<XmlElement> Elements(XmlDocument document, string localName)
		{
			return document.GetElementsByTagName("*").OfType<XmlElement>().Where(element => element.LocalName == localName);
		}
	}
}
