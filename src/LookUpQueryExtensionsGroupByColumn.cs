/*
 * Builds one group-by column from an XML node and records problems in Errors rather than throwing.
 * Validation stops at the first failure, so at most one Error is ever added.
 */
using Silver.Core;
using System;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsGroupByColumn
    {
        #region fields
        public Errors Errors { get; } = new();
        #endregion

        #region constructors
        public LookUpQueryExtensionsGroupByColumn()
        {

        }

        public LookUpQueryExtensionsGroupByColumn(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                Errors.Add(new Error("LookUpQueryExtensionsGroupByColumn node not found."));
                return;
            }

            // Both null-conditionals matter: Attributes is null on non-element nodes, and a
            // missing attribute yields null. In either case FieldName simply ends up null.
            FieldName = node.Attributes?["fieldName"]?.Value;

            if (string.IsNullOrWhiteSpace(FieldName))
            {
                Errors.Add(new Error("Grouping column requires fieldName."));
                return;
            }

            // Trim means " * " is rejected too, while FieldName itself keeps its untrimmed value.
            if (FieldName.Trim() == "*")
            {
                Errors.Add(new Error("Grouping requires a named column; * is not supported."));
            }
        }
        #endregion

        #region Properties

        public string FieldName { get; set; }

        #endregion
    }
}
