/*
 * Builds the search settings for one property from an XML config node: the searchField flag,
 * default search values and operator, domain values and the control type. Values with a
 * "BasementCall:" prefix are also resolved into BasementCallConfiguration objects against the
 * owning document. Control types that name a look-up are resolved by finding a LookUps/LookUp
 * element with that name under the document root. An exception stops the remaining reads and is
 * recorded in Errors, so fields read before it keep their parsed values and later ones keep their
 * defaults.
 */
using System;
using System.Xml;
using Silver.Models.Actions;
using Silver.Core;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingSearch
	{
		/// <summary>
		/// Filled only when controlType names a browser-input or drop-down look-up that exists in
		/// the document; otherwise it stays null.
		/// </summary>
		private LookUpConfiguration lookUp;
		/// <summary>
		/// controlID and searchOperator are not read from XML; they start empty and change only
		/// through their setters.
		/// </summary>
		private string controlID = "";
		private bool searchField = false;
		private MethodCallerAction searchFieldMethod;
		private string searchFieldFunction = "";
		private BasementCallConfiguration searchFieldBasementCall = null;
		private string domain = "";
		private string identifier = "";
		private string controlStyleAttribute = "";
		private string searchOperator = "";
		private SearchPropertyBooleanDefaultValue booleanDefaultValue = SearchPropertyBooleanDefaultValue.NoDefault;
		private string defaultSearchOperator = "";
		private string defaultSearchValue = "";
		private BasementCallConfiguration defaultSearchValueBasementCall = null;
		private string defaultSearchRangeEndValue = "";
		private BasementCallConfiguration defaultSearchRangeEndValueBasementCall = null;
		private string controlType = "";
		private string browserControllerName = "";
		private Errors errors = new Errors();

		public BusinessEntityPropertyMappingSearch()
		{}

		public BusinessEntityPropertyMappingSearch(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					// The raw searchField text is read three ways: as a case-insensitive "true"
					// flag, as a "Basement:" function reference kept as text, and as a
					// "BasementCall:" reference resolved to a configuration. A prefixed value is
					// never "true", so e.g. "BasementCall:X" leaves SearchField false and sets
					// SearchFieldBasementCall. When the attribute is absent, s stays empty and all
					// three checks fail.
					string s = "";
					if (nodConfig.Attributes["searchField"] != null)
						s = nodConfig.Attributes["searchField"].Value;
					searchField = s.ToLower() == "true";
					// Parsed by the TryParse extension under the name SearchFieldMethod,
					// independently of the searchField attribute.
					this.searchFieldMethod = nodConfig.TryParse<MethodCallerAction>("SearchFieldMethod");
					if (s.StartsWith("Basement:"))
						this.searchFieldFunction = s;
					if (s.StartsWith("BasementCall:"))
						this.searchFieldBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, s, nodConfig.OwnerDocument);
					if (nodConfig.Attributes["basementDomain"] != null)
						domain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null)
						identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
					if (nodConfig.Attributes["controlStyleAttribute"] != null)
						controlStyleAttribute = nodConfig.Attributes["controlStyleAttribute"].Value;
					if (nodConfig.Attributes["booleanDefaultValue"] != null)
					{
						// The value is lower-cased before comparing, so "BooleanTrue" and
						// "booleantrue" both match; any other value keeps NoDefault.
						if (nodConfig.Attributes["booleanDefaultValue"].Value.ToLower() == "booleantrue")
							this.booleanDefaultValue = SearchPropertyBooleanDefaultValue.BooleanTrueValue;
						else if (nodConfig.Attributes["booleanDefaultValue"].Value.ToLower() == "booleanfalse")
							this.booleanDefaultValue = SearchPropertyBooleanDefaultValue.BooleanFalseValue;
					}
					if (nodConfig.Attributes["defaultSearchValue"] != null)
						this.defaultSearchValue = nodConfig.Attributes["defaultSearchValue"].Value;
					// This check also runs when the attribute is absent, where the empty default
					// fails the prefix test. On a match, the raw text stays in DefaultSearchValue
					// alongside the resolved call; the range end value below is handled the same
					// way.
					if (this.defaultSearchValue.StartsWith("BasementCall:"))
						this.defaultSearchValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.defaultSearchValue, nodConfig.OwnerDocument);
					if (nodConfig.Attributes["defaultSearchRangeEndValue"] != null)
						this.defaultSearchRangeEndValue = nodConfig.Attributes["defaultSearchRangeEndValue"].Value;
					if (this.defaultSearchRangeEndValue.StartsWith("BasementCall:"))
						this.defaultSearchRangeEndValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.defaultSearchRangeEndValue, nodConfig.OwnerDocument);
					if (nodConfig.Attributes["defaultSearchOperator"] != null)
						this.defaultSearchOperator = nodConfig.Attributes["defaultSearchOperator"].Value;
					if (nodConfig.Attributes["controlType"] != null)
					{
						this.controlType = nodConfig.Attributes["controlType"].Value;
						// Replace removes every occurrence of the prefix. E.g.
						// "CSSilverBrowserInput:Countries" gives the name "Countries" and the
						// XPath LookUps/LookUp[@name='Countries'] from the document root. A
						// look-up that is not found leaves LookUp null and adds no error.
						if (this.controlType.StartsWith("CSSilverBrowserInput:"))
						{
							string LookUpName = this.controlType.Replace("CSSilverBrowserInput:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + LookUpName + "']");
							if (nodLookUp != null)
							{
								this.LookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							}
						}
						// A controller input keeps only the name after the prefix; no element is
						// looked up in the document.
						if (this.controlType.StartsWith("CSSilverControllerInput:"))
						{
							this.browserControllerName = this.controlType.Replace("CSSilverControllerInput:", "");
						}
						if (this.controlType.StartsWith("CSSilverDropDownList:"))
						{
							string LookUpName = this.controlType.Replace("CSSilverDropDownList:", "");
							XmlNode nodLookUp = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + LookUpName + "']");
							if (nodLookUp != null)
							{
								this.LookUp = LookUpConfiguration.GetLookUpConfiguration(nodLookUp);
							}
						}
					}
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}
			}
		}

		public bool SearchField
		{
			get{return searchField;}
			set{searchField = value;}
		}

		public MethodCallerAction SearchFieldMethod
		{
			get{return this.searchFieldMethod;}
			set{this.searchFieldMethod = value;}
		}

		public string SearchFieldFunction
		{
			get{return searchFieldFunction;}
			set{searchFieldFunction = value;}
		}

		/// <summary>
		/// There is no setter; the value is assigned only by the constructor, from a searchField
		/// value starting with "BasementCall:".
		/// </summary>
		public BasementCallConfiguration SearchFieldBasementCall
		{
			get{return this.searchFieldBasementCall;}
		}

		public string Domain
		{
			get{return domain;}
			set{domain = value;}
		}

		public string Identifier
		{
			get{return identifier;}
			set{identifier = value;}
		}

		public string ControlID
		{
			get{return controlID;}
			set{controlID = value;}
		}

		public string ControlStyleAttribute
		{
			get{return controlStyleAttribute;}
			set{controlStyleAttribute = value;}
		}

		public Errors Errors
		{
			get{return errors;}
			set{errors = value;}
		}

		public string SearchOperator
		{
			get{return searchOperator;}
			set{searchOperator = value;}
		}

		public SearchPropertyBooleanDefaultValue BooleanDefaultValue
		{
			get{return this.booleanDefaultValue;}
			set{this.booleanDefaultValue = value;}
		}

		public string DefaultSearchOperator
		{
			get{return this.defaultSearchOperator;}
			set{this.defaultSearchOperator = value;}
		}

		public string DefaultSearchValue
		{
			get{return this.defaultSearchValue;}
			set{this.defaultSearchValue = value;}
		}

		/// <summary>
		/// Read-only and set only when defaultSearchValue starts with "BasementCall:";
		/// DefaultSearchRangeEndValueBasementCall follows the same rule for the range end.
		/// </summary>
		public BasementCallConfiguration DefaultSearchValueBasementCall
		{
			get{return this.defaultSearchValueBasementCall;}
		}

		public string DefaultSearchRangeEndValue
		{
			get{return this.defaultSearchRangeEndValue;}
			set{this.defaultSearchRangeEndValue = value;}
		}

		public BasementCallConfiguration DefaultSearchRangeEndValueBasementCall
		{
			get{return this.defaultSearchRangeEndValueBasementCall;}
		}

		public string ControlType
		{
			get{return this.controlType;}
			set{this.controlType = value;}
		}

		public LookUpConfiguration LookUp
		{
			get{return this.lookUp;}
			set{this.lookUp = value;}
		}

		public string BrowserControllerName
		{
			get{return this.browserControllerName;}
			set{this.browserControllerName = value;}
		}
	}
}
