/*
 * Reads an ESERepository element's Terms child into two numeric term IDs, one for the name and one
 * for the list name. When Terms is absent both stay 0.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
    [Serializable]
    public class SilverBusinessEntityDomainESERepository
    {
        private int nameTermID = 0;
        private int listNameTermID = 0;
        private Errors errors = new Errors();
        public SilverBusinessEntityDomainESERepository() { }

        public SilverBusinessEntityDomainESERepository(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    XmlNode terms_node = nodConfig.SelectSingleNode("Terms");
                    if (terms_node != null)
                    {
                        // For example, name="12" and silverBusinessEntityListName="7" give Name 12
                        // and ListName 7. A missing or non-numeric value is caught and recorded;
                        // if only the second fails, Name keeps its parsed value and ListName stays
                        // 0.
                        nameTermID = Int32.Parse(terms_node.Attributes["name"].Value);
                        listNameTermID = Int32.Parse(terms_node.Attributes["silverBusinessEntityListName"].Value);
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading terms_node: " + ex.Message));
                }
            }
        }

        public int Name
        {
            get { return nameTermID; }
            set { nameTermID = value; }
        }

        public int ListName
        {
            get { return listNameTermID; }
            set { listNameTermID = value; }
        }
    }
}
