/*
 * Holds one optional configuration object per data domain for an entity. BaseEntityConfiguration
 * fills only the slot named by its domain attribute, so the other slots stay null. There is no
 * validation; any slot can be set or cleared through its property.
 */
using System;
using System.Xml.Serialization;

using Silver.Configuration.ESERepository;
using Silver.Configuration.ESCRepository;
using Silver.Configuration.OleDB;
using Silver.Configuration.OData;
using Silver.Configuration.ESE;
using Silver.Cache.Interfaces;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class BaseEntityConfigurationDomains
	{
		/// <summary>
		/// Every slot starts null, so reading the slot for a domain that was never parsed returns
		/// null.
		/// </summary>
		private ESERepositoryBaseEntityConfiguration eSERepository = null;
		private ESCRepositoryBaseEntityConfiguration eSCRepository = null;
		private OleDBBaseEntityConfiguration oleDB = null;
		private ODataBaseEntityConfiguration oData = null;
		private ESEBaseEntityConfiguration ese = null;
		
        public BaseEntityConfigurationDomains() 
		{
		}

		public ESERepositoryBaseEntityConfiguration ESERepository
		{
			get{ return eSERepository; }
			set{ eSERepository = value; }
		}
		public ESCRepositoryBaseEntityConfiguration ESCRepository
		{
			get{ return eSCRepository; }
			set{ eSCRepository = value; }
		}
		public OleDBBaseEntityConfiguration OleDB
		{
			get{ return oleDB; }
			set{ oleDB = value; }
		}
		public ODataBaseEntityConfiguration OData
		{
			get{ return oData; }
			set{ oData = value; }
		}
		public ESEBaseEntityConfiguration ESE
		{
			get{ return ese; }
			set{ ese = value; }
		}
	}
}
