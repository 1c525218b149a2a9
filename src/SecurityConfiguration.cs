/*
 * Holds a security method, domain and identifier, filled from an XML node, from a BSecurity object
 * or through the properties, and resolves the method to a basement call when EnrichConfiguration
 * runs.
 */
using Silver.Models.EditModel.Buildings;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class SecurityConfiguration : IEnrichConfiguration
    {
        private string method;
        private string domain;
        private string identifier;
        /// <summary>
        /// Null until EnrichConfiguration runs, then whatever the enricher returns for method.
        /// </summary>
        private BasementCallConfiguration methodBasementCall = null;
        public SecurityConfiguration()
        {

        }
        public SecurityConfiguration(XmlNode nodConfig)
        {
            ReadNode(nodConfig);
        }

        /// <summary>
        /// A null security leaves all three strings null.
        /// </summary>
        public SecurityConfiguration(BSecurity security)
        {
            if (security != null)
            {
                method = security.Method;
                domain = security.Domain;
                identifier = security.Identifier;
            }

        }

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            methodBasementCall = configurationEnricher.GetBasementCall(method);
        }

        /// <summary>
        /// The method attribute is required and this throws if it is absent; domain and identifier
        /// keep their earlier values when missing, which are null here but empty strings in
        /// ReportSecurity.
        /// </summary>
        protected void ReadNode(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                this.method = nodConfig.Attributes["method"].Value;
                if (nodConfig.Attributes["domain"] != null) this.domain = nodConfig.Attributes["domain"].Value;
                if (nodConfig.Attributes["identifier"] != null) this.identifier = nodConfig.Attributes["identifier"].Value;
            }
        }

        public string Method
        {
            get { return method; }
            set { method = value; }
        }
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        public BasementCallConfiguration MethodBasementCall { get { return methodBasementCall; } }
    }
}
