/*
 * Builds the input-control settings for one mapped property from an XML configuration node. A base
 * input, if given, fills in many of the attributes the node leaves out. The XML constructor does
 * all the work: it resolves prefixed control types against the document's LookUps section, derives
 * a control ID, and reads each attribute in turn. Numbers are parsed with TryParse, so text that
 * cannot be parsed gives 0. Any exception while reading is caught and added to Errors, and fields
 * not yet reached keep their initializers. The base input is stored afterwards so the file-related
 * properties read through to it.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.Actions;

namespace Silver.Configuration
{
	/// <summary>
	/// After construction instances are plain holders: each setter writes its field directly, and
	/// the parameterless constructor leaves all fields at their initializers.
	/// </summary>
	[Serializable]
	public class BusinessEntityPropertyMappingInput
	{
		/// <summary>
		/// Either a plain type name or a prefixed form such as "CSSilverCombobox:Name" whose suffix
		/// names a lookup; the prefix stays in the stored value.
		/// </summary>
		private string controlType;
		private string controlID;
		private string controlStyleAttribute;
		private string entryHelper;
		private bool isCurrency;
		private MethodCallerAction readOnlyMethod;
		/// <summary>
		/// Resolved from the LookUps section for lookup-based prefixed types, or copied from the
		/// base input; otherwise null.
		/// </summary>
		private LookUpConfiguration lookUp;
		private bool showSpinners;
		/// <summary>
		/// Text after the CSSilverControllerInput: prefix, or the base input's name; stays empty
		/// for other control types.
		/// </summary>
		private string browserControllerName = "";
		private int maxLength = 0;
		/// <summary>
		/// Decimal places; 2 unless a precisionValue attribute is present.
		/// </summary>
		private int precisionValue = 2;
		/// <summary>
		/// Null means no minValue child element was read; an element that is present but cannot be
		/// parsed gives 0, not null.
		/// </summary>
		private double? minValue = null;
		private double? maxValue = null;
		private bool readOnly = false;
		/// <summary>
		/// Holds the whole readOnly attribute text, prefix included, when it starts with Basement:;
		/// readOnly itself is then false.
		/// </summary>
		private string readOnlyFunction = "";
		private BasementCallConfiguration readOnlyBasementCall = null;
		private bool required = false;
		private bool showOnAddNew = true;
		private string showOnAddNewFunction = "";
		private BasementCallConfiguration showOnAddNewBasementCall = null;
		private bool showOnAddLink = true;
		private string showOnAddLinkFunction = "";
		private BasementCallConfiguration showOnAddLinkBasementCall = null;
		private bool showOnUpdate = true;
		private bool editableOnUpdate = true;
		private string recalculationTriggerProperty = "";
		private string recalculationFunction = "";
		private BasementCallConfiguration recalculationBasementCall = null;
		private string domain = "";
		private string identifier = "";
		private bool textBoxMultiLine = false;
		private bool showTimestamp = false;
		private int textBoxColumns = 0;
		private int textBoxRows = 0;
		private bool textBoxPassword = false;
		private Errors errors = new Errors();
		/// <summary>
		/// Kept after construction so AllowedFileExtensions and MaxFileSize can read through to it;
		/// may be null.
		/// </summary>
		private BaseEntityPropertyMappingInput baseInput = null;
		private double steps = 1;

		public BusinessEntityPropertyMappingInput()
		{
			
		}

		/// <summary>
		/// Reads attributes of nodConfig, falling back per attribute to baseInput where a fallback
		/// exists and to field initializers otherwise. showSpinners, isCurrency, minValue,
		/// maxValue, steps, precisionValue, the basement domain values and the recalculation values
		/// come only from the node, never from the base.
		/// </summary>
		public BusinessEntityPropertyMappingInput(XmlNode nodConfig, BaseEntityPropertyMappingInput baseInput)
		{
			if (nodConfig != null)
			{
				try
				{
					if (nodConfig.Attributes["controlType"] != null)
					{
						controlType = nodConfig.Attributes["controlType"].Value;
						// The prefix checks run in this order on the current controlType. If a
						// failed lookup swaps in the base input's type, a later branch whose
						// prefix that type carries resolves it again. For example, an unresolved
						// CSSilverBrowserInput:X with a base type of CSSilverDropDownList:Y ends
						// with the lookup found for Y.
						if (controlType.StartsWith("CSSilverBrowserInput:"))
						{
							// Replace strips the prefix to leave the lookup name, which is matched
							// against the name attribute of LookUp elements under the document
							// element.
							string lookUpName = controlType.Replace("CSSilverBrowserInput:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
							lookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							// No matching lookup: with a base input, its lookup and type are taken
							// together. Without one, controlType keeps the prefixed text and
							// lookUp stays null.
							if (lookUp == null)
							{
								if (baseInput != null)
								{
									lookUp = baseInput.LookUp;
									controlType = baseInput.ControlType;
								}
							}
						}

						if (controlType.StartsWith("CSSilverPanelInput:"))
						{
							string lookUpName = controlType.Replace("CSSilverPanelInput:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
							lookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							if (lookUp == null)
							{
								if (baseInput != null)
								{
									lookUp = baseInput.LookUp;
									controlType = baseInput.ControlType;
								}
							}
						}

						if (controlType.StartsWith("CSSilverCombobox:"))
						{
							string lookUpName = controlType.Replace("CSSilverCombobox:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
							lookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							if (lookUp == null)
							{
								if (baseInput != null)
								{
									lookUp = baseInput.LookUp;
									controlType = baseInput.ControlType;
								}
							}
						}

						if (controlType.StartsWith("CSSilverControllerInput:"))
						{
							browserControllerName = controlType.Replace("CSSilverControllerInput:", "");
							// An empty suffix, as in a bare "CSSilverControllerInput:", falls back
							// to the base input's controller name and type.
							if (browserControllerName == "")
							{
								if (baseInput != null)
								{
									browserControllerName = baseInput.BrowserControllerName;
									controlType = baseInput.ControlType;
								}
							}
						}

						if (controlType.StartsWith("CSSilverDropDownList:"))
						{
							string lookUpName = controlType.Replace("CSSilverDropDownList:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
							lookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							if (lookUp == null)
							{
								if (baseInput != null)
								{
									lookUp = baseInput.LookUp;
									controlType = baseInput.ControlType;
								}
							}
						}
					}
					else
					{
						// No controlType attribute: the base input supplies type, lookup and
						// controller name together.
						if (baseInput != null)
						{
							lookUp = baseInput.LookUp;
							controlType = baseInput.ControlType;
							browserControllerName = baseInput.BrowserControllerName;
						}
						else
						{
							// Without a base, the parent node's treatAsBoolean attribute picks
							// CheckBox for "true" in any letter case and TextBox for any other
							// value.
							switch (nodConfig.ParentNode.Attributes["treatAsBoolean"].Value.ToLower())
							{
								case "true":
									controlType = "CheckBox";
									break;
								default:
									controlType = "TextBox";
									break;
							}
						}
					}

					// With a base input the ID always comes from it, whatever the node holds.
					if (baseInput != null)
					{
						controlID = baseInput.ControlID;
					}
					else
					{
						// Joins the grandparent's name and the parent's baseEntityPropertyName
						// with no separator; for example "Order" and "Total" give
						// "CSSilverInjectedInputOrderTotal".
						controlID = "CSSilverInjectedInput" + nodConfig.ParentNode.ParentNode.Attributes["name"].Value + nodConfig.ParentNode.Attributes["baseEntityPropertyName"].Value;					
					}
					if (nodConfig.Attributes["controlStyleAttribute"] != null)
					{
						controlStyleAttribute = nodConfig.Attributes["controlStyleAttribute"].Value;
					}
					else
					{
						if (baseInput != null)
						{
							controlStyleAttribute = baseInput.ControlStyleAttribute;
						}
						else
						{
							controlStyleAttribute = "";
						}
					}

					if (nodConfig.Attributes["entryHelper"] != null)
					{
						entryHelper = nodConfig.Attributes["entryHelper"].Value;
					}
					else
					{
						if (baseInput != null)
						{
							entryHelper = baseInput.EntryHelper;
						}
						else
						{
							entryHelper = "";
						}
					}

					if (nodConfig.Attributes["maxLength"] != null)
					{
						// Unparsable text gives 0; without the attribute or a base, the
						// initializer 0 stays.
						int iMaxLength = 0; int.TryParse(nodConfig.Attributes["maxLength"].Value, out iMaxLength);
						maxLength = iMaxLength;
					}
					else
					{
						if (baseInput != null)
						{
							maxLength = baseInput.MaxLength;
						}
					}

					// Only the exact lowercase text "true" switches these on. Unlike most flags
					// here the value is not lowercased first, and it is never inherited from the
					// base.
					if (nodConfig.Attributes["showSpinners"] != null && nodConfig.Attributes["showSpinners"].Value == "true")
					{
						showSpinners = true;
					}

					if (nodConfig.Attributes["isCurrency"] != null && nodConfig.Attributes["isCurrency"].Value == "true")
					{
						isCurrency = true;
					}

					// minValue and maxValue are child elements read from InnerText, not
					// attributes. They are parsed with the current culture, unlike steps below.
					if (nodConfig["minValue"] != null)
					{


						double dblMinValue = 0; double.TryParse(nodConfig["minValue"].InnerText, out dblMinValue);
							minValue = dblMinValue;  
					}

					if (nodConfig["maxValue"] != null)
					{
						double dblMaxValue = 0; double.TryParse(nodConfig["maxValue"].InnerText, out dblMaxValue);
						maxValue = dblMaxValue;						
					}

					if (nodConfig.Attributes["steps"] != null)
					{
						// A comma is read as a decimal point, whatever the current culture. For
						// example, "0,5" gives 0.5. If parsing fails, steps becomes 0 rather than
						// keeping the default of 1.
						string strSteps = nodConfig.Attributes["steps"].Value.Replace(",", ".");
						double dblSteps = 0; double.TryParse(strSteps, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblSteps);
						steps = dblSteps;
					}

					if (nodConfig.Attributes["precisionValue"] != null)
					{
						// Present but unparsable text sets the precision to 0, replacing the
						// default of 2.
						int itemp = 0; int.TryParse(nodConfig.Attributes["precisionValue"].Value, out itemp);
						precisionValue = itemp;
					}

					// A Basement: value leaves readOnly false and keeps the text in
					// readOnlyFunction. A BasementCall: value is resolved against the owner
					// document. Both prefixes cannot match, since "BasementCall:" does not start
					// with "Basement:".
					if (nodConfig.Attributes["readOnly"] != null)
					{
						string test = nodConfig.Attributes["readOnly"].Value;
						readOnly = (test.ToLower() == "true");
						// ReadOnlyMethod is parsed only when the readOnly attribute exists;
						// otherwise readOnlyMethod stays null.
						readOnlyMethod = nodConfig.TryParse<MethodCallerAction>("ReadOnlyMethod");
						if (test.StartsWith("Basement:")) readOnlyFunction = test;
						if (test.StartsWith("BasementCall:")) readOnlyBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, test, nodConfig.OwnerDocument);
					}
					else
					{
						if (baseInput != null)
						{
							readOnly = baseInput.ReadOnly;
						}
						else
						{
							readOnly = false;
						}
					}

					if (nodConfig.Attributes["basementDomain"] != null) domain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null) identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

					if (nodConfig.Attributes["required"] != null)
					{
						required = nodConfig.Attributes["required"].Value.ToLower() == "true";
					}
					else
					{
						if (baseInput != null)
						{
							required = baseInput.Required;
						}
						else
						{
							required = false;
						}
					}

					// Without the attribute or a base, editableOnUpdate keeps its initializer of
					// true.
					if (nodConfig.Attributes["editableOnUpdate"] != null)
					{
						editableOnUpdate = nodConfig.Attributes["editableOnUpdate"].Value.ToLower() == "true";
					}
					else
					{
						if (baseInput != null)
						{
							editableOnUpdate = baseInput.EditableOnUpdate;
						}
					}

					// Read the same three ways as readOnly: "true" in any case, a Basement: text
					// kept whole, or a BasementCall: text resolved.
					if (nodConfig.Attributes["showOnAddNew"] != null)
					{
						string test = nodConfig.Attributes["showOnAddNew"].Value;
						showOnAddNew = (test.ToLower() == "true");
						if (test.StartsWith("Basement:")) showOnAddNewFunction = test;
						if (test.StartsWith("BasementCall:")) showOnAddNewBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, test, nodConfig.OwnerDocument);
					}
					else
					{
						if (baseInput != null)
						{
							showOnAddNew = baseInput.ShowOnAddNew;
						}
						else
						{
							showOnAddNew = true;
						}
					}

					if (nodConfig.Attributes["showOnAddLink"] != null)
					{
						string test = nodConfig.Attributes["showOnAddLink"].Value;
						showOnAddLink = (test.ToLower() == "true");
						if (test.StartsWith("Basement:")) showOnAddLinkFunction = test;
						if (test.StartsWith("BasementCall:")) showOnAddLinkBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, test, nodConfig.OwnerDocument);
					}
					else
					{
						if (baseInput != null)
						{
							showOnAddLink = baseInput.ShowOnAddLink;
						}
						else
						{
							showOnAddLink = true;
						}
					}

					if (nodConfig.Attributes["showOnUpdate"] != null)
					{
						showOnUpdate = (nodConfig.Attributes["showOnUpdate"].Value.ToLower() == "true");
					}
					else
					{
						if (baseInput != null)
						{
							showOnUpdate = baseInput.ShowOnUpdate;
						}
						else
						{
							showOnUpdate = true;
						}
					}

					// For these text box settings, a missing attribute with no base keeps the
					// initializer: false for flags and 0 for columns and rows.
					if (nodConfig.Attributes["textBoxMultiLine"] != null)
					{
						textBoxMultiLine = (nodConfig.Attributes["textBoxMultiLine"].Value.ToLower() == "true");
					}
					else
					{
						if (baseInput != null)
						{
							textBoxMultiLine = baseInput.TextBoxMultiLine;
						}
					}

					if (nodConfig.Attributes["showTimestamp"] != null)
					{
						showTimestamp = (nodConfig.Attributes["showTimestamp"].Value.ToLower() == "true");
					}
					else
					{
						if (baseInput != null)
						{
							showTimestamp = baseInput.ShowTimestamp;
						}
					}

					if (nodConfig.Attributes["textBoxColumns"] != null)
					{
						int itemp = 0; int.TryParse(nodConfig.Attributes["textBoxColumns"].Value, out itemp);
						textBoxColumns = itemp;
					}
					else
					{
						if (baseInput != null)
						{
							textBoxColumns = baseInput.TextBoxColumns;
						}
					}

					if (nodConfig.Attributes["textBoxRows"] != null)
					{
						int itemp = 0; int.TryParse(nodConfig.Attributes["textBoxRows"].Value, out itemp);
						textBoxRows = itemp;
					}
					else
					{
						if (baseInput != null)
						{
							textBoxRows = baseInput.TextBoxRows;
						}
					}

					if (nodConfig.Attributes["textBoxPassword"] != null)
					{
						textBoxPassword = (nodConfig.Attributes["textBoxPassword"].Value.ToLower() == "true");
					}
					else
					{
						if (baseInput != null)
						{
							textBoxPassword = baseInput.TextBoxPassword;
						}
					}

					if (nodConfig.Attributes["recalculationTriggerProperty"] != null)
					{
						recalculationTriggerProperty = nodConfig.Attributes["recalculationTriggerProperty"].Value;
					}

					if (nodConfig.Attributes["recalculationFunction"] != null)
					{
						recalculationFunction = nodConfig.Attributes["recalculationFunction"].Value;
						// Only a BasementCall: value is also resolved; any other text, Basement:
						// included, is kept only as the raw string.
						if (recalculationFunction.StartsWith("BasementCall:")) recalculationBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, recalculationFunction, nodConfig.OwnerDocument);
					}
				}
				catch (Exception ex)
				{
					// Any failure is recorded as a single error with the exception message
					// appended. Fields set before the failure keep their values, and the rest keep
					// their initializers.
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}
			}
			else
			{
				// With no node, a fixed set of values is copied from the base. Fields not copied
				// here, such as steps and precisionValue, keep their initializers.
				if (baseInput != null)
				{
					controlID = baseInput.ControlID;
					controlType = baseInput.ControlType;
					controlStyleAttribute = baseInput.ControlStyleAttribute;
					entryHelper = baseInput.EntryHelper;
					lookUp = baseInput.LookUp;
					browserControllerName = baseInput.BrowserControllerName;
					maxLength = baseInput.MaxLength;
					required = baseInput.Required;
					readOnly = baseInput.ReadOnly;
					showOnAddNew = baseInput.ShowOnAddNew;
					showOnAddLink = baseInput.ShowOnAddLink;
					showOnUpdate = baseInput.ShowOnUpdate;
					textBoxColumns = baseInput.TextBoxColumns;
					textBoxMultiLine = baseInput.TextBoxMultiLine;
					showTimestamp = baseInput.ShowTimestamp;
					textBoxPassword = baseInput.TextBoxPassword;
					textBoxRows = baseInput.TextBoxRows;
				}
			}
			// Stored whichever branch ran, including when it is null.
			this.baseInput = baseInput;
		}

		public string ControlID
		{
			get { return controlID; }
			set { controlID = value; }
		}

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}

		public string ControlType
		{
			get { return controlType; }
			set { controlType = value; }
		}

		public string ControlStyleAttribute
		{
			get { return controlStyleAttribute; }
			set { controlStyleAttribute = value; }
		}


		public string BrowserControllerName
		{
			get { return browserControllerName; }
			set { browserControllerName = value; }
		}
		public int MaxLength
		{
			get { return maxLength; }
			set { maxLength = value; }
		}

		/// <summary>
		/// Null when no minValue element was read.
		/// </summary>
		public double? MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}

		public double? MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}

		public double Steps
		{
			get { return steps; }
			set { steps = value; }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		public MethodCallerAction ReadOnlyMethod
		{
			get { return readOnlyMethod; }
			set { readOnlyMethod = value; }
		}


		public string ReadOnlyFunction
		{
			get { return readOnlyFunction; }
			set { readOnlyFunction = value; }
		}

		/// <summary>
		/// Getter only: the resolved call can be set only by the constructor.
		/// </summary>
		public BasementCallConfiguration ReadOnlyBasementCall
		{
			get { return readOnlyBasementCall; }
		}

		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}

		public bool ShowOnAddNew
		{
			get { return showOnAddNew; }
			set { showOnAddNew = value; }
		}

		public string ShowOnAddNewFunction
		{
			get { return showOnAddNewFunction; }
			set { showOnAddNewFunction = value; }
		}

		public BasementCallConfiguration ShowOnAddNewBasementCall
		{
			get { return showOnAddNewBasementCall; }
		}

		public bool ShowOnAddLink
		{
			get { return showOnAddLink; }
			set { showOnAddLink = value; }
		}

		public bool IsCurrency
		{
			get { return isCurrency; }
			set { isCurrency = value; }
		}
		public bool ShowSpinners
		{
			get { return showSpinners; }
			set { showSpinners = value; }
		}
        public int PrecisionValue
        {
            get { return precisionValue; }
            set { precisionValue = value; }
        }
        public string ShowOnAddLinkFunction
		{
			get { return showOnAddLinkFunction; }
			set { showOnAddLinkFunction = value; }
		}

		public BasementCallConfiguration ShowOnAddLinkBasementCall
		{
			get { return showOnAddLinkBasementCall; }
		}

		public bool ShowOnUpdate
		{
			get { return showOnUpdate; }
			set { showOnUpdate = value; }
		}
		
		public bool TextBoxMultiLine
		{
			get { return textBoxMultiLine; }
			set { textBoxMultiLine = value; }
		}

		public bool ShowTimestamp
		{
			get { return showTimestamp; }
			set { showTimestamp = value; }
		}

		public int TextBoxColumns
		{
			get { return textBoxColumns; }
			set { textBoxColumns = value; }
		}

		public int TextBoxRows
		{
			get { return textBoxRows; }
			set { textBoxRows = value; }
		}

		public bool TextBoxPassword
		{
			get { return textBoxPassword; }
			set { textBoxPassword = value; }
		}

		public string EntryHelper
		{
			get { return entryHelper; }
			set { entryHelper = value; }
		}

		public bool Required
		{
			get { return required; }
			set { required = value; }
		}

		public LookUpConfiguration LookUp
		{
			get { return lookUp; }
			set { lookUp = value; }
		}

		public bool EditableOnUpdate
		{
			get { return editableOnUpdate; }
			set { editableOnUpdate = value; }
		}

		public string RecalculationTriggerProperty
		{
			get { return recalculationTriggerProperty; }
			set { recalculationTriggerProperty = value; }
		}

		public string RecalculationFunction
		{
			get { return recalculationFunction; }
			set { recalculationFunction = value; }
		}

		public BasementCallConfiguration RecalculationBasementCall
		{
			get { return recalculationBasementCall; }
		}

		/// <summary>
		/// Read through the stored base input on each call; empty when there is none.
		/// </summary>
		public string AllowedFileExtensions
		{
			get { if (baseInput != null) return baseInput.AllowedFileExtensions; else return string.Empty; }
		}

		/// <summary>
		/// 0 when there is no base input.
		/// </summary>
		public int MaxFileSize
		{
			get { if (baseInput != null) return baseInput.MaxFileSize; else return 0; }
		}
	}
}
