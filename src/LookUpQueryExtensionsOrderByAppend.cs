/*
 * Parses one Append entry of an order-by list into a field name and a sort direction. The defaults
 * are a null FieldName and Ascending, and a null node adds a "not found" Error instead of
 * throwing.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsOrderByAppend {
        #region constructors
        public LookUpQueryExtensionsOrderByAppend()
        {

        }

        public LookUpQueryExtensionsOrderByAppend(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // Without a fieldName attribute the field stays null, and no Error is recorded
                    // for it.
                    if (nodConfig.Attributes["fieldName"] != null)
                    {
                        fieldName = nodConfig.Attributes["fieldName"].Value;
                    }
                    // Matching is exact and case-sensitive. Only "ASC" and "DESC" are recognised,
                    // so "desc" or "Descending" silently keeps the Ascending default.
                    if (nodConfig.Attributes["direction"] != null)
                    {
                        if (nodConfig.Attributes["direction"].Value == "ASC")
                        {
                            direction = QueryOrderByDirections.Ascending;
                        }
                        if (nodConfig.Attributes["direction"].Value == "DESC")
                        {
                            direction = QueryOrderByDirections.Descending;
                        }
                    }

                }
                catch (Exception exception)
                {
                    // Any exception while reading is caught and its message stored; fields already
                    // read before it keep their values.
                    errors.Add(new Error("Error reading LookUpQueryExtensionsOrderByAppend: " + exception.Message));
                }
            }
            else
            {
                errors.Add(new Error("LookUpQueryExtensionsOrderByAppend not found."));
            }
        }
        #endregion

        #region fields
        private string fieldName = null;
        /// <summary>
        /// Ascending is the fallback whenever direction is absent or unrecognised.
        /// </summary>
        private QueryOrderByDirections direction = QueryOrderByDirections.Ascending;
        private Errors errors = new();
        #endregion

        #region Properties
        public string FieldName
        {
            get => fieldName;
            set => fieldName = value;
        }
 
        public QueryOrderByDirections Direction
        {
            get => direction;
            set => direction = value;
        }

        public Errors Errors
        {
            get => errors;
            set => errors = value;
        }
        #endregion
    }
}
