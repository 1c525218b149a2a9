/*
 * Builds one filter mask's configuration from an XML node. It holds required names and controller,
 * optional flags and sort settings, an optional security block, and lists of search properties,
 * title properties and toolbar items. The lists are created empty up front, so absent sections
 * leave them empty rather than null. EnrichConfiguration passes the enricher to the security block
 * only.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class FilterMask : IEnrichConfiguration
	{
		private string name;
		private string uiName;
		private string businessController;
		private string menuIcon;
		/// <summary>
		/// Stays true unless an active attribute says otherwise.
		/// </summary>
		private bool active = true;
		private string orderProperty = "";
		/// <summary>
		/// Kept as given; the sort attribute is not checked against any set of values.
		/// </summary>
		private string sort = "ASC";
		private bool allowCreate = false;
		private SecurityConfiguration security = null;
		private List<string> searchPropertyNames = new List<string>();
		private string titleImage = "";
		private string titleSeparator = "";
		private List<string> titlePropertyNames = new List<string>();
		private List<ToolBarItem> toolBarItems = new List<ToolBarItem>();

		public FilterMask()
		{
		}

		public FilterMask(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				// name, uiName, businessController and menuIcon are required; a missing one throws
				// NullReferenceException out of the constructor, since there is no try block.
				name = nodConfig.Attributes["name"].Value;
				uiName = nodConfig.Attributes["uiName"].Value;
				businessController = nodConfig.Attributes["businessController"].Value;
				menuIcon = nodConfig.Attributes["menuIcon"].Value;
				// Booleans compare case-insensitively with "true": "True" gives true, "yes" or "1"
				// gives false.
				if (nodConfig.Attributes["active"] != null) active = nodConfig.Attributes["active"].Value.ToLower() == "true";
				if (nodConfig.Attributes["orderProperty"] != null) orderProperty = nodConfig.Attributes["orderProperty"].Value;
				if (nodConfig.Attributes["sort"] != null) sort = nodConfig.Attributes["sort"].Value;
				if (nodConfig.Attributes["allowCreate"] != null) allowCreate = nodConfig.Attributes["allowCreate"].Value.ToLower() == "true";

				if (nodConfig.SelectSingleNode("Security") != null)
					security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));

				if (nodConfig.SelectSingleNode("SearchProperties") != null)
				{
					// The XPath selects the name attributes directly, so a SearchProperty element
					// without a name adds nothing; entries keep document order.
					foreach (XmlNode searchPropertyNode in nodConfig.SelectNodes("SearchProperties/SearchProperty/@name"))
					{
						searchPropertyNames.Add(searchPropertyNode.Value);
					}
				}

				XmlNode titlePropertiesNode = nodConfig.SelectSingleNode("TitleProperties");
				if (titlePropertiesNode != null)
				{
					// imageProperty and separator are optional and keep "" when absent.
					if (titlePropertiesNode.Attributes["imageProperty"] != null) titleImage = titlePropertiesNode.Attributes["imageProperty"].Value;
					if (titlePropertiesNode.Attributes["separator"] != null) titleSeparator = titlePropertiesNode.Attributes["separator"].Value;
					foreach (XmlNode titlePropertyNode in titlePropertiesNode.SelectNodes("TitleProperty/@name")) 
					{
						titlePropertyNames.Add(titlePropertyNode.Value);
					}
				}

				if (nodConfig.SelectSingleNode("ToolBarItems") != null)
				{
					foreach (XmlNode toolBarItemNode in nodConfig.SelectNodes("ToolBarItems/ToolBarItem"))
					{
						toolBarItems.Add(new ToolBarItem(toolBarItemNode));
					}
				}
			}
		}

		public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
		{
			// Toolbar items are not passed the enricher here.
			if (security != null) security.EnrichConfiguration(configurationEnricher);
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

        public string UiName
        { 
            get { return uiName;  }
            set { uiName = value; }
        }

        public string BusinessController
		{
			get { return businessController; }
			set { businessController = value; }
		}

		public string MenuIcon
		{
			get { return menuIcon; }
			set { menuIcon = value; }
		}

		public bool Active
		{
			get { return active; }
			set { active = value; }
		}

		public string OrderProperty
		{
			get { return orderProperty; }
			set { orderProperty = value; }
		}

		public string Sort
		{
			get { return sort; }
			set { sort = value; }
		}

		public bool AllowCreate
		{
			get { return allowCreate; }
			set { allowCreate = value; }
		}

		public SecurityConfiguration Security
		{
			get { return security; }
		}

		/// <summary>
		/// The property has no setter, but the list itself is returned and callers can change its
		/// contents.
		/// </summary>
		public List<string> SearchPropertyNames
		{
			get { return searchPropertyNames; }
		}

		public string TitleImage
		{
			get { return titleImage; }
			set { titleImage = value; }
		}

		public string TitleSeparator
		{
			get { return titleSeparator; }
			set { titleSeparator = value; }
		}

		public List<string> TitlePropertyNames
		{
			get { return titlePropertyNames; }
		}

		public List<ToolBarItem> ToolBarItems
		{
			get { return toolBarItems; }
		}
	}
}
