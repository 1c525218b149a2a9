/*
 * Holds one Twilio account entry that is read from a Twilio element and written back. The
 * constructor requires all five of its attributes. Encrypt and Decrypt rewrite the account SID,
 * auth token and phone number in place. CreateNode and UpdateNode write the same five attributes,
 * and RegisterNode keeps the registered flag and attribute in step.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Silver.Security;

namespace Silver.Configuration
{
	public class SilverSolutionDomainTwilio : IEncryption, IDomainRegistration
	{
		private string identifier = "";
		private string accountSid = "";
		private string authToken = "";
		private string phoneNumber = "";
		/// <summary>
		/// Its property has no setter, so the value can come only from the main attribute read by
		/// the constructor.
		/// </summary>
		private bool main = false;
		private bool registered = false;
            
		public SilverSolutionDomainTwilio()
		{
		}

		public SilverSolutionDomainTwilio(XmlNode nodConfig)
        {
            // identifier, accountSid, authToken, phoneNumber and main are all required, and any
            // one that is missing throws NullReferenceException. Only registered is optional.
            identifier = nodConfig.Attributes["identifier"].Value;
            accountSid = nodConfig.Attributes["accountSid"].Value;
            authToken = nodConfig.Attributes["authToken"].Value;
            phoneNumber = nodConfig.Attributes["phoneNumber"].Value;
			// The comparison is case-sensitive, so main="True" reads as false. This differs from
			// registered on the next line, which is lowercased before comparing.
			main = ((nodConfig.Attributes["main"].Value == "true") ? true : false);
			if (nodConfig.Attributes["registered"] != null) registered = nodConfig.Attributes["registered"].Value.ToLower() == "true";
		}
		
        /// <summary>
        /// identifier and main stay as they are. Decrypt must be given the same three fields to
        /// reverse this, and it does so in the same order.
        /// </summary>
        public void Encrypt(IEncryptor encryptor)
        {
            accountSid = encryptor.Encrypt(accountSid);
            authToken = encryptor.Encrypt(authToken);
            phoneNumber = encryptor.Encrypt(phoneNumber);
		}
				
        public void Decrypt(IDecryptor decryptor)
        {
            accountSid = decryptor.Decrypt(accountSid);
            authToken = decryptor.Decrypt(authToken);
            phoneNumber = decryptor.Decrypt(phoneNumber);
        }
                
		public XmlNode CreateNode(XmlDocument docApplication)
		{
			XmlElement nodEse = docApplication.CreateElement("Twilio");

			XmlAttribute attIdentifier = docApplication.CreateAttribute("identifier");
			attIdentifier.Value = identifier;
			nodEse.Attributes.Append(attIdentifier);

			XmlAttribute attAccountSid = docApplication.CreateAttribute("accountSid");
			attAccountSid.Value = accountSid;
			nodEse.Attributes.Append(attAccountSid);

			XmlAttribute attAuthToken = docApplication.CreateAttribute("authToken");
			attAuthToken.Value = authToken;
			nodEse.Attributes.Append(attAuthToken);

			XmlAttribute attPhoneNumber = docApplication.CreateAttribute("phoneNumber");
			attPhoneNumber.Value = phoneNumber;
			nodEse.Attributes.Append(attPhoneNumber);

			// Always written out explicitly as "true" or "false", so a node created here satisfies
			// the constructor's requirement for a main attribute.
			XmlAttribute attMain = docApplication.CreateAttribute("main");

			if (main)
				attMain.Value = "true";
			else
				attMain.Value = "false";

			nodEse.Attributes.Append(attMain);


			return nodEse;
		}

		/// <summary>
		/// Every attribute must already exist on the node; a missing one throws instead of being
		/// created.
		/// </summary>
		public void UpdateNode(XmlNode nodDomainTwilio)
		{
			nodDomainTwilio.Attributes["identifier"].Value = identifier;
			nodDomainTwilio.Attributes["accountSid"].Value = accountSid;
			nodDomainTwilio.Attributes["authToken"].Value = authToken;
            nodDomainTwilio.Attributes["phoneNumber"].Value = phoneNumber;
            if (main)
				nodDomainTwilio.Attributes["main"].Value = "true";
			else
				nodDomainTwilio.Attributes["main"].Value = "false";

		}
		
		/// <summary>
		/// False removes the attribute instead of writing "false"; the constructor reads either
		/// state as unregistered.
		/// </summary>
		void IDomainRegistration.RegisterNode(XmlNode nodDomainTwilio, bool value)
		{
			registered = value;
			XmlAttribute attribute = nodDomainTwilio.Attributes["registered"];

			if (registered)
			{
				if (attribute == null)
				{
					attribute = nodDomainTwilio.OwnerDocument.CreateAttribute("registered");
					nodDomainTwilio.Attributes.Append(attribute);
				}
				attribute.Value = "true";
			}
			else
			{
				if (attribute != null)
				{
					nodDomainTwilio.Attributes.Remove(attribute);
				}
			}
		}
		
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}
		
		public string AccountSid
		{
			get { return accountSid; }
			set { accountSid = value; }
		}
		
		public string AuthToken
		{
			get { return authToken; }
			set { authToken = value; }
		}

		public string PhoneNumber
		{
			get { return phoneNumber; }
			set { phoneNumber = value; }
		}

		public bool Main
		{
			get { return main; }
		}
		
		public bool Registered
		{
			get
			{
				return registered;
			}
		}
	}
}
