/*
 * Describes one optimized query read from an XML node. It reads the name, the optional method,
 * domain and identifier attributes, and the element's text as the SQL query. A separate later
 * step, EnrichConfiguration, resolves the method name into a BasementCallConfiguration through the
 * supplied enricher.
 */
using System.Xml;

using Silver.Rules;

namespace Silver.Configuration
{
    [System.Serializable()]
    public class BusinessEntityListOptimizedQuery : IEnrichConfiguration
    {
        private string name = "";
        private string method = "";
        private string domain = "";
        private string identifier = "";
        private string sqlQuery = "";

        private BasementCallConfiguration methodBasementCall = null;

        public BusinessEntityListOptimizedQuery()
        {
        }
        public BusinessEntityListOptimizedQuery(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // Any exception while reading, such as a missing name attribute, is caught without
                // being recorded. It leaves the field being read and every later field at its
                // empty-string default.
                try
                {
                    this.name = nodConfig.Attributes["name"].Value;
                    if (nodConfig.Attributes["method"] != null)
                        this.method = nodConfig.Attributes["method"].Value;
                    if (nodConfig.Attributes["domain"] != null)
                        this.domain = nodConfig.Attributes["domain"].Value;
                    if (nodConfig.Attributes["identifier"] != null)
                        this.identifier = nodConfig.Attributes["identifier"].Value;
                    // InnerText concatenates all text beneath the element, so a query split across
                    // child nodes is joined into one string.
                    sqlQuery = nodConfig.InnerText;
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Must run after the constructor, since it reads method; calling it again replaces the
        /// previous result.
        /// </summary>
        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            methodBasementCall = configurationEnricher.GetBasementCall(method);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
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
        public string SqlQuery
        {
            get { return sqlQuery; }
            set { sqlQuery = value; }
        }

        /// <summary>
        /// Read-only; stays null until EnrichConfiguration has run.
        /// </summary>
        public BasementCallConfiguration MethodBasementCall
        {
            get { return methodBasementCall; }
        }
    }
}
