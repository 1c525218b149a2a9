/*
 * Adds a redirect URL to the security settings used by Reception. The URL is either read from XML
 * after the base class parses the same node, or passed in directly.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class ReceptionSecurity : SecurityConfiguration
    {
        private string redirectUrl = "";

        public ReceptionSecurity()
        {

        }

        public ReceptionSecurity(XmlNode nodConfig)
            :base(nodConfig)
        {
            if (nodConfig.Attributes["redirectURL"] != null)
            {
                redirectUrl = nodConfig.Attributes["redirectURL"].Value;
            }
        }

        /// <summary>
        /// The base default constructor runs here, so only the redirect URL is set.
        /// </summary>
        public ReceptionSecurity(string redirectUrl)
        {
            this.redirectUrl = redirectUrl;
        }

        public string RedirectUrl
        {
            get
            {
                return redirectUrl;
            }
            set
            {
                redirectUrl = value;
            }
        }
    }
}
