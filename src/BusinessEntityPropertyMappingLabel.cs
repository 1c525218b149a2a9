/*
 * Builds the label display settings for one mapped property from an XML node. When the node omits
 * them, a base label supplies the control type, lookup and style attribute. The constructor sorts
 * prefixed attribute values into literal text, Basement: function strings, or BasementCall:
 * configurations resolved against the owner document. It then reads icons, header and view
 * options, and parses barcode and header-method settings from the node. Exceptions in the main
 * reading block go to Errors; the NavigateUrl element is read after that block.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.Actions;
using Silver.Models.EditModel;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingLabel
	{
		/// <summary>
		/// Literal text only; stays null when the labelText attribute is absent or starts with a
		/// Basement prefix.
		/// </summary>
		private string labelText;
		private string icon;
		private string trueIcon;
		private string falseIcon;
		private BarcodeSettings barcodeSettings;
		private MethodCallerAction alwaysShowHeaderMethod;

		private string labelTextFunction = "";
		private string controlType = "";
		private string controlStyleAttribute = "";
		private string controlStyleValidatorFunction = "";
		private string domain = "";
		private string identifier = "";
		private string headerText = "";
		private string viewType = "";
		private bool alwaysShowHeader = false;
		private BasementCallConfiguration labelTextBasementCall = null;
		private BasementCallConfiguration controlStyleValidatorBasementCall = null;
		private Errors errors = new Errors();
		private UrlConstruction urlConstruction;

		private LookUpConfiguration lookUp;
		private string navigationUrl;

		public BusinessEntityPropertyMappingLabel()
		{
			
		}

		/// <summary>
		/// A null node leaves every field at its initializer. baseLabel is read only when a node is
		/// given, and then only for control type, lookup and style attribute.
		/// </summary>
		public BusinessEntityPropertyMappingLabel(XmlNode nodConfig, BaseEntityPropertyMappingLabel baseLabel)
		{
			if (nodConfig != null)
			{
				try
				{
					// Exactly one of labelTextFunction, labelTextBasementCall or labelText is set,
					// chosen by prefix; for example "Basement:Title" goes to labelTextFunction
					// with its prefix kept.
					if (nodConfig.Attributes["labelText"] != null)
					{
						string test = nodConfig.Attributes["labelText"].Value;
						if (test.StartsWith("Basement:"))
						{
							labelTextFunction = test;
						}
						else if (test.StartsWith("BasementCall:"))
						{
							labelTextBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, test, nodConfig.OwnerDocument);
						}
						else
						{
							labelText = test;
						}
					}

					if (nodConfig.Attributes["basementDomain"] != null) domain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null) identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

					if (nodConfig.Attributes["controlType"] != null)
					{
						controlType = nodConfig.Attributes["controlType"].Value;
						// For a CSSilverLookUpLabel: type the suffix names a LookUp element under
						// the document element's LookUps section; other types leave lookUp null.
						if (controlType.StartsWith("CSSilverLookUpLabel:"))
						{
							string lookUpName = controlType.Replace("CSSilverLookUpLabel:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
							lookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
						}
						// A lookup label whose lookup does not resolve takes the base label's
						// lookup and type; a plain control type stays as written.
						if (lookUp == null && controlType.StartsWith("CSSilverLookUpLabel:"))
						{
							if (baseLabel != null)
							{
								lookUp = baseLabel.LookUp;
								controlType = baseLabel.ControlType;
							}
						}
					}
					else
					{
						// No controlType attribute: type and lookup both come from the base label,
						// or stay empty and null when there is none.
						if (baseLabel != null)
						{
							lookUp = baseLabel.LookUp;
							controlType = baseLabel.ControlType;
						}
					}

					// The node's value wins, then the base label's value, then the empty
					// initializer.
					if (nodConfig.Attributes["controlStyleAttribute"] != null) controlStyleAttribute = nodConfig.Attributes["controlStyleAttribute"].Value; else if (baseLabel != null) controlStyleAttribute = baseLabel.ControlStyleAttribute;
					// Only Basement: and BasementCall: values are used; validator text with any
					// other form is ignored.
					if (nodConfig.Attributes["controlStyleValidator"] != null) 
					{ 
						if (nodConfig.Attributes["controlStyleValidator"].Value.StartsWith("Basement:")) ControlStyleValidatorFunction = nodConfig.Attributes["controlStyleValidator"].Value;
						if (nodConfig.Attributes["controlStyleValidator"].Value.StartsWith("BasementCall:")) controlStyleValidatorBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, nodConfig.Attributes["controlStyleValidator"].Value, nodConfig.OwnerDocument);
					}
					if (nodConfig.Attributes["headerText"] != null) headerText = nodConfig.Attributes["headerText"].Value;

					if (nodConfig.Attributes["icon"] != null) icon = nodConfig.Attributes["icon"].Value;
					if (nodConfig.Attributes["viewType"] != null) viewType = nodConfig.Attributes["viewType"].Value;
					if (nodConfig.Attributes["falseIcon"] != null) falseIcon = nodConfig.Attributes["falseIcon"].Value;
					if (nodConfig.Attributes["trueIcon"] != null) trueIcon = nodConfig.Attributes["trueIcon"].Value;
					// Parsed for every node, without first checking any attribute.
					barcodeSettings = nodConfig.TryParse<BarcodeSettings>("BarcodeSettings");					
					if (nodConfig.Attributes["navigationUrl"] != null) navigationUrl = nodConfig.Attributes["navigationUrl"].Value;
					// Only the exact lowercase "true" gives true; any other text, "True" included,
					// gives false.
					if (nodConfig.Attributes["alwaysShowHeader"] != null) alwaysShowHeader = nodConfig.Attributes["alwaysShowHeader"].Value == "true";
					alwaysShowHeaderMethod = nodConfig.TryParse<MethodCallerAction>("AlwaysShowHeaderMethod");
					
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}

				// Runs outside the try block, so an exception from UrlConstruction reaches the
				// caller instead of Errors.
				if(nodConfig.SelectSingleNode("NavigateUrl")  != null)
				{
					urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
				}
			}
		}

		public string HeaderText
		{
			get { return headerText; }
			set { headerText = value; }
		}

		/// <summary>
		/// Raw navigationUrl attribute text, separate from the NavigateUrl element parsed into the
		/// URL construction.
		/// </summary>
		public string NavigationUrl
		{
			get { return navigationUrl; }
			set { navigationUrl = value; }
		}

		public string Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		public string ViewType
		{
			get { return viewType; }
			set { viewType = value; }
		}

		public string FalseIcon
		{
			get { return falseIcon; }
			set { falseIcon = value; }
		}

		public string TrueIcon
		{
			get { return trueIcon; }
			set { trueIcon = value; }
		}

		public BarcodeSettings BarcodeSettings
		{
			get { return barcodeSettings; }
			set { barcodeSettings = value; }
		}

		public bool AlwaysShowHeader
		{
			get { return alwaysShowHeader; }
			set { alwaysShowHeader = value; }
		}

		public MethodCallerAction AlwaysShowHeaderMethod
		{
			get { return alwaysShowHeaderMethod; }
			set { alwaysShowHeaderMethod = value; }
		}

		public string LabelText
		{
			get { return labelText; }
			set { labelText = value; }
		}

		public string LabelTextFunction
		{
			get { return labelTextFunction; }
			set { labelTextFunction = value; }
		}

		public BasementCallConfiguration LabelTextBasementCall
		{
			get { return labelTextBasementCall; }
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

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}

		/// <summary>
		/// NavigateUrl and UrlConstruction read and write the same field, so setting either one
		/// changes both.
		/// </summary>
		public UrlConstruction NavigateUrl
		{
			get { return urlConstruction; }
			set { urlConstruction = value; }
		}
		public UrlConstruction UrlConstruction
		{
			get { return urlConstruction; }
			set { urlConstruction = value; }
		}

		public LookUpConfiguration LookUp 
		{
			get { return lookUp; }
			set { lookUp = value; }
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
		public string ControlStyleValidatorFunction
		{
			get { return controlStyleValidatorFunction; }
			set { controlStyleValidatorFunction = value; }
		}
		public BasementCallConfiguration ControlStyleValidatorBasementCall
		{
			get { return controlStyleValidatorBasementCall; }
		}
	}
}
