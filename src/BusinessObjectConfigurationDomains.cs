/*
 * Groups the five possible domain-specific settings objects of one business object, one property
 * per domain kind. Every slot starts null. BusinessObjectConfiguration's XML constructor fills at
 * most the one slot named by its domain attribute, so readers must expect null in the others.
 */
#region Using Directives
using System;
using Silver.Cache.Interfaces;
using Silver.Core;
using Silver.Rules;
using System.Xml.Serialization;
#endregion

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for BusinessObjectConfigurationDomains.
	/// </summary>
    [Serializable]
    public class BusinessObjectConfigurationDomains
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomains()
		{
		}

		#endregion

		#region Getters and Setters

		/// <summary>
		/// Stays null unless the domain is ESERepository and its Domain/ESERepository element was
		/// present.
		/// </summary>
		public BusinessObjectConfigurationDomainESERepository ESERepository
		{
			get { return this.eSERepository; }
			set { this.eSERepository = value; }
		}
		public BusinessObjectConfigurationDomainESCRepository ESCRepository
		{
			get { return this.eSCRepository; }
			set { this.eSCRepository = value; }
		}
		public BusinessObjectConfigurationDomainOleDB OleDB
		{
			get { return this.oleDB; }
			set { this.oleDB = value; }
		}
		public BusinessObjectConfigurationDomainOData OData
		{
			get { return this.oData; }
			set { this.oData = value; }
		}
		public BusinessObjectConfigurationDomainESE ESE
		{
			get { return this.ese; }
			set { this.ese = value; }
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// No setter checks that only one slot is filled. Assigning several leaves all of them set,
		/// though the parent's InjectDomain reaches only the one its domain names.
		/// </summary>
		private BusinessObjectConfigurationDomainESCRepository eSCRepository;
		private BusinessObjectConfigurationDomainESERepository eSERepository;
		private BusinessObjectConfigurationDomainOleDB oleDB;
		private BusinessObjectConfigurationDomainOData oData;
		private BusinessObjectConfigurationDomainESE ese;

        #endregion
    }
}
