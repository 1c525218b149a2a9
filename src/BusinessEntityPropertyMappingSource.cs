/*
 * Reads a property's value-source settings from an XML config node: the identifier, the default
 * value and its type, optional method callers parsed through TryParse, and flags for when the
 * value applies. An identifier starting with "BasementCall:" is also resolved into a
 * BasementCallConfiguration against the owning document. Exceptions during reading are recorded in
 * Errors, and settings after the failure keep their field defaults. IdentifierResult is not filled
 * by the constructor; it holds only what callers assign.
 */
using System;
using System.Xml;
using Silver.Models.Actions;
using Silver.Core;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingSource
	{
		/// <summary>
		/// Unlike the string fields initialised to "", this one stays null when the
		/// dynamicIdentifier attribute is absent.
		/// </summary>
		private string dynamicIdentifier;
		private string identifier = "";
		private BasementCallConfiguration identifierBasementCall = null;
		private string defaultValue = "";
		/// <summary>
		/// defaultValueType and identifierType start as "dynamic", and that value remains when
		/// their attributes are absent.
		/// </summary>
		private string defaultValueType = "dynamic";
		private MethodCallerAction defaultValueMethod;
		private string basementDomain = "";
		private string basementIdentifier = "";
		private bool onAddNew = false;
		/// <summary>
		/// There is no initializer, so like the other flags this is false unless the attribute
		/// reads "true".
		/// </summary>
		private bool defaultOnLoad;
		private bool onUpdate = false;
		private bool isSignature = false;
		private Errors errors = new Errors();
		private string identifierType = "dynamic";
		private MethodCallerAction identifierMethod;
		public BusinessEntityPropertyMappingSource()
		{}

		public BusinessEntityPropertyMappingSource(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					if (nodConfig.Attributes["identifier"] != null)
					{
						identifier = nodConfig.Attributes["identifier"].Value;
						// The prefix test runs only when the identifier attribute exists, and the
						// raw text is kept in Identifier next to the resolved call.
						if (identifier.StartsWith("BasementCall:"))
							identifierBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, identifier, nodConfig.OwnerDocument);
					}
					if (nodConfig.Attributes["defaultValue"] != null)
						defaultValue = nodConfig.Attributes["defaultValue"].Value;
					if (nodConfig.Attributes["defaultValueType"] != null)
						defaultValueType = nodConfig.Attributes["defaultValueType"].Value;
					// Parsed independently of defaultValue and defaultValueType, so a method can
					// be present whatever those attributes say.
					this.defaultValueMethod = nodConfig.TryParse<MethodCallerAction>("DefaultValueMethod");
					if (nodConfig.Attributes["dynamicIdentifier"] != null)
						this.dynamicIdentifier = nodConfig.Attributes["dynamicIdentifier"].Value;
					if (nodConfig.Attributes["identifierType"] != null)
						this.identifierType = nodConfig.Attributes["identifierType"].Value;
					this.identifierMethod = nodConfig.TryParse<MethodCallerAction>("IdentifierMethod");
					// These flags compare to lower-case "true" exactly, so "True" or "TRUE" reads
					// as false.
					if (nodConfig.Attributes["defaultOnLoad"] != null)
						this.defaultOnLoad = nodConfig.Attributes["defaultOnLoad"].Value == "true";
					if (nodConfig.Attributes["onAddNew"] != null)
						this.onAddNew = nodConfig.Attributes["onAddNew"].Value == "true";
					if (nodConfig.Attributes["onUpdate"] != null)
						this.onUpdate = nodConfig.Attributes["onUpdate"].Value == "true";
					if (nodConfig.Attributes["isSignature"] != null)
						this.isSignature = nodConfig.Attributes["isSignature"].Value == "true";
					// The basementDomain and basementDomainIdentifier attributes are stored as
					// BasementDomain and BasementIdentifier.
					if (nodConfig.Attributes["basementDomain"] != null)
						this.basementDomain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null)
						this.basementIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}


			}
		}
		[System.Xml.Serialization.XmlAttribute(AttributeName = "identifier")]
		public string Identifier
		{
			get{return identifier;}
			set{identifier = value;}
		}
		/// <summary>
		/// Set when the identifier is a "BasementCall:" reference; null otherwise.
		/// </summary>
		public BasementCallConfiguration IdentifierBasementCall
		{
			get{return this.identifierBasementCall;}
		}


		[System.Xml.Serialization.XmlAttribute(AttributeName = "defaultValue")]
		public string DefaultValue
		{
			get{return defaultValue;}
			set{defaultValue = value;}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "defaultValueType")]
		public string DefaultValueType
		{
			get{return defaultValueType;}
			set{defaultValueType = value;}
		}

		public MethodCallerAction DefaultValueMethod {
			get => defaultValueMethod;
			set => defaultValueMethod = value;
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "onAddNew")]
		public bool OnAddNew
		{
			get{return onAddNew;}
			set{onAddNew = value;}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "defaultOnLoad")]
		public bool DefaultOnLoad
		{
			get{return defaultOnLoad;}
			set{defaultOnLoad = value;}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "onUpdate")]
		public bool OnUpdate
		{
			get{return onUpdate;}
			set{onUpdate = value;}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "isSignature")]
		public bool IsSignature
		{
			get{return isSignature;}
			set{isSignature = value;}
		}

		public string BasementDomain
		{
			get{return this.basementDomain;}
			set{this.basementDomain = value;}
		}
		
		public string BasementIdentifier
		{
			get{return this.basementIdentifier;}
			set{this.basementIdentifier = value;}
		}

		public Errors Errors
		{
			get{return errors;}
			set{errors = value;}
		}

		public string DynamicIdentifier {
			get => dynamicIdentifier;
			set => dynamicIdentifier = value;
		}

		public string IdentifierType {
			get => identifierType;
			set => identifierType = value;
		}

		public MethodCallerAction IdentifierMethod {
			get => identifierMethod;
			set => identifierMethod = value;
		}

		/// <summary>
		/// Not read from XML and not tied to any field here.
		/// </summary>
		public Object IdentifierResult { get; set; }
	}
}
