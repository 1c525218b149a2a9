/*
 * Reads one external report entry from an XML configuration node. It reads the report's name, and
 * the display name falls back to that name. It then reads the banner settings and builds a
 * UrlConstruction from the NavigateUrl child. With the parameterless constructor or a null node,
 * the fields keep their defaults: no banner, a height of 220, and null name and URL.
 */
using System.Xml;
using Silver.Core;
using Silver.Rules;

namespace Silver.Configuration
{
    [System.Serializable()]
    public class BusinessEntityExternalReport
    {
        private string name;
        private string uiName;
        private UrlConstruction urlConstruction;
        private bool showAsBanner = false;
        private int bannerHeight = 220;

        private Core.Errors errors = new Core.Errors();

        public BusinessEntityExternalReport()
        {
        }
        /// <summary>
        /// The node must carry a name attribute, and its owner document must contain
        /// SolutionSettings/SolutionName. If either is missing, reading it throws
        /// NullReferenceException, and nothing here catches it.
        /// </summary>
        public BusinessEntityExternalReport(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                string applicationName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                this.name = nodConfig.Attributes["name"].Value;
                
                if (nodConfig.Attributes["uiName"] != null)
                    this.uiName = nodConfig.Attributes["uiName"].Value;
                else
                    this.uiName = nodConfig.Attributes["name"].Value;

                // Only the text "true", in any letter case, turns the banner on; any other value
                // sets it to false.
                if (nodConfig.Attributes["showAsBanner"] != null)
                    this.showAsBanner = (nodConfig.Attributes["showAsBanner"].Value.ToLower() == "true");
                // bannerHeight must parse as an int, or int.Parse throws FormatException; when the
                // attribute is absent the height stays 220.
                if (nodConfig.Attributes["bannerHeight"] != null)
                    this.bannerHeight = int.Parse(nodConfig.Attributes["bannerHeight"].Value);

                // The NavigateUrl child may be absent, in which case SelectSingleNode yields null
                // and that null is handed to the UrlConstruction constructor.
                this.urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }
        public bool ShowAsBanner
        {
            get { return showAsBanner; }
            set { showAsBanner = value; }
        }
        public int BannerHeight
        {
            get { return bannerHeight; }
            set { bannerHeight = value; }
        }
        public UrlConstruction UrlConstruction
        {
            get { return urlConstruction; }
            set { urlConstruction = value; }
        }
    }
}
