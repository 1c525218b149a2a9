/*
 * Holds a reception's portal settings: start and mobile pages for internal and external users,
 * support contacts, layout switches, security for each audience, and lists of filter masks, omni
 * box searches and info documents. It is built either from an XML node or by copying an edit
 * model's Reception. Values missing from the XML keep the field defaults set below.
 */
using Silver.Models.EditModel.Buildings;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class Reception : IEnrichConfiguration
    {
        private string displayValue;
        private string url;

        /// <summary>
        /// These "" defaults mean absent optional attributes read as empty strings; displayValue
        /// and url start null.
        /// </summary>
        private string synergyBaseUrl = "";

        private string internalStartpage = "";
        private string externalStartpage = "";

        private string internalMobilePage = "";
        private string externalMobilePage = "";
        private string supportPhone = "";
        private string supportEmail = "";
        private string supportWebsite = "";

        private string tawkToID = "";
        private string exitURL = "";

        /// <summary>
        /// These flags start false, and the XML constructor only ever sets them to true, so an
        /// attribute can enable them but never disable them.
        /// </summary>
        private bool replaceInternalPortal = false;
        private bool replaceExternalPortal = false;

        private bool internalPortalHasUserSettings = false;
        private bool externalPortalHasUserSettings = false;

        /// <summary>
        /// The only flag that defaults to true; XML can only turn it off.
        /// </summary>
        private bool useClock = true;

        /// <summary>
        /// The same enable-only rule as the portal flags, but the XML checks below for these are
        /// case-sensitive.
        /// </summary>
        private bool panelMenuInternal = false;
        private bool panelMenuExternal = false;
        private bool hideTopBarInternal = false;
        private bool hideTopBarExternal = false;
        private bool hideMenuBarInternal = false;
        private bool hideMenuBarExternal = false;

        /// <summary>
        /// Null until a Security/InternalUser or Security/ExternalUser element, or the edit model's
        /// security, supplies one. EnrichConfiguration skips a null section.
        /// </summary>
        private ReceptionSecurity internalUserSecurity = null;
        private ReceptionSecurity externalUserSecurity = null;
        /// <summary>
        /// Created empty, so EnrichConfiguration and callers can enumerate them even when the XML
        /// has no such sections. The edit-model constructor never fills them.
        /// </summary>
        private List<FilterMask> filterMasks = new List<FilterMask>();
        private List<OminBoxSearchItem> omniBoxList = new List<OminBoxSearchItem>();
        private List<InfoDocument> infoDocuments = new List<InfoDocument>();

        public Reception()
        {

        }

        /// <summary>
        /// Reads every setting from the node's attributes and child elements, and a null node
        /// leaves all defaults. There is no try/catch, so an exception from a required attribute or
        /// a child constructor reaches the caller.
        /// </summary>
        public Reception(XmlNode nodConfig)
        {
            if(nodConfig != null)
            {
                // displayValue and url are required; without either one, the Value read throws
                // before anything else is parsed.
                displayValue = nodConfig.Attributes["displayValue"].Value;
                url = nodConfig.Attributes["url"].Value;
                // The attribute is spelled synergyBaseURL, with upper-case URL, while the field is
                // synergyBaseUrl.
                if (nodConfig.Attributes["synergyBaseURL"] != null) synergyBaseUrl = nodConfig.Attributes["synergyBaseURL"].Value;
                
                if (nodConfig.Attributes["internalStartpage"] != null) internalStartpage = nodConfig.Attributes["internalStartpage"].Value;
                // The nested ifs set the flag only when the value is "true" in any case. So "TRUE"
                // enables it, while "yes" or "1" leave the false default.
                if (nodConfig.Attributes["internalPortalHasUserSettings"] != null) if (nodConfig.Attributes["internalPortalHasUserSettings"].Value.ToLower() == "true") internalPortalHasUserSettings = true;
                if (nodConfig.Attributes["replaceInternalPortal"] != null) if (nodConfig.Attributes["replaceInternalPortal"].Value.ToLower() == "true") replaceInternalPortal = true;

                if (nodConfig.Attributes["externalStartpage"] != null) externalStartpage = nodConfig.Attributes["externalStartpage"].Value;
                if (nodConfig.Attributes["replaceExternalPortal"] != null) if (nodConfig.Attributes["replaceExternalPortal"].Value.ToLower() == "true") replaceExternalPortal = true;
                if (nodConfig.Attributes["externalPortalHasUserSettings"] != null) if (nodConfig.Attributes["externalPortalHasUserSettings"].Value.ToLower() == "true") externalPortalHasUserSettings = true;

                if (nodConfig.Attributes["internalMobilePage"] != null) internalMobilePage = nodConfig.Attributes["internalMobilePage"].Value;
                if (nodConfig.Attributes["externalMobilePage"] != null) externalMobilePage = nodConfig.Attributes["externalMobilePage"].Value;
                if (nodConfig.Attributes["supportPhone"] != null) supportPhone = nodConfig.Attributes["supportPhone"].Value;
                if (nodConfig.Attributes["supportEmail"] != null) supportEmail = nodConfig.Attributes["supportEmail"].Value;
                if (nodConfig.Attributes["supportWebsite"] != null) supportWebsite = nodConfig.Attributes["supportWebsite"].Value;
                if (nodConfig.Attributes["tawkToID"] != null) tawkToID = nodConfig.Attributes["tawkToID"].Value;
                if (nodConfig.Attributes["exitURL"] != null) exitURL = nodConfig.Attributes["exitURL"].Value;
                // Only the exact lower-case text "false" turns the clock off; "False" or "0" keep
                // the default of true.
                if (nodConfig.Attributes["useClock"] != null) if (nodConfig.Attributes["useClock"].Value == "false") useClock = false;

                // These six checks compare with exact case. panelMenuInternal="true" enables the
                // panel menu, but "True" leaves it false, unlike the ToLower checks above.
                if (nodConfig.Attributes["panelMenuInternal"] != null) if (nodConfig.Attributes["panelMenuInternal"].Value == "true") panelMenuInternal = true;
                if (nodConfig.Attributes["panelMenuExternal"] != null) if (nodConfig.Attributes["panelMenuExternal"].Value == "true") panelMenuExternal = true;
                if (nodConfig.Attributes["hideTopBarInternal"] != null) if (nodConfig.Attributes["hideTopBarInternal"].Value == "true") hideTopBarInternal = true;
                if (nodConfig.Attributes["hideTopBarExternal"] != null) if (nodConfig.Attributes["hideTopBarExternal"].Value == "true") hideTopBarExternal = true;
                if (nodConfig.Attributes["hideMenuBarInternal"] != null) if (nodConfig.Attributes["hideMenuBarInternal"].Value == "true") hideMenuBarInternal = true;
                if (nodConfig.Attributes["hideMenuBarExternal"] != null) if (nodConfig.Attributes["hideMenuBarExternal"].Value == "true") hideMenuBarExternal = true;

                // The paths are relative to this node: only direct Security children, with
                // InternalUser and ExternalUser directly under them, are read. Either one may be
                // absent.
                if(nodConfig.SelectSingleNode("Security/InternalUser") != null)
                {
                    internalUserSecurity = new ReceptionSecurity(nodConfig.SelectSingleNode("Security/InternalUser"));
                }
                if (nodConfig.SelectSingleNode("Security/ExternalUser") != null)
                {
                    externalUserSecurity = new ReceptionSecurity(nodConfig.SelectSingleNode("Security/ExternalUser"));
                }
                // Each list keeps document order. Each element is parsed by its own type's
                // constructor, so the rules for a FilterMask, an omni box entry or an info
                // document live in those types.
                foreach (XmlNode nodFilterMask in nodConfig.SelectNodes("FilterMasks/FilterMask"))
                {
                    filterMasks.Add(new FilterMask(nodFilterMask));
                }
                // Each entry is built with OminBoxSearchItem, so a Search element missing name,
                // businessController or property throws out of the whole Reception constructor.
                foreach (XmlNode nodOmniBoxSearch in nodConfig.SelectNodes("OmniBox/Search"))
                {
                    omniBoxList.Add(new OminBoxSearchItem(nodOmniBoxSearch));
                }
                foreach (XmlNode xmlNode in nodConfig.SelectNodes("InfoDocuments/InfoDocument"))
                {
                    infoDocuments.Add(new InfoDocument(xmlNode));
                }

            }
        }

        /// <summary>
        /// Copies an edit model's values field by field, and a null model leaves all defaults.
        /// Values are taken as given, so a null string on the model becomes null here rather than
        /// "".
        /// </summary>
        public Reception(Models.EditModel.Buildings.Reception reception)
        {
            if (reception == null) return;

            displayValue = reception.DisplayValue;
            url = reception.Url;

            synergyBaseUrl = reception.SynergyBaseURL;

            internalStartpage = reception.InternalStartpage;
            externalStartpage = reception.ExternalStartpage;

            internalMobilePage = reception.InternalMobilePage;
            externalMobilePage = reception.ExternalMobilePage;
            supportPhone = reception.SupportPhone;
            supportEmail = reception.SupportEmail;
            supportWebsite = reception.SupportWebsite;

            tawkToID = reception.TawkToID;
            exitURL = reception.ExitURL;
            // Unlike the XML path, copied booleans can be false as well as true, so the model
            // decides every flag outright.
            useClock = reception.UseClock;

            panelMenuInternal = reception.PanelMenuInternal;
            panelMenuExternal = reception.PanelMenuExternal;
            hideTopBarInternal = reception.HideTopBarInternal;
            hideTopBarExternal = reception.HideTopBarExternal;
            hideMenuBarInternal = reception.HideMenuBarInternal;
            hideMenuBarExternal = reception.HideMenuBarExternal;

            replaceInternalPortal = reception.ReplaceInternalPortal;
            internalPortalHasUserSettings = reception.InternalPortalHasUserSettings;
            replaceExternalPortal = reception.ReplaceExternalPortal;
            externalPortalHasUserSettings = reception.ExternalPortalHasUserSettings;

            // Only the redirect URL is carried over, through the string constructor of
            // ReceptionSecurity; nothing else from the model's security is copied. The filter
            // mask, omni box and info document lists stay empty.
            if (reception.Security?.InternalUser != null) internalUserSecurity = new ReceptionSecurity(reception.Security.InternalUser.RedirectURL);
            if (reception.Security?.ExternalUser != null) externalUserSecurity = new ReceptionSecurity(reception.Security.ExternalUser.RedirectURL);
        }



        /// <summary>
        /// Visits the internal security, then the external security, then each filter mask in list
        /// order. Omni box entries and info documents take no part.
        /// </summary>
        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if(internalUserSecurity != null)
            {
                internalUserSecurity.EnrichConfiguration(configurationEnricher);
            }
            if(externalUserSecurity != null)
            {
                externalUserSecurity.EnrichConfiguration(configurationEnricher);
            }
            foreach(FilterMask filterMask in filterMasks)
            {
                filterMask.EnrichConfiguration(configurationEnricher);
            }
        }

        public string DisplayValue
        {
            get 
            { 
                return displayValue;
            }
            set 
            { 
                displayValue = value; 
            }
        }

        public string Url
        {
            get 
            { 
                return url; 
            }
            set 
            { 
                url = value; 
            }
        }

        /// <summary>
        /// Exposed as SynergyBaseUrl, while the XML attribute and the model property spell it
        /// SynergyBaseURL.
        /// </summary>
        public string SynergyBaseUrl
        {
            get
            {
                return synergyBaseUrl;
            }
            set
            {
                synergyBaseUrl = value;
            }
        }

        public string InternalStartpage
        {
            get 
            { 
                return internalStartpage; 
            }
            set 
            { 
                internalStartpage = value; 
            }
        }

        /// <summary>
        /// XML enables it with "true" in any case; the edit model may also set it to false.
        /// </summary>
        public bool ReplaceInternalPortal
        {
            get
            {
                return replaceInternalPortal;
            }
            set
            {
                replaceInternalPortal = value;
            }
        }

        public bool InternalPortalHasUserSettings
        {
            get
            {
                return internalPortalHasUserSettings;
            }
            set
            {
                internalPortalHasUserSettings = value;
            }
        }


        public string ExternalStartpage
        {
            get 
            { 
                return externalStartpage; 
            }
            set 
            { 
                externalStartpage = value; 
            }
        }
        public bool ReplaceExternalPortal
        {
            get
            {
                return replaceExternalPortal;
            }
            set
            {
                replaceExternalPortal = value;
            }
        }

        public bool ExternalPortalHasUserSettings
        {
            get 
            { 
                return externalPortalHasUserSettings; 
            }
            set 
            { 
                externalPortalHasUserSettings = value; 
            }
        }


        public string InternalMobilePage
        {
            get 
            { 
                return internalMobilePage;
            }
            set 
            { 
                internalMobilePage = value; 
            }
        }

        public string ExternalMobilePage
        {
            get 
            {
                return externalMobilePage;
            }
            set 
            { 
                externalMobilePage = value;
            }
        }

        public string SupportPhone
        {
            get 
            { 
                return supportPhone;
            }
            set 
            { 
                supportPhone = value;
            }
        }

        public string SupportEmail
        {
            get 
            {
                return supportEmail;
            }
            set
            { 
                supportEmail = value;
            }
        }

        public string SupportWebsite
        {
            get 
            {
                return supportWebsite;
            }
            set 
            { 
                supportWebsite = value;
            }
        }

        public string TawkToID
        {
            get 
            {
                return tawkToID;
            }
            set
            { 
                tawkToID = value;
            }
        }

        public string ExitURL
        {
            get 
            {
                return exitURL;
            }
            set
            {
                exitURL = value;
            }
        }

        /// <summary>
        /// True unless the XML said exactly "false" or the model set it to false.
        /// </summary>
        public bool UseClock
        {
            get 
            { 
                return useClock;
            }
            set
            { 
                useClock = value;
            }
        }

        /// <summary>
        /// From XML, only the exact lower-case value "true" sets it.
        /// </summary>
        public bool PanelMenuInternal
        {
            get 
            { 
                return panelMenuInternal; 
            }
            set 
            { 
                panelMenuInternal = value; 
            }
        }

        public bool PanelMenuExternal
        {
            get 
            {
                return panelMenuExternal;
            }
            set 
            { 
                panelMenuExternal = value;
            }
        }

        public bool HideTopBarInternal
        {
            get 
            {
                return hideTopBarInternal;
            }
            set 
            {
                hideTopBarInternal = value;
            }
        }

        public bool HideTopBarExternal
        {
            get 
            { 
                return hideTopBarExternal;
            }
            set 
            { 
                hideTopBarExternal = value;
            }
        }

        public bool HideMenuBarInternal
        {
            get 
            {
                return hideMenuBarInternal;
            }
            set 
            {
                hideMenuBarInternal = value;
            }
        }

        public bool HideMenuBarExternal
        {
            get 
            { 
                return hideMenuBarExternal;
            }
            set 
            { 
                hideMenuBarExternal = value; 
            }
        }

        /// <summary>
        /// Read-only, and null when no such section was configured, so callers must check before
        /// use.
        /// </summary>
        public ReceptionSecurity InternalUserSecurity
        {
            get 
            {
                return internalUserSecurity; 
            }
        }

        public ReceptionSecurity ExternalUserSecurity
        {
            get 
            {
                return externalUserSecurity;
            }
        }

        /// <summary>
        /// Returns the live list, so filter masks that a caller adds are also enriched by
        /// EnrichConfiguration.
        /// </summary>
        public List<FilterMask> FilterMasks
        {
            get
            {
                return filterMasks;
            }
        }

        /// <summary>
        /// A live list built from OmniBox/Search elements; it is empty after the edit-model
        /// constructor.
        /// </summary>
        public List<OminBoxSearchItem> OmniBoxList
        {
            get
            {
                return omniBoxList;
            }
        }

        /// <summary>
        /// A live list built from InfoDocuments/InfoDocument elements; it is empty after the
        /// edit-model constructor.
        /// </summary>
        public List<InfoDocument> InfoDocuments
        {
            get
            {
                return infoDocuments;
            }
        }
    }
}
