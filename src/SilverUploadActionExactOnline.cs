/*
 * Holds the identifier, topic and log flag of one upload action, read from attributes of a
 * configuration node. When a node is given, identifier and topic must be present or reading .Value
 * throws.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverUploadActionExactOnline
	{
		private string identifier = "";
		private string topic = "";
		private bool useLog = false;


		public SilverUploadActionExactOnline(){}
		public SilverUploadActionExactOnline(XmlNode nodConfig) 
		{
			if (nodConfig != null) 
			{
				identifier = nodConfig.Attributes["identifier"].Value;
				topic = nodConfig.Attributes["topic"].Value;
				// The comparison ignores case, so 'True' enables logging; any other value, or no
				// attribute, leaves it false.
				if (nodConfig.Attributes["useLog"] != null) useLog = (nodConfig.Attributes["useLog"].Value.ToLower() == "true");
			}
		}
		#region Identifier

		public string Identifier 
		{
			get { return identifier; }
			set { identifier = value; }
		}
		#endregion
		#region Topic

		public string Topic 
		{
			get { return topic; }
			set { topic = value; }
		}
		#endregion
		#region UseLog

		public bool UseLog 
		{
			get { return useLog; }
			set { useLog = value; }
		}
		#endregion
	}
}
