/*
 * Collects every configured domain entry, grouped by kind, and writes them all back under one
 * Domains element. The constructor reads each group's child elements in turn, sends ExactOnline
 * entries into the OData list, and counts the entries to set IsMultiDomain. Encrypt and Decrypt
 * forward to the entries of the OleDB, OData and ESE lists. CreateNode rebuilds the groups,
 * splitting the OData list by ODataType, and Registered reports whether every entry in the four
 * lists is registered.
 */
using System.Xml;
using System.Collections.Generic;

using Silver.Security;

namespace Silver.Configuration
{
	public class SilverSolutionDomains : IEncryption
	{
		
		private List<SilverSolutionDomainOleDB> oleDB = new List<SilverSolutionDomainOleDB>();
		private List<SilverSolutionDomainOData> oData = new List<SilverSolutionDomainOData>();
		private List<SilverSolutionDomainESE> ese = new List<SilverSolutionDomainESE>();
		private List<SilverSolutionDomainTwilio> twilio = new List<SilverSolutionDomainTwilio>();

		public SilverSolutionDomains()
		{
		}

		public SilverSolutionDomains(XmlNode nodConfig)
		{
            XmlNodeList nodDomains;
            int identifiersCount = 0;
            
            // The paths are relative to nodConfig, so nodConfig must be the parent of
            // OleDBDomains, ODataDomains and the other group elements. A group with no matches
            // adds nothing.
            nodDomains = nodConfig.SelectNodes("OleDBDomains/OleDB");
            foreach(XmlNode nodOleDB in nodDomains)
            {
                OleDB.Add(new SilverSolutionDomainOleDB(nodOleDB));
                identifiersCount++;
            }

            nodDomains = nodConfig.SelectNodes("ODataDomains/OData");
            foreach (XmlNode nodDate in nodDomains)
            {
                OData.Add(new SilverSolutionDomainOData(nodDate));
                identifiersCount++;
            }
            nodDomains = nodConfig.SelectNodes("ExactOnlineDomains/ExactOnline");
            foreach (XmlNode nodDate in nodDomains)
            {
                // ExactOnline entries share the OData list as a derived type, and CreateNode
                // separates them again by their ODataType.
                OData.Add(new SilverSolutionDomainExactOnline(nodDate));
                identifiersCount++;
            }


            nodDomains = nodConfig.SelectNodes("ESEDomains/ESE");
            foreach (XmlNode nodDate in nodDomains)
            {
                ESE.Add(new SilverSolutionDomainESE(nodDate));
                identifiersCount++;
            }

            nodDomains = nodConfig.SelectNodes("TwilioDomains/Twilio");
            foreach (XmlNode nodDate in nodDomains)
            {
	            Twilio.Add(new SilverSolutionDomainTwilio(nodDate));
                identifiersCount++;
            }
            
            // Counts entries of all kinds together. One OleDB plus one Twilio entry gives 2 and
            // sets true, while a single entry gives false. The flag is not recomputed when the
            // lists change later, unlike IdentifierCount.
            IsMultiDomain = (identifiersCount > 1);
		}
		
        public void Encrypt(IEncryptor encryptor)
        {
            // ExactOnline entries are included here because they sit in the OData list.
            foreach (IEncryption dom in OleDB) dom.Encrypt(encryptor);
            foreach (IEncryption dom in OData) dom.Encrypt(encryptor);
            foreach (IEncryption dom in ESE) dom.Encrypt(encryptor);
		}
				
        public void Decrypt(IDecryptor decryptor)
        {
            foreach (IEncryption dom in OleDB) dom.Decrypt(decryptor);
            foreach (IEncryption dom in OData) dom.Decrypt(decryptor);
            foreach (IEncryption dom in ESE) dom.Decrypt(decryptor);
        }
                
		public XmlNode CreateNode(XmlDocument docApplication)
        {
            XmlElement nodDomains = docApplication.CreateElement("Domains");
            
            // An empty group produces no container element, so on reload its path matches nothing
            // and the list stays empty.
            if (oleDB.Count > 0) {
                XmlElement nodDomains2 = docApplication.CreateElement("OleDBDomains");
                foreach (SilverSolutionDomainOleDB domEntry in oleDB) nodDomains2.AppendChild(domEntry.CreateNode(docApplication));
                nodDomains.AppendChild(nodDomains2);
            }

            // Matching on ODataType keeps plain OData entries and ExactOnline entries in separate
            // containers. The container names must match the paths the constructor reads.
            if (oData.Find(p=> p.ODataType == "OData") != null)
            {
                XmlElement nodDomains2 = docApplication.CreateElement("ODataDomains");
                foreach (SilverSolutionDomainOData domEntry in oData.FindAll(p => p.ODataType == "OData")) nodDomains2.AppendChild(domEntry.CreateNode(docApplication));
                nodDomains.AppendChild(nodDomains2);
            }

            if (oData.Find(p => p.ODataType == "ExactOnline") != null)
            {
                XmlElement nodDomains2 = docApplication.CreateElement("ExactOnlineDomains");
                foreach (SilverSolutionDomainOData domEntry in oData.FindAll(p => p.ODataType == "ExactOnline")) nodDomains2.AppendChild(domEntry.CreateNode(docApplication));
                nodDomains.AppendChild(nodDomains2);
            }

            if (ese.Count > 0) {
                XmlElement nodDomains2 = docApplication.CreateElement("ESEDomains");
                foreach (SilverSolutionDomainESE domEntry in ese) nodDomains2.AppendChild(domEntry.CreateNode(docApplication));
                nodDomains.AppendChild(nodDomains2);
            }

			if (twilio.Count > 0)
            {
				XmlElement nodDomains2 = docApplication.CreateElement("TwilioDomains");
				foreach (SilverSolutionDomainTwilio domEntry in twilio) nodDomains2.AppendChild(domEntry.CreateNode(docApplication));
				nodDomains.AppendChild(nodDomains2);
			}

			return nodDomains;
		}

		public List<SilverSolutionDomainOleDB> OleDB
		{
			get
			{
				return oleDB;
			}
		}

		public bool IsMultiDomain { get; set; }

		public List<SilverSolutionDomainOData> OData
		{
			get
			{
				return oData;
			}
		}

		public List<SilverSolutionDomainESE> ESE
		{
			get
			{
				return ese;
			}
		}

		public List<SilverSolutionDomainTwilio> Twilio
		{
			get { return twilio; }
		}

		/// <summary>
		/// Computed from the current lists, so after entries are added or removed it can differ
		/// from the count that set IsMultiDomain.
		/// </summary>
		public int IdentifierCount
		{
			get { return OleDB.Count + OData.Count + ESE.Count + Twilio.Count; }
		}

		public bool Registered
		{
			get
			{
                // Returns false at the first unregistered entry. With no entries at all, the
                // result is true.
                foreach (SilverSolutionDomainOleDB dom in oleDB) if (!dom.Registered) return false;
                foreach (SilverSolutionDomainOData dom in oData) if (!dom.Registered) return false;
                foreach (SilverSolutionDomainESE dom in ese) if (!dom.Registered) return false;
                foreach (SilverSolutionDomainTwilio dom in twilio) if (!dom.Registered) return false;
                return true;
			}
		}

	}
}
