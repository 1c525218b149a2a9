/*
 * Holds the settings for the label that shows one mapped property, read from a configuration node
 * or filled by XML serialization. The XML constructor copies the label text and the optional
 * control type, hyperlink type, property name and style. For lookup-based control types it then
 * resolves a lookup by name from the LookUps section of the node's own document. Failures are
 * added to Errors instead of thrown, and a null node leaves every field at its default without
 * recording an error.
 */
using System;
using Silver.Core;
using System.Xml;
using System.Xml.Serialization;

namespace Silver.Configuration
{
    [Serializable]
    public class BaseEntityPropertyMappingLabel
    {
        private string labelControlPropertyName = "";
        private string labelControlStyleAttribute = "";
        private string labelControlType = "";
        private string labelControlID = "";
        private LookUpConfiguration lookUp;
        private string labelText;
        private string labelHyperlinkType;

        [XmlAttribute(AttributeName = "labelText")]
        public string LabelText
        {
            get { return labelText; }
            set { labelText = value; }
        }

        [XmlAttribute(AttributeName = "controlID")]
        public string ControlID
        {
            get { return labelControlID; }
            set { labelControlID = value; }
        }

        [XmlAttribute(AttributeName = "hyperlinkType")]
        public string HyperlinkType
        {
            get { return labelHyperlinkType; }
            set { labelHyperlinkType = value; }
        }

        [XmlAttribute(AttributeName = "controlType")]
        public string ControlType
        {
            get { return labelControlType; }
            set { labelControlType = value; }
        }

        [XmlAttribute(AttributeName = "controlPropertyName")]
        public string ControlPropertyName
        {
            get { return labelControlPropertyName; }
            set { labelControlPropertyName = value; }
        }

        [XmlAttribute(AttributeName = "controlStyleAttribute")]
        public string ControlStyleAttribute
        {
            get { return labelControlStyleAttribute; }
            set { labelControlStyleAttribute = value; }
        }

        public LookUpConfiguration LookUp
        {
            get { return lookUp; }
            set { lookUp = value; }
        }

        /// <summary>
        /// Starts empty; only the XML constructor adds to it.
        /// </summary>
        private Errors errors = new Errors();
        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        public BaseEntityPropertyMappingLabel(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // Get Label data
                try
                {
                    // labelText is read with no null check, so a node without it throws at once;
                    // the catch records the error and none of the other attributes are read.
                    labelText = nodConfig.Attributes["labelText"].Value;
                    if (nodConfig.Attributes["controlType"] != null) ControlType = nodConfig.Attributes["controlType"].Value;
                    if (nodConfig.Attributes["hyperlinkType"] != null) HyperlinkType = nodConfig.Attributes["hyperlinkType"].Value;
                    if (nodConfig.Attributes["controlPropertyName"] != null) ControlPropertyName = nodConfig.Attributes["controlPropertyName"].Value;
                    if (nodConfig.Attributes["controlStyleAttribute"] != null) ControlStyleAttribute = nodConfig.Attributes["controlStyleAttribute"].Value;

                    if (nodConfig.Attributes["controlType"] != null)
                    {
                        // Stays null for control types with no lookup, and then no search is made
                        // and LookUp stays null.
                        string lookUpName = null;

                        ControlType = nodConfig.Attributes["controlType"].Value;

                        // Set up lookup
                        if (ControlType == "LookUpLabel")
                        {
                            // Plain LookUpLabel takes the name from a separate lookupName
                            // attribute; without that attribute no lookup is set.
                            if (nodConfig.Attributes["lookupName"] != null)
                            {
                                lookUpName = nodConfig.Attributes["lookupName"].Value;
                            }
                        }
                        else if (ControlType.StartsWith("CSSilverLookUpLabel:"))
                        {
                            // Prefixed forms carry the name after the colon, e.g.
                            // "CSSilverLookUpLabel:Status" looks up "Status".
                            lookUpName = ControlType.Replace("CSSilverLookUpLabel:", "");
                        }
                        else if (ControlType.StartsWith("CSSilverBrowserInput:"))
                        {
                            lookUpName = ControlType.Replace("CSSilverBrowserInput:", "");
                        }
                        if (lookUpName != null)
                        {
                            // The search starts at the document root, so the named lookup must sit
                            // in the root's LookUps element, not near this node.
                            XmlNode node = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
                            lookUp = LookUpConfiguration.GetLookUpConfiguration(node);
                        }
                    }

                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BaseEntity propertyNode: " + ex.Message));
                }
            }
        }

        /// <summary>
        /// Used by XML serialization; no lookup is resolved.
        /// </summary>
        public BaseEntityPropertyMappingLabel() { }
    }
}
