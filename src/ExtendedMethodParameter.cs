/*
 * Reads an extended method parameter's name, source and data type from XML attributes;
 * ExtendedMethodParameters is a plain list of them.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	[Serializable]
	public class ExtendedMethodParameter
	{
		private string name;
  		private string source;
		private string dataType;

		public ExtendedMethodParameter()
		{
		}

		public ExtendedMethodParameter(XmlNode nodConfig)
		{
			// There is no try block here, so a missing attribute throws out of the constructor to
			// the caller.
			if (nodConfig != null)
			{
				name = nodConfig.Attributes["name"].Value;
				source = nodConfig.Attributes["source"].Value;
				dataType = nodConfig.Attributes["dataType"].Value;
			}
		}

		public string Name
		{
			get { return name; }
		}

		public string DataType
		{
			get { return dataType; }
			set { dataType = value; }
		}
	}
	
	[Serializable]
	public class ExtendedMethodParameters : System.Collections.Generic.List<ExtendedMethodParameter>
	{
		public ExtendedMethodParameters() : base()
		{
		}
	}
}
