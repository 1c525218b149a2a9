/*
 * Holds the repository settings for a business object whose domain is ESCRepository: a numeric
 * term id and a business component name read from XML, plus further strings that are only set
 * through the properties. Parse failures go into this object's own Errors collection.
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
    [Serializable]
	public class BusinessObjectConfigurationDomainESCRepository
	{
		#region Constructors and Destructors

		public BusinessObjectConfigurationDomainESCRepository()
		{
		}
		/// <summary>
		/// Requires an integer termID attribute and a businessComponentName attribute. If either is
		/// missing or termID is not an integer, the message is recorded in Errors.
		/// </summary>
		public BusinessObjectConfigurationDomainESCRepository(XmlNode nodConfig)
		{
			// A null node returns with TermID 0, BusinessComponentName empty and no error.
			if (nodConfig == null)
			{
				return;
			}

			try
			{
				// int.Parse accepts an optional sign and surrounding whitespace, so " 42 " gives
				// 42, while "4.2" throws FormatException and "3000000000" throws
				// OverflowException. After such a failure BusinessComponentName is never read and
				// stays empty.
				this.termID = int.Parse(nodConfig.Attributes["termID"].Value);
				this.businessComponentName = nodConfig.Attributes["businessComponentName"].Value;
			}
			catch(Exception ex)
			{
				// Records the raw exception text with no prefix, so a missing attribute shows up
				// as the NullReferenceException message.
				errors.Add(new Silver.Core.Error(ex.Message));
			}		
		}

		#endregion

		#region Public Methods

		#endregion

		#region Getters and Setters

		public int TermID 
		{ 
			get { return termID; } 
			set { termID = value; } 
		}
		public Silver.Core.Errors Errors 
		{ 
			get { return this.errors; } 
			set { this.errors = value; } 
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
		/// Starts null, unlike the other string fields, which start empty.
		/// </summary>
		private string oleDBConnectionString;
		private string identifier = "";

		private Silver.Core.Errors errors = new Silver.Core.Errors();

		#endregion

	}
}
