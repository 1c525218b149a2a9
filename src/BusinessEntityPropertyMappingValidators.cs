/*
 * Reads a property's validation settings from an XML config node and exposes them through
 * IRuleBusinessEntityPropertyMappingValidators. The settings cover a required flag with an
 * optional method caller, and server-side validation given as a flag, method caller, function
 * text, error message and domain values. A serverValidationFunction starting with "BasementCall:"
 * is also resolved into a BasementCallConfiguration. Exceptions while reading are recorded in
 * Errors, and later settings keep their defaults.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Models.Actions;
using Silver.Rules.Interfaces;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingValidators : IRuleBusinessEntityPropertyMappingValidators
	{
		private bool requiredField = false;
		private MethodCallerAction requiredFieldMethod;

		private bool serverValidation = false;
		private MethodCallerAction serverValidationMethod;
		private string serverValidationFunction = "";
		private string serverValidationErrorMessage = "";
		private string serverValidationDomain = "";
		private string serverValidationDomainIdentifier = "";
		private BasementCallConfiguration serverValidationBasementCall = null;
		private Errors errors = new Errors();

		public BusinessEntityPropertyMappingValidators()
		{}

		public BusinessEntityPropertyMappingValidators(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					if (nodConfig.Attributes["requiredField"] != null)
					{
						// Compared exactly, so only lower-case "true" sets the flag, while
						// serverValidation below is lower-cased first and accepts "True" as well.
						requiredField = nodConfig.Attributes["requiredField"].Value == "true";
					}
					this.requiredFieldMethod = nodConfig.TryParse<MethodCallerAction>("RequiredFieldMethod");
					if (nodConfig.Attributes["serverValidation"] != null)
						serverValidation = nodConfig.Attributes["serverValidation"].Value.ToLower() == "true";
					this.serverValidationMethod = nodConfig.TryParse<MethodCallerAction>("ServerValidationMethod");
					if (nodConfig.Attributes["serverValidationFunction"] != null)
					{
						serverValidationFunction = nodConfig.Attributes["serverValidationFunction"].Value;
						// The raw text stays in ServerValidationFunction. The call is resolved
						// whether or not the serverValidation flag is true, because the two
						// attributes are read independently.
						if (this.serverValidationFunction.StartsWith("BasementCall:"))
							this.serverValidationBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.serverValidationFunction, nodConfig.OwnerDocument);
					}
					if (nodConfig.Attributes["serverValidationErrorMessage"] != null)
						serverValidationErrorMessage = nodConfig.Attributes["serverValidationErrorMessage"].Value;
					// The basementDomain and basementDomainIdentifier attributes are stored as
					// ServerValidationDomain and ServerValidationDomainIdentifier.
					if (nodConfig.Attributes["basementDomain"] != null)
						serverValidationDomain = nodConfig.Attributes["basementDomain"].Value;
					if (nodConfig.Attributes["basementDomainIdentifier"] != null)
						serverValidationDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}
			}
		}

		/// <summary>
		/// RequiredField and RequiredFieldMethod have no setters, so only the constructor sets
		/// them.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "requiredField")]
		public bool RequiredField
		{
			get{return requiredField;}
		}

		public MethodCallerAction RequiredFieldMethod
		{
			get{return this.requiredFieldMethod;}
		}

		public bool ServerValidation
		{	
			get{return serverValidation;}
			set{serverValidation = value;}
		}
		public MethodCallerAction ServerValidationMethod
		{	
			get{return serverValidationMethod;}
			set{serverValidationMethod = value;}
		}

		public string ServerValidationFunction
		{
			get{return serverValidationFunction;}
			set{serverValidationFunction = value;}
		}

		public BasementCallConfiguration ServerValidationBasementCall
		{
			get{return this.serverValidationBasementCall;}
		}

		public string ServerValidationErrorMessage
		{
			get{return serverValidationErrorMessage;}
			set{serverValidationErrorMessage = value;}
		}

		public string ServerValidationDomain
		{
			get{return serverValidationDomain;}
			set{serverValidationDomain = value;}
		}

		public string ServerValidationDomainIdentifier
		{
			get{return serverValidationDomainIdentifier;}
			set{serverValidationDomainIdentifier = value;}
		}

		public Errors Errors
		{
			get{return errors;}
			set{errors = value;}
		}
	}
}
