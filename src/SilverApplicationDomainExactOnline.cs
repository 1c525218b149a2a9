/*
 * Holds the client credentials and optional settings of one REST connection and moves them between
 * fields and an EOLRest XML element. The XmlNode constructor reads the element, CreateNode builds
 * a new one, and UpdateNode rewrites an existing one in place. Both writers use the attribute
 * order EOLClientID, EOLClientSecret, countryCode, baseURL, templateID, id. Encrypt and Decrypt
 * change only the client ID and secret, so encrypting before a write stores just those two
 * attributes encrypted.
 */
using System;
using System.Xml;
using Silver.Security;
using System.Collections.Generic;


namespace Silver.Configuration
{
	public class SilverApplicationDomainExactOnline : IEncryption
	{
		/// <summary>
		/// The id stays empty until read or first written. CreateNode and UpdateNode then store a
		/// new GUID here, so repeated writes keep the same id.
		/// </summary>
		private string id = "";
		private string eolClientID = "";
		private string eolClientSecret = "";
		private string countryCode = "";
		private string baseURL = "";
		private string templateID = "";
		

		public SilverApplicationDomainExactOnline(){}
		public SilverApplicationDomainExactOnline(XmlNode nodConfig) 
		{
			if (nodConfig != null) 
			{
				// EOLClientID and EOLClientSecret are required: if either attribute is absent the
				// indexer yields null and .Value throws, unlike the optional attributes checked
				// below.
				eolClientID = nodConfig.Attributes["EOLClientID"].Value;
				eolClientSecret = nodConfig.Attributes["EOLClientSecret"].Value;
				if (nodConfig.Attributes["countryCode"] != null) countryCode = nodConfig.Attributes["countryCode"].Value;
				if (nodConfig.Attributes["baseURL"] != null) baseURL = nodConfig.Attributes["baseURL"].Value;
				if (nodConfig.Attributes["templateID"] != null) templateID = nodConfig.Attributes["templateID"].Value;
	
				if (nodConfig.Attributes["id"] != null) id = nodConfig.Attributes["id"].Value;
			}
		}

		public void Encrypt(IEncryptor encryptor)
		{
			try
			{
				// An exception from the encryptor is swallowed. If only the second call fails, the
				// ID keeps its new value and the secret its old one.
				eolClientID = encryptor.Encrypt(eolClientID);
				eolClientSecret = encryptor.Encrypt(eolClientSecret);
			}
			catch (Exception){}
		}

		public void Decrypt(IDecryptor decryptor)
		{
			try
			{
				eolClientID = decryptor.Decrypt(eolClientID);
				eolClientSecret = decryptor.Decrypt(eolClientSecret);
			}
			catch (Exception){}
		}

