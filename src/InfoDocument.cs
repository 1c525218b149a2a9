/*
 * Holds one information document's metadata read from XML: id, type, controller, process, title,
 * description, document URL and two access flags. Every attribute is optional and keeps its
 * default when absent.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	public class InfoDocument
	{
        private string id = "";
        private string type = "";
        private string businessController = "";
        private string process = "";
        private string title = "";
        private string description = "";
        private string docURL = "";
        /// <summary>
        /// Defaults: login not required, and internal users only.
        /// </summary>
        private bool loginRequired = false;
		private bool internalUsersOnly = true;

        public InfoDocument()
		{
		}

		public InfoDocument(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				if (nodConfig.Attributes["id"] != null) id = nodConfig.Attributes["id"].Value;
				if (nodConfig.Attributes["type"] != null) type = nodConfig.Attributes["type"].Value;
				if (nodConfig.Attributes["businessController"] != null) businessController = nodConfig.Attributes["businessController"].Value;
				if (nodConfig.Attributes["process"] != null) process = nodConfig.Attributes["process"].Value;
				if (nodConfig.Attributes["title"] != null) title = nodConfig.Attributes["title"].Value;
				if (nodConfig.Attributes["description"] != null) description = nodConfig.Attributes["description"].Value;
				if (nodConfig.Attributes["docURL"] != null) docURL = nodConfig.Attributes["docURL"].Value;
				// These flags compare case-sensitively with "true", so "True" gives false. Because
				// internalUsersOnly defaults to true, writing it as "True" turns it off.
				if (nodConfig.Attributes["loginRequired"] != null) loginRequired = nodConfig.Attributes["loginRequired"].Value == "true";
                if (nodConfig.Attributes["internalUsersOnly"] != null) internalUsersOnly = nodConfig.Attributes["internalUsersOnly"].Value == "true";
            }
		}

        public string ID
		{
			get { return id; }
			set { id = value; }
		}

		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		public string BusinessController
		{
			get { return businessController; }
			set { businessController = value; }
		}

		public string Process
		{
			get { return process; }
			set { process = value; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public string DocURL
		{
			get { return docURL; }
			set { docURL = value; }
		}

		public bool LoginRequired
		{
			get { return loginRequired; }
			set { loginRequired = value; }
		}

		public bool InternalUsersOnly
		{
			get { return internalUsersOnly; }
			set { internalUsersOnly = value; }
		}
	}
}
