/*
 * Reads a named group of quick jump links from XML, with its own optional Security section and one
 * QuickJump per direct QuickJump child, in document order. EnrichConfiguration walks the same
 * tree: the group's security first, then each link, and each link forwards to its own security.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class QuickJumpGroup : IEnrichConfiguration
    {
        private string displayValue;

        private SecurityConfiguration security = null;
        /// <summary>
        /// Starts empty, so a group without QuickJump children enumerates cleanly in
        /// EnrichConfiguration.
        /// </summary>
        private List<QuickJump> quickJumps = new List<QuickJump>();

        public QuickJumpGroup()
        {

        }

        public QuickJumpGroup(XmlNode nodConfig)
        {
            if(nodConfig != null)
            {
                // displayValue is required and read without a guard, so a missing one throws
                // before Security or any link is read.
                displayValue = nodConfig.Attributes["displayValue"].Value;
                if (nodConfig.SelectSingleNode("Security") != null) security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
                foreach (XmlNode nodQuickJump in nodConfig.SelectNodes("QuickJump"))
                {
                    quickJumps.Add(new QuickJump(nodQuickJump));
                }
            }
        }

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if (security != null) security.EnrichConfiguration(configurationEnricher);
            foreach (QuickJump quickJump in quickJumps)
            {
                quickJump.EnrichConfiguration(configurationEnricher);
            }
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

        public SecurityConfiguration Security
        {
            get 
            { 
                return security;
            }
        }

        /// <summary>
        /// Returns the live list, so links that callers add are also visited by
        /// EnrichConfiguration.
        /// </summary>
        public List<QuickJump> QuickJumps
        {
            get 
            {
                return quickJumps;
            }
        }
    }
}
