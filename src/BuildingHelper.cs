/*
 * Looks up parts of a building layout XML document by XPath: floors under Building/Floors, rooms
 * in a floor, content elements and their controllers in a room, index buttons, and grouped quick
 * jumps. Many lookups come in two forms. One builds the full path from the document root using
 * floor and room IDs. The other starts from a floor or room node found earlier, so callers can
 * walk down without repeating the outer path. The document given to the constructor is the only
 * state, and no query changes it.
 */
using System.Xml;

namespace Silver.Configuration
{
	public class BuildingHelper
	{

		/// <summary>
		/// Every root-based query runs against this document, so a null document makes those calls
		/// throw.
		/// </summary>
		private XmlDocument buildingDocument = null;

		public BuildingHelper(XmlDocument buildingDocument)
		{
			this.buildingDocument = buildingDocument;
		}

		public XmlNodeList GetFloorNodes()
		{
			return buildingDocument.SelectNodes("Building/Floors/Floor");
		}

		public XmlNode GetFloorNode(string floorID)
		{
			// The ID is pasted into the XPath between single quotes as given, and SelectSingleNode
			// returns null when no floor matches.
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']", floorID));
		}

		public XmlNode GetRoomNodes(string floorID)
		{
			// SelectSingleNode yields only the first Room under that floor, or null, not the whole
			// set.
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']/Rooms/Room", floorID));
		}

		public XmlNode GetRoomNodes(XmlNode nodFloor)
		{
			// The path is relative, so nodFloor must be a Floor element whose Rooms child holds
			// the rooms.
			return nodFloor.SelectSingleNode("Rooms/Room");
		}
		
		public XmlNode GetRoomNode(string floorID, string roomID)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']/Rooms/Room[@roomID='{1}']", floorID, roomID));
		}

		public XmlNode GetRoomNode(XmlNode nodFloor, string roomID)
		{
			return nodFloor.SelectSingleNode(string.Format("Rooms/Room[@roomID='{0}']", roomID));
		}
			
		public XmlNode GetRoomContentNode(string floorID, string roomID, string contentType)
		{
			// contentType is used as a raw element step: floor '1', room 'A' and contentType
			// 'Lights' give Building/Floors/Floor[@floorID='1']/Rooms/Room[@roomID='A']/Lights.
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']/Rooms/Room[@roomID='{1}']/{2}", floorID, roomID, contentType));
		}

		public XmlNode GetRoomContentNode(XmlNode nodRoom, string contentType)
		{
			return nodRoom.SelectSingleNode(contentType);
		}

		public XmlNode GetRoomContentControllerNodes(string floorID, string roomID, string contentType)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']/Rooms/Room[@roomID='{1}']/{2}/Controllers/Controller", floorID, roomID, contentType));
		}

		public XmlNode GetRoomContentControllerNodes(XmlNode nodRoom, string contentType)
		{
			return nodRoom.SelectSingleNode(string.Format("{0}/Controllers/Controller", contentType));
		}

		public XmlNode GetRoomContentControllerNode(string floorID, string roomID, string contentType, string displayName)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/Floors/Floor[@floorID='{0}']/Rooms/Room[@roomID='{1}']/{2}/Controllers/Controller[@uiName='{3}']", floorID, roomID, contentType, displayName));
		}

		public XmlNode GetRoomContentControllerNode(XmlNode nodRoom, string contentType, string displayName)
		{
			return nodRoom.SelectSingleNode(string.Format("{0}/Controllers/Controller[@uiName='{1}']", contentType, displayName));
		}

		public XmlNodeList GetIndexButtonNodes()
		{
			return buildingDocument.SelectNodes("Building/IndexButtons/IndexButton");
		}

		public XmlNode GetIndexButtonNode(string uiName)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/IndexButtons/IndexButton[@uiName='{0}']", uiName));
		}

		public XmlNodeList GetQuickJumpGroupNodes()
		{
			return buildingDocument.SelectNodes("Building/QuickJumps/QuickJumpGroup");
		}

		public XmlNode GetQuickJumpGroupNode(string displayValue)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/QuickJumps/QuickJumpGroup[@displayValue='{0}']", displayValue));
		}

		public XmlNodeList GetQuickJumpNodes(string quickJumpGroup)
		{
			// SelectNodes gathers the QuickJump children of every group whose displayValue
			// matches, so groups sharing a name have their jumps merged.
			return buildingDocument.SelectNodes(string.Format("Building/QuickJumps/QuickJumpGroup[@displayValue='{0}']/QuickJump", quickJumpGroup));
		}
		
		public XmlNode GetQuickJumpNode(string quickJumpGroup, string displayValue)
		{
			return buildingDocument.SelectSingleNode(string.Format("Building/QuickJumps/QuickJumpGroup[@displayValue='{0}']/QuickJump[@displayValue='{1}']", quickJumpGroup, displayValue));
		}


	}
}
