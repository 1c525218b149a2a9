/*
 * Holds one omni box search entry read from XML: a name, a business controller and a property.
 * Reception builds its omni box list from these items.
 */
using System.Xml;

namespace Silver.Configuration
{
    public class OminBoxSearchItem
    {
        private string name;
        private string businessController;
        private string property;

        public OminBoxSearchItem()
        {

        }

        public OminBoxSearchItem(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // All three attributes are required. There is no null check or catch, so a missing
                // one throws out of the constructor, while a null node leaves every field null.
                name = nodConfig.Attributes["name"].Value;
                businessController = nodConfig.Attributes["businessController"].Value;
                property = nodConfig.Attributes["property"].Value;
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
                businessController = value;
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
