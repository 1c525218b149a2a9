/*
 * Represents one room read from an XML element: five required attributes give its id, display name
 * and three flags, and optional Security, Who, What and Actions children become nested
 * configuration objects. EnrichConfiguration passes the enricher on to whichever of those children
 * exist, so it must run after construction for their lookups to be filled.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable]
    public class Room : IEnrichConfiguration
    {
        //room
        private string roomID;
        private string uiName;
        private bool internalAllowed;
        private bool externalAllowed;
        private bool active;

        private SecurityConfiguration security = null;
        private ControllerReferences who = null;
        private ControllerReferences what = null;
        private ControllerReferences actions = null;

        /// <summary>
        /// Leaves every field null or false, and the nested objects then stay null because their
        /// properties have no setters.
        /// </summary>
        public Room()
        {
        }
        public Room(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // All five attributes must be present or this throws; the flag values match true
                // in any casing.
                roomID = nodConfig.Attributes["roomID"].Value;
                uiName = nodConfig.Attributes["uiName"].Value;
                internalAllowed = nodConfig.Attributes["internalAllowed"].Value.ToLower() == "true";
                externalAllowed = nodConfig.Attributes["externalAllowed"].Value.ToLower() == "true";
                active = nodConfig.Attributes["active"].Value.ToLower() == "true";

                // Each child is optional and, when present, the first matching direct child
                // element is used; Security is read as a plain SecurityConfiguration, so its
                // method attribute is required.
                if (nodConfig.SelectSingleNode("Security") != null) this.security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));
                if (nodConfig.SelectSingleNode("Who") != null)
                {
                    who = new ControllerReferences(nodConfig.SelectSingleNode("Who"));
                }
                if (nodConfig.SelectSingleNode("What") != null)
                {
                    what = new ControllerReferences(nodConfig.SelectSingleNode("What"));
                }
                if (nodConfig.SelectSingleNode("Actions") != null)
                {
                    actions = new ControllerReferences(nodConfig.SelectSingleNode("Actions"));
                }
            }
        }


        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if (security != null) security.EnrichConfiguration(configurationEnricher);
            if (who != null) who.EnrichConfiguration(configurationEnricher);
            if (what != null) what.EnrichConfiguration(configurationEnricher);
            if (actions != null) actions.EnrichConfiguration(configurationEnricher);
        }


        public string RoomID
        {
            get { return roomID; }
            set { roomID = value; }
        }
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }
        public bool InternalAllowed
        {
            get { return internalAllowed; }
            set { internalAllowed = value; }
        }
        public bool ExternalAllowed
        {
            get { return externalAllowed; }
            set { externalAllowed = value; }
        }
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        public SecurityConfiguration Security { get { return security; } }
        public ControllerReferences Who { get { return who; } }
        public ControllerReferences What { get { return what; } }
        public ControllerReferences Actions { get { return actions; } }

        /// <summary>
        /// Builds a new list on each call, always holding three entries in the order who, what,
        /// actions; an entry is null when its element was missing.
        /// </summary>
        public List<ControllerReferences> ControllerList { get { return new List<ControllerReferences>() { who, what, actions }; } }
        /// <summary>
        /// Not set by either constructor.
        /// </summary>
        public bool Expanded { get; set; }

    }

}
