/*
 * Holds the OData settings of a business object: an identifier, a service root URL and a resource
 * path. InjectDomain fills only the service root URL, taken from the OData domain the injector
 * returns for the identifier. The other two values come only through their setters.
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
	/// Summary description for BusinessObjectConfigurationDomainOData.
	/// </summary>
    [Serializable]
    public class BusinessObjectConfigurationDomainOData : IDomainInjector
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomainOData()
		{
		}
		/// <summary>
		/// The node is not read; all three strings stay empty.
		/// </summary>
		public BusinessObjectConfigurationDomainOData(XmlNode nodConfig)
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
			// Even with the default empty identifier the injector is still asked. The root URL
			// changes only when it answers yes and returns a domain.
			if(domainInjector.NeedDomainInjection(this.identifier))
			{
				SilverSolutionDomainOData domain = domainInjector.GetODataDomain(this.identifier);
				if(domain != null)
				{
					this.serviceRootURL = domain.ServiceRootURL;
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
        public string ServiceRootURL
        {
            get { return this.serviceRootURL; }
            set { this.serviceRootURL = value; }
        }
        public string ResourcePath
        {
            get { return this.resourcePath; }
            set { this.resourcePath = value; }
        }

        #endregion

        #region Private Fields

        private string identifier = "";
		private string serviceRootURL = "";
		private string resourcePath = "";

        #endregion
    }
}
