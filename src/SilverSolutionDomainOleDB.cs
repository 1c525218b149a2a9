/*
 * Holds one OLE DB connection entry that is read from an OleDB element and written back. The
 * constructor requires the identifier, connectionString and type attributes. Encrypt and Decrypt
 * rewrite only the connection string in place, and RegisterNode keeps the registered flag and
 * attribute in step.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Silver.Security;

namespace Silver.Configuration
{
	public class SilverSolutionDomainOleDB : IEncryption, IDomainRegistration
	{
		/// <summary>
		/// Defaults to dbo; this class never reads it from XML or writes it to XML.
		/// </summary>
		public string SchemaPrefix { get; set; } = "dbo";

		private string identifier = "";
		private string connectionString = "";
		private string oleDBType = "";

		private bool registered = false;
            
		public SilverSolutionDomainOleDB()
		{
		}

		public SilverSolutionDomainOleDB(XmlNode nodConfig)
		{
			identifier = nodConfig.Attributes["identifier"].Value;
			connectionString = nodConfig.Attributes["connectionString"].Value;
			// Uppercased on read, so type="sql" becomes SQL. A value set through OleDBType is kept
			// and written exactly as given.
			oleDBType = nodConfig.Attributes["type"].Value.ToUpper();
			if (nodConfig.Attributes["registered"] != null) registered = nodConfig.Attributes["registered"].Value.ToLower() == "true";

		}
		
        public void Encrypt(IEncryptor encryptor)
        {
			connectionString = encryptor.Encrypt(connectionString);
		}
				
        public void Decrypt(IDecryptor decryptor)
        {
			connectionString = decryptor.Decrypt(connectionString);
		}
                
		/// <summary>
		/// Writes no registered attribute; registration is recorded separately through
		/// RegisterNode.
		/// </summary>
		public XmlNode CreateNode(XmlDocument docApplication)
		{
			XmlElement nodOleDB = docApplication.CreateElement("OleDB");

			XmlAttribute attIdentifier = docApplication.CreateAttribute("identifier");
			attIdentifier.Value = identifier;
			nodOleDB.Attributes.Append(attIdentifier);

			XmlAttribute attConnectionString = docApplication.CreateAttribute("connectionString");
			attConnectionString.Value = connectionString;
			nodOleDB.Attributes.Append(attConnectionString);

			XmlAttribute attType = docApplication.CreateAttribute("type");
			attType.Value = oleDBType;
			nodOleDB.Attributes.Append(attType);

			return nodOleDB;
		}

		/// <summary>
		/// All three attributes must already exist on the node. A missing one throws
		/// NullReferenceException instead of being created.
		/// </summary>
		public void UpdateNode(XmlNode nodDomainOleDB)
		{
			nodDomainOleDB.Attributes["identifier"].Value = identifier;
			nodDomainOleDB.Attributes["connectionString"].Value = connectionString;
			nodDomainOleDB.Attributes["type"].Value = oleDBType;
		}
		
		/// <summary>
		/// True adds or overwrites registered="true". False removes the attribute, which the
		/// constructor reads back as false.
		/// </summary>
		void IDomainRegistration.RegisterNode(XmlNode nodDomainOleDB, bool value)
		{
			registered = value;
			XmlAttribute attribute = nodDomainOleDB.Attributes["registered"];

			if (registered)
			{
				if (attribute == null)
				{
					attribute = nodDomainOleDB.OwnerDocument.CreateAttribute("registered");
					nodDomainOleDB.Attributes.Append(attribute);
				}
				attribute.Value = "true";
			}
			else
			{
				if (attribute != null)
				{
					nodDomainOleDB.Attributes.Remove(attribute);
				}
			}
		}
		
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}
		
		public string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public string OleDBType
		{
			get { return oleDBType; }
			set { oleDBType = value; }
		}
	

		public bool Registered
		{
			get
			{
				return registered;
			}
		}

	}
}
