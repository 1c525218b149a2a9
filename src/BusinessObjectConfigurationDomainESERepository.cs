/*
 * Holds the repository settings for a business object whose domain is ESERepository: a numeric
 * term id and a business component name read from XML, plus other strings that only the property
 * setters fill. Parse problems are recorded in this object's own Errors rather than thrown.
 */
#region Using Directives
using System;
using System.Xml;
using Silver.Cache.Interfaces;
using Silver.Core;
using Silver.Rules;
using System.Xml.Serialization;
#endregion

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for BusinessObjectConfigurationDomainESERepository.
	/// </summary>
    [Serializable]
	public class BusinessObjectConfigurationDomainESERepository
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomainESERepository()
		{
		}
		public BusinessObjectConfigurationDomainESERepository(XmlNode nodConfig)
		{
			// A null node yields TermID 0 and an empty BusinessComponentName without any error.
			if (nodConfig == null)
			{
				return;
			}

			try
			{
				// termID is read first, so a non-integer value such as "abc" throws
				// FormatException before businessComponentName is read. If termID parses but
				// businessComponentName is absent, TermID keeps the parsed value and the name
				// stays empty.
				this.termID = int.Parse(nodConfig.Attributes["termID"].Value);
				this.businessComponentName = nodConfig.Attributes["businessComponentName"].Value;
			}
			catch(Exception ex)
			{
				// Each message is prefixed with the class name, unlike the ESCRepository messages,
				// which carry only the exception text.
				errors.Add(new Silver.Core.Error("Error reading BusinessObjectConfigurationDomainESERepository: "+ex.Message));
			}		
		}

		#endregion

		#region Public Methods

		#endregion

		#region Getters and Setters

		public Silver.Core.Errors Errors 
		{ 
			get { return this.errors; } 
			set { this.errors = value; } 
		}
		public int TermID 
		{ 
			get { return this.termID; } 
			set { this.termID = value; } 
		}
		public string BusinessComponentName 
		{ 
			get { return this.businessComponentName; } 
			set { this.businessComponentName = value; } 
		}
		public string SilverConfigurationServerAddress 
		{ 
			get { return this.silverConfigurationServerAddress; } 
			set { this.silverConfigurationServerAddress = value; } 
		}
		public string SilverBusinessControllerConfigurationFileName 
		{ 
			get { return this.silverBusinessControllerConfigurationFileName; } 
			set { this.silverBusinessControllerConfigurationFileName = value; } 
		}
		public string OleDBConnectionString 
		{ 
			get { return this.oleDBConnectionString; } 
			set { this.oleDBConnectionString = value; } 
		}
		public string Identifier 
		{ 
			get { return this.identifier; } 
			set { this.identifier = value; } 
		}

		#endregion

		#region Private Fields

		private string businessComponentName = "";
		private int termID = 0;
		private string silverConfigurationServerAddress = "";
		private string silverBusinessControllerConfigurationFileName = "";
		/// <summary>
		/// Starts null, while the other strings start empty.
		/// </summary>
		private string oleDBConnectionString;
		private string identifier = "";

		private Silver.Core.Errors errors = new Silver.Core.Errors();

        #endregion
    }
}
