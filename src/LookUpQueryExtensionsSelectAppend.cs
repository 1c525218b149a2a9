/*
 * Parses one selected column: a required field name, an optional header text and a search flag.
 * Failures become entries in Errors instead of exceptions, and a null node adds a "not found"
 * Error.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsSelectAppend
    {
        #region constructors
        public LookUpQueryExtensionsSelectAppend()
        {

        }

        public LookUpQueryExtensionsSelectAppend(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // fieldName is required. Without it the indexer yields null and the Value read
                    // throws; the catch then records an Error, so columnHeaderText and searchField
                    // keep their defaults.
                    fieldName = nodConfig.Attributes["fieldName"].Value;
                    if (nodConfig.Attributes["columnHeaderText"] != null)
                    {
                        columnHeaderText = nodConfig.Attributes["columnHeaderText"].Value;
                    }
                    if (nodConfig.Attributes["searchField"] != null)
                    {
                        // The comparison ignores case, so "True" and "TRUE" both give true. Any
                        // other text, such as "yes", gives false.
                        searchField = nodConfig.Attributes["searchField"].Value.ToLower() == "true";
                    }
                }
                catch (Exception exception)
                {
                    errors.Add(new Error("Error reading LookUpQueryExtensionsSelectAppend: " + exception.Message));
                }
            }
            else
            {
                errors.Add(new Error("LookUpQueryExtensionsSelectAppend not found."));
            }
        }
        #endregion

        #region Fields
        private string fieldName = null;
        /// <summary>
        /// Empty rather than null, so ColumnHeaderText reads as "" when the attribute is absent.
        /// </summary>
        private string columnHeaderText = "";
        private bool searchField = false;
        private Errors errors = new();
        #endregion

        #region Properties
        public string FieldName 
        {
            get => fieldName;
            set => fieldName = value;
        }

        public string ColumnHeaderText 
        {
            get => columnHeaderText;
            set => columnHeaderText = value;
        }

        public bool SearchField
        {
            get => searchField;
            set => searchField = value;
        }

        /// <summary>
        /// Read-only, unlike the sibling classes, so the Errors instance cannot be replaced.
        /// </summary>
        public Errors Errors 
        { 
            get => errors; 
        }
        #endregion
    }
}
