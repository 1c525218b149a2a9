/*
 * Keeps a local XML configuration file in step with a remote configuration server.
 * ResolveConfiguration reads the server address and a file name from the request document and
 * makes sure the file exists under the application's Xml folder. For each business entity list,
 * business entity and base entity named in the request, it checks whether a matching entry already
 * exists locally. Missing entries are appended to one shared outgoing request document, which is
 * posted over HTTP. A response without errors is merged into the local document by
 * UpdateLocalConfigurationFile, which saves the file after each replaced entry. Server-reported
 * errors and some merge problems are collected in Errors instead of being thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

using Silver.Core;

namespace Silver.Configuration
{
    public class SilverConfigurationClient
    {
        /// <summary>
        /// Accumulates errors for the lifetime of the instance; nothing here clears it, so errors
        /// from earlier ResolveConfiguration calls stay visible.
        /// </summary>
        private Silver.Core.Errors errors = new Silver.Core.Errors();

        public SilverConfigurationClient()
        {
        }

        /// <summary>
        /// Takes the request as XML text; LoadXml throws XmlException on malformed text before any
        /// file or network work starts.
        /// </summary>
        public void COMResolveConfiguration(string requestDocument, string applicationDirectory)
        {
            XmlDocument requestDocumentOut = new XmlDocument();
            requestDocumentOut.LoadXml(requestDocument);

            this.ResolveConfiguration(requestDocumentOut, applicationDirectory);
        }

        /// <summary>
        /// Walks three kinds of request items in order: business entity lists, business entities,
        /// then base entities. Each missing local entry leads to a POST and possibly a merge.
        /// Anything thrown (XML, IO, HTTP) propagates to the caller, and merges already saved stay
        /// on disk.
        /// </summary>
        public void ResolveConfiguration(XmlDocument requestDocument, string applicationDirectory)
        {
            // The root needs a Request child carrying both attributes; a missing node or attribute
            // surfaces as a NullReferenceException.
            string configurationServerAddress = requestDocument.DocumentElement.SelectSingleNode("Request").Attributes["silverConfigurationServerAddress"].Value;
            string configurationFileName = requestDocument.DocumentElement.SelectSingleNode("Request").Attributes["silverBusinessControllerConfigurationFileName"].Value;
            // The Uri constructor throws UriFormatException for a relative or malformed address,
            // before the local file is touched.
            Uri objectUri = new Uri(configurationServerAddress);

            // One request document is created here and reused by every loop below. Elements
            // appended for earlier items stay in it, so each later POST also carries everything
            // requested before.
            XmlDocument serverRequestDocument = this.NewRequestDocument();

            // Both paths are made absolute before comparison. With applicationDirectory C:\App and
            // name cfg.xml the file is C:\App\Xml\cfg.xml and passes, while ..\cfg.xml resolves to
            // C:\App\cfg.xml and is rejected.
            string configurationDirectory = Path.GetFullPath(Path.Combine(applicationDirectory, "Xml"));
            string configurationFileName1 = Path.GetFullPath(Path.Combine(configurationDirectory, configurationFileName));
            // The trailing separator keeps a sibling folder such as C:\App\Xml2 from passing the
            // prefix test.
            string configurationDirectoryPrefix = configurationDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!configurationFileName1.StartsWith(configurationDirectoryPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The configuration file name must refer to a file inside the configuration folder.", "requestDocument");
            }

            // This must run before Load, so that a missing file is first written as an empty
            // skeleton rather than making Load throw.
            this.EnsureExistenceOfLocalConfigurationFile(configurationFileName1);

            XmlDocument localConfigurationFile = new XmlDocument();
            localConfigurationFile.Load(configurationFileName1);

            // Set once here and never reset. After any list is found incomplete, every following
            // list iteration posts again.
            bool searchConfigurationOnServer = false;

            //Request input document-based
            foreach (XmlNode requestConfigBEList in requestDocument.DocumentElement.SelectNodes("Request/BusinessEntityList"))
            {
                // A local list matches only on both name and version, so a different stored
                // version counts as missing.
                XmlNode localConfigBEList = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + requestConfigBEList.Attributes["name"].Value + "' and @version='" + requestConfigBEList.Attributes["version"].Value + "']");

                if (localConfigBEList == null)
                    searchConfigurationOnServer = true;

                // Each list gets its own BusinessEntityList/Configuration element in the request,
                // appended even when the list and all its parts already exist locally.
                XmlNode serverRequestNode = serverRequestDocument.DocumentElement.SelectSingleNode("Request");

                XmlNode serverResponseBEListNode = serverRequestDocument.CreateElement("BusinessEntityList");
                XmlNode serverResponseBEListConfigurationNode = serverRequestDocument.CreateElement("Configuration");
                serverResponseBEListNode.AppendChild(serverResponseBEListConfigurationNode);
                serverRequestNode.AppendChild(serverResponseBEListNode);

                XmlAttribute name = serverRequestDocument.CreateAttribute("name");
                name.Value = requestConfigBEList.Attributes["name"].Value;
                serverResponseBEListNode.Attributes.Append(name);

                XmlAttribute version = serverRequestDocument.CreateAttribute("version");
                version.Value = requestConfigBEList.Attributes["version"].Value;
                serverResponseBEListNode.Attributes.Append(version);

                // Only the first Configuration/BusinessEntity of the list is checked; a list
                // without one makes the attribute reads below throw.
                XmlNode requestConfigBE = requestConfigBEList.SelectSingleNode("Configuration/BusinessEntity");

                // Inside this loop a missing business entity is named within the list's
                // Configuration element, whereas the later loops append it directly under Request.
                XmlNode localBEConfig = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + requestConfigBE.Attributes["name"].Value + "' and @version='" + requestConfigBE.Attributes["version"].Value + "']");
                if (localBEConfig == null)
                {
                    searchConfigurationOnServer = true;
                    XmlNode serverRequestGenericBE = serverRequestDocument.CreateElement("BusinessEntity");
                    serverResponseBEListConfigurationNode.AppendChild(serverRequestGenericBE);
                    name = serverRequestDocument.CreateAttribute("name");
                    name.Value = requestConfigBE.Attributes["name"].Value;
                    serverRequestGenericBE.Attributes.Append(name);
                    version = serverRequestDocument.CreateAttribute("version");
                    version.Value = requestConfigBE.Attributes["version"].Value;
                    serverRequestGenericBE.Attributes.Append(version);
                }

                // The BaseEntities container is appended even when all base entities are found, so
                // it can stay empty.
                XmlNode serverResponseBaseEntitiesNode = serverRequestDocument.CreateElement("BaseEntities");
                serverResponseBEListConfigurationNode.AppendChild(serverResponseBaseEntitiesNode);

                XmlNodeList requestConfigBaseEntity = requestConfigBEList.SelectNodes("Configuration/BaseEntities/BaseEntity");
                foreach (XmlNode requestConfigBE_BaseEntity in requestConfigBaseEntity)
                {
                    // Base entities match on name, domain and version together; each one missing
                    // locally gets its own request element.
                    XmlNode localBEC_BaseEntity = localConfigurationFile.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + requestConfigBE_BaseEntity.Attributes["name"].Value + "' and @domain='" + requestConfigBE_BaseEntity.Attributes["domain"].Value + "' and @version='" + requestConfigBE_BaseEntity.Attributes["version"].Value + "']");
                    if (localBEC_BaseEntity == null)
                    {
                        searchConfigurationOnServer = true;
                        XmlNode serverRequestBaseEntityNode = serverRequestDocument.CreateElement("BaseEntity");
                        serverResponseBaseEntitiesNode.AppendChild(serverRequestBaseEntityNode);
                        name = serverRequestDocument.CreateAttribute("name");
                        name.Value = requestConfigBE_BaseEntity.Attributes["name"].Value;
                        serverRequestBaseEntityNode.Attributes.Append(name);
                        XmlAttribute domain = serverRequestDocument.CreateAttribute("domain");
                        domain.Value = requestConfigBE_BaseEntity.Attributes["domain"].Value;
                        serverRequestBaseEntityNode.Attributes.Append(domain);
                        version = serverRequestDocument.CreateAttribute("version");
                        version.Value = requestConfigBE_BaseEntity.Attributes["version"].Value;
                        serverRequestBaseEntityNode.Attributes.Append(version);
                    }
                }
                // Business objects follow the same pattern as base entities, matched on name,
                // domain and version.
                XmlNode serverResponseBusinessObjectNode = serverRequestDocument.CreateElement("BusinessObjects");
                serverResponseBEListConfigurationNode.AppendChild(serverResponseBusinessObjectNode);

                XmlNodeList requestConfigBusinessObject = requestConfigBEList.SelectNodes("Configuration/BusinessObjects/BusinessObject");
                foreach (XmlNode requestConfigBE_BusinessObject in requestConfigBusinessObject)
                {
                    XmlNode localBEC_BusinessObject = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + requestConfigBE_BusinessObject.Attributes["name"].Value + "' and @domain='" + requestConfigBE_BusinessObject.Attributes["domain"].Value + "' and @version='" + requestConfigBE_BusinessObject.Attributes["version"].Value + "']");
                    if (localBEC_BusinessObject == null)
                    {
                        searchConfigurationOnServer = true;
                        XmlNode serverRequestBusinessObjectNode = serverRequestDocument.CreateElement("BusinessObject");
                        serverResponseBusinessObjectNode.AppendChild(serverRequestBusinessObjectNode);
                        name = serverRequestDocument.CreateAttribute("name");
                        name.Value = requestConfigBE_BusinessObject.Attributes["name"].Value;
                        serverRequestBusinessObjectNode.Attributes.Append(name);
                        XmlAttribute domain = serverRequestDocument.CreateAttribute("domain");
                        domain.Value = requestConfigBE_BusinessObject.Attributes["domain"].Value;
                        serverRequestBusinessObjectNode.Attributes.Append(domain);
                        version = serverRequestDocument.CreateAttribute("version");
                        version.Value = requestConfigBE_BusinessObject.Attributes["version"].Value;
                        serverRequestBusinessObjectNode.Attributes.Append(version);
                    }
                }


                // The post for a list happens inside its iteration, so a list's response is merged
                // before the next list is looked up.
                if (searchConfigurationOnServer)
                {
                    // Create POST HTTP Web request
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(objectUri);

                    req.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30727;)";

                    //add use Windows credentials
                    req.Method = "POST";
                    // UseDefaultCredentials sends the credentials of the identity the process runs
                    // under.
                    req.UseDefaultCredentials = true;

                    // Write the request Xml string into the stream
                    req.ContentLength = System.Text.Encoding.UTF8.GetByteCount(serverRequestDocument.OuterXml);
                    req.ContentType = "text/xml";
                    // A StreamWriter over a stream writes UTF-8 without a byte order mark, which
                    // keeps the bytes written equal to the UTF-8 count set as ContentLength above.
                    StreamWriter writer = new StreamWriter(req.GetRequestStream());
                    writer.Write(serverRequestDocument.OuterXml.ToString());
                    // Closing the writer finishes the request body, which has to happen before
                    // GetResponse is called.
                    writer.Close();
                    // Do the request to get the response
                    WebResponse result = req.GetResponse();
                    // GetResponse throws WebException for an HTTP error status. That leaves the
                    // method without anything being added to Errors.
                    StreamReader reader = new StreamReader(result.GetResponseStream());
                    string responseDocument = reader.ReadToEnd();
                    result.Close();

                    XmlDocument responseDocumentXml = new XmlDocument();
                    // The response has to be XML; Errors/Error and Response are both read directly
                    // below its document element.
                    responseDocumentXml.LoadXml(responseDocument);

                    // Each server error is recorded with a prefix and processing goes on with the
                    // next item; with any error present the local file is not changed for this
                    // response.
                    XmlNodeList errorList = responseDocumentXml.DocumentElement.SelectNodes("Errors/Error");
                    foreach (XmlNode error in errorList)
                    {
                        this.errors.Add(new Silver.Core.Error("SilverConfigurationClient: " + error.InnerText));
                    }
                    if (errorList.Count == 0)
                    {
                        // A response with no errors and no Response element is ignored without an
                        // entry in Errors.
                        XmlNode responseNodeFromConfigurationServer = responseDocumentXml.DocumentElement.SelectSingleNode("Response");
                        if (responseNodeFromConfigurationServer != null)
                        {
                            // The merge changes localConfigurationFile in memory as well as on
                            // disk, so lookups for later items already see what this response
                            // added.
                            this.UpdateLocalConfigurationFile(localConfigurationFile, configurationFileName1, responseNodeFromConfigurationServer);
                        }
                    }
                }
            }

            //BusinessEntityConfigurations
            foreach (XmlNode requestConfigBE in requestDocument.DocumentElement.SelectNodes("Request/BusinessEntity"))
            {
                // Each business entity named directly under Request is looked up by name and
                // version. A missing one is appended directly under Request and posted at once, so
                // there is one POST per missing entity.
                XmlNode localBEConfig = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + requestConfigBE.Attributes["name"].Value + "' and @version='" + requestConfigBE.Attributes["version"].Value + "']");
                if (localBEConfig == null)
                {
                    // The element goes into the shared request document, so this POST also repeats
                    // everything the list loop requested.
                    XmlNode serverRequestNode = serverRequestDocument.DocumentElement.SelectSingleNode("Request");
                    XmlNode serverRequestGenericBE = serverRequestDocument.CreateElement("BusinessEntity");
                    serverRequestNode.AppendChild(serverRequestGenericBE);
                    XmlAttribute name = serverRequestDocument.CreateAttribute("name");
                    name.Value = requestConfigBE.Attributes["name"].Value;
                    serverRequestGenericBE.Attributes.Append(name);
                    XmlAttribute version = serverRequestDocument.CreateAttribute("version");
                    version.Value = requestConfigBE.Attributes["version"].Value;
                    serverRequestGenericBE.Attributes.Append(version);

                    // Create POST HTTP Web request

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(objectUri);

                    req.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30727;)";

                    //add use Windows credentials
                    req.Method = "POST";
                    req.UseDefaultCredentials = true;

                    // Write the request Xml string into the stream
                    req.ContentLength = System.Text.Encoding.UTF8.GetByteCount(serverRequestDocument.OuterXml);
                    req.ContentType = "text/xml";
                    // Same body encoding and length handling as the list loop.
                    StreamWriter writer = new StreamWriter(req.GetRequestStream());
                    writer.Write(serverRequestDocument.OuterXml.ToString());
                    writer.Close();
                    // Do the request to get the response
                    WebResponse result = req.GetResponse();
                    StreamReader reader = new StreamReader(result.GetResponseStream());
                    string responseDocument = reader.ReadToEnd();
                    result.Close();

                    XmlDocument responseDocumentXml = new XmlDocument();
                    responseDocumentXml.LoadXml(responseDocument);

                    // Same handling as the list loop: server errors are logged and the merge is
                    // skipped for this response.
                    XmlNodeList errorList = responseDocumentXml.DocumentElement.SelectNodes("Errors/Error");
                    foreach (XmlNode error in errorList)
                    {
                        this.errors.Add(new Silver.Core.Error("SilverConfigurationClient: " + error.InnerText));
                    }
                    if (errorList.Count == 0)
                    {
                        XmlNode responseNodeFromConfigurationServer = responseDocumentXml.DocumentElement.SelectSingleNode("Response");
                        if (responseNodeFromConfigurationServer != null)
                        {
                            // Merged right away, so a later request entry for the same name and
                            // version is found locally and not posted again.
                            this.UpdateLocalConfigurationFile(localConfigurationFile, configurationFileName1, responseNodeFromConfigurationServer);
                        }
                    }
                }
            }

            //BaseEntityConfigurations
            foreach (XmlNode requestConfigBaseEntity in requestDocument.DocumentElement.SelectNodes("Request/BaseEntity"))
            {
                //het juiste element uit local config bevragen
                XmlNode localConfigBaseEntityNode = localConfigurationFile.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + requestConfigBaseEntity.Attributes["name"].Value + "' and @domain='" + requestConfigBaseEntity.Attributes["domain"].Value + "' and @version='" + requestConfigBaseEntity.Attributes["version"].Value + "']");
                // A missing base entity is requested and merged before its nested BusinessEntity
                // is checked, so that check runs against the updated local document.
                if (localConfigBaseEntityNode == null)
                {
                    XmlNode serverRequestNode = serverRequestDocument.DocumentElement.SelectSingleNode("Request");
                    XmlNode serverRequestBaseEntityNode = serverRequestDocument.CreateElement("BaseEntity");
                    serverRequestNode.AppendChild(serverRequestBaseEntityNode);
                    XmlAttribute name = serverRequestDocument.CreateAttribute("name");
                    name.Value = requestConfigBaseEntity.Attributes["name"].Value;
                    serverRequestBaseEntityNode.Attributes.Append(name);
                    XmlAttribute domain = serverRequestDocument.CreateAttribute("domain");
                    domain.Value = requestConfigBaseEntity.Attributes["domain"].Value;
                    serverRequestBaseEntityNode.Attributes.Append(domain);
                    XmlAttribute version = serverRequestDocument.CreateAttribute("version");
                    version.Value = requestConfigBaseEntity.Attributes["version"].Value;
                    serverRequestBaseEntityNode.Attributes.Append(version);

                    // Create POST HTTP Web request

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(objectUri);

                    req.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30727;)";

                    //add use Windows credentials
                    req.Method = "POST";
                    req.UseDefaultCredentials = true;

                    // Write the request Xml string into the stream
                    req.ContentLength = System.Text.Encoding.UTF8.GetByteCount(serverRequestDocument.OuterXml);
                    req.ContentType = "text/xml";
                    StreamWriter writer = new StreamWriter(req.GetRequestStream());
                    writer.Write(serverRequestDocument.OuterXml.ToString());
                    writer.Close();
                    // Do the request to get the response
                    WebResponse result = req.GetResponse();
                    StreamReader reader = new StreamReader(result.GetResponseStream());
                    string responseDocument = reader.ReadToEnd();
                    result.Close();

                    XmlDocument responseDocumentXml = new XmlDocument();
                    responseDocumentXml.LoadXml(responseDocument);

                    XmlNodeList errorList = responseDocumentXml.DocumentElement.SelectNodes("Errors/Error");
                    foreach (XmlNode error in errorList)
                    {
                        this.errors.Add(new Silver.Core.Error("SilverConfigurationClient: " + error.InnerText));
                    }
                    if (errorList.Count == 0)
                    {
                        XmlNode responseNodeFromConfigurationServer = responseDocumentXml.DocumentElement.SelectSingleNode("Response");
                        if (responseNodeFromConfigurationServer != null)
                        {
                            this.UpdateLocalConfigurationFile(localConfigurationFile, configurationFileName1, responseNodeFromConfigurationServer);
                        }
                    }
                }

                // The nested BusinessEntity is optional; without it only the base entity itself is
                // resolved.
                XmlNode requestConfigurationBENode = requestConfigBaseEntity.SelectSingleNode("BusinessEntity");
                if (requestConfigurationBENode != null)
                {
                    // The repeated SelectSingleNode calls return the same node as
                    // requestConfigurationBENode above.
                    XmlNode localBEConfig = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + requestConfigBaseEntity.SelectSingleNode("BusinessEntity").Attributes["name"].Value + "' and @version='" + requestConfigBaseEntity.SelectSingleNode("BusinessEntity").Attributes["version"].Value + "']");
                    if (localBEConfig == null)
                    {
                        XmlNode serverRequestNode = serverRequestDocument.DocumentElement.SelectSingleNode("Request");
                        XmlNode serverRequestGenericBE = serverRequestDocument.CreateElement("BusinessEntity");
                        // Appended directly under Request like the second loop, so the payload
                        // also holds every element requested earlier in this call.
                        serverRequestNode.AppendChild(serverRequestGenericBE);
                        XmlAttribute name = serverRequestDocument.CreateAttribute("name");
                        name.Value = requestConfigBaseEntity.SelectSingleNode("BusinessEntity").Attributes["name"].Value;
                        serverRequestGenericBE.Attributes.Append(name);
                        XmlAttribute version = serverRequestDocument.CreateAttribute("version");
                        version.Value = requestConfigBaseEntity.SelectSingleNode("BusinessEntity").Attributes["version"].Value;
                        serverRequestGenericBE.Attributes.Append(version);

                        // Create POST HTTP Web request

                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(objectUri);

                        req.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30727;)";

                        //add use Windows credentials
                        req.Method = "POST";
                        req.UseDefaultCredentials = true;

                        // Write the request Xml string into the stream
                        req.ContentLength = System.Text.Encoding.UTF8.GetByteCount(serverRequestDocument.OuterXml);
                        req.ContentType = "text/xml";
                        StreamWriter writer = new StreamWriter(req.GetRequestStream());
                        writer.Write(serverRequestDocument.OuterXml.ToString());
                        writer.Close();
                        // Do the request to get the response
                        WebResponse result = req.GetResponse();
                        StreamReader reader = new StreamReader(result.GetResponseStream());
                        string responseDocument = reader.ReadToEnd();
                        result.Close();

                        XmlDocument responseDocumentXml = new XmlDocument();
                        responseDocumentXml.LoadXml(responseDocument);

                        XmlNodeList errorList = responseDocumentXml.DocumentElement.SelectNodes("Errors/Error");
                        foreach (XmlNode error in errorList)
                        {
                            this.errors.Add(new Silver.Core.Error("SilverConfigurationClient: " + error.InnerText));
                        }
                        if (errorList.Count == 0)
                        {
                            XmlNode responseNodeFromConfigurationServer = responseDocumentXml.DocumentElement.SelectSingleNode("Response");
                            if (responseNodeFromConfigurationServer != null)
                            {
                                // As in the other loops, the merge is saved before the next base
                                // entity is examined.
                                this.UpdateLocalConfigurationFile(localConfigurationFile, configurationFileName1, responseNodeFromConfigurationServer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the instance's error field, which gathers errors from every call made on this
        /// instance.
        /// </summary>
        public Errors Errors
        {
            get { return this.errors; }
        }
        /// <summary>
        /// Merges one server Response into the local document in a fixed order: LookUps,
        /// BaseEntities, BusinessObjects, BusinessEntities, then BusinessEntityLists. Each entry
        /// marked found="true" replaces the matching local element. Each container must exist in
        /// the local file, as the skeleton written by EnsureExistenceOfLocalConfigurationFile
        /// provides, or the RemoveChild/AppendChild calls throw.
        /// </summary>
        private void UpdateLocalConfigurationFile(XmlDocument localConfigurationFile, string configurationFileName, XmlNode responseNodeFromConfigurationServer)
        {
            if (responseNodeFromConfigurationServer.SelectSingleNode("LookUps") != null)
            {
                foreach (XmlNode responseNodeLookUp in responseNodeFromConfigurationServer.SelectNodes("LookUps/LookUp"))
                {
                    // Entries without found, or with any value other than "true", are skipped here
                    // without an error.
                    XmlAttribute attributeFound = responseNodeLookUp.Attributes["found"];
                    if (attributeFound != null)
                    {
                        if (attributeFound.Value == "true")
                        {
                            XmlNode responseNodeConfigNode = responseNodeLookUp.SelectSingleNode("Configuration");
                            if (responseNodeConfigNode != null)
                            {
                                XmlNode newConfigLookUp = localConfigurationFile.CreateElement("LookUp");
                                // The server sends the configuration as text inside
                                // Configuration's first child; assigning it to InnerXml parses it,
                                // so the text has to be well-formed XML whose first node is the
                                // element to store.
                                newConfigLookUp.InnerXml = responseNodeLookUp.SelectSingleNode("Configuration").FirstChild.InnerText;

                                // The local entry matches on name and domain only, so a lookup of
                                // any stored version is replaced.
                                XmlNode oldLookUpNode = localConfigurationFile.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + newConfigLookUp.FirstChild.Attributes["name"].Value + "' and @domain='" + newConfigLookUp.FirstChild.Attributes["domain"].Value + "']");
                                if (oldLookUpNode != null)
                                {
                                    // Removing before appending keeps at most one entry per name
                                    // and domain, with the new one last in the container.
                                    localConfigurationFile.DocumentElement.SelectSingleNode("LookUps").RemoveChild(oldLookUpNode);
                                }
                                // newConfigLookUp was created by localConfigurationFile, so its
                                // child can be appended without ImportNode; AppendChild moves it
                                // out of the temporary wrapper.
                                localConfigurationFile.DocumentElement.SelectSingleNode("LookUps").AppendChild(newConfigLookUp.FirstChild);

                                // The file is saved after every replaced entry, so a failure on a
                                // later entry leaves the earlier replacements on disk.
                                localConfigurationFile.Save(configurationFileName);
                            }
                            else
                            {
                                this.errors.Add(new Silver.Core.Error("Configuration node not found in Response"));
                            }
                        }
                    }
                }
            }
            // Base entities are replaced the same way, matched on name and domain.
            if (responseNodeFromConfigurationServer.SelectSingleNode("BaseEntities") != null)
            {
                foreach (XmlNode responseNodeBaseEntityNode in responseNodeFromConfigurationServer.SelectNodes("BaseEntities/BaseEntity"))
                {
                    XmlAttribute attributeFound = responseNodeBaseEntityNode.Attributes["found"];
                    if (attributeFound != null)
                    {
                        if (attributeFound.Value == "true")
                        {
                            XmlNode responseNodeConfigNode = responseNodeBaseEntityNode.SelectSingleNode("Configuration");
                            if (responseNodeConfigNode != null)
                            {


                                XmlNode newConfigBaseEntity = localConfigurationFile.CreateElement("BaseEntity");
                                // The payload is parsed from text just like the lookups above.
                                newConfigBaseEntity.InnerXml = responseNodeBaseEntityNode.SelectSingleNode("Configuration").FirstChild.InnerText;

                                // Version is not part of this match, even though
                                // ResolveConfiguration looks base entities up with version, so a
                                // newer download replaces an older stored version.
                                XmlNode oldBaseEntityNode = localConfigurationFile.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + newConfigBaseEntity.FirstChild.Attributes["name"].Value + "' and @domain='" + newConfigBaseEntity.FirstChild.Attributes["domain"].Value + "']");
                                if (oldBaseEntityNode != null)
                                {
                                    localConfigurationFile.DocumentElement.SelectSingleNode("BaseEntities").RemoveChild(oldBaseEntityNode);
                                }
                                localConfigurationFile.DocumentElement.SelectSingleNode("BaseEntities").AppendChild(newConfigBaseEntity.FirstChild);

                                localConfigurationFile.Save(configurationFileName);
                            }
                            else
                            {
                                this.errors.Add(new Silver.Core.Error("Configuration node not found in Response"));
                            }
                        }
                    }
                    else
                    {
                        // Only this section reports a missing found attribute; the other four
                        // sections skip such entries silently.
                        this.errors.Add(new Silver.Core.Error("Attribute [found] not present in XML"));
                    }
                }
            }
            // Business objects are replaced the same way, matched on name and domain.
            if (responseNodeFromConfigurationServer.SelectSingleNode("BusinessObjects") != null)
            {
                foreach (XmlNode responseNodeBusinessObjectNode in responseNodeFromConfigurationServer.SelectNodes("BusinessObjects/BusinessObject"))
                {
                    XmlAttribute attributeFound = responseNodeBusinessObjectNode.Attributes["found"];
                    if (attributeFound != null)
                    {
                        if (attributeFound.Value == "true")
                        {
                            XmlNode responseNodeConfigNode = responseNodeBusinessObjectNode.SelectSingleNode("Configuration");
                            if (responseNodeConfigNode != null)
                            {
                                XmlNode newConfigBaseEntity = localConfigurationFile.CreateElement("BusinessObject");
                                newConfigBaseEntity.InnerXml = responseNodeBusinessObjectNode.SelectSingleNode("Configuration").FirstChild.InnerText;

                                XmlNode oldBaseEntityNode = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + newConfigBaseEntity.FirstChild.Attributes["name"].Value + "' and @domain='" + newConfigBaseEntity.FirstChild.Attributes["domain"].Value + "']");
                                if (oldBaseEntityNode != null)
                                {
                                    localConfigurationFile.DocumentElement.SelectSingleNode("BusinessObjects").RemoveChild(oldBaseEntityNode);
                                }
                                localConfigurationFile.DocumentElement.SelectSingleNode("BusinessObjects").AppendChild(newConfigBaseEntity.FirstChild);
                                // Saved per entry, as in the other sections.
                                localConfigurationFile.Save(configurationFileName);
                            }
                            else
                            {
                                this.errors.Add(new Silver.Core.Error("Configuration node not found in Response"));
                            }
                        }
                    }
                }
            }
            // Business entities are replaced by name alone, so whatever version is stored under
            // that name is dropped.
            if (responseNodeFromConfigurationServer.SelectSingleNode("BusinessEntities") != null)
            {
                foreach (XmlNode responseNodeBusinessEntityNode in responseNodeFromConfigurationServer.SelectNodes("BusinessEntities/BusinessEntity"))
                {
                    XmlAttribute attributeFound = responseNodeBusinessEntityNode.Attributes["found"];
                    if (attributeFound != null)
                    {
                        if (attributeFound.Value == "true")
                        {
                            XmlNode responseNodeConfigNode = responseNodeBusinessEntityNode.SelectSingleNode("Configuration");
                            if (responseNodeConfigNode != null)
                            {
                                XmlNode newConfigBaseEntity = localConfigurationFile.CreateElement("BusinessEntity");
                                newConfigBaseEntity.InnerXml = responseNodeBusinessEntityNode.SelectSingleNode("Configuration").FirstChild.InnerText;

                                // With no domain or version in this match, at most one business
                                // entity per name remains in the file after the swap.
                                XmlNode oldBaseEntityNode = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + newConfigBaseEntity.FirstChild.Attributes["name"].Value + "']");
                                if (oldBaseEntityNode != null)
                                {
                                    localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities").RemoveChild(oldBaseEntityNode);
                                }
                                localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntities").AppendChild(newConfigBaseEntity.FirstChild);

                                localConfigurationFile.Save(configurationFileName);
                            }
                            else
                            {
                                this.errors.Add(new Silver.Core.Error("Configuration node not found in Response"));
                            }
                        }
                    }
                }
            }

            // Business entity lists are processed last and are also matched on name alone.
            if (responseNodeFromConfigurationServer.SelectSingleNode("BusinessEntityLists") != null)
            {
                foreach (XmlNode responseNodeBusinessEntityListNode in responseNodeFromConfigurationServer.SelectNodes("BusinessEntityLists/BusinessEntityList"))
                {
                    XmlAttribute attributeFound = responseNodeBusinessEntityListNode.Attributes["found"];
                    if (attributeFound != null)
                    {
                        if (attributeFound.Value == "true")
                        {
                            XmlNode responseNodeConfigNode = responseNodeBusinessEntityListNode.SelectSingleNode("Configuration");
                            if (responseNodeConfigNode != null)
                            {
                                XmlNode newConfigBaseEntity = localConfigurationFile.CreateElement("BusinessEntityList");
                                newConfigBaseEntity.InnerXml = responseNodeBusinessEntityListNode.SelectSingleNode("Configuration").FirstChild.InnerText;

                                // Whatever version of the list is stored locally under that name
                                // gets replaced by the downloaded one.
                                XmlNode oldBaseEntityNode = localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + newConfigBaseEntity.FirstChild.Attributes["name"].Value + "']");
                                if (oldBaseEntityNode != null)
                                {
                                    localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntityLists").RemoveChild(oldBaseEntityNode);
                                }
                                localConfigurationFile.DocumentElement.SelectSingleNode("BusinessEntityLists").AppendChild(newConfigBaseEntity.FirstChild);
                                localConfigurationFile.Save(configurationFileName);
                            }
                            else
                            {
                                this.errors.Add(new Silver.Core.Error("Configuration node not found in Response"));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a fresh message skeleton with an empty Request element.
        /// </summary>
        private XmlDocument NewRequestDocument()
        {
            // Every loop in ResolveConfiguration selects this Request element to append to, so it
            // has to be present.
            string emptyRequestDocument = "<?xml version='1.0' encoding='windows-1252'?><SilverConfigurationServerMessage><Request /></SilverConfigurationServerMessage>";
            XmlDocument retval = new XmlDocument();
            retval.LoadXml(emptyRequestDocument);

            return retval;
        }

        /// <summary>
        /// Writes an empty configuration skeleton when the file is missing and leaves an existing
        /// file untouched, whatever it contains.
        /// </summary>
        private void EnsureExistenceOfLocalConfigurationFile(string localConfigurationFile)
        {
            if (!File.Exists(localConfigurationFile))
            {
                XmlDocument localConfigurationDocument = new XmlDocument();
                // Creates each container that UpdateLocalConfigurationFile selects; Domains is
                // also created but is not read in this class.
                string localConfigurationDocumentText = "<?xml version='1.0' encoding='windows-1252'?><SilverConfiguration><BusinessEntityLists/><BusinessEntities/><BusinessObjects/><BaseEntities/><LookUps/><Domains/></SilverConfiguration>";
                localConfigurationDocument.LoadXml(localConfigurationDocumentText);
                localConfigurationDocument.Save(localConfigurationFile);
            }
        }
    }
}
