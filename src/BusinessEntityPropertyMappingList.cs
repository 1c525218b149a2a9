/*
 * Holds the list-column settings for one mapped property, read from attributes of an XML node. The
 * constructor derives listColumnField and its Basement: or BasementCall: variants from one
 * attribute. showInService defaults to listColumnField when the node does not give it, and
 * ShowInServiceSet records whether it was given. Reading errors are added to Errors.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.Actions;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingList
	{
		// list columns
		private MethodCallerAction listColumnFieldMethod;
		private bool listColumnField = false;
		private string listColumnFieldFunction = "";
		private BasementCallConfiguration listColumnFieldBasementCall = null;
		private bool showInService = false;
		/// <summary>
		/// True only when the node carried a showInService attribute, which lets an explicit value
		/// be told apart from the derived default.
		/// </summary>
		private bool showInServiceSet = false;
		private string domain = "";
		private string identifier = "";
		private bool allowGroupBy = false;
		private bool allowSorting = false;
		private bool groupBy = false;
		private string columnWidth = "";
		/// <summary>
		/// Replaced by the lookUpFormat attribute when present; otherwise "Desc".
		/// </summary>
		private string lookUpFormat = "Desc";
		private Errors errors = new Errors();

		public BusinessEntityPropertyMappingList()
		{
			
		}

		public BusinessEntityPropertyMappingList(XmlNode nodConfig)
		{
			// A null node leaves all fields at their initializers, with no error recorded.
			if (nodConfig != null)
			{
				try
				{
					if (nodConfig.Attributes["listColumnField"] != null)
					{
						string test = nodConfig.Attributes["listColumnField"].Value;
						// Only "true" in any case sets the flag; a Basement: or BasementCall:
						// value leaves it false and is kept or resolved below.
						listColumnField = (test.ToLower() == "true");
						// ListColumnFieldMethod is parsed only when the listColumnField attribute
						// exists; otherwise it stays null.
						listColumnFieldMethod = nodConfig.TryParse<MethodCallerAction>("ListColumnFieldMethod");							
						if (test.StartsWith("Basement:")) listColumnFieldFunction = test;
						if (test.StartsWith("BasementCall:")) listColumnFieldBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, test, nodConfig.OwnerDocument);
					}
					
					// When the attribute is present, any value except "false" (in any case) means
					// true, empty text included. When it is absent, showInService copies
					// listColumnField: "true" gives true and "Basement:X" gives false.
					showInServiceSet = nodConfig.Attributes["showInService"] != null;
					if (showInServiceSet) showInService = nodConfig.Attributes["showInService"].Value.ToLower() != "false";
					else showInService = listColumnField;

					if (nodConfig.Attributes["basementDomain"] != null) domain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null) identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

					if (nodConfig.Attributes["columnWidth"] != null) columnWidth = nodConfig.Attributes["columnWidth"].Value;
					if (nodConfig.Attributes["allowGroupBy"] != null) allowGroupBy = nodConfig.Attributes["allowGroupBy"].Value.ToLower() == "true";
					if (nodConfig.Attributes["allowSorting"] != null) allowSorting = nodConfig.Attributes["allowSorting"].Value.ToLower() == "true";
					if (nodConfig.Attributes["groupBy"] != null) groupBy = nodConfig.Attributes["groupBy"].Value.ToLower() == "true";
					if (nodConfig.Attributes["lookUpFormat"] != null) lookUpFormat = nodConfig.Attributes["lookUpFormat"].Value;
				}
				catch (Exception ex)
				{
					// Records one error with the exception message; fields set before the failure
					// keep their values.
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}
			}			
		}

		public bool ListColumnField
		{
			get { return listColumnField; }
			set { listColumnField = value; }
		}

		public MethodCallerAction ListColumnFieldMethod
		{
			get { return listColumnFieldMethod; }
			set { listColumnFieldMethod = value; }
		}


		public string ListColumnFieldFunction
		{
			get { return listColumnFieldFunction; }
			set { listColumnFieldFunction = value; }
		}

		public BasementCallConfiguration ListColumnFieldBasementCall
		{
			get { return listColumnFieldBasementCall; }
		}

		public bool ShowInService
		{
			get { return showInService; }
			set { showInService = value; }
		}

		public bool ShowInServiceSet
		{
			get { return showInServiceSet; }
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

		public string ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}

		public bool AllowGroupBy
		{
			get { return allowGroupBy; }
			set { allowGroupBy = value; }
		}

		public bool AllowSorting
		{
			get { return allowSorting; }
			set { allowSorting = value; }
		}

		public bool GroupBy
		{
			get { return groupBy; }
			set { groupBy = value; }
		}

		public string LookUpFormat
		{
			get { return lookUpFormat; }
			set { lookUpFormat = value; }
		}
	}
}
