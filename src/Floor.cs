/*
 * Builds a building floor from XML: its ID, name, access flags and active state, an optional
 * security block and its rooms. EnrichConfiguration passes the enricher to the security block
 * first, then to each room in document order.
 */
using System;
using System.Xml;
using Silver.Core;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class Floor : IEnrichConfiguration
	{
		private string floorID;
		private string uiName;
		private bool internalAllowed;
		private bool externalAllowed;
		private bool active;
		private SecurityConfiguration security = null;
		private List<Room> rooms = new List<Room>();

		public Floor()
		{
		}

		public Floor(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				// All five attributes are required, and a missing one throws out of the
				// constructor; the flags compare case-insensitively with "true".
				floorID = nodConfig.Attributes["floorID"].Value;
				uiName = nodConfig.Attributes["uiName"].Value;
				internalAllowed = nodConfig.Attributes["internalAllowed"].Value.ToLower() == "true";
				externalAllowed = nodConfig.Attributes["externalAllowed"].Value.ToLower() == "true";
				active = nodConfig.Attributes["active"].Value.ToLower() == "true";

				if (nodConfig.SelectSingleNode("Security") != null)
					security = new SecurityConfiguration(nodConfig.SelectSingleNode("Security"));

				// Without a Rooms element the node list is empty, so rooms stays empty.
				foreach (XmlNode roomNode in nodConfig.SelectNodes("Rooms/Room"))
				{
					rooms.Add(new Room(roomNode));
				}
			}
		}

		public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
		{
			if (security != null) security.EnrichConfiguration(configurationEnricher);

			foreach (Room room in rooms)
			{
				room.EnrichConfiguration(configurationEnricher);
			}
		}

		public string FloorID
        {
			get { return floorID; }
			set { floorID = value; }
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

		public SecurityConfiguration Security
		{
			get { return security; }
		}

		public List<Room> Rooms
        {
			get { return rooms; }
		}

		/// <summary>
		/// Not read from XML; false until a caller sets it.
		/// </summary>
		public bool Expanded
        {
			get; set;
        }
	}
}
