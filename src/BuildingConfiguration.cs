/*
 * Holds one building's settings: name, version, menu style, logo, tablet menu restriction, a
 * reception, and lists of index buttons, omnibox searches, quick-jump groups, floors and reports.
 * It can be built from a configuration node, which reads child elements into the lists in document
 * order. It can also be built from a building edit model, which fills only the name, version, menu
 * style, logo, index buttons and reception. Either way, failures are added to Errors instead of
 * thrown. EnrichConfiguration then hands one enricher to the reception, each floor, each index
 * button and each quick-jump group, in that order.
 */
using System;
using System.Xml;
using Silver.Core;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class BuildingConfiguration : IEnrichConfiguration
	{
		public BuildingConfiguration()
		{
		}

		public BuildingConfiguration(XmlNode nodConfig)
		{

			if(nodConfig != null)
			{
				try
				{
					// name and version are required; a missing one throws into the catch before
					// any list is read, leaving them all empty.
					name = nodConfig.Attributes["name"].Value;
					version = nodConfig.Attributes["version"].Value;

                    if (nodConfig.Attributes["menuStyle"] != null)
                        menuStyle = nodConfig.Attributes["menuStyle"].Value;

                    if (nodConfig.Attributes["portalLogo"] != null)
                        portalLogo = nodConfig.Attributes["portalLogo"].Value;

                    XmlNode nodReceptionFilterMasks = nodConfig.SelectSingleNode("Reception/FilterMasks");
                    // Only the exact text "true" keeps the flag set; "True" or "false" clear it,
                    // and a missing FilterMasks node or attribute keeps the default true.
                    if (nodReceptionFilterMasks != null)
                        if (nodReceptionFilterMasks.Attributes["restrictTabletMenu"] != null) restrictTabletMenu = nodReceptionFilterMasks.Attributes["restrictTabletMenu"].Value == "true";

					// Get indexButtons.
					foreach(XmlNode nodIndexButton in nodConfig.SelectNodes("IndexButtons/IndexButton"))
                    {
                        indexButtons.Add(new IndexButton(nodIndexButton));
                    }

                    // Get OmniBoxSearches.
                    foreach (XmlNode nodSearch in nodConfig.SelectNodes("Reception/OmniBox/Search"))
                    {
                        omniBoxSearches.Add(new OmniBoxSearch(nodSearch));
                    }

                    // Get quickJumps.
                    foreach (XmlNode nodQuickJump in nodConfig.SelectNodes("QuickJumps/QuickJumpGroup"))
                    {
                        quickJumps.Add(new QuickJumpGroup(nodQuickJump));
                    }

					// Get reception
					reception = new Reception(nodConfig.SelectSingleNode("Reception"));

					// Get floors.
					foreach(XmlNode nodFloor in nodConfig.SelectNodes("Floors/Floor"))
					{
						floors.Add(new Floor(nodFloor));
					}

					// Get reports.
					foreach(XmlNode nodReport in nodConfig.SelectNodes("Reports/Report"))
					{
                        reports.Add(new Report(nodReport));
					}
                    // Reports end up in Report's default order, not in document order.
                    reports.Sort();
				}
				catch(Exception ex)
				{
                    // Items added before the failure stay in their lists; if name was the missing
                    // attribute, the message shows it as empty.
                    errors.Add(new Error(string.Format("Error reading building configuation '{0}': {1}", name,ex.Message)));
				}
			}
			else
			{
				errors.Add(new Error("Error reading building configuration: null parameter"));
			}
		}

        public BuildingConfiguration(Silver.Models.EditModel.Buildings.BuildingEditModel buildingEditModel)
        {
            if( buildingEditModel != null)
            {
                try
                {
                    // The model's values are copied as they are, so a null MenuStyle replaces the
                    // "touch" default.
                    name = buildingEditModel.Name;
                    version = buildingEditModel.Version;
                    menuStyle = buildingEditModel.MenuStyle;
                    portalLogo = buildingEditModel.PortalLogo;

                    // Omnibox searches, quick jumps, floors and reports are not taken from the
                    // model and stay empty.
                    if (buildingEditModel.IndexButtons != null)
                    {
                        // Get indexButtons.
                        foreach (Silver.Models.EditModel.Buildings.IndexButton indexButtonEditModel in buildingEditModel.IndexButtons.Buttons)
                        {
                            this.indexButtons.Add(new IndexButton(indexButtonEditModel));
                        }
                    }

                    // Get reception
                    reception = new Reception(buildingEditModel.Reception);
                }
                catch (Exception ex)
                {
                    errors.Add(new Error(string.Format("Error reading building configuation '{0}': {1}", name,ex.Message)));
                }
            }
            else
            {
                errors.Add(new Error("Error reading building configuration: null parameter"));
            }
        }

		/// <summary>
		/// A missing reception is replaced with an empty one first, so enrichment always reaches it
		/// before the floors, the index buttons and the quick jumps.
		/// </summary>
		public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
		{
			if (this.reception == null) this.reception = new Reception();

			this.reception.EnrichConfiguration(configurationEnricher);

			foreach (Floor floor in this.floors)
			{
				floor.EnrichConfiguration(configurationEnricher);
			}
			this.indexButtons.ForEach(indexButton => indexButton.EnrichConfiguration(configurationEnricher));
			this.quickJumps.ForEach(quickJumpGroup => quickJumpGroup.EnrichConfiguration(configurationEnricher));
		}

        private string name;
		private string version;
        private string portalLogo;
        private string menuStyle = "touch";

        private bool restrictTabletMenu = true;

        private List<IndexButton> indexButtons = new List<IndexButton>();
        private List<OmniBoxSearch> omniBoxSearches = new List<OmniBoxSearch>();
        private List<QuickJumpGroup> quickJumps = new List<QuickJumpGroup>();
		/// <summary>
		/// Stays null after the parameterless constructor, or when reading failed before the
		/// reception step, until EnrichConfiguration fills it; the Reception property can therefore
		/// return null.
		/// </summary>
		private Reception reception = null;
        private List<Floor> floors = new List<Floor>();
        private List<Report> reports = new List<Report>();
        private Errors errors = new Errors();

		public string Name
		{
			get  { return this.name;  }
			set  { this.name = value; }
		}

		public string Version
		{
			get  { return this.version;  }
			set  { this.version = value; }
		}

        public string MenuStyle
        {
            get { return this.menuStyle; }
            set { this.menuStyle = value; }
        }

        public string PortalLogo
        {
            get { return this.portalLogo; }
            set { this.portalLogo = value; }
        }

        public bool RestrictTabletMenu
        {
            get { return this.restrictTabletMenu; }
            set { this.restrictTabletMenu = value; }
        }

        /// <summary>
        /// The list properties have no setters but return the live lists, so callers can still add
        /// or remove items.
        /// </summary>
        public List<IndexButton> IndexButtons
        {
            get {return this.indexButtons;}
        }

        public List<OmniBoxSearch> OmniBoxSearches
        {
            get { return this.omniBoxSearches; }
        }

        public List<QuickJumpGroup> QuickJumps
        {
            get { return this.quickJumps; }
        }

        public  Reception Reception
        {
            get {return this.reception;}
        }

        public List<Floor> Floors
        {
            get {return this.floors;}
        }

        public List<Report> Reports
        {
            get { return this.reports; }
        }

        public Errors Errors
        {
            get { return this.errors; }
        }
	}
}
