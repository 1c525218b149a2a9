/*
 * Holds the settings for the input control that edits one mapped property. They come either from a
 * configuration node or from XML serialization through the parameterless constructor. The XML
 * constructor reads attributes one by one into fields that start with defaults, and the
 * controlType value decides what else is read: toolbar items for SilverHtmlBox, image limits for
 * Thumbnail, a lookup found by name for the prefixed combobox, drop-down, browser and panel types,
 * and a controller name for the controller prefix. Any exception stops reading and is added to
 * Errors rather than thrown. Without a node, the type falls back to TextBox, or to CheckBox when
 * the property node sets treatAsBoolean to true.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Silver.Core;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
    public class BaseEntityPropertyMappingInput
	{

		/// <summary>
		/// Only the property setter fills this; the XML constructor reads no controlID attribute,
		/// so it stays null on that path.
		/// </summary>
		private string controlID;
		private string controlType = "";
        /// <summary>
        /// Stays null unless the control type is SilverHtmlBox and the node has at least one
        /// RichTextEditorToolBarItem child, so readers must allow for null rather than expect an
        /// empty list.
        /// </summary>
        private List<string> richtextEditorToolBars;

        [XmlAttribute(AttributeName = "controlID")]
		public string ControlID
		{
			get{return controlID;}
			set{controlID = value;}
		}

        [XmlAttribute(AttributeName = "controlType")]
		public string ControlType
		{
			get{return controlType;}
			set{controlType = value;}
		}

        [XmlAttribute(AttributeName = "RichTextEditorToolBarItem")]
        public List<string> RichtextEditorToolBars
        {
            get { return richtextEditorToolBars; }
            set { richtextEditorToolBars = value; }
        }

        /// <summary>
        /// Thumbnail limits; the constructor only overrides them when the control type is
        /// Thumbnail, so every other type keeps 150, 150 and 70.
        /// </summary>
        private int maxHeight = 150;
        private int maxWidth = 150;
        private int quality = 70;

        /// <summary>
        /// Upload limit kept when maxFileSize is missing, empty or not a whole number; unlike the
        /// thumbnail limits it is read for every control type.
        /// </summary>
        private int maxFileSize = 1000000;	

        [XmlAttribute(AttributeName = "maxHeight")]
        public int MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }

        [XmlAttribute(AttributeName = "maxWidth")]
        public int MaxWidth
        {
            get { return maxWidth; }
            set { maxWidth = value; }
        }

        [XmlAttribute(AttributeName = "thumbnailQuality")]
        public int Quality
        {
            get { return quality; }
            set { quality = value; }
        }


        [XmlAttribute(AttributeName = "maxFileSize")]
        public int MaxFileSize
        {
            get { return maxFileSize; }
            set { maxFileSize = value; }
        }

        private string controlStyleAttribute = "";
        [XmlAttribute(AttributeName = "controlStyleAttribute")]
        public string ControlStyleAttribute
        {
            get { return controlStyleAttribute; }
            set { controlStyleAttribute = value; }
        }

        /// <summary>
        /// Filled only from a CSSilverControllerInput: control type; with no XmlAttribute, XML
        /// serialization writes it as an element rather than an attribute.
        /// </summary>
        private string browserControllerName = "";
        public string BrowserControllerName
        {
            get { return browserControllerName; }
            set { browserControllerName = value; }
        }

        /// <summary>
        /// Zero is what remains when maxLength is absent, empty or unparsable.
        /// </summary>
        private int maxLength = 0;
        [XmlAttribute(AttributeName = "maxLength")]
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        private bool readOnly = false;
        [XmlAttribute(AttributeName = "readOnly")]
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        private bool required = false;
        [XmlAttribute(AttributeName = "required")]
        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        private bool showOnAddNew = true;
        [XmlAttribute(AttributeName = "showOnAddNew")]
        public bool ShowOnAddNew
        {
            get { return showOnAddNew; }
            set { showOnAddNew = value; }
        }

        private bool showOnAddLink = true;
        [XmlAttribute(AttributeName = "showOnAddLink")]
        public bool ShowOnAddLink
        {
            get { return showOnAddLink; }
            set { showOnAddLink = value; }
        }

        private bool showOnUpdate = true;
        [XmlAttribute(AttributeName = "showOnUpdate")]
        public bool ShowOnUpdate
        {
            get { return showOnUpdate; }
            set { showOnUpdate = value; }
        }

        private bool textBoxPassword = false;
        [XmlAttribute(AttributeName = "textBoxMultiLine")]
        public bool TextBoxMultiLine
        {
            get { return textBoxMultiLine; }
            set { textBoxMultiLine = value; }
        }

        private bool showTimestamp = false;
        [XmlAttribute(AttributeName = "showTimestamp")]
        public bool ShowTimestamp
        {
            get { return showTimestamp; }
            set { showTimestamp = value; }
        }

        /// <summary>
        /// Rows and columns are read only when textBoxMultiLine is true, so a single-line box keeps
        /// 5 and 30 whatever the node says.
        /// </summary>
        private int textBoxRows = 5;
        [XmlAttribute(AttributeName = "textBoxRows")]
        public int TextBoxRows
        {
            get { return textBoxRows; }
            set { textBoxRows = value; }
        }

        private int textBoxColumns = 30;
        [XmlAttribute(AttributeName = "textBoxColumns")]
        public int TextBoxColumns
        {
            get { return textBoxColumns; }
            set { textBoxColumns = value; }
        }

        private bool textBoxMultiLine = false;
        [XmlAttribute(AttributeName = "textBoxPassword")]
        public bool TextBoxPassword
        {
            get { return textBoxPassword; }
            set { textBoxPassword = value; }
        }

        private string entryHelper = "";
        [XmlAttribute(AttributeName = "entryHelper")]
        public string EntryHelper
        {
            get { return entryHelper; }
            set { entryHelper = value; }
        }

        private bool clearDefault = false;
        public bool ClearDefault
        {
            get { return clearDefault; }
            set { clearDefault = value; }
        }

        /// <summary>
        /// Set only by the lookup-prefixed control types; every other type leaves it null.
        /// </summary>
        private LookUpConfiguration lookUp;
        public LookUpConfiguration LookUp
        {
            get { return lookUp; }
            set { lookUp = value; }
        }

        /// <summary>
        /// Collects the reading failure in place of an exception; a non-empty list means the
        /// constructor stopped partway.
        /// </summary>
        private Errors errors = new Errors();
        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        private bool editableOnUpdate = true;
        public bool EditableOnUpdate
        {
            get { return editableOnUpdate; }
            set { editableOnUpdate = value; }
        }

        private bool saveEncoded = false;
        public bool SaveEncoded
        {
            get { return saveEncoded; }
            set { saveEncoded = value; }
        }

        private bool useEncryption = false;
        public bool UseEncryption
        {
            get { return useEncryption; }
            set { useEncryption = value; }
        }

        private string allowedFileExtensions = "";
		public string AllowedFileExtensions
		{
			get { return allowedFileExtensions; }
			set { allowedFileExtensions = value; }
		}

		private bool allowDownload = false;
		public bool AllowDownload
		{
			get { return allowDownload; }
            set { allowDownload = value; }
		}

        private bool showPreview = false;
        public bool ShowPreview
        {
            get { return showPreview; }
            set { showPreview = value; }
        }

        private bool inlinePreview = false;
        public bool InlinePreview
        {
            get { return inlinePreview; }
            set { inlinePreview = value; }
        }

		/// <summary>
		/// propertyConfig is consulted only when nodConfig is null, and then only to choose
		/// CheckBox over TextBox.
		/// </summary>
		public BaseEntityPropertyMappingInput(XmlNode nodConfig, XmlNode propertyConfig)
		{

			if (nodConfig != null)
			{
				// Get Input control data
				try
				{
					if (nodConfig.Attributes["controlStyleAttribute"] != null) controlStyleAttribute = nodConfig.Attributes["controlStyleAttribute"].Value;

					// maxLength and maxFileSize go through a temporary, so an unparsable value
					// such as "abc" leaves the default (0 or 1000000) in place.
					if (nodConfig.Attributes["maxLength"] != null)
					{
						if (nodConfig.Attributes["maxLength"].Value != "")
						{
							int tmpInt = 0;
							if (Int32.TryParse(nodConfig.Attributes["maxLength"].Value, out tmpInt))
							{
								maxLength = tmpInt;
							}
						}
					}

                    if (nodConfig.Attributes["maxFileSize"] != null)
                    {
                        if (nodConfig.Attributes["maxFileSize"].Value != "")
                        {
                            int tmpInt = 0;
                            if (Int32.TryParse(nodConfig.Attributes["maxFileSize"].Value, out tmpInt))
                            {
                                maxFileSize = tmpInt;
                            }
                        }
                    }

					if (nodConfig.Attributes["controlType"] != null)
					{
						controlType = nodConfig.Attributes["controlType"].Value;

                        // Toolbar items are the inner text of each RichTextEditorToolBarItem
                        // child, in document order.
                        if (controlType == "SilverHtmlBox")
                        {
                            XmlNodeList nlRichTextEditorToolBarItem = nodConfig.SelectNodes("RichTextEditorToolBarItem");
                            if (nlRichTextEditorToolBarItem != null && nlRichTextEditorToolBarItem.Count > 0)
                            {
                                richtextEditorToolBars = new List<string>();
                                foreach (XmlNode nod in nlRichTextEditorToolBarItem)
                                {
                                    richtextEditorToolBars.Add(nod.InnerText);
                                }
                            }
                        }

                        // Prefixed types carry a lookup name after the colon:
                        // "CSSilverBrowserInput:Customers" searches
                        // LookUps/LookUp[@name='Customers'] from the root of the document that
                        // owns this node, not from the node itself.
                        if (controlType.StartsWith("CSSilverBrowserInput:"))
						{
							// Find this Lookup tag and get it.
							string lookUpName = controlType.Replace("CSSilverBrowserInput:", "");
							XmlNode node = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

							lookUp = LookUpConfiguration.GetLookUpConfiguration(node);
						}

						if (controlType.StartsWith("CSSilverPanelInput:"))
						{
							// Find this Lookup tag and get it.
							string lookUpName = controlType.Replace("CSSilverPanelInput:", "");
							XmlNode node = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

							lookUp = LookUpConfiguration.GetLookUpConfiguration(node);
						}

						// TryParse writes straight into the field, so an unparsable maxHeight such
						// as "tall" sets it to 0 instead of keeping 150, unlike maxLength above.
						if (controlType == "Thumbnail")
						{
                            if (nodConfig.Attributes["maxHeight"] != null)
                            {
                                Int32.TryParse(nodConfig.Attributes["maxHeight"].Value, out maxHeight);
                            }

                            if (nodConfig.Attributes["maxWidth"] != null)
                            {
                                Int32.TryParse(nodConfig.Attributes["maxWidth"].Value, out maxWidth);
                            }

                            if (nodConfig.Attributes["thumbnailQuality"] != null)
                            {
                                Int32.TryParse(nodConfig.Attributes["thumbnailQuality"].Value, out quality);
                            }
						}

						if (controlType.StartsWith("CSSilverCombobox:"))
						{
							// Find this Lookup tag and get it.
							string lookUpName = controlType.Replace("CSSilverCombobox:", "");
							XmlNode node = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

							lookUp = LookUpConfiguration.GetLookUpConfiguration(node);
						}

						// No lookup is searched here; the text after the prefix is kept as the
						// controller name.
						if (controlType.StartsWith("CSSilverControllerInput:"))
						{
							browserControllerName = controlType.Replace("CSSilverControllerInput:", "");
						}

						if (controlType.StartsWith("CSSilverDropDownList:"))
						{
							// Find this Lookup tag and get it.
							string lookUpName = controlType.Replace("CSSilverDropDownList:", "");
							XmlNode node = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");

							lookUp = LookUpConfiguration.GetLookUpConfiguration(node);
						}
					}
					else
					{
						// A node without controlType defaults to TextBox, while a node with one
						// keeps it exactly as written, even a value no branch above recognises.
						controlType = "TextBox";
					}

					// Each flag becomes true only for "true" in any letter case; any other present
					// value, such as "yes" or "1", sets false, and a missing attribute keeps the
					// declared default.
					if (nodConfig.Attributes["editableOnUpdate"] != null) editableOnUpdate = (nodConfig.Attributes["editableOnUpdate"].Value.ToLower() == "true");

					if (nodConfig.Attributes["readOnly"] != null) readOnly = (nodConfig.Attributes["readOnly"].Value.ToLower() == "true");

					if (nodConfig.Attributes["required"] != null) required = (nodConfig.Attributes["required"].Value.ToLower() == "true");

					if (nodConfig.Attributes["showOnAddNew"] != null) showOnAddNew = (nodConfig.Attributes["showOnAddNew"].Value.ToLower() == "true");

					if (nodConfig.Attributes["showOnAddLink"] != null) showOnAddLink = (nodConfig.Attributes["showOnAddLink"].Value.ToLower() == "true");

					if (nodConfig.Attributes["showOnUpdate"] != null) showOnUpdate = (nodConfig.Attributes["showOnUpdate"].Value.ToLower() == "true");

					if (nodConfig.Attributes["textBoxMultiLine"] != null) textBoxMultiLine = (nodConfig.Attributes["textBoxMultiLine"].Value.ToLower() == "true");

					if (textBoxMultiLine)
					{
						// Int32.Parse, unlike the TryParse calls above, throws on text such as
						// "five"; the catch then records an error and every attribute after this
						// one keeps its default.
						if (nodConfig.Attributes["textBoxRows"] != null) textBoxRows = Int32.Parse(nodConfig.Attributes["textBoxRows"].Value);

						if (nodConfig.Attributes["textBoxColumns"] != null) textBoxColumns = Int32.Parse(nodConfig.Attributes["textBoxColumns"].Value);
					}

					if (nodConfig.Attributes["showTimestamp"] != null) showTimestamp = (nodConfig.Attributes["showTimestamp"].Value.ToLower() == "true");

					if (nodConfig.Attributes["textBoxPassword"] != null) textBoxPassword = (nodConfig.Attributes["textBoxPassword"].Value.ToLower() == "true");

					if (nodConfig.Attributes["entryHelper"] != null) entryHelper = nodConfig.Attributes["entryHelper"].Value;

					if (nodConfig.Attributes["clearDefault"] != null) clearDefault = (nodConfig.Attributes["clearDefault"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["allowedFileExtensions"] != null) allowedFileExtensions = nodConfig.Attributes["allowedFileExtensions"].Value;

					if (nodConfig.Attributes["allowDownload"] != null) allowDownload = (nodConfig.Attributes["allowDownload"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["showPreview"] != null) showPreview = (nodConfig.Attributes["showPreview"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["inlinePreview"] != null) inlinePreview = (nodConfig.Attributes["inlinePreview"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["saveEncoded"] != null) saveEncoded = (nodConfig.Attributes["saveEncoded"].Value.ToLower() == "true");

                    if (nodConfig.Attributes["useEncryption"] != null) useEncryption = (nodConfig.Attributes["useEncryption"].Value.ToLower() == "true");
				}
				catch (Exception ex)
				{
					// Fields read before the failure keep the values already assigned.
					errors.Add(new Error("Error reading BaseEntity property_node: " + ex.Message));
				}
			}
			else
			{
				// Default control type
				controlType = "TextBox";

				// Check config for Boolean flag.
				if (propertyConfig != null)
				{
					// A missing treatAsBoolean leaves TextBox; "TRUE" also selects CheckBox
					// because the value is lowercased first.
					if (propertyConfig.Attributes["treatAsBoolean"] != null)
					{
						if (propertyConfig.Attributes["treatAsBoolean"].Value.ToLower() == "true")
						{
							controlType = "CheckBox";
						}
					}
				}
			}
		}

        /// <summary>
        /// Used by XML serialization; fields keep their declared defaults and no lookup is
        /// resolved.
        /// </summary>
        public BaseEntityPropertyMappingInput() { }
    }
}
