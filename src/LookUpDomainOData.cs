/*
 * Adds the OData service root URL and type to the shared domain settings, copied from the
 * solution's OData entry whose Identifier matches. The base constructor runs first, so Identifier
 * is already set when the match is made.
 */
using System;
using System.Xml;
using Newtonsoft.Json;
using Silver.Cache;
using Silver.Cache.Interfaces;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpDomainOData : LookUpDomainBase, ICacheable
    {
        public LookUpDomainOData()
            : base()
        {
        }
        public LookUpDomainOData(XmlNode nodConfig)
            : base(nodConfig)
        {
            this.InjectDomainSettings(nodConfig);
        }
        string serviceRootURL = "";
        public string ServiceRootURL
        {
            get { return serviceRootURL; }
            set { serviceRootURL = value; }
        }

        string oDataType = "";
        public string ODataType
        {
            get { return oDataType; }
            set { oDataType = value; }
        }

        /// <summary>
        /// An unmatched solution or identifier leaves both values empty without an error; only an
        /// empty solution name adds one. A missing SolutionName element throws here, since the !
        /// operators only suppress warnings and this code is outside the base constructor's try.
        /// </summary>
        private void InjectDomainSettings(XmlNode nodConfig)
        {
            string solutionName = nodConfig.OwnerDocument!.DocumentElement!.SelectSingleNode("SolutionSettings/SolutionName")!.InnerText;
            if (solutionName.Length > 0)
            {
                SilverSolutionConfiguration solutionConfig = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(p => p.Name == solutionName)!;
                if (solutionConfig != null)
                {
                    var domainConfig = solutionConfig.Domains.OData.Find(p => p.Identifier == this.Identifier);
                    if (domainConfig != null)
                    {
                        this.serviceRootURL = domainConfig.ServiceRootURL;
                        this.oDataType = domainConfig.ODataType;
                    }
                }
            }
            else
            {
                this.Errors.Add(new Core.Error("Unsupported domain for UserDatabase"));
            }
        }
    }
}
