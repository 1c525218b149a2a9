/*
 * Holds one ESC repository entity's settings. The data table name and identifier come from an XML
 * node, while the service address and OLE DB connection string are set only through properties.
 * Read failures are stored in Errors instead of thrown.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class ESCRepositoryBaseEntityConfiguration
	{
		private string dataTableName = "";
		private string serviceAddress = "";
		private string identifier = "";
		private string oleDBConnectionString = "";
		private Errors errors = new Errors();

		public ESCRepositoryBaseEntityConfiguration()
		{
		}

		public ESCRepositoryBaseEntityConfiguration(XmlNode nodConfig)
		{
			// A null node leaves every field empty and adds no error.
			if (nodConfig != null)
			{
				try
				{
					// A missing attribute makes the indexer return null and .Value throw; the
					// catch records it, and dataTableName is kept if it was read before identifier
					// failed.
					dataTableName = nodConfig.Attributes["dataTableName"].Value;
					identifier = nodConfig.Attributes["identifier"].Value;
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading ESCRepositoryBaseEntityConfiguration: " + ex.Message));
				}
			}
		}

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}

		[XmlAttribute(AttributeName = "dataTableName")]
		public string DataTableName
		{
			get { return dataTableName; }
			set { dataTableName = value; }
		}

		public string ServiceAddress
		{
			get { return serviceAddress; }
			set { serviceAddress = value; }
		}

		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}

		public string OleDBConnectionString
		{
			get { return oleDBConnectionString; }
			set { oleDBConnectionString = value; }
		}
	}
}
