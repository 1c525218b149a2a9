/*
 * Holds one omni box search setting read from XML: name, business controller and property. Each
 * attribute is optional and a missing one keeps its "" default, so a null node or an empty element
 * gives three empty strings rather than nulls. Unlike OminBoxSearchItem, a missing attribute never
 * makes it throw.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class OmniBoxSearch
    {
        /// <summary>
        /// These "" defaults are what callers see for any attribute left out.
        /// </summary>
        private string name = "";
        private string businessController = "";
        private string property = "";

        public OmniBoxSearch()
        {

        }

        public OmniBoxSearch(XmlNode nodConfig)
        {
            if(nodConfig != null)
            {
                if(nodConfig.Attributes["name"] != null) name = nodConfig.Attributes["name"].Value;
                if (nodConfig.Attributes["businessController"] != null) businessController = nodConfig.Attributes["businessController"].Value;
                if (nodConfig.Attributes["property"] != null) property = nodConfig.Attributes["property"].Value;
            }
        }

        public string Name
        {
            get
            { 
                return name; 
            }
            set 
            { 
                name = value; 
            }
        }

        public string BusinessController
        {
            get
            { 
                return businessController; 
            }
            set
            { 
                businessController= value; 
            }
        }

        public string Property
        {
            get 
            { 
                return property; 
            }
            set 
            { 
                property = value; 
            }
        }
    }
}
