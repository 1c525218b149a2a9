/*
 * Reads the OData source settings of a base entity from XML: service name, identifier, an optional
 * resource name and a beta flag. Read problems are recorded in Errors rather than thrown, and a
 * null node leaves every default in place.
 */
using Silver.Core;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Silver.Configuration
{
    [Serializable]
    public class ODataBaseEntityConfiguration
    {

        #region constructors
        public ODataBaseEntityConfiguration()
        {

        }

        public ODataBaseEntityConfiguration(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // serviceName and identifier are required. If one is missing the read throws,
                    // the catch records an Error, and every attribute after it keeps its default.
                    serviceName = nodConfig.Attributes["serviceName"].Value;
                    identifier = nodConfig.Attributes["identifier"].Value;
                    if(nodConfig.Attributes["resourceName"] != null) resourceName = nodConfig.Attributes["resourceName"].Value;
                    // The comparison ignores case, so "True" enables the flag; any other value,
                    // such as "1", leaves it false.
                    if(nodConfig.Attributes["betaMode"] != null) betaMode = nodConfig.Attributes["betaMode"].Value.ToLower() == "true";
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading ODataBaseEntityConfiguration: " + exception.Message));
                }
            }
        }
        #endregion

        #region Fields
        private string serviceName = "";
        private string identifier = "";
        private string resourceName = "";

        private bool betaMode = false;

        private Errors errors = new();
        #endregion

        #region Properties
        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }

        /// <summary>
        /// With XmlSerializer this property is written as a serviceName attribute. The other
        /// properties here carry no such mapping attribute and use the default element mapping.
        /// </summary>
        [XmlAttribute(AttributeName = "serviceName")]
        public string ServiceName
        {
            get => serviceName;
            set => serviceName = value;
        }

        public string Identifier
        {
            get => identifier;
            set => identifier = value;
        }

        public string ResourceName
        {
            get => resourceName;
            set => resourceName = value;
        }

        public bool BetaMode
        {
            get => betaMode;
            set => betaMode = value;
        }

        #endregion
    }
}
