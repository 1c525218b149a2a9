/*
 * Holds a topic name and a topic item name read from attributes of a configuration node, and
 * records a read failure in an Errors list instead of throwing.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class ExactOnlineBaseEntityConfiguration
	{
		private string topicName = "";
		private string topicItemName = "";
		private Errors errors = new Errors();


		public ExactOnlineBaseEntityConfiguration(){}
		public ExactOnlineBaseEntityConfiguration(XmlNode nodConfig) 
		{
			if (nodConfig != null) 
			{
				try 
				{
					// A missing attribute makes the indexer return null, so .Value throws and the
					// catch records it. If only topicItemName is absent, topicName is already set.
					topicName = nodConfig.Attributes["topicName"].Value;
					topicItemName = nodConfig.Attributes["topicItemName"].Value;
				} 
				catch (Exception ex) 
				{
					errors.Add(new Error("Error reading ExactOnlineBaseEntityConfiguration: " + ex.Message));
				}
			}
		}

		#region Properties

		#region Errors

		public Errors Errors 
		{
			get { return errors; }
			set { errors = value; }
		}
		#endregion
		#region TopicName

		public string TopicName 
		{
			get { return topicName; }
			set { topicName = value; }
		}
		#endregion
		#region TopicItemName

		public string TopicItemName 
		{
			get { return topicItemName; }
			set { topicItemName = value; }
		}
		#endregion
		#endregion
	}
}
