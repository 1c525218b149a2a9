/*
 * Answers a configuration request message with the stored definitions it asks for. ProcessRequest
 * parses the request XML and loads the application's configuration document into a field. For each
 * requested business entity list, business entity and base entity, it then calls a lookup method
 * that adds a result element under the response's Response node. Each lookup finds or creates its
 * group element (BusinessEntityLists, BusinessEntities, BaseEntities, BusinessObjects or LookUps)
 * under that node, records the identifying attributes plus a found flag, and embeds the stored XML
 * as CDATA when a match exists. Found business entities pull in their base entities, which pull in
 * their business object and look-ups, so one request can fill several groups.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	public class SilverConfigurationServer
	{
        /// <summary>
        /// Holds the document loaded by the latest ProcessRequest that carried a Request element.
        /// Every Get...Configuration method searches it, so they only work after ProcessRequest has
        /// loaded it. Because it is an instance field, each accepted request on the same instance
        /// replaces the document that the lookups read.
        /// </summary>
        [NonSerialized]
        private XmlDocument silverConfigurationDocument;

        /// <summary>
        /// Returns a document whose SilverConfigurationServerMessage root holds one Response
        /// element. If the request root has another name or no Request child, that Response stays
        /// empty and no configuration file is read. Malformed request XML makes LoadXml throw.
        /// Every requested item must carry the attributes read from it, because a missing one makes
        /// the Value access throw a NullReferenceException. Requests are not merged: asking for the
        /// same item twice, or reaching a base entity through two entities, yields two entries.
        /// </summary>
        public XmlDocument ProcessRequest(string requestDocument, string applicationDirectory)
        {
            // The response is built before the request is examined, so even an ignored request
            // gets a well-formed, empty answer.
            XmlDocument responseDocument = NewResponseDocument();
            XmlDocument requestDoc = new XmlDocument();
            requestDoc.LoadXml(requestDocument);
            XmlNode requestNode = requestDoc.DocumentElement;
            if (requestNode.Name == "SilverConfigurationServerMessage")
            {
                XmlNode reqNode = requestNode.SelectSingleNode("Request");
                if (reqNode != null)
                {
                    // The configuration file is loaded anew on every accepted request, so changes
                    // to it show up in the next answer.
                    silverConfigurationDocument = new XmlDocument();
                    ConfigurationFileReferences configurationFileReferences = new ConfigurationFileReferences(applicationDirectory);
                    // The path is the application directory, then its Xml folder, then the file
                    // name given by ConfigurationFileReferences. For example, directory C:\App
                    // with file Controllers.xml gives C:\App\Xml\Controllers.xml. A missing or
                    // invalid file makes Load throw.
                    silverConfigurationDocument.Load(System.IO.Path.Combine(applicationDirectory, "Xml", configurationFileReferences.BusinessControllersConfigurationFile));

                    // Every item of each kind is answered: the client gathers all that it misses
                    // into one request.
                    foreach (XmlNode reqBusinessEntityListNode in reqNode.SelectNodes("BusinessEntityList"))
                    {
                        XmlNode rspBusinessEntityListNode = responseDocument.CreateElement("BusinessEntityList");
                        // The list answer goes into Response/BusinessEntityLists. The nested items
                        // below are taken from the request's own Configuration child, not from the
                        // stored list.
                        GetBusinessEntityListConfiguration(reqBusinessEntityListNode.Attributes["name"].Value, reqBusinessEntityListNode.Attributes["version"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                        // Entities, base entities and business objects nested in a list request
                        // are answered as well, each in its own group under Response, beside the
                        // list rather than inside it.
                        foreach (XmlNode reqBusinessEntityNode in reqBusinessEntityListNode.SelectNodes("Configuration/BusinessEntity"))
                        {
                            GetBusinessEntityConfiguration(reqBusinessEntityNode.Attributes["name"].Value, reqBusinessEntityNode.Attributes["version"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                        }
                        // Nested base entities need domain as well as name and version, because
                        // stored base entities are matched on all three.
                        XmlNodeList reqBaseEntityNodes = reqBusinessEntityListNode.SelectNodes("Configuration/BaseEntities/BaseEntity");
                        foreach (XmlNode reqBaseEntityNode in reqBaseEntityNodes)
                        {
                            GetBaseEntityConfiguration(reqBaseEntityNode.Attributes["name"].Value, reqBaseEntityNode.Attributes["domain"].Value, reqBaseEntityNode.Attributes["version"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                        }
                        // Business objects are matched on name and domain only, so no version is
                        // read for them.
                        foreach (XmlNode reqBusinessObjectNode in reqBusinessEntityListNode.SelectNodes("Configuration/BusinessObjects/BusinessObject"))
                        {
                            GetBusinessObjectConfiguration(reqBusinessObjectNode.Attributes["name"].Value, reqBusinessObjectNode.Attributes["domain"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                        }
                    }
                    // Top-level BusinessEntity and BaseEntity requests run after all lists, so
                    // inside each group their entries follow the list-driven ones.
                    foreach (XmlNode reqBusinessEntityNode2 in reqNode.SelectNodes("BusinessEntity"))
                    {
                        GetBusinessEntityConfiguration(reqBusinessEntityNode2.Attributes["name"].Value, reqBusinessEntityNode2.Attributes["version"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                    }
                    foreach (XmlNode reqBaseEntityNode2 in reqNode.SelectNodes("BaseEntity"))
                    {
                        GetBaseEntityConfiguration(reqBaseEntityNode2.Attributes["name"].Value, reqBaseEntityNode2.Attributes["domain"].Value, reqBaseEntityNode2.Attributes["version"].Value, responseDocument.DocumentElement.SelectSingleNode("Response"));
                    }
                }
            }
            return responseDocument;
        }

        /// <summary>
        /// Adds a BusinessEntityList entry with name, version and found attributes to the
        /// BusinessEntityLists group under parentNode. The entry always gets a Configuration child.
        /// Only when a stored list with the same name and version exists does that child receive an
        /// inner BusinessEntityList element holding the stored XML as CDATA. Unlike the entity
        /// methods, this one requests nothing further.
        /// </summary>
        private void GetBusinessEntityListConfiguration(string name, string version, XmlNode parentNode)
        {
            XmlNode newParentNode = null;
            XmlNode responseBusinessEntityListsNode = parentNode;
            // The first call appends the BusinessEntityLists group and later calls find and reuse
            // it, so all list entries share one group. The other lookup methods follow the same
            // pattern for their own groups.
            if (responseBusinessEntityListsNode.SelectSingleNode("BusinessEntityLists") == null)
            {
                newParentNode = responseBusinessEntityListsNode.OwnerDocument.CreateElement("BusinessEntityLists");
                responseBusinessEntityListsNode.AppendChild(newParentNode);
            }
            else
            {
                newParentNode = responseBusinessEntityListsNode.SelectSingleNode("BusinessEntityLists");
            }

            XmlNode responseConfigurationNode = parentNode.OwnerDocument.CreateElement("Configuration");
            
            XmlNode responseBusinessEntityListNode = parentNode.OwnerDocument.CreateElement("BusinessEntityList");
            XmlAttribute nameAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            nameAttribute.Value = name;
            responseBusinessEntityListNode.Attributes.Append(nameAttribute);
            XmlAttribute versionAttribute = parentNode.OwnerDocument.CreateAttribute("version");
            versionAttribute.Value = version;
            responseBusinessEntityListNode.Attributes.Append(versionAttribute);
            // The found attribute is attached while still empty and filled in below. Setting Value
            // on the same attribute object later changes the attached attribute.
            XmlAttribute foundAttribute = parentNode.OwnerDocument.CreateAttribute("found");
            responseBusinessEntityListNode.Attributes.Append(versionAttribute);
            responseBusinessEntityListNode.Attributes.Append(foundAttribute);
            responseBusinessEntityListNode.AppendChild(responseConfigurationNode);
            
            // The entry is attached before the lookup, so an unmatched request still appears in
            // the response with found set to false.
            newParentNode.AppendChild(responseBusinessEntityListNode);
            // Name and version must both match exactly, and SelectSingleNode takes the first
            // matching list in document order.
            XmlNode businessEntityListNode = silverConfigurationDocument.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name=" + XPathLiteral(name) + " and @version=" + XPathLiteral(version) + "]");
            if (businessEntityListNode != null)
            {
                XmlNode configurationNode = parentNode.OwnerDocument.CreateElement("BusinessEntityList");
                responseConfigurationNode.AppendChild(configurationNode);
                foundAttribute.Value = "true";
                // As CDATA, the stored XML travels as text inside the response rather than as
                // child elements of it.
                XmlNode xmlCDataSection = parentNode.OwnerDocument.CreateCDataSection(businessEntityListNode.OuterXml);
                configurationNode.AppendChild(xmlCDataSection);
            }
            else
            {
                foundAttribute.Value = "false";
            }
        }

        /// <summary>
        /// Adds a BusinessEntity entry with name, version and found to the BusinessEntities group
        /// under parentNode. Its Configuration child is always attached and holds the stored XML as
        /// CDATA only for a match. For a found entity, each BaseEntity child of the stored
        /// definition is requested in turn, using that child's own name, domain and version.
        /// </summary>
        private void GetBusinessEntityConfiguration(string name, string version, XmlNode parentNode)
        {
            XmlNode newParentNode = null;
            XmlNode responseBusinessEntitiesNode = parentNode;
            if (responseBusinessEntitiesNode.SelectSingleNode("BusinessEntities") == null)
            {
                newParentNode = responseBusinessEntitiesNode.OwnerDocument.CreateElement("BusinessEntities");
                responseBusinessEntitiesNode.AppendChild(newParentNode);
            }
            else
            {
                newParentNode = responseBusinessEntitiesNode.SelectSingleNode("BusinessEntities");
            }

            XmlNode responseConfigurationNode = parentNode.OwnerDocument.CreateElement("Configuration");

            XmlNode responseBusinessEntityNode = parentNode.OwnerDocument.CreateElement("BusinessEntity");
            XmlAttribute nameAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            nameAttribute.Value = name;
            responseBusinessEntityNode.Attributes.Append(nameAttribute);
            XmlAttribute versionAttribute = parentNode.OwnerDocument.CreateAttribute("version");
            versionAttribute.Value = version;
            responseBusinessEntityNode.Attributes.Append(versionAttribute);
            XmlAttribute foundAttribute = parentNode.OwnerDocument.CreateAttribute("found");
            responseBusinessEntityNode.Attributes.Append(foundAttribute);
            responseBusinessEntityNode.AppendChild(responseConfigurationNode);

            newParentNode.AppendChild(responseBusinessEntityNode);
            XmlNode businessEntityNode = silverConfigurationDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name=" + XPathLiteral(name) + " and @version=" + XPathLiteral(version) + "]");
            if (businessEntityNode != null)
            {
                foundAttribute.Value = "true";
                XmlNode xmlCDataSection = parentNode.OwnerDocument.CreateCDataSection(businessEntityNode.OuterXml);
                responseConfigurationNode.AppendChild(xmlCDataSection);
                XmlNodeList xmlNodes = businessEntityNode.SelectNodes("BaseEntity");
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    // Base entities go to parentNode, the node that holds BusinessEntities, so
                    // they land in a BaseEntities group beside it rather than inside the entity
                    // entry.
                    GetBaseEntityConfiguration(xmlNode.Attributes["name"].Value, xmlNode.Attributes["domain"].Value, xmlNode.Attributes["version"].Value, responseBusinessEntitiesNode);
                }
            }
            else
            {
                foundAttribute.Value = "false";
            }
        }

        /// <summary>
        /// Adds a BaseEntity entry with name, domain, version and found to the BaseEntities group
        /// under parentNode. Here the Configuration child is attached only for a match, so an
        /// unmatched entry has no children, unlike list and entity entries. A found base entity
        /// also triggers one business object request and look-up requests for qualifying
        /// properties, all under the same parentNode.
        /// </summary>
        private void GetBaseEntityConfiguration(string name, string domain, string version, XmlNode parentNode)
        {
            XmlNode newParentNode = null;
            XmlNode responseBaseEntitiesNode = parentNode;
            if (responseBaseEntitiesNode.SelectSingleNode("BaseEntities") == null)
            {
                newParentNode = responseBaseEntitiesNode.OwnerDocument.CreateElement("BaseEntities");
                responseBaseEntitiesNode.AppendChild(newParentNode);
            }
            else
            {
                newParentNode = responseBaseEntitiesNode.SelectSingleNode("BaseEntities");
            }
            
            XmlNode responseConfigurationNode = parentNode.OwnerDocument.CreateElement("Configuration");

            XmlNode responseBaseEntityNode = parentNode.OwnerDocument.CreateElement("BaseEntity");
            newParentNode.AppendChild(responseBaseEntityNode);
            XmlAttribute nameAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            XmlAttribute domainAttribute = parentNode.OwnerDocument.CreateAttribute("domain");
            XmlAttribute versionAttribute = parentNode.OwnerDocument.CreateAttribute("version");
            XmlAttribute foundAttribute = parentNode.OwnerDocument.CreateAttribute("found");
            nameAttribute.Value = name;
            domainAttribute.Value = domain;
            versionAttribute.Value = version;
            responseBaseEntityNode.Attributes.Append(nameAttribute);
            responseBaseEntityNode.Attributes.Append(domainAttribute);
            responseBaseEntityNode.Attributes.Append(versionAttribute);
            responseBaseEntityNode.Attributes.Append(foundAttribute);
            // For example, name Customer, version 2 and domain Sales give
            // BaseEntities/BaseEntity[@name='Customer' and @version='2' and @domain='Sales'].
            XmlNode baseEntityNode = silverConfigurationDocument.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name=" + XPathLiteral(name) + " and @version=" + XPathLiteral(version) + " and @domain=" + XPathLiteral(domain) + "]");
            if (baseEntityNode != null)
            {
                foundAttribute.Value = "true";
                XmlNode xmlCDataSection = parentNode.OwnerDocument.CreateCDataSection(baseEntityNode.OuterXml);
                responseConfigurationNode.AppendChild(xmlCDataSection);
                responseBaseEntityNode.AppendChild(responseConfigurationNode);

                // Voeg alle business objecten toe:
                GetBusinessObjectConfiguration(baseEntityNode.Attributes["businessObjectName"].Value, baseEntityNode.Attributes["domain"].Value, parentNode);

                // Each Property is checked through both its Input and its Label child, so one
                // property can add two look-up requests. The same look-up name is added again each
                // time it is referenced.
                XmlNodeList xmlNodes = baseEntityNode.SelectNodes("Properties/Property");
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    if (xmlNode.SelectSingleNode("Input") != null)
                    {
                        if (xmlNode.SelectSingleNode("Input").Attributes["controlType"] != null)
                        {
                            string controlType = xmlNode.SelectSingleNode("Input").Attributes["controlType"].Value;
                            // Only Input control types starting with CSSilverBrowserInput: name a
                            // look-up, and the text after the prefix is the look-up name. For
                            // example, CSSilverBrowserInput:Countries requests look-up Countries.
                            // Other control types are ignored.
                            if (controlType.StartsWith("CSSilverBrowserInput:"))
                            {
                                GetLookUpConfiguration(controlType.Replace("CSSilverBrowserInput:", ""), parentNode);
                            }
                        }
                    }
                    if (xmlNode.SelectSingleNode("Label") != null)
                    {
                        if (xmlNode.SelectSingleNode("Label").Attributes["controlType"] != null)
                        {
                            string controlType = xmlNode.SelectSingleNode("Label").Attributes["controlType"].Value;
                            // Labels use the prefix CSSilverLookUpLabel: and are otherwise handled
                            // the same way as inputs.
                            if (controlType.StartsWith("CSSilverLookUpLabel:"))
                            {
                                GetLookUpConfiguration(controlType.Replace("CSSilverLookUpLabel:", ""), parentNode);
                            }
                        }
                    }
                }
            }
            else
            {
                foundAttribute.Value = "false";
            }
        }

        /// <summary>
        /// Adds a BusinessObject entry with name, domain and found to the BusinessObjects group
        /// under parentNode, matching stored business objects on name and domain. A Configuration
        /// child with the stored XML as CDATA is attached only for a match.
        /// </summary>
        private void GetBusinessObjectConfiguration(string name, string domain, XmlNode parentNode)
        {
            XmlNode newParentNode = null;
            XmlNode responseBusinessObjectsNode = parentNode;
            if (responseBusinessObjectsNode.SelectSingleNode("BusinessObjects") == null)
            {
                newParentNode = responseBusinessObjectsNode.OwnerDocument.CreateElement("BusinessObjects");
                responseBusinessObjectsNode.AppendChild(newParentNode);
            }
            else
            {
                newParentNode = responseBusinessObjectsNode.SelectSingleNode("BusinessObjects");
            }

            XmlNode responseConfigurationNode = parentNode.OwnerDocument.CreateElement("Configuration");

            XmlNode responseBusinessObjectNode = parentNode.OwnerDocument.CreateElement("BusinessObject");
            newParentNode.AppendChild(responseBusinessObjectNode);
            XmlAttribute nameAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            XmlAttribute domainAttribute = parentNode.OwnerDocument.CreateAttribute("domain");
            XmlAttribute foundAttribute = parentNode.OwnerDocument.CreateAttribute("found");
            nameAttribute.Value = name;
            domainAttribute.Value = domain;
            responseBusinessObjectNode.Attributes.Append(nameAttribute);
            responseBusinessObjectNode.Attributes.Append(domainAttribute);
            responseBusinessObjectNode.Attributes.Append(foundAttribute);
            XmlNode baseEntityNode = silverConfigurationDocument.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name=" + XPathLiteral(name) + " and @domain=" + XPathLiteral(domain) + "]");
            if (baseEntityNode != null)
            {
                foundAttribute.Value = "true";
                XmlNode xmlCDataSection = parentNode.OwnerDocument.CreateCDataSection(baseEntityNode.OuterXml);
                responseConfigurationNode.AppendChild(xmlCDataSection);
                responseBusinessObjectNode.AppendChild(responseConfigurationNode);
            }
            else
            {
                foundAttribute.Value = "false";
            }
        }

        /// <summary>
        /// Adds a LookUp entry with name and found to the LookUps group under parentNode, matching
        /// stored look-ups by name alone. Found entries also get a Configuration child holding the
        /// stored XML as CDATA.
        /// </summary>
        private void GetLookUpConfiguration(string name, XmlNode parentNode)
        {
            XmlNode newParentNode = null;
            XmlNode responseLookUpsNode = parentNode;
            if (responseLookUpsNode.SelectSingleNode("LookUps") == null)
            {
                newParentNode = responseLookUpsNode.OwnerDocument.CreateElement("LookUps");
                responseLookUpsNode.AppendChild(newParentNode);
            }
            else
            {
                newParentNode = responseLookUpsNode.SelectSingleNode("LookUps");
            }

            XmlNode responseConfigurationNode = parentNode.OwnerDocument.CreateElement("Configuration");

            XmlNode responseLookUpNode = parentNode.OwnerDocument.CreateElement("LookUp");
            newParentNode.AppendChild(responseLookUpNode);
            XmlAttribute nameAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            XmlAttribute foundAttribute = parentNode.OwnerDocument.CreateAttribute("found");
            nameAttribute.Value = name;
            responseLookUpNode.Attributes.Append(nameAttribute);
            responseLookUpNode.Attributes.Append(foundAttribute);
            XmlNode lookupNode = silverConfigurationDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name=" + XPathLiteral(name) + "]");
            if (lookupNode != null)
            {
                foundAttribute.Value = "true";
                XmlNode xmlCDataSection = parentNode.OwnerDocument.CreateCDataSection(lookupNode.OuterXml);
                responseConfigurationNode.AppendChild(xmlCDataSection);
                responseLookUpNode.AppendChild(responseConfigurationNode);
            }
            else
            {
                foundAttribute.Value = "false";
            }
        }

        /// <summary>
        /// Turns a value into an XPath string literal whose quotes cannot end early. A value
        /// without an apostrophe is wrapped in single quotes. One with an apostrophe but no double
        /// quote is wrapped in double quotes, so it's becomes "it's". A value with both is split at
        /// each apostrophe and rebuilt with concat, so a'b"c becomes concat('a',"'",'b"c'). A null
        /// value throws at the first Contains call.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (!value.Contains('\'')) return "'" + value + "'";
            if (!value.Contains('"')) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Builds the empty answer: a SilverConfigurationServerMessage root, the same name a
        /// request must have, with one empty Response child that every lookup writes under.
        /// </summary>
        private XmlDocument NewResponseDocument()
        {
            // The windows-1252 encoding in the declaration is kept as the document's
            // XmlDeclaration and is used when the document is saved to a stream or file.
            string requestBodyDoc = "<?xml version='1.0' encoding='windows-1252'?><SilverConfigurationServerMessage/>";
            XmlDocument responseDocument = new XmlDocument();
            responseDocument.LoadXml(requestBodyDoc);
            XmlNode responseNode = responseDocument.CreateElement("Response");
            responseDocument.DocumentElement.AppendChild(responseNode);
            return responseDocument;
        }
	}
}
