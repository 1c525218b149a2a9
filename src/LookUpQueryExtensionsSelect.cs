/*
 * Reads the select section of a lookup query into Appends, one LookUpQueryExtensionsSelectAppend
 * per direct Append child, in document order. A null node yields an empty list and no Error.
 * Per-item parse errors stay on each item's own Errors and are not copied here; only an exception
 * that escapes the loop is recorded.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsSelect
    {
        #region constructors
        public LookUpQueryExtensionsSelect()
        {

        }

        public LookUpQueryExtensionsSelect(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // Only direct children named Append are matched; other elements are ignored.
                    XmlNodeList appendNodes = nodConfig.SelectNodes("Append");
                    foreach (XmlNode appendNode in appendNodes)
                    {
                        LookUpQueryExtensionsSelectAppend lookUpQueryExtensionsSelectAppendItem = new LookUpQueryExtensionsSelectAppend(appendNode);
                        appends.Add(lookUpQueryExtensionsSelectAppendItem);
                    }
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading LookUpQueryExtensionsSelect: " + exception.Message));
                }
            }
        }
        #endregion

        #region fields
        private LookUpQueryExtensionsSelectAppends appends = new();
        private Errors errors = new();
        #endregion

        #region Properties
        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }
        public LookUpQueryExtensionsSelectAppends Appends
        {
            get => appends;
            set => appends = value;
        }
        #endregion
    }
}
