/*
 * Holds one ESE repository entity's settings. Business component name, data table name and
 * identifier are read from an XML node, and a service address and OLE DB connection string are set
 * only through properties. Read failures go into Errors instead of being thrown.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class ESERepositoryBaseEntityConfiguration
	{
		private string businessComponentName = "";
		private string dataTableName = "";
		private string serviceAddress = "";
		private string identifier = "";
		private string oleDBConnectionString = "";
		private Errors errors = new Errors();

		public ESERepositoryBaseEntityConfiguration()
		{
		}

		public ESERepositoryBaseEntityConfiguration(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					// All three attributes are required and read in this order; the first missing
					// one throws, is recorded, and leaves the attributes after it empty.
					businessComponentName = nodConfig.Attributes["businessComponentName"].Value;
					dataTableName = nodConfig.Attributes["dataTableName"].Value;
					identifier = nodConfig.Attributes["identifier"].Value;
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading ESERepositoryBaseEntityConfiguration: " + ex.Message));
				}
			}
		}

		public string BusinessComponentName
		{
			get { return businessComponentName; }
			set { businessComponentName = value; }
		}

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

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}
	}
}