		public XmlNode CreateNode(XmlDocument docApplication) 
		{
			XmlNode nodEOLRest = docApplication.CreateElement("EOLRest");
			
			XmlAttribute attEOLClientID = docApplication.CreateAttribute("EOLClientID");
			attEOLClientID.Value = eolClientID;
			nodEOLRest.Attributes.Append(attEOLClientID);

			XmlAttribute attEOLClientSecret = docApplication.CreateAttribute("EOLClientSecret");
			attEOLClientSecret.Value = eolClientSecret;
			nodEOLRest.Attributes.Append(attEOLClientSecret);

			// Optional attributes are written only when non-empty, so an empty value and a missing
			// attribute read back alike.
			if (countryCode.Length > 0) 
			{
				XmlAttribute attCountryCode = docApplication.CreateAttribute("countryCode");
				attCountryCode.Value = countryCode;
				nodEOLRest.Attributes.Append(attCountryCode);
			}

			if (baseURL.Length > 0) 
			{
				XmlAttribute attBaseURL = docApplication.CreateAttribute("baseURL");
				attBaseURL.Value = baseURL;
				nodEOLRest.Attributes.Append(attBaseURL);
			}

			if (templateID.Length > 0) 
			{
				XmlAttribute attTemplateID = docApplication.CreateAttribute("templateID");
				attTemplateID.Value = templateID;
				nodEOLRest.Attributes.Append(attTemplateID);
			}

			if (id.Length == 0) 
			{
				id = System.Guid.NewGuid().ToString();
			}
			XmlAttribute attID = docApplication.CreateAttribute("id");
			attID.Value = id;
			nodEOLRest.Attributes.Append(attID);

			return nodEOLRest;
		}
		public void UpdateNode(XmlNode nodEOLRestDomain) 
		{
			// Both required attributes must already exist on the node, or the indexer returns null
			// and this line throws.
			nodEOLRestDomain.Attributes["EOLClientID"].Value = eolClientID;
			nodEOLRestDomain.Attributes["EOLClientSecret"].Value = eolClientSecret;
			// attAfter marks where a missing optional attribute is inserted, and it moves only
			// when this method inserts one. With countryCode and baseURL both missing, they land
			// after EOLClientSecret in that order, while an attribute that already exists keeps
			// its place.
			XmlAttribute attAfter = (XmlAttribute)nodEOLRestDomain.Attributes["EOLClientSecret"];

			XmlAttribute attCountryCode = (XmlAttribute)nodEOLRestDomain.Attributes["countryCode"];
			if (countryCode.Length > 0) 
			{
				if (attCountryCode == null) 
				{
					attCountryCode = nodEOLRestDomain.OwnerDocument.CreateAttribute("countryCode");
					nodEOLRestDomain.Attributes.InsertAfter(attCountryCode, attAfter);
					attAfter = attCountryCode;
				}
				attCountryCode.Value = countryCode;
			} 
			else 
			{
				// An empty value removes the attribute, matching CreateNode, which omits it.
				if (attCountryCode != null) 
				{
					nodEOLRestDomain.Attributes.Remove(attCountryCode);
				}
			}

			XmlAttribute attBaseURL = (XmlAttribute)nodEOLRestDomain.Attributes["baseURL"];
			if (baseURL.Length > 0) 
			{
				if (attBaseURL == null) 
				{
					attBaseURL = nodEOLRestDomain.OwnerDocument.CreateAttribute("baseURL");
					nodEOLRestDomain.Attributes.InsertAfter(attBaseURL, attAfter);
					attAfter = attBaseURL;
				}
				attBaseURL.Value = baseURL;
			} 
			else 
			{
				if (attBaseURL != null) 
				{
					nodEOLRestDomain.Attributes.Remove(attBaseURL);
				}
			}

			XmlAttribute attTemplateID = (XmlAttribute)nodEOLRestDomain.Attributes["templateID"];
			if (templateID.Length > 0) 
			{
				if (attTemplateID == null) 
				{
					attTemplateID = nodEOLRestDomain.OwnerDocument.CreateAttribute("templateID");
					nodEOLRestDomain.Attributes.InsertAfter(attTemplateID, attAfter);
					attAfter = attTemplateID;
				}
				attTemplateID.Value = templateID;
			} 
			else 
			{
				if (attTemplateID != null) 
				{
					nodEOLRestDomain.Attributes.Remove(attTemplateID);
				}
			}

			// The id is written on every call, even when all optional settings are empty.
			XmlAttribute attID = (XmlAttribute)nodEOLRestDomain.Attributes["id"];
			if (attID == null) 
			{
				attID = nodEOLRestDomain.OwnerDocument.CreateAttribute("id");
				nodEOLRestDomain.Attributes.InsertAfter(attID, attAfter);
				attAfter = attID;
			}
			if (id.Length == 0) 
			{
				id = System.Guid.NewGuid().ToString();
			}
			attID.Value = id;
		}

		public string ID 
		{
			get { return id;  }
			set { id = value; }
		}

		public string EOLClientID 
		{
			get { return eolClientID;  }
			set { eolClientID = value; }
		}

		public string EOLClientSecret 
		{
			get { return eolClientSecret;  }
			set { eolClientSecret = value; }
		}

		public string CountryCode 
		{
			get { return countryCode;  }
			set { countryCode = value; }
		}
		
		public string BaseURL 
		{
			get { return baseURL;  }
			set { baseURL = value; }
		}

		public string TemplateID 
		{
			get { return templateID;  }
			set { templateID = value; }
		}
	}
}
