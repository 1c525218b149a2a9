/*
 * Holds the OLE DB settings of a business object: an identifier and a connection string.
 * InjectDomain replaces the connection string with that of the OleDB domain the injector returns
 * for the identifier.
 */
#region Using Directives
using System;
using System.Xml;
using Silver.Cache.Interfaces;
using Silver.Core;
using Silver.Rules;
using System.Xml.Serialization;
#endregion

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for BusinessObjectConfigurationDomainOleDB.
	/// </summary>
    [Serializable]
    public class BusinessObjectConfigurationDomainOleDB : IDomainInjector
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomainOleDB()
		{
		}
		/// <summary>
		/// Reads nothing from the node; both strings stay empty until they are set or injected.
		/// </summary>
		public BusinessObjectConfigurationDomainOleDB(XmlNode nodConfig)
		{
			if (nodConfig == null)
			{
				return;
			}
		}

        #endregion

        #region Public Methods

        #endregion

        #region IDomainInjector Members

        public void InjectDomain(DomainInjector domainInjector) 
		{
			if(domainInjector.NeedDomainInjection(this.identifier))
			{
				SilverSolutionDomainOleDB domain = domainInjector.GetOleDBDomain(this.identifier);
				// A null domain leaves the connection string as it was, which may still be empty.
				if(domain != null)
				{
					this.connectionString = domain.ConnectionString;
				}
			}
		}

		#endregion

		#region Getters and Setters

		public string ConnectionString 
		{ 
			get { return this.connectionString; } 
			set { this.connectionString = value; } 
		}
		public string Identifier 
		{ 
			get { return this.identifier; } 
			set { this.identifier = value; } 
		}

		#endregion

		#region Private Fields

		private string identifier = "";
		private string connectionString = "";

        #endregion
    }
}
