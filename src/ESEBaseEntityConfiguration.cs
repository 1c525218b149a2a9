/*
 * Holds one ESE entity's settings. Identifier, data table, optional schema and alias, and topic
 * name come from an XML node. Connection, service and credential values are set only through
 * properties, and read failures go into Errors instead of being thrown.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class ESEBaseEntityConfiguration
	{
		private string identifier = "";
		private string dataTableName = "";
		private string schema = "";
		private string alias = "";
		private string topicName = "";
		private string oleDBConnectionString = "";
		private string oleDBType = "";
		private string serviceURL = "";
		private string serviceDomain = "";
		private string serviceUserName = "";
		private string servicePassword = "";
		/// <summary>
		/// Default used unless a caller sets another mode.
		/// </summary>
		private string authenticationMode = "Windows";
		private Errors errors = new Errors();

		public ESEBaseEntityConfiguration()
		{
		}

		public ESEBaseEntityConfiguration(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					// identifier, dataTableName and topicName are required. The first missing one
					// throws inside the try, and every attribute after it keeps its default, so a
					// missing dataTableName also leaves schema, alias and topicName empty.
					identifier = nodConfig.Attributes["identifier"].Value;
					dataTableName = nodConfig.Attributes["dataTableName"].Value;
					// schema and alias are optional and keep "" when absent.
					if (nodConfig.Attributes["schema"] != null)
						schema = nodConfig.Attributes["schema"].Value;
					if (nodConfig.Attributes["alias"] != null)
						alias = nodConfig.Attributes["alias"].Value;
					topicName = nodConfig.Attributes["topicName"].Value;
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading OleDBBaseEntityConfiguration: " + ex.Message));
				}
			}
		}

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}

		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}

		[XmlAttribute(AttributeName = "dataTableName")]
		public string DataTableName
		{
			get { return dataTableName; }
			set { dataTableName = value; }
		}

		public string Schema
		{
			get { return schema; }
			set { schema = value; }
		}

		public string Alias
		{
			get { return alias; }
			set { alias = value; }
		}

		public string TopicName
		{
			get { return topicName; }
			set { topicName = value; }
		}

		public string OleDBConnectionString
		{
			get { return oleDBConnectionString; }
			set { oleDBConnectionString = value; }
		}

		public string OleDBType
		{
			get { return oleDBType; }
			set { oleDBType = value; }
		}

		public string ServiceURL
		{
			get { return serviceURL; }
			set { serviceURL = value; }
		}

		public Uri ServiceUri
		{
			// Builds a new Uri on every read; an empty URL gives null, and a malformed one makes
			// the Uri constructor throw UriFormatException.
			get { if (serviceURL.Length > 0) return new Uri(serviceURL); else return null; }
		}

		public string ServiceDomain
		{
			get { return serviceDomain; }
			set { serviceDomain = value; }
		}

		public string ServiceUserName
		{
			get { return serviceUserName; }
			set { serviceUserName = value; }
		}

		public string ServicePassword
		{
			get { return servicePassword; }
			set { servicePassword = value; }
		}

		public string AuthenticationMode
		{
			get { return authenticationMode; }
			set { authenticationMode = value; }
		}
	}
}
