/*
 * Wraps the optional ESERepository configuration of a property mapping. The XML constructor reads
 * nothing from its node, so only the ESERepository setter fills it, as
 * BusinessEntityPropertyMapping does directly.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Configuration.ESERepository;
#pragma warning disable 1591
namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityPropertyMappingDomains
    {
        #region Properties

        ESERepository.BusinessEntityConfiguration eSERepository;
        public ESERepository.BusinessEntityConfiguration ESERepository
        {
            get { return eSERepository; }
            set { eSERepository = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityPropertyMappingDomains() {  }

        public BusinessEntityPropertyMappingDomains(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
               

            }
        }
        #endregion
    }
}
