/*
 * Holds one domain object per supported kind, each created empty, so a lookup that uses only one
 * kind still has non-null objects in the others. The two repository slots both hold OleDB domains,
 * and LookUpConfiguration fills only the slot named by its domain attribute.
 */
using System;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpDomains
    {
        public LookUpDomainExactOnline ExactOnline { get; set; } = new LookUpDomainExactOnline();
        private LookUpDomainOleDB oleDB = new LookUpDomainOleDB();
        private LookUpDomainOData oData = new LookUpDomainOData();
        private LookUpDomainESE ese = new LookUpDomainESE();
        private LookUpDomainOleDB eSERepository = new LookUpDomainOleDB();
        /// <summary>
        /// Backing field for ESCRepository.
        /// </summary>
        private LookUpDomainOleDB eSCRepostory = new LookUpDomainOleDB();

        public LookUpDomains()
        {
        }

        public LookUpDomainOleDB ESERepository
        {
            get { return eSERepository; }
            set { eSERepository = value; }
        }

        public LookUpDomainOleDB ESCRepository
        {
            get { return eSCRepostory; }
            set { eSCRepostory = value; }
        }

        public LookUpDomainOleDB OleDB
        {
            get { return oleDB; }
            set { oleDB = value; }
        }

        public LookUpDomainOData OData
        {
            get { return oData; }
            set { oData = value; }
        }

        public LookUpDomainESE ESE
        {
            get { return ese; }
            set { ese = value; }
        }
    }
}
