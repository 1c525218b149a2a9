/*
 * Describes one named basement call, with its function, domain settings and persistence flag, read
 * from a BasementCalls/BasementCall node. GetBasementCallConfiguration first looks for a call in a
 * cache kept per solution name. On a miss it builds the call from the solution document and adds
 * it to that cache. The constructor records missing or unreadable nodes in Errors rather than
 * throwing.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Cache.Interfaces;
using Silver.Cache;

namespace Silver.Configuration
{
    [Serializable]
    public class BasementCallConfiguration : ICacheable
    {
        /// <summary>
        /// Resolves names of the form "BasementCall:Name". Any other name, or none, returns null
        /// without a lookup. When solutionName is null, it is read from
        /// SolutionSettings/SolutionName, which must exist.
        /// </summary>
        public static BasementCallConfiguration GetBasementCallConfiguration(string solutionName, string basementCallName, XmlDocument docSolution)
        {
            BasementCallConfiguration basementCall = null;
            if (solutionName == null)
                solutionName = docSolution.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;

            if (basementCallName != null && basementCallName.StartsWith("BasementCall:"))
            {
                // The cache key is the name without the prefix, so "BasementCall:Export" is stored
                // and read as "Export".
                basementCallName = basementCallName.Replace("BasementCall:", "");

                ICacheable icacheBasementCall = BasementCallCache.GetCache(solutionName).Get(basementCallName);
                // A hit returns whatever object the cache holds for this solution, and the
                // document is not searched.
                if (icacheBasementCall != null)
                { // Cached basementCall
                    basementCall = (BasementCallConfiguration)icacheBasementCall;
                }
                else
                { // Not cached so get it from the configuration file.
                    XmlNode nodBasementCall = docSolution.DocumentElement.SelectSingleNode("BasementCalls/BasementCall[@name='" + basementCallName + "']");
                    if (nodBasementCall != null)
                    {
                        basementCall = new BasementCallConfiguration(nodBasementCall);

                        // Add this basementCall to cache.
                        BasementCallCache.GetCache(solutionName).Add(basementCallName, basementCall);
                    }
                    else
                    {
                        // A missing node is not cached, so each later request for this name
                        // searches the document again.
                        basementCall = null;
                    }
                }
            }

            return basementCall;
        }

        private string name;
        private string function;
        private string basementDomain = "";
        private string basementDomainIdentifier = "";

        private bool keepPersistent = false;

        private Errors errors = new Errors();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Function
        {
            get { return function; }
            set { function = value; }
        }

        /// <summary>
        /// Adds the prefix only when absent: "Run" gives "Basement:Run", while "Basement:Run" stays
        /// as is. A null function, as after the parameterless constructor, throws here.
        /// </summary>
        public string BasementCall
        {
            get
            {
                if (function.StartsWith("Basement:"))
                    return function;
                else
                    return "Basement:" + function;
            }
        }

        public string BasementDomain
        {
            get { return basementDomain; }
            set { basementDomain = value; }
        }

        public string BasementDomainIdentifier
        {
            get { return basementDomainIdentifier; }
            set { basementDomainIdentifier = value; }
        }

        public bool KeepPersistent
        {
            get { return keepPersistent; }
            set { keepPersistent = value; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        public BasementCallConfiguration(XmlNode nodConfig)
        {

            if (nodConfig != null)
            {
                try
                {
                    // name and function are required: a missing one throws into the catch, and the
                    // optional attributes below stay unread.
                    name = nodConfig.Attributes["name"].Value;
                    function = nodConfig.Attributes["function"].Value;

                    // Only "true" in any letter case sets the flag; any other value sets false.
                    if (nodConfig.Attributes["keepPersistent"] != null) keepPersistent = (nodConfig.Attributes["keepPersistent"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;


                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BasementCall configuration: " + ex.Message));
                }
            }
            else
            {
                // A null node is recorded as an error, not thrown, so callers must check Errors.
                errors.Add(new Error("BasementCall configuration not found."));
            }
        }

        /// <summary>
        /// Leaves name and function null.
        /// </summary>
        public BasementCallConfiguration()
        {
        }
    }
}
