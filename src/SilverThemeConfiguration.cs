/*
 * Builds an in-memory description of a visual theme from an XML element. Attributes supply names,
 * templates, a width and icon set names, and named child elements each become a
 * SilverThemeStyleElement holding a skin and a theme string. SilverThemeConfiguration reads
 * everything in its constructor and afterwards only exposes the values through properties;
 * SilverThemeStyleElement does the same for each child. A null element gives an instance with
 * default values and one entry in Errors instead of an exception. SilverThemesConfiguration is a
 * plain list of themes with no extra behavior.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Silver.Core;


namespace Silver.Configuration
{
    /// <summary>
    /// Marked serializable, so every field here, including the style elements and the Errors
    /// instance, must itself be serializable for a theme to be serialized.
    /// </summary>
    [Serializable]
	public class SilverThemeConfiguration
	{
        private string name = "";
        private string version = "";
        private string headerTemplate = "";
        private string footerTemplate = "";
        private string styleSheet = "";
        private string aspnetTheme = "";
        /// <summary>
        /// Field initializers are the values kept by a theme built with the parameterless
        /// constructor; the XML constructor repeats the icon set defaults in its else branches, so
        /// both paths agree on them.
        /// </summary>
        private string defaultSkin = "Default";
        private string indexIconSet = "LightGrey";
        private string menuIconSet = "DarkGrey";
        private string solutionIconSet = "DarkGrey";
        private string editorIconSet = "SkyBlue";
        /// <summary>
        /// Zero stands for no width given; only a width attribute changes it.
        /// </summary>
        private int width = 0;
        /// <summary>
        /// Empty here, but the XML constructor sets "Portal" when defaultUI is absent, so the value
        /// a caller sees depends on which constructor built the instance.
        /// </summary>
        private string defaultUI = "";
        /// <summary>
        /// These five style elements start as empty instances, so their getters return a usable
        /// object unless a setter assigns null. The elements stored in the auto-properties further
        /// down stay null when their XML child is missing.
        /// </summary>
        private SilverThemeStyleElement solutionMenu = new SilverThemeStyleElement();
        private SilverThemeStyleElement mainTabStrip = new SilverThemeStyleElement();
        private SilverThemeStyleElement listTabStrip = new SilverThemeStyleElement();
        private SilverThemeStyleElement mainList = new SilverThemeStyleElement();
        private SilverThemeStyleElement linkedList = new SilverThemeStyleElement();

        /// <summary>
        /// Collects problems found while reading; the constructor adds to it, rather than throwing,
        /// when the element itself is null.
        /// </summary>
        private Errors errors = new Errors();

        public SilverThemeConfiguration()
		{
        }
        /// <summary>
        /// Reads attributes first, then child elements by name with SelectSingleNode, which matches
        /// only direct children with that name and takes the first when a name repeats. Optional
        /// attributes that are absent leave the defaults in place.
        /// </summary>
        public SilverThemeConfiguration(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // name and version are required: when either attribute is absent the indexer
                // returns null and reading Value throws NullReferenceException, which this
                // constructor does not catch.
                this.name = (string)nodConfig.Attributes["name"].Value;
                this.version = (string)nodConfig.Attributes["version"].Value;
                if (nodConfig.Attributes["headerTemplate"] != null)
                    this.headerTemplate = (string)nodConfig.Attributes["headerTemplate"].Value;
                if (nodConfig.Attributes["footerTemplate"] != null)
                    this.footerTemplate = (string)nodConfig.Attributes["footerTemplate"].Value;
                // int.Parse throws on text that is not a whole number, for example "800px", and
                // the exception leaves the constructor.
                if (nodConfig.Attributes["width"] != null)
                    this.width = int.Parse((string)nodConfig.Attributes["width"].Value);
                if (nodConfig.Attributes["stylesheet"] != null)
                    this.styleSheet = (string)nodConfig.Attributes["stylesheet"].Value;
                if (nodConfig.Attributes["aspnetTheme"] != null)
                    this.aspnetTheme = (string)nodConfig.Attributes["aspnetTheme"].Value;
                if (nodConfig.Attributes["defaultSkin"] != null)
                    this.defaultSkin = (string)nodConfig.Attributes["defaultSkin"].Value;
                // When the element exists but has no defaultUI attribute the value becomes
                // "Portal"; for example, <Theme name="a" version="1"/> gives DefaultUI "Portal".
                if (nodConfig.Attributes["defaultUI"] != null)
                    this.defaultUI = (string)nodConfig.Attributes["defaultUI"].Value;
                else
                    this.defaultUI = "Portal";

                if (nodConfig.Attributes["indexIconSet"] != null)
                    this.indexIconSet = (string)nodConfig.Attributes["indexIconSet"].Value;
                else
                    this.indexIconSet = "LightGrey";

                if (nodConfig.Attributes["menuIconSet"] != null)
                    this.menuIconSet = (string)nodConfig.Attributes["menuIconSet"].Value;
                else
                    this.menuIconSet = "DarkGrey";

                if (nodConfig.Attributes["solutionIconSet"] != null)
                    this.solutionIconSet = (string)nodConfig.Attributes["solutionIconSet"].Value;
                else
                    this.solutionIconSet = "DarkGrey";

                if (nodConfig.Attributes["editorIconSet"] != null)
                    this.editorIconSet = (string)nodConfig.Attributes["editorIconSet"].Value;
                else
                    this.editorIconSet = "SkyBlue";
                
                // Each recognised child replaces the default instance. A missing child leaves the
                // default, which is an empty style element for SolutionMenu, MainTabStrip,
                // ListTabStrip, MainList and LinkedList and null for the auto-properties.
                if (nodConfig.SelectSingleNode("SolutionMenu") != null)
                {
                    this.solutionMenu = new SilverThemeStyleElement(nodConfig.SelectSingleNode("SolutionMenu"));
                }

			    if (nodConfig.SelectSingleNode("SolutionPanel")!=null)
			    {
			        this.solutionPanel = new SilverThemeStyleElement(nodConfig.SelectSingleNode("SolutionPanel"));
			    }
                
			    if (nodConfig.SelectSingleNode("MainTabStrip")!= null)
                {
                    this.mainTabStrip = new SilverThemeStyleElement(nodConfig.SelectSingleNode("MainTabStrip"));
                    // The container is only looked for inside MainTabStrip, so a Container element
                    // anywhere else is ignored, and mainTabStripContainer stays null when
                    // MainTabStrip is absent.
                    if (nodConfig.SelectSingleNode("MainTabStrip").SelectSingleNode("Container") != null)
                    {
                        this.mainTabStripContainer = new SilverThemeStyleElement(nodConfig.SelectSingleNode("MainTabStrip").SelectSingleNode("Container"));
                    }
                }
                if (nodConfig.SelectSingleNode("ListTabStrip") != null)
                {
                    this.listTabStrip = new SilverThemeStyleElement(nodConfig.SelectSingleNode("ListTabStrip"));
                }
                if (nodConfig.SelectSingleNode("MainList") != null)
                {
                    this.mainList = new SilverThemeStyleElement(nodConfig.SelectSingleNode("MainList"));
                }
                if (nodConfig.SelectSingleNode("LinkedList") != null)
                {
                    this.linkedList = new SilverThemeStyleElement(nodConfig.SelectSingleNode("LinkedList"));
                }
                if (nodConfig.SelectSingleNode("EntityEditor") != null)
                {
                    this.entityEditor = new SilverThemeStyleElement(nodConfig.SelectSingleNode("EntityEditor"));
                }
                if (nodConfig.SelectSingleNode("SilverBrowser") != null)
                {
                    this.silverBrowser = new SilverThemeStyleElement(nodConfig.SelectSingleNode("SilverBrowser"));
                }
                if (nodConfig.SelectSingleNode("LoginControl")!=null)
                {
                    loginControl = new SilverThemeStyleElement(nodConfig.SelectSingleNode("LoginControl"));
                }

                if (nodConfig.SelectSingleNode("EntityViewer") != null)
                {
                    // An EntityViewer element without a Menu child leaves the menu unset.
                    EntityViewerMenu = nodConfig.SelectSingleNode("EntityViewer").SelectSingleNode("Menu")?.InnerText;
                }

                // Popup windows have their own style elements nested under PopupWindows:
                // PopupWindows/EntityEditor sets WindowEntityEditor while a top-level EntityEditor
                // sets entityEditor, and the two never share a value.
                XmlNode popup = nodConfig.SelectSingleNode("PopupWindows");
                if (popup != null)
                {
                    if (popup.SelectSingleNode("EntityEditor") != null)
                        WindowEntityEditor = new SilverThemeStyleElement(popup.SelectSingleNode("EntityEditor"));
                    if (popup.SelectSingleNode("SilverBrowser") != null)
                        WindowSilverBrowser = new SilverThemeStyleElement(popup.SelectSingleNode("SilverBrowser"));
                    if (popup.SelectSingleNode("SilverCopyAction") != null)
                        WindowCopyAction = new SilverThemeStyleElement(popup.SelectSingleNode("SilverCopyAction"));
                    if (popup.SelectSingleNode("MatrixList") != null)
                        WindowMatrixList = new SilverThemeStyleElement(popup.SelectSingleNode("MatrixList"));
                }
            }
            else
            {
                // Only the null case is reported through Errors; missing optional attributes and
                // children are not recorded.
                errors.Add(new Error("SilverTheme nodConfig nullreference"));
            }
        }
        public string Name
        {
            set { this.name = (string)value; }
            get { return (string)this.name; }
        }
        public string Version
        {
            set { this.version = (string)value; }
            get { return (string)this.version; }
        }
        public string HeaderTemplate
        {
            set { this.headerTemplate = (string)value; }
            get { return (string)this.headerTemplate; }
        }
        public string FooterTemplate
        {
            set { this.footerTemplate = (string)value; }
            get { return (string)this.footerTemplate; }
        }
        public string StyleSheet
        {
            set { this.styleSheet = (string)value; }
            get { return (string)this.styleSheet; }
        }
        public string AspNetTheme
        {
            set { this.aspnetTheme = (string)value; }
            get { return (string)this.aspnetTheme; }
        }
        public string DefaultSkin
        {
            set { this.defaultSkin = (string)value; }
            get { return (string)this.defaultSkin; }
        }
        public string IndexIconSet
        {
            set { this.indexIconSet = (string)value; }
            get { return (string)this.indexIconSet; }
        }
        public string MenuIconSet
        {
            set { this.menuIconSet = (string)value; }
            get { return (string)this.menuIconSet; }
        }
        public string SolutionIconSet
        {
            set { this.solutionIconSet = (string)value; }
            get { return (string)this.solutionIconSet; }
        }
        public string EditorIconSet
        {
            set { this.editorIconSet = (string)value; }
            get { return (string)this.editorIconSet; }
        }
        public int Width
        {
            set { this.width = (int)value; }
            get { return (int)this.width; }
        }
        public string DefaultUI
        {
            set { this.defaultUI = (string)value; }
            get { return (string)this.defaultUI; }
        }
        public SilverThemeStyleElement SolutionMenu
        {
            set { this.solutionMenu = (SilverThemeStyleElement)value; }
            get { return (SilverThemeStyleElement)this.solutionMenu; }
        }
        public SilverThemeStyleElement MainTabStrip
        {
            set { this.mainTabStrip = (SilverThemeStyleElement)value; }
            get { return (SilverThemeStyleElement)this.mainTabStrip; }
        }
        public SilverThemeStyleElement ListTabStrip
        {
            set { this.listTabStrip = (SilverThemeStyleElement)value; }
            get { return (SilverThemeStyleElement)this.listTabStrip; }
        }
        public SilverThemeStyleElement MainList
        {
            set { this.mainList = (SilverThemeStyleElement)value; }
            get { return (SilverThemeStyleElement)this.mainList; }
        }
        public SilverThemeStyleElement LinkedList
        {
            set { this.linkedList = (SilverThemeStyleElement)value; }
            get { return (SilverThemeStyleElement)this.linkedList; }
        }
        public Errors Errors
        {
          set { this.errors = (Errors)value; }
          get { return (Errors)this.errors; }
        }
        /// <summary>
        /// Never set by the XML constructor, so it stays 0 until assigned.
        /// </summary>
        public int Solutions { get; set; }
        /// <summary>
        /// These auto-properties are filled only by the XML constructor when the matching child
        /// element exists, so callers must allow for null.
        /// </summary>
        public SilverThemeStyleElement mainTabStripContainer { get; set; }
        public SilverThemeStyleElement entityEditor { get; set; }
        public SilverThemeStyleElement silverBrowser { get; set; }
        public SilverThemeStyleElement loginControl { get; set; }
        public SilverThemeStyleElement solutionPanel { get; set; }
        /// <summary>
        /// InnerText of EntityViewer/Menu, kept untrimmed; it is also null when EntityViewer itself
        /// is absent.
        /// </summary>
        public string EntityViewerMenu { get; set; }
        public SilverThemeStyleElement WindowCopyAction { get; set; }
        public SilverThemeStyleElement WindowMatrixList { get; set; }
        public SilverThemeStyleElement WindowSilverBrowser { get; set; }
        public SilverThemeStyleElement WindowEntityEditor { get; set; }
    }
    /// <summary>
    /// Holds a skin name and a theme name for one UI area; both default to empty strings.
    /// </summary>
    [Serializable]
    public class SilverThemeStyleElement
    {
        private string telerikSkin = "";
        private string theme = "";

        public SilverThemeStyleElement()
        {

        }
        /// <summary>
        /// The node must not be null, because SelectSingleNode is called on it directly. Each
        /// child's text is copied trimmed, and only when non-empty, so a missing or empty
        /// TelerikSkin or Theme leaves the empty default. Text of only spaces passes the length
        /// check and trims to empty. Example: &lt;Theme&gt; Metro &lt;/Theme&gt; gives Theme
        /// "Metro".
        /// </summary>
        public SilverThemeStyleElement(XmlNode nodConfig)
        {

            if (nodConfig.SelectSingleNode("TelerikSkin") != null)
            {
                if (nodConfig.SelectSingleNode("TelerikSkin").InnerText.Length>0)
                {
                    this.telerikSkin = nodConfig.SelectSingleNode("TelerikSkin").InnerText.Trim();
                }
            }
            if (nodConfig.SelectSingleNode("Theme")!= null)
            {
                if (nodConfig.SelectSingleNode("Theme").InnerText.Length>0)
                {
                    this.theme = nodConfig.SelectSingleNode("Theme").InnerText.Trim();
                }
            }
        }
        public string TelerikSkin
        {
            set { this.telerikSkin = (string)value; }
            get { return (string)this.telerikSkin; }
        }
        public string Theme
        {
            set { this.theme = (string)value; }
            get { return (string)this.theme; }
        }
    }

    /// <summary>
    /// A plain list type with no extra members, used to hold several themes.
    /// </summary>
    public class SilverThemesConfiguration : List<SilverThemeConfiguration>
    {
        public SilverThemesConfiguration()
        {
        }
    }	
}
