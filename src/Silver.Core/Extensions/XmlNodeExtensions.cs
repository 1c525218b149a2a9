using System.Collections.Concurrent;
using System.Xml;
using System.Xml.Serialization;

namespace Silver.Core.Extensions
{
	public static class XmlNodeExtensions
	{
		// A serializer built with a root override is not cached by the framework.
		private static readonly ConcurrentDictionary<(Type, string), XmlSerializer> serializers = new ConcurrentDictionary<(Type, string), XmlSerializer>();

		/// <summary>
		/// Deserializes the child element named childName, or the node itself when childName is null,
		/// with rootName (or the element's own name) as the root. Null when it is absent or unreadable.
		/// </summary>
		public static T TryParse<T>(this XmlNode node, string childName, string rootName = null) where T : class
		{
			XmlNode element = childName == null ? node : node?.SelectSingleNode(childName);
			if (element == null)
				return null;
			try
			{
				XmlSerializer serializer = serializers.GetOrAdd((typeof(T), rootName ?? element.Name), key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));
				using XmlNodeReader reader = new XmlNodeReader(element);
				return (T)serializer.Deserialize(reader);
			}
			catch
			{
				return null;
			}
		}
	}
}
