/*
 * Holds the optional domain-specific mappings for one property, one slot per domain. Each slot
 * uses a different namespace's type named BaseEntityPropertyMapping. The names are fully qualified
 * because an unqualified BaseEntityPropertyMapping here resolves to Silver.Configuration's own
 * class. The XML constructor of that class fills a slot for each Domain child present. WebService
 * is set only through its property.
 */
using System;
using System.Xml.Serialization;

using Silver.Configuration.ESERepository;
using Silver.Configuration.ESCRepository;
using Silver.Configuration.OleDB;
using Silver.Configuration.OData;
using Silver.Configuration.ESE;
using Silver.Configuration.WebService;
using Silver.Cache.Interfaces;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class BaseEntityPropertyMappingDomains
	{
		/// <summary>
		/// Every slot starts null, so callers must check for null before using a domain's mapping.
		/// </summary>
		private Silver.Configuration.ESERepository.BaseEntityPropertyMapping eSERepository = null;
		private Silver.Configuration.ESCRepository.BaseEntityPropertyMapping eSCRepository = null;
		private Silver.Configuration.OleDB.BaseEntityPropertyMapping oleDB = null;
		private Silver.Configuration.OData.BaseEntityPropertyMapping oData = null;
		private Silver.Configuration.ESE.BaseEntityPropertyMapping ese = null;
		private Silver.Configuration.WebService.BaseEntityPropertyMapping webService = null;
		
		public BaseEntityPropertyMappingDomains() 
		{
		}

		public Silver.Configuration.ESERepository.BaseEntityPropertyMapping ESERepository
		{
			get{ return eSERepository; }
			set{ eSERepository = value; }
		}
		public Silver.Configuration.ESCRepository.BaseEntityPropertyMapping ESCRepository
		{
			get{ return eSCRepository; }
			set{ eSCRepository = value; }
		}
		public Silver.Configuration.OleDB.BaseEntityPropertyMapping OleDB
		{
			get{ return oleDB; }
			set{ oleDB = value; }
		}
		public Silver.Configuration.OData.BaseEntityPropertyMapping OData
		{
			get{ return oData; }
			set{ oData = value; }
		}
		public Silver.Configuration.ESE.BaseEntityPropertyMapping ESE
		{
			get{ return ese; }
			set{ ese = value; }
		}
		public Silver.Configuration.WebService.BaseEntityPropertyMapping WebService
		{
			get{ return webService; }
			set{ webService = value; }
		}
	}
}
