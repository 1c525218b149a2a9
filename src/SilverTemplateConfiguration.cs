/*
 * Holds the description of one template and converts it to and from a Template XML element. That
 * description covers identifying attributes, file names, translation and access-controller
 * settings, and lists of files, UX files, databases, identifiers and requirements. The XML
 * constructor reads attributes and child elements and hands each list item's element to that
 * item's own constructor. CreateNode reverses this by asking each item for its element through the
 * item's CreateNode. Reading failures are not thrown but recorded in the errors collection, which
 * callers inspect through Errors.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for SilverTemplateConfiguration.
	/// </summary>
	public class SilverTemplateConfiguration
	{
                // Template attributes
        private string name;
        /// <summary>
        /// name, sourceSolutionID, title and description have no default, so they stay null on an
        /// instance built with the parameterless constructor until they are set.
        /// </summary>
        private string sourceSolutionID;
        private string title;
        private string description;
        /// <summary>
        /// Optional strings default to the empty string. CreateNode tests Length on them and omits
        /// any that are empty, so they must not be set to null.
        /// </summary>
        private string id = "";
        private string hash = "";
        private string infoURL = "";
        private string requiredDomain = "";
        private string requiredDomainIdentifier = "";
        private string adminEmail = "";
        private bool active;
        private string redirectURL = "";
        private string thankYouURL = "";
        
        
        // Solution attributes
        private string solutionFile = "";

        // Circles attributes
        private string circlesFile = "";
		
        // License attributes
        private string licenseFile = "";

        // Stylesheet attributes
        private string stylesheetFile = "";

        // ReportDefinitions attributes
        private string reportDefinitionsFile = "";

        // Translations Attributes
        private string translationsDatabase = "";
        private string translationsIdentifier = "";
        
        // AccessControllers attributes
        private string defaultAccessControllerType = "";
        /// <summary>
        /// The access-controller fields are written as a group: if any one of them is non-empty,
        /// CreateAccessControllersNode writes all five, empty ones included.
        /// </summary>
        private string internalBusinessController = "";
		private string internalBusinessControllerLookupName = "";
		private string externalBusinessController = "";
		private string externalBusinessControllerLookupName = "";

        /// <summary>
        /// These lists are created once and exposed directly by their properties. Callers therefore
        /// add or remove items on the same lists that CreateNode later serialises.
        /// </summary>
        private List<TemplateFile> templateFiles = new List<TemplateFile>(); 
        private List<TemplateUXFile> templateUXFiles = new List<TemplateUXFile>(); 
        private List<TemplateDatabase> templateDatabases = new List<TemplateDatabase>();
        private List<TemplateIdentifier> templateIdentifiers = new List<TemplateIdentifier>();
        private List<TemplateRequirement> templateRequirements = new List<TemplateRequirement>();

        /// <summary>
        /// Collects reading errors from the XML constructor; nothing in this class clears it.
        /// </summary>
        private Silver.Core.Errors errors = new Silver.Core.Errors();


        /// <summary>
        /// Leaves the four core text fields null. Set them before calling CreateNode, because
        /// XmlHelper.CreateAttribute calls ToString on each value.
        /// </summary>
        public SilverTemplateConfiguration()
		{
		}

        /// <summary>
        /// A null node yields an empty object with no error recorded.
        /// </summary>
        public SilverTemplateConfiguration(XmlNode nodTemplate)
        {
            if (nodTemplate != null)
            {
                // Everything below runs in one try block, so the first missing required attribute
                // or element stops reading. Fields and lists filled before that point keep their
                // values, and the rest keep their defaults.
                try
                {
                    // These five attributes are required: reading Value off a missing attribute
                    // throws and sends control to the catch block.
                    name = nodTemplate.Attributes["name"].Value;
                    sourceSolutionID = nodTemplate.Attributes["sourceSolutionID"].Value;
                    title = nodTemplate.Attributes["title"].Value;
                    description = nodTemplate.Attributes["description"].Value;
                    // Only a case-insensitive "true" makes the template active; any other text,
                    // such as "yes" or "1", leaves it false.
                    active = nodTemplate.Attributes["active"].Value.ToLower() == "true";

                    // Optional attributes are read only when present; otherwise the empty-string
                    // defaults stay.
                    if (nodTemplate.Attributes["id"] != null) id = nodTemplate.Attributes["id"].Value;
                    if (nodTemplate.Attributes["hash"] != null) hash = nodTemplate.Attributes["hash"].Value;
                    if (nodTemplate.Attributes["infoURL"] != null) infoURL = nodTemplate.Attributes["infoURL"].Value;
                    if (nodTemplate.Attributes["requiredDomain"] != null) requiredDomain = nodTemplate.Attributes["requiredDomain"].Value;
                    if (nodTemplate.Attributes["requiredDomainIdentifier"] != null) requiredDomainIdentifier = nodTemplate.Attributes["requiredDomainIdentifier"].Value;
                    if (nodTemplate.Attributes["adminEmail"] != null) adminEmail = nodTemplate.Attributes["adminEmail"].Value;
                    // Assigning through the RedirectURL property stores into the same field that
                    // CreateNode writes.
                    if (nodTemplate.Attributes["redirectURL"] != null) RedirectURL = nodTemplate.Attributes["redirectURL"].Value;
                    if (nodTemplate.Attributes["thankYouURL"] != null) thankYouURL = nodTemplate.Attributes["thankYouURL"].Value;

                    // The SolutionFile and CirclesFile child elements are required: if one is
                    // missing, SelectSingleNode returns null and the attribute access throws. Each
                    // file element keeps its name in a fileName attribute.
                    solutionFile = nodTemplate.SelectSingleNode("SolutionFile").Attributes["fileName"].Value;
                    circlesFile = nodTemplate.SelectSingleNode("CirclesFile").Attributes["fileName"].Value;

                    // The other file elements are optional, but when one is present it must carry
                    // fileName.
                    if (nodTemplate.SelectSingleNode("LicenseFile") != null) licenseFile = nodTemplate.SelectSingleNode("LicenseFile").Attributes["fileName"].Value;
                    if (nodTemplate.SelectSingleNode("StylesheetFile") != null) stylesheetFile = nodTemplate.SelectSingleNode("StylesheetFile").Attributes["fileName"].Value;
                    if (nodTemplate.SelectSingleNode("ReportDefinitionsFile") != null) reportDefinitionsFile = nodTemplate.SelectSingleNode("ReportDefinitionsFile").Attributes["fileName"].Value;

                    // Translation settings are read as element text rather than attributes,
                    // matching the text elements that CreateNode writes.
                    if (nodTemplate.SelectSingleNode("TranslationsIdentifier") != null) translationsIdentifier = nodTemplate.SelectSingleNode("TranslationsIdentifier").InnerText;
                    if (nodTemplate.SelectSingleNode("TranslationsDatabase") != null) translationsDatabase = nodTemplate.SelectSingleNode("TranslationsDatabase").InnerText;

                    // Read AccessControllers
                    XmlNode nodAccessControllers = nodTemplate.SelectSingleNode("AccessControllers");
                    // When AccessControllers is present, all five of its attributes are required.
                    // A missing one aborts the rest of the reading, including every list below.
                    if (nodAccessControllers != null)
                    {
                        defaultAccessControllerType = nodAccessControllers.Attributes["default"].Value;
                        internalBusinessController = nodAccessControllers.Attributes["internalBusinessController"].Value;
                        internalBusinessControllerLookupName = nodAccessControllers.Attributes["internalBusinessControllerLookupName"].Value;
                        externalBusinessController = nodAccessControllers.Attributes["externalBusinessController"].Value;
                        externalBusinessControllerLookupName = nodAccessControllers.Attributes["externalBusinessControllerLookupName"].Value;
                    }

                    // Read TemplateFiles, TemplateUXFiles and add new TemplateFile and TemplateUXObjects.
                    XmlNodeList nodTemplateFiles = nodTemplate.SelectNodes("TemplateFiles/TemplateFile");
                    // SelectNodes returns an empty list when the wrapper element is absent, so
                    // these loops then do nothing. Each item constructor catches its own reading
                    // exceptions, so a faulty item is still added with whatever fields it managed
                    // to read.
                    foreach (XmlNode nodTemplateFile in nodTemplateFiles)
                    {
                        templateFiles.Add(new TemplateFile(nodTemplateFile));
                    }

                    XmlNodeList nodTemplateUXFiles = nodTemplate.SelectNodes("UXFiles/UXFile");
                    foreach (XmlNode nodTemplateUXFile in nodTemplateUXFiles)
                    {
                        // UX files are read from UXFiles/UXFile, a path separate from
                        // TemplateFiles/TemplateFile, and kept in their own list.
                        templateUXFiles.Add(new TemplateUXFile(nodTemplateUXFile));
                    }

                    // Read Database information and add new TemplateDatabase objects.
                    XmlNodeList nodTemplateDatabases = nodTemplate.SelectNodes("Databases/Database");
                    foreach (XmlNode nodTemplateDatabase in nodTemplateDatabases)
                    {
                        templateDatabases.Add(new TemplateDatabase(nodTemplateDatabase));
                    }

                    XmlNodeList nodTemplateIdentifiers = nodTemplate.SelectNodes("Identifiers/Identifier");
                    foreach (XmlNode nodTemplateIdentifier in nodTemplateIdentifiers)
                    {
                        templateIdentifiers.Add(new TemplateIdentifier(nodTemplateIdentifier));
                    }

                    XmlNodeList nodTemplateRequirements = nodTemplate.SelectNodes("Requirements/Requirement");
                    foreach (XmlNode nodTemplateRequirement in nodTemplateRequirements)
                    {
                        templateRequirements.Add(new TemplateRequirement(nodTemplateRequirement));
                    }


                }
                catch (Exception exp)
                {
                    // Only the exception message is kept; the partly filled object is still
                    // returned to the caller.
                    errors.Add(new Silver.Core.Error("Error reading Template: " + exp.Message));
                }
            }
        }

        /// <summary>
        /// Creates an XmlNode representation of this template configuration object.
        /// </summary>
        /// <param name="docTemplate">Owner document.</param>
        /// <returns>XmlNode containing all information from this object.</returns>
        public XmlNode CreateNode(XmlDocument docTemplate)
        {
            // The element is created detached, and the caller appends it. Attributes come first,
            // then child elements. The reader looks up elements by name, so it does not depend on
            // this order.
            XmlNode nodTemplate = docTemplate.CreateElement("Template");
            XmlHelper xmlHelper = new XmlHelper(nodTemplate);
            xmlHelper.CreateAttribute("name", name);
            xmlHelper.CreateAttribute("sourceSolutionID", sourceSolutionID);
            xmlHelper.CreateAttribute("title", title);
            xmlHelper.CreateAttribute("description", description);
            // active is always written, encoded by Silver.Core.Utils.XmlEncode. The optional
            // attributes that follow appear only when non-empty; when read back, absent ones fall
            // to the constructor's empty-string defaults.
            xmlHelper.CreateAttribute("active", Silver.Core.Utils.XmlEncode(active, "boolean"));
            if (id.Length > 0) xmlHelper.CreateAttribute("id", id);
            if (hash.Length > 0) xmlHelper.CreateAttribute("hash", hash);
            if (infoURL.Length > 0) xmlHelper.CreateAttribute("infoURL", infoURL);
            if (requiredDomain.Length > 0) xmlHelper.CreateAttribute("requiredDomain", requiredDomain);
            if (requiredDomainIdentifier.Length > 0) xmlHelper.CreateAttribute("requiredDomainIdentifier", requiredDomainIdentifier);
            if (adminEmail.Length > 0) xmlHelper.CreateAttribute("adminEmail", adminEmail);
            if (redirectURL.Length > 0) xmlHelper.CreateAttribute("redirectURL", redirectURL);
            if (thankYouURL.Length > 0) xmlHelper.CreateAttribute("thankYouURL", thankYouURL);

            // Create template file and directory name elements.
            xmlHelper.AppendElement(CreateFileNode(docTemplate, "SolutionFile", solutionFile, ""));
            // CreateFileNode returns null for an empty file name and AppendElement ignores null,
            // so an empty solutionFile or circlesFile leaves its element out. The XML constructor
            // treats both elements as required.
            xmlHelper.AppendElement(CreateFileNode(docTemplate, "CirclesFile", circlesFile, ""));

            if (licenseFile.Length > 0)
                xmlHelper.AppendElement(CreateFileNode(docTemplate, "LicenseFile", licenseFile, ""));

            if (stylesheetFile.Length > 0)
                xmlHelper.AppendElement(CreateFileNode(docTemplate, "StylesheetFile", stylesheetFile, ""));

            if (reportDefinitionsFile.Length > 0)
                xmlHelper.AppendElement(CreateFileNode(docTemplate, "ReportDefinitionsFile", reportDefinitionsFile, ""));

            // CreateElement with a value appends a text element, which is the InnerText the
            // constructor reads back.
            if (translationsIdentifier.Length > 0) xmlHelper.CreateElement("TranslationsIdentifier", translationsIdentifier);
            if (translationsDatabase.Length > 0) xmlHelper.CreateElement("TranslationsDatabase", translationsDatabase);

            // Create AccessController element.
            xmlHelper.AppendElement(CreateAccessControllersNode(docTemplate));

            // Create TemplateFile elements.

            if (templateFiles.Count > 0)
            {
                // A wrapper element is created, already appended, only when its list has items. An
                // empty list therefore writes nothing and reads back as empty. Items are appended
                // in list order.
                XmlElement xmlTemplateFiles = xmlHelper.CreateElement("TemplateFiles");
                foreach (TemplateFile templateFile in templateFiles)
                {
                    // The element name is passed in because TemplateFile.CreateNode serves several
                    // element names.
                    xmlTemplateFiles.AppendChild(templateFile.CreateNode(docTemplate, "TemplateFile"));
                }
            }

            if (templateUXFiles.Count > 0)
            {
                XmlElement xmlTemplateUXFiles = xmlHelper.CreateElement("UXFiles");
                foreach (TemplateUXFile templateUXFile in templateUXFiles)
                {
                    // UX files use TemplateFile.CreateNode under the name UXFile, which is the
                    // path the constructor reads them from.
                    xmlTemplateUXFiles.AppendChild(templateUXFile.CreateNode(docTemplate, "UXFile"));
                }
            }

            // Create Database elements.
            if (templateDatabases.Count > 0)
            {
                XmlElement xmlTemplateDatabases = xmlHelper.CreateElement("Databases");
                foreach (TemplateDatabase templateDatabase in templateDatabases)
                {
                    // Database, identifier and requirement items each choose their own element
                    // name in their own CreateNode.
                    xmlTemplateDatabases.AppendChild(templateDatabase.CreateNode(docTemplate));
                }
            }

            // Create Identifier elements.
            if (templateIdentifiers.Count > 0)
            {
                XmlElement xmlSilverIdentifiers = xmlHelper.CreateElement("Identifiers");
                foreach (TemplateIdentifier templateIdentifier in templateIdentifiers)
                {
                    xmlSilverIdentifiers.AppendChild(templateIdentifier.CreateNode(docTemplate));
                }
            }

            // Create Requirement elements.
            if (templateRequirements.Count > 0)
            {
                XmlElement xmlSilverRequirements = xmlHelper.CreateElement("Requirements");
                foreach (TemplateRequirement templateRequirement in templateRequirements)
                {
                    xmlSilverRequirements.AppendChild(templateRequirement.CreateNode(docTemplate));
                }
            }
            
            return nodTemplate;
        }

        public void UpdateAttributes(XmlNode nodTemplate)
        {
        }


		public string Name
		{
			get{ return name;}
			set{name = value;}
		}

        public string SourceSolutionID
        {
            get{ return sourceSolutionID;}
            set{sourceSolutionID = value;}
        }

		public string Title
		{
			get{ return title;}
			set{title = value;}
		}
				
		public string Description
		{
			get{ return description;}
			set{description = value;}
		}


		public string Id
		{
			get{ return id;}
			set{id = value;}
		}

		public string Hash
		{
			get{ return hash;}
			set{hash = value;}
		}

		public string InfoURL
		{
			get{ return infoURL;}
			set{infoURL = value;}
		}

		public string RequiredDomain
		{
			get{ return requiredDomain;}
			set{requiredDomain = value;}
		}

		public string RequiredDomainIdentifier
		{
			get{ return requiredDomainIdentifier;}
			set{requiredDomainIdentifier = value;}
		}

		public string AdminEmail
		{
			get{ return adminEmail;}
			set{adminEmail = value;}
		}

		public bool Active
		{
			get{ return active;}
			set{active = value;}
		}

		public string RedirectURL
		{
			get{ return redirectURL;}
			set{redirectURL = value;}
		}

        public string ThankYouURL
        {
            get{ return thankYouURL;}
            set{thankYouURL = value;}
        }

        public string SolutionFile
        {
            get{ return solutionFile;}
            set{solutionFile = value;}
        }

		public string CirclesFile
		{
			get{ return circlesFile;}
			set{circlesFile = value;}
		}
		

		public string LicenseFile
		{
			get{ return licenseFile;}
			set{licenseFile = value;}
		}
		

		public string StylesheetFile
		{
			get{ return stylesheetFile;}
			set{stylesheetFile = value;}
		}
		

		public string ReportDefinitionsFile
		{
			get{ return reportDefinitionsFile;}
			set{reportDefinitionsFile = value;}
		}

        public string TranslationsDatabase
        {
            get{ return translationsDatabase;}
            set{translationsDatabase = value;}
        }

        public string TranslationsIdentifier
        {
            get{ return translationsIdentifier;}
            set{translationsIdentifier = value;}
        }

        public string DefaultAccessControllerType
        {
            get { return defaultAccessControllerType; }
            set {  defaultAccessControllerType = value; }
        }

		public string InternalBusinessController
		{
			get{ return internalBusinessController;}
			set{internalBusinessController = value;}
		}
		
		public string InternalBusinessControllerLookupName
		{
			get{ return internalBusinessControllerLookupName;}
			set{internalBusinessControllerLookupName = value;}
		}

		public string ExternalBusinessController
		{
			get{ return externalBusinessController;}
			set{externalBusinessController = value;}
		}

		public string ExternalBusinessControllerLookupName
		{
			get{ return externalBusinessControllerLookupName;}
			set{externalBusinessControllerLookupName = value;}
		}

		/// <summary>
		/// Returns the stored list itself, not a copy.
		/// </summary>
		public List<TemplateFile> TemplateFiles
		{
			get{ return templateFiles;}
		}

        public List<TemplateFile> ExportTemplateFiles
        {
            // FindAll builds a new list on every call, holding files whose type is exactly
            // "ExportTemplate". The comparison is case-sensitive, and changes to the returned list
            // do not touch the stored one. A file read without a type attribute has an empty type
            // and matches neither this filter nor the print filter.
            get { return templateFiles.FindAll(p => p.TemplateType == "ExportTemplate"); }
        }

        public List<TemplateFile> PrintTemplateFiles
        {
            // Same filter as above, for the type "PrintTemplate".
            get { return templateFiles.FindAll(p => p.TemplateType == "PrintTemplate"); }
        }

        public List<TemplateUXFile> TemplateUXFiles
        {
            get { return templateUXFiles; }
        }

        /// <summary>
        /// List of template databases.
        /// </summary>
		public List<TemplateDatabase> TemplateDatabases
		{
			get {return templateDatabases;}
		}

        /// <summary>
        /// List of template identifiers to connect to towards Silver services.
        /// </summary>
		public List<TemplateIdentifier> TemplateIdentifiers
		{
			get{ return templateIdentifiers;}
		}

        /// <summary>
        /// List of requirements, like web server settings.
        /// </summary>
        public List<TemplateRequirement> TemplateRequirements
        {
            get { return templateRequirements; }
        }

        /// <summary>
        /// This class adds at most one error per construction, because reading stops at the first
        /// exception.
        /// </summary>
        public Silver.Core.Errors Errors
        {
            get{ return errors;}
        }


        // Creates a file element to be added to the Template element.
        // Note that the filename can include a path
        private XmlElement CreateFileNode(XmlDocument docConfig, string name, string fileName, string templateType)
        {
            // An empty file name yields null rather than an element. Every caller in this class
            // passes an empty templateType, so these elements are written without a type
            // attribute.
            if (fileName.Length > 0)
            {
                TemplateFile xmlFile = new TemplateFile();
                xmlFile.Filename = fileName;
                xmlFile.TemplateType = templateType;

                return xmlFile.CreateNode(docConfig, name);
            }
            else
                return null;
        }

        private XmlElement CreateAccessControllersNode(XmlDocument docConfig)
        {
            // Returns null when all five fields are empty, so no AccessControllers element is
            // written. Otherwise all five attributes are written, empty ones included, because the
            // constructor requires each of them.
            if (defaultAccessControllerType.Length > 0 ||
                internalBusinessController.Length > 0 ||
                internalBusinessControllerLookupName.Length > 0 ||
                externalBusinessController.Length > 0 ||
                externalBusinessControllerLookupName.Length > 0)
            {
                XmlElement nodAccessControllers = docConfig.CreateElement("AccessControllers");
                XmlHelper xmlHelper = new XmlHelper(nodAccessControllers);
                xmlHelper.CreateAttribute("default", defaultAccessControllerType);
                xmlHelper.CreateAttribute("internalBusinessController", internalBusinessController);
                xmlHelper.CreateAttribute("internalBusinessControllerLookupName", internalBusinessControllerLookupName);
                xmlHelper.CreateAttribute("externalBusinessController", externalBusinessController);
                xmlHelper.CreateAttribute("externalBusinessControllerLookupName", externalBusinessControllerLookupName);

                return nodAccessControllers;
            }
            else
                return null;
        }
	}
}
