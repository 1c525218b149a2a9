/*
 * Reads the where section of a lookup query, turning each direct Append child into a
 * LookUpQueryExtensionsWhereAppend in document order. A null node leaves Appends empty without an
 * Error. Errors from parsing individual conditions stay on each condition; this object's Errors
 * only receives an exception that escapes the loop.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsWhere
    {
        #region constructors
        public LookUpQueryExtensionsWhere()
        {

        }

        public LookUpQueryExtensionsWhere(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    XmlNodeList appendNodes = nodConfig.SelectNodes("Append");
                    foreach (XmlNode appendNode in appendNodes)
                    {
                        LookUpQueryExtensionsWhereAppend lookUpQueryExtensionsWhereAppendItem = new(appendNode);
                        appends.Add(lookUpQueryExtensionsWhereAppendItem);
                    }
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading LookUpQueryExtensionsWhere: " + exception.Message));
                }
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// Starts as an empty list, so a section with no Append children still gives a usable,
        /// empty Appends.
        /// </summary>
        private LookUpQueryExtensionsWhereAppends appends = new();
        private Errors errors = new();
        #endregion

        #region Properties
        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }
        public LookUpQueryExtensionsWhereAppends Appends
        {
            get => appends;
            set => appends = value;
        }
        #endregion
    }
}
