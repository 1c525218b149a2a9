/*
 * Turns one business-object XML element into a record holding its name, domain kind and version,
 * plus one domain-specific settings object kept in a BusinessObjectConfigurationDomains holder.
 * The constructor reads the attributes and then builds only the settings object whose kind matches
 * the domain attribute. Problems are recorded in Errors instead of thrown. InjectDomain relies on
 * the domain value set during parsing and forwards the injector to that same settings object, so
 * it can copy in values the injector supplies.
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
	/// Summary description for BusinessObjectConfiguration.
	/// </summary>
	[Serializable]
	public class BusinessObjectConfiguration : ICacheable, IDomainInjector
	{
		#region Constructors and Destructors

		public BusinessObjectConfiguration()
		{
		}
		/// <summary>
		/// A null node leaves name and domain null, version empty and Errors empty. A missing name,
		/// domain or version attribute throws inside the try; the catch records it and no settings
		/// object is built.
		/// </summary>
		public BusinessObjectConfiguration(XmlNode nodConfig)
		{
			if (nodConfig == null)
			{
				return;
			}
			try
			{
				name = nodConfig.Attributes["name"].Value;
				domain = nodConfig.Attributes["domain"].Value;
				version = nodConfig.Attributes["version"].Value;
				// The match is exact and case-sensitive. For example, domain="oledb" falls to
				// default and records "Domain [oledb] is not supported for BusinessObject [...]",
				// leaving every slot in Domains null.
				switch (domain)
				{
					case "ESERepository":
						// Each case needs a child element at Domain/<kind>. Errors raised while
						// that child is parsed stay in the child's own Errors collection and are
						// not copied into this one.
						if(nodConfig.SelectSingleNode("Domain/ESERepository") != null)
						{
							domains.ESERepository = new BusinessObjectConfigurationDomainESERepository(nodConfig.SelectSingleNode("Domain/ESERepository"));
						}
						else
						{
							errors.Add(new Silver.Core.Error("BusinessObject ["+name+"] Domain marked [ESERepository] does not contain required configuration."));
						}
						break;
					case "ESCRepository":
						if(nodConfig.SelectSingleNode("Domain/ESCRepository") != null)
						{
							domains.ESCRepository = new BusinessObjectConfigurationDomainESCRepository(nodConfig.SelectSingleNode("Domain/ESCRepository"));
						}
						else
						{
							errors.Add(new Silver.Core.Error("BusinessObject ["+name+"] Domain marked [ESCRepository] does not contain required configuration."));
						}
						break;
					case "ESE":
						if(nodConfig.SelectSingleNode("Domain/ESE") != null)
						{
							domains.ESE = new BusinessObjectConfigurationDomainESE(nodConfig.SelectSingleNode("Domain/ESE"));
						}
						else
						{
							errors.Add(new Silver.Core.Error("BusinessObject ["+name+"] Domain marked [ESE] does not contain required configuration."));
						}
						break;
					case "OleDB":
						if(nodConfig.SelectSingleNode("Domain/OleDB") != null)
						{
							domains.OleDB = new BusinessObjectConfigurationDomainOleDB(nodConfig.SelectSingleNode("Domain/OleDB"));
						}
						else
						{
							errors.Add(new Silver.Core.Error("BusinessObject ["+name+"] Domain marked [OleDB] does not contain required configuration."));
						}
						break;
					case "OData":
						if(nodConfig.SelectSingleNode("Domain/OData") != null)
						{
							domains.OData = new BusinessObjectConfigurationDomainOData(nodConfig.SelectSingleNode("Domain/OData"));
						}
						else
						{
							errors.Add(new Silver.Core.Error("BusinessObject ["+name+"] Domain marked [OData] does not contain required configuration."));
						}
						break;
					default:
						errors.Add(new Silver.Core.Error("Domain ["+domain+"] is not supported for BusinessObject ["+name+"]"));
						break;
				}
			}
			catch(Exception ex)
			{
				errors.Add(new Silver.Core.Error("Error in configuration: " + ex.Message)); 
			}		
		}

		#endregion

		#region Public Methods

        #endregion

        #region IDomainInjector Members

        /// <summary>
        /// Only the ESE, OleDB and OData kinds are forwarded; ESERepository, ESCRepository, unknown
        /// and null domain values do nothing. The null-conditional calls skip a slot that stayed
        /// null because its child element was absent.
        /// </summary>
        public void InjectDomain(DomainInjector domainInjector) 
		{
			switch(domain)
			{
				case "ESE":
					this.domains.ESE?.InjectDomain(domainInjector);
					break;
				case "OleDB":
					this.domains.OleDB?.InjectDomain(domainInjector);
					break;
				case "OData":
					this.domains.OData?.InjectDomain(domainInjector);
					break;
			}
		}

		#endregion

		#region Getters and Setters

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		public string Domain
		{
			get { return this.domain; }
			set { this.domain = value; }
		}
		public string Version
		{
			get { return this.version; }
			set { this.version = value; }
		}
		public BusinessObjectConfigurationDomains Domains
		{
			get { return this.domains; }
			set { this.domains = value; }
		}
		public Silver.Core.Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}
		#endregion

		#region Private Fields

		private string name;
		private string domain;
		private string version = "";
		private Silver.Core.Errors errors = new Silver.Core.Errors();
		private BusinessObjectConfigurationDomains domains = new BusinessObjectConfigurationDomains();

        #endregion
    }
}
