/*
 * Stores a solution's SolutionAuthorizations as an Authorizations child of its XML node, with the
 * credential values encrypted. Write serializes the object into a separate XmlDocument, strips
 * settings that don't match each profile's Type, encrypts the values at SecretPaths with a key
 * derived from the solution ID, and marks the root encrypted="true" before importing it into the
 * solution's document. Read reverses this on a copy of the element, decrypting only when that
 * marker is present, then deserializes it with the same static serializer. Both directions derive
 * the key from the solution ID they are given.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Silver.Models.Authorizations;
using Silver.Security;

namespace Silver.Configuration.Authorizations
{
    public static class AuthorizationConfigurationSerializer
    {
        /// <summary>
        /// XPath union of the credential elements, relative to the Authorizations root. Each branch
        /// matches under every AuthorizationProfile child, so TransformSecrets handles all matches
        /// in one pass.
        /// </summary>
        private const string SecretPaths = "AuthorizationProfile/OAuth2/ClientSecret|" +
            "AuthorizationProfile/AppCredentials/Username|" +
            "AuthorizationProfile/AppCredentials/Password|" +
            "AuthorizationProfile/AppCredentials/BearerToken|" +
            "AuthorizationProfile/AppCredentials/ApiKeyValue";

        /// <summary>
        /// Built once: a serializer with its own root builds a new assembly each time it is made.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(SolutionAuthorizations), new XmlRootAttribute("Authorizations"));

        /// <summary>
        /// Returns an empty SolutionAuthorizations when the solution has no Authorizations element,
        /// so callers get an object rather than null.
        /// </summary>
        public static SolutionAuthorizations Read(XmlNode solutionNode, string solutionId)
        {
            XmlNode node = solutionNode.SelectSingleNode("Authorizations");
            if (node == null)
            {
                return new SolutionAuthorizations();
            }

            // Decryption works on a standalone copy, so the caller's document keeps the encrypted
            // text.
            XmlDocument document = new XmlDocument();
            document.LoadXml(node.OuterXml);

            // Without the marker the values are used as stored, and no solution ID is demanded.
            if (document.DocumentElement.GetAttribute("encrypted") == "true")
            {
                Decryptor decryptor = new Decryptor(GetKey(solutionId));
                TransformSecrets(document.DocumentElement, decryptor.Decrypt);
            }

            using XmlNodeReader reader = new XmlNodeReader(document.DocumentElement);
            return (SolutionAuthorizations)serializer.Deserialize(reader);
        }

        public static void Write(XmlNode solutionNode, SolutionAuthorizations authorizations, string solutionId)
        {
            XmlNode existing = solutionNode.SelectSingleNode("Authorizations");
            // Null or zero profiles means nothing to store, so an existing element is removed
            // rather than written out empty.
            if (authorizations == null || authorizations.Profiles.Count == 0)
            {
                if (existing != null)
                {
                    solutionNode.RemoveChild(existing);
                }
                return;
            }

            using StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, authorizations);

            // Reloading the serializer output as a DOM lets inactive settings be removed and
            // secret values be rewritten in place.
            XmlDocument authorizationDocument = new XmlDocument();
            authorizationDocument.LoadXml(stringWriter.ToString());
            RemoveInactiveSettings(authorizationDocument.DocumentElement);

            // GetKey throws for a blank solution ID, so writing any profile requires one.
            Encryptor encryptor = new Encryptor(GetKey(solutionId));
            TransformSecrets(authorizationDocument.DocumentElement, encryptor.Encrypt);
            // Read checks this marker to decide whether to decrypt.
            authorizationDocument.DocumentElement.SetAttribute("encrypted", "true");

            // The element belongs to another document, so it must be imported before it can be
            // attached. ReplaceChild keeps the old element's position.
            XmlNode imported = solutionNode.OwnerDocument.ImportNode(authorizationDocument.DocumentElement, true);
            if (existing == null)
            {
                solutionNode.AppendChild(imported);
            }
            else
            {
                solutionNode.ReplaceChild(imported, existing);
            }
        }

        /// <summary>
        /// For each profile, drops the OAuth2 child unless Type is OAuth2 and the ApiKey child
        /// unless Type is ApiKey. A profile with Type ApiKey keeps ApiKey but loses OAuth2, and one
        /// with no Type attribute loses both; AppCredentials is left in place.
        /// </summary>
        private static void RemoveInactiveSettings(XmlNode authorizations)
        {
            foreach (XmlNode profileNode in authorizations.SelectNodes("AuthorizationProfile"))
            {
                string type = profileNode.Attributes["Type"]?.Value;
                if (type != nameof(AuthorizationType.OAuth2))
                {
                    XmlNode oauth2 = profileNode.SelectSingleNode("OAuth2");
                    if (oauth2 != null)
                    {
                        profileNode.RemoveChild(oauth2);
                    }
                }

                if (type != nameof(AuthorizationType.ApiKey))
                {
                    XmlNode apiKey = profileNode.SelectSingleNode("ApiKey");
                    if (apiKey != null)
                    {
                        profileNode.RemoveChild(apiKey);
                    }
                }
            }
        }

        private static string GetKey(string solutionId)
        {
            if (string.IsNullOrWhiteSpace(solutionId))
            {
                throw new InvalidOperationException("A solution ID is required to protect authorization credentials.");
            }

            return SecurityUtils.GenerateKey(solutionId);
        }

        private static void TransformSecrets(XmlNode node, Func<string, string> transform)
        {
            foreach (XmlNode secretNode in node.SelectNodes(SecretPaths))
            {
                // Empty text is skipped, so an empty secret stays empty through encryption and
                // decryption instead of becoming ciphertext.
                if (!string.IsNullOrEmpty(secretNode.InnerText))
                {
                    secretNode.InnerText = transform(secretNode.InnerText);
                }
            }
        }
    }
}
