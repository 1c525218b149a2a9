/*
 * Collects the domain settings of a business entity's Domain element; only an ESERepository child
 * is read, and it is turned into its own settings object.
 */
using System;
using System.Xml;
using Silver.Configuration;
using Silver.Core;

namespace Silver.Configuration
{
    [Serializable]
    public class SilverBusinessEntityDomains
    {
        private SilverBusinessEntityDomainESERepository eSERepository;

        private Errors errors = new Errors();

        public SilverBusinessEntityDomains() { }
        
        public SilverBusinessEntityDomains(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // Without an ESERepository child the property stays null. An exception while
                    // building it is recorded in Errors and also leaves it null.
                    if (nodConfig.SelectSingleNode("ESERepository") != null)
                    {
                        eSERepository = new SilverBusinessEntityDomainESERepository(nodConfig.SelectSingleNode("ESERepository"));
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading ESERepository_node: " + ex.Message));
                }
            }
        }
        
        public SilverBusinessEntityDomainESERepository ESERepository
        {
            get { return eSERepository; }
            set { eSERepository = value; }
        }
        
        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }
}
