/*
 * Holds the settings for a business object of domain kind ESE: an identifier, an OLE DB connection
 * string and type, and a service URL. None of these are read from XML. InjectDomain copies the
 * last three from the ESE domain the injector returns for the identifier, and ServiceUri turns the
 * URL into a Uri.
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
	/// Summary description for BusinessObjectConfigurationDomainESE.
	/// </summary>
	[Serializable]
	public class BusinessObjectConfigurationDomainESE : IDomainInjector
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomainESE()
		{
		}
		/// <summary>
		/// Reads nothing from the node, whether null or not; the fields keep their empty defaults.
		/// </summary>
		public BusinessObjectConfigurationDomainESE(XmlNode nodConfig)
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
			// If the injector reports no need, or returns null, the current values are kept.
			if(domainInjector.NeedDomainInjection(this.identifier))
			{
				SilverSolutionDomainESE domain = domainInjector.GetESEDomain(this.identifier);
				if(domain != null)
				{
					this.oleDBConnectionString = domain.OleDBConnectionString;
					this.oleDBType = domain.OleDBType;
					this.serviceURL = domain.ServiceURL;
				}
			}
		}

		#endregion

		#region Getters and Setters

		public string Identifier 
		{ 
			get { return this.identifier; } 
			set { this.identifier = value; } 
		}
		public string OleDBConnectionString 
		{ 
			get { return this.oleDBConnectionString; } 
			set { this.oleDBConnectionString = value; } 
		}
		public string OleDBType 
		{ 
			get { return this.oleDBType; } 
			set { this.oleDBType = value; } 
		}
		public string ServiceURL 
		{ 
			get { return this.serviceURL; } 
			set { this.serviceURL = value; } 
		}
		public Uri ServiceUri
		{ 
			// An empty URL gives null. A relative or malformed one makes the Uri constructor throw
			// UriFormatException, and a null value throws NullReferenceException on the Length
			// check.
			get { if(this.serviceURL.Length > 0) return new Uri(this.serviceURL); else return null; }
		}

		#endregion

		#region Private Fields

		private string identifier = "";
		private string oleDBConnectionString = "";
		private string oleDBType = "";
		private string serviceURL = "";

        #endregion
    }
}
