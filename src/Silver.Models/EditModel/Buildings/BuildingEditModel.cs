/*
 * Plain data that describes a portal building for the editor: its name, version, menu style and
 * logo, a list of index buttons, and a reception with start pages, support contacts, display flags
 * and per-user redirect addresses. The classes hold no logic; object-typed properties stay null
 * until set, except the button list, which starts empty.
 */
using System.Collections.Generic;

namespace Silver.Models.EditModel.Buildings
{
	/// <summary>
	/// The editor's model of a portal building.
	/// </summary>
	public class BuildingEditModel
	{
		public string Name { get; set; }
		public string Version { get; set; }
		public string MenuStyle { get; set; }
		public string PortalLogo { get; set; }
		/// <summary>
		/// Null until assigned, so readers must check it before reaching Buttons.
		/// </summary>
		public IndexButtons IndexButtons { get; set; }
		public Reception Reception { get; set; }
	}

	public class IndexButtons
	{
		/// <summary>
		/// Starts as an empty list, so adding buttons needs no prior allocation.
		/// </summary>
		public List<IndexButton> Buttons { get; set; } = new List<IndexButton>();
	}

	public class IndexButton
	{
		public string UiName { get; set; }
		public string Tooltip { get; set; }
		public string ControllerName { get; set; }
		public string AlternateURL { get; set; }
		/// <summary>
		/// Like every bool in these classes, false unless set.
		/// </summary>
		public bool Active { get; set; }
		public string Icon { get; set; }
		public bool NewWindow { get; set; }
		public BSecurity Security { get; set; }
	}

	public class BSecurity
	{
		public string Method { get; set; }
		public string Domain { get; set; }
		public string Identifier { get; set; }
	}

	public class Reception
	{
		public string DisplayValue { get; set; }
		public string Url { get; set; }
		public string SynergyBaseURL { get; set; }
		public string InternalStartpage { get; set; }
		public string ExternalStartpage { get; set; }
		public string InternalMobilePage { get; set; }
		public string ExternalMobilePage { get; set; }
		public string SupportPhone { get; set; }
		public string SupportEmail { get; set; }
		public string SupportWebsite { get; set; }
		public string TawkToID { get; set; }
		public string ExitURL { get; set; }
		/// <summary>
		/// These flags default to false, so a new reception has every option off.
		/// </summary>
		public bool UseClock { get; set; }
		public bool PanelMenuInternal { get; set; }
		public bool PanelMenuExternal { get; set; }
		public bool HideTopBarInternal { get; set; }
		public bool HideTopBarExternal { get; set; }
		public bool HideMenuBarInternal { get; set; }
		public bool HideMenuBarExternal { get; set; }
		public bool ReplaceInternalPortal { get; set; }
		public bool InternalPortalHasUserSettings { get; set; }
		public bool ReplaceExternalPortal { get; set; }
		public bool ExternalPortalHasUserSettings { get; set; }
		public ReceptionSecurity Security { get; set; }
	}

	public class ReceptionSecurity
	{
		/// <summary>
		/// Each user's settings are null until assigned, so a reception with Security set may still
		/// lack either one.
		/// </summary>
		public ReceptionUserSecurity InternalUser { get; set; }
		public ReceptionUserSecurity ExternalUser { get; set; }
	}

	public class ReceptionUserSecurity
	{
		public string RedirectURL { get; set; }
	}
}
