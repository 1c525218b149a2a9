/*
 * Reads the order-by section of a lookup query, turning each direct Append child into a
 * LookUpQueryExtensionsOrderByAppend in document order. A null node leaves Appends empty and adds
 * no Error. Each item keeps its own parse errors in its own Errors; only an exception that escapes
 * the loop lands in this object's Errors.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsOrderBy
    {
        #region constructors
        public LookUpQueryExtensionsOrderBy()
        {

        }

        public LookUpQueryExtensionsOrderBy(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // SelectNodes with a bare name matches only direct children, so Append
                    // elements nested deeper are ignored.
                    XmlNodeList appendNodes = nodConfig.SelectNodes("Append");
                    foreach (XmlNode appendNode in appendNodes)
                    {
                        LookUpQueryExtensionsOrderByAppend lookUpQueryExtensionsOrderByAppendItem = new LookUpQueryExtensionsOrderByAppend(appendNode);
                        appends.Add(lookUpQueryExtensionsOrderByAppendItem);
                    }
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading LookUpQueryExtensionsOrderBy: " + exception.Message));
                }
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Created empty up front, so Appends is never null unless a caller assigns null.
        /// </summary>
        private LookUpQueryExtensionsOrderByAppends appends = new();
        private Errors errors = new();
        #endregion

        #region Properties
        public LookUpQueryExtensionsOrderByAppends Appends
        {
            get => appends;
            set => appends = value;
        }

        public Errors Errors 
        { 
            get => errors;
            set => errors = value;
        }
        #endregion
    }
}
