/*
 * Holds one filter condition read from a Constraint element: a property name, an operator, a value
 * and a data type, plus optional basement domain settings. Unlike SilverExport, the constructor
 * does not throw when an attribute is missing. It catches any exception and records a message in
 * Errors, so callers should check Errors after construction. ParamValue is never read from XML and
 * is set only through its setter.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	public class SilverExportConstraint
	{
		private string				propertyName;
		private string				_operator;
		private string				propertyValue;
		private string				dataType;
		private string				paramValue;
		/// <summary>
		/// Starts empty, and a null node or a failed read adds one entry. The setter can replace
		/// the whole list.
		/// </summary>
		private Errors				errors = new Errors();
        private BasementCallConfiguration propertyValueBasementCall = null;
        private string basementDomain = "";
        private string basementDomainIdentifier = "";
        
		public SilverExportConstraint() 
		{
		}

		public SilverExportConstraint(System.Xml.XmlNode nodConfig)
		{
			if (nodConfig != null )
			{
				try
				{
					// The four required attributes are read in this order, and a missing one stops
					// reading there. For example, a missing operator keeps propertyName, leaves
					// the value and data type null and basementDomain "", and adds "Error reading
					// SilverExportConstraint: " followed by the exception message.
					propertyName = nodConfig.Attributes["propertyName"].Value;
					_operator = nodConfig.Attributes["operator"].Value;
					propertyValue = nodConfig.Attributes["propertyValue"].Value;
					dataType = nodConfig.Attributes["dataType"].Value;
					// Besides the raw propertyValue, a case-sensitive "BasementCall:" prefix also
					// produces a call configuration built from the full string.
					if (propertyValue.StartsWith("BasementCall:")) propertyValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, propertyValue, nodConfig.OwnerDocument);
                    if (nodConfig.Attributes["basementDomain"]!=null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"]!=null) basementDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                }
				catch(Exception err)
				{
					errors.Add(new Silver.Core.Error("Error reading SilverExportConstraint: " + err.Message));
				}
			}
			else
			{
				// A null node is recorded as an error rather than thrown, so the result is an
				// empty constraint.
				errors.Add(new Silver.Core.Error("SilverExportConstraint not found."));
			}
		}

		public Core.Errors Errors
		{
			set{errors = value;}
			get{return errors;}
		}

        public Silver.Configuration.BasementCallConfiguration PropertyValueBasementCall
        {
            get { return propertyValueBasementCall; }
        }
        
		public string PropertyName
		{
			set{propertyName = value;}
			get{return propertyName;}
		}

		public string Operator
		{
			set{_operator = value;}
			get{return _operator;}
		}
		
		public string PropertyValue
		{
			set{propertyValue = value;}	
			get{return propertyValue;}
		}

		public string DataType
		{
			set{dataType= value;}
			get{return dataType;}
		}

		public string ParamValue
		{
			set{paramValue = value;}
			get{return paramValue;}
		}
        public string BasementDomain
        {
            get
            {
                return basementDomain;
            }
            set
            {
                basementDomain = value;
            }
        }

        public string BasementDomainIdentifier
        {
            get
            {
                return basementDomainIdentifier;
            }
            set
            {
                basementDomainIdentifier = value;
            }
        }
	}
}
