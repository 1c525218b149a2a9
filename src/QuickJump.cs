/*
 * Describes one quick jump link read from XML: display text, a URL and an optional Security child.
 * EnrichConfiguration passes the enricher on to that security section when one exists and does
 * nothing otherwise.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class QuickJump : IEnrichConfiguration
    {
        private string displayValue;
        private string url;

        private SecurityConfiguration security = null;

        public QuickJump()
        {

        }

        public QuickJump(XmlNode nodConfig)
        {
            if(nodConfig != null)
            {
                // displayValue and url must both be present. There is no catch here, so a missing
                // one throws to the caller.
                displayValue = nodConfig.Attributes["displayValue"].Value;
                url = nodConfig.Attributes["url"].Value;
                // Only the first Security child is used.
                if (nodConfig.SelectSingleNode("Security") != null) security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
            }
        }

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if (security != null) security.EnrichConfiguration(configurationEnricher);
        }

        public string DisplayValue
        {
            get
            {
                return displayValue;
            }
            set
            {
                displayValue = value;
            }
        }

        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        /// <summary>
        /// Read-only, and null when the XML had no Security element, so callers need a null check.
        /// </summary>
        public SecurityConfiguration Security
        {
            get
            {
                return security;
            }
        }
    }
}
