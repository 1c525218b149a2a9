/*
 * Holds one OData service connection that is read from a configuration element's attributes and
 * written back as XML. The constructor reads the attributes. Encrypt and Decrypt rewrite the base
 * URL and the client credentials in place. CreateNode and UpdateNode both use WriteSettings to
 * emit meta and authorizationProfileId. ServiceRootURL joins baseURL with serviceBase after
 * filling its placeholders from ExtendedProperties, and RegisterNode keeps the registered field
 * and the node's registered attribute in step.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;

using Silver.Security;

namespace Silver.Configuration
{
	public class SilverSolutionDomainOData : IEncryption, IDomainRegistration
	{
		/// <summary>
		/// Stays null until a meta attribute is read or Meta is set. WriteSettings writes null as
		/// an empty attribute, so after a save and reload this field holds "" instead.
		/// </summary>
		private string meta = null;
		private string domain = "OData";
		private string identifier = "";
		private string baseURL = "";
		/// <summary>
		/// The XML methods of this class neither read nor write this field; it is set through
		/// ServiceBase or by a derived class. When it is empty, ServiceRootURL returns BaseURL
		/// unchanged.
		/// </summary>
		protected string serviceBase = "";

		private string clientID = "";
		private string clientSecret = "";

		protected bool registered = false;
		/// <summary>
		/// Supplies the values for {key} placeholders in serviceBase; nothing in this class fills
		/// it from XML.
		/// </summary>
		private NameValueCollection extendedProperties = new NameValueCollection();
            
		public SilverSolutionDomainOData()
		{
		}

		public SilverSolutionDomainOData(XmlNode nodConfig)
        {
			// A missing authorizationProfileId attribute leaves the property null, and
			// WriteSettings then treats it as absent.
			AuthorizationProfileId = nodConfig.Attributes["authorizationProfileId"]?.Value;
            // The identifier attribute is required: if it is missing, this line throws
            // NullReferenceException, unlike the optional attributes around it, which fall back to
            // "".
            identifier = nodConfig.Attributes["identifier"].Value;
			baseURL = (nodConfig.Attributes["baseURL"] != null) ? nodConfig.Attributes["baseURL"].Value : "";

			clientID = (nodConfig.Attributes["clientID"] != null) ? nodConfig.Attributes["clientID"].Value : "";
			clientSecret = (nodConfig.Attributes["clientSecret"] != null) ? nodConfig.Attributes["clientSecret"].Value : "";

			if (nodConfig.Attributes["meta"] != null) meta = nodConfig.Attributes["meta"].Value;
			// The comparison ignores case, so "True" or "TRUE" also mark the domain registered;
			// any other text leaves it false.
			if (nodConfig.Attributes["registered"] != null) registered = (nodConfig.Attributes["registered"].Value.ToLower() == "true");
		}
		
        /// <summary>
        /// Replaces baseURL, clientID and clientSecret with the encryptor's output, while
        /// identifier, meta and AuthorizationProfileId stay as they are. Decrypt reverses exactly
        /// these three fields.
        /// </summary>
        public void Encrypt(IEncryptor encryptor)
        {
			baseURL = encryptor.Encrypt(baseURL);

			clientID = encryptor.Encrypt(clientID);
			clientSecret = encryptor.Encrypt(clientSecret);
		}
				
        public void Decrypt(IDecryptor decryptor)
        {
			baseURL = decryptor.Decrypt(baseURL);

			clientID = decryptor.Decrypt(clientID);
			clientSecret = decryptor.Decrypt(clientSecret);
		}
                
		/// <summary>
		/// Sets the field and mirrors it on the node. True adds or overwrites registered="true".
		/// False deletes the attribute instead of writing "false", and the constructor reads a
		/// missing attribute back as false.
		/// </summary>
		void IDomainRegistration.RegisterNode(XmlNode nodDomainOData, bool value)
		{
			registered = value;
			XmlAttribute attribute = nodDomainOData.Attributes["registered"];

			if (registered)
			{
				if (attribute == null)
				{
					attribute = nodDomainOData.OwnerDocument.CreateAttribute("registered");
					nodDomainOData.Attributes.Append(attribute);
				}
				attribute.Value = "true";
			}
			else
			{
				if(attribute != null)
				{
					nodDomainOData.Attributes.Remove(attribute);
				}
			}
		}
		
		public virtual XmlNode CreateNode(XmlDocument docApplication)
		{
			return CreateNode(docApplication, "OData");
		}

		/// <summary>
		/// Lets a derived type reuse the same attribute layout under its own element name, which is
		/// how the public overload produces an OData element.
		/// </summary>
		protected XmlNode CreateNode(XmlDocument docApplication, string domainNodeName)
		{
			XmlElement nodDomainOData = docApplication.CreateElement(domainNodeName);

			XmlAttribute attIdentifier = docApplication.CreateAttribute("identifier");
			attIdentifier.Value = identifier;
			nodDomainOData.Attributes.Append(attIdentifier);

			XmlAttribute attBaseURL = docApplication.CreateAttribute("baseURL");
			attBaseURL.Value = baseURL;
			nodDomainOData.Attributes.Append(attBaseURL);

			WriteSettings(nodDomainOData);
			return nodDomainOData;
		}

		public virtual void UpdateNode(XmlNode nodODate)
		{
			// The identifier attribute must already exist, whereas SetAttribute below creates
			// baseURL when it is missing. If the node is not an element, the casts throw
			// InvalidCastException.
			nodODate.Attributes["identifier"].Value = identifier;

			((XmlElement)nodODate).SetAttribute("baseURL", baseURL);

			WriteSettings((XmlElement)nodODate);
		}

		/// <summary>
		/// Removes the client credentials on every write, so they exist only in memory after
		/// construction. authorizationProfileId is dropped when it is null or whitespace.
		/// </summary>
		private void WriteSettings(XmlElement node)
        {
			node.SetAttribute("meta", Meta ?? "");
			if (!string.IsNullOrWhiteSpace(AuthorizationProfileId))
			{
				node.SetAttribute("authorizationProfileId", AuthorizationProfileId);
			} else
			{
				node.RemoveAttribute("authorizationProfileId");
			}

			node.RemoveAttribute("clientID");
			node.RemoveAttribute("clientSecret");
		}

		public string Domain
		{
			get { return domain; }
		}
		
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}
		
		public string BaseURL
		{
			get { return baseURL; }
			set { baseURL = value; }
		}

		public string ServiceBase
		{
			get { return serviceBase; }
			set { serviceBase = value; }
		}

		public string Meta
		{
			get { return meta; }
			set { meta = value; }
		}

		public string AuthorizationProfileId
		{
			get;
			set;
		}


		public string ClientID
		{
			get { return clientID; }
			set { clientID = value; }
		}

		public string ClientSecret
		{
			get { return clientSecret; }
			set { clientSecret = value; }
		}

		public NameValueCollection ExtendedProperties
		{
			get { return extendedProperties; }
		}

		/// <summary>
		/// Derived types override this value, and SilverSolutionDomains uses it to choose the
		/// container element when saving.
		/// </summary>
		public virtual string ODataType
        {
			get { return "OData"; }
        }

		public string ServiceRootURL
        {
			get
            {
				// Example: a base whose path ends in /api/, serviceBase {division}/crm and
				// division=7 give /api/7/crm after Uri resolution. Without the trailing slash on
				// the base, Uri replaces its last segment and yields /7/crm.
				if (serviceBase.Length == 0) return BaseURL;
				else
                {
					string resource = serviceBase;
					// Enumerating a NameValueCollection yields its keys. Placeholders with no
					// matching key stay in the text as written.
					foreach (string key in extendedProperties)
					{
						resource = resource.Replace("{" + key + "}", extendedProperties[key]);
					}
					// Throws UriFormatException when baseURL is not an absolute URI.
					return new Uri(new Uri(baseURL), resource).ToString();
                }
            }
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
