/*
 * Reads one named search entry from an XML config node: the name, a display name that falls back
 * to the name, the business controller, the position, and URL construction from the NavigateUrl
 * child. Nothing here catches exceptions.
 */
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	public class BusinessEntitySearch
	{
		private string name, uiName;
		private string businessController = "";
		private UrlConstruction urlConstruction;
		private int position = 0;
		private Errors errors = new Errors();

		public BusinessEntitySearch()
		{
		}

		public BusinessEntitySearch(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				// Requires a SolutionSettings/SolutionName element under the document root; if it
				// is absent, InnerText is read on null and the constructor throws.
				string solutionName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
				// The name attribute is required; without it this throws.
				this.name = nodConfig.Attributes["name"].Value;
				if (nodConfig.Attributes["uiName"] != null)
					this.uiName = nodConfig.Attributes["uiName"].Value;
				else
					this.uiName = nodConfig.Attributes["name"].Value;
				if (nodConfig.Attributes["businessController"] != null)
					this.businessController = nodConfig.Attributes["businessController"].Value;
				// int.Parse throws on a non-numeric position, e.g. "first". When the attribute is
				// absent, position stays 0.
				if (nodConfig.Attributes["position"] != null)
					position = int.Parse(nodConfig.Attributes["position"].Value);
				urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
			}
		}

		public string Name
		{
			get{return name;}
			set{name = value;}
		}

		public string UiName
		{
			get{return uiName;}
			set{uiName = value;}
		}

		public string BusinessController
		{
			get{return businessController;}
			set{businessController = value;}
		}

		public int Position
		{
			get{return position;}
			set{position = value;}
		}

		public UrlConstruction UrlConstruction
		{
			get{return urlConstruction;}
			set{urlConstruction = value;}
		}
	}
}
