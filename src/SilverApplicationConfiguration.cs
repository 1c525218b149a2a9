/*
 * Holds the settings of one application read from SilverApplication.xml in the Xml folder under an
 * application path, together with its user management, its Exact Online domain entries and its
 * solution configurations. The path constructor validates the file, renames legacy EOLRest nodes,
 * merges pending NewSolution_<name>.xml files into the Solutions node and saves the result, then
 * parses everything through LoadConfiguration, which decrypts stored values with keys hashed from
 * the application or solution ID. The Synchronize methods reload the file and refresh selected
 * parts, while EncodeInstanceData and UpdatePermission use the same hashed key to encrypt or
 * compare instance credentials. Small writers patch single values straight into the file. Most
 * failures are caught and appended to the Errors list rather than thrown, and the last instance
 * that loaded the file is published through the static properties.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.ComponentModel;
using System.Collections.Generic;
using Silver.Core;
using Silver.Security;
using Silver.Configuration.ESE;

namespace Silver.Configuration
{
    // A structure representing portability data of a Silver Essence™ application.
    public class SilverApplicationConfiguration : INotifyPropertyChanged
    {

        /// <summary>
        /// Has no initializer, so it stays null until a customLoginPage attribute is read or the
        /// property is set.
        /// </summary>
        private string customLoginPage;
        private string applicationPath;
        /// <summary>
        /// Shared copy of the last loaded document, set by the file constructor and by
        /// SynchronizeApplication and cleared by FreeMemory; the last instance to load wins for
        /// every caller of the static properties.
        /// </summary>
        private static XmlDocument staticApplicationDoc = null;
        /// <summary>
        /// Instance that last assigned staticApplicationDoc, kept beside it so the document and the
        /// object that parsed it stay paired.
        /// </summary>
        private static SilverApplicationConfiguration staticApplicationConfiguration = null;

        private bool isChanged = false;
        /// <summary>
        /// Every property setter below sets this to true before storing its value. Raising
        /// PropertyChanged here with the name IsChanged is the only change notification the class
        /// sends, so listeners learn about edits through this flag rather than through each
        /// property.
        /// </summary>
        public bool IsChanged {
            get {
                return isChanged;
            }
            set {
                isChanged = value;
                // Raised on each assignment, including when the new value equals the old one.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChanged)));
            }
        }

        private string applicationName = "Silver Essence";
        /// <summary>
        /// Default key seed used until an applicationID attribute overrides it;
        /// SynchronizeApplication restores this same value before it reloads the settings.
        /// </summary>
        private string applicationID = "561CDDA1-84E6-47FA-A2BD-834E1FD6E5E1";
        /// <summary>
        /// LoadConfiguration fills this by appending, so it has to be cleared before a reload, as
        /// SynchronizeApplication does, or entries would repeat.
        /// </summary>
        private List<SilverApplicationDomainExactOnline> domainsExactOnline = new List<SilverApplicationDomainExactOnline>();
        private string defaultDatabaseServer = "";
        private string defaultDatabasePrefix = "";

        /// <summary>
        /// Stays empty for the XmlNode constructor, so SaveConfiguration and the file-based writers
        /// only work on instances created from an application path.
        /// </summary>
        private string silverApplicationConfigurationFile = "";
        /// <summary>
        /// ValidateXml resets this to true and ValidationCallBack clears it; callers check this
        /// field after validating rather than the returned value.
        /// </summary>
        private bool xmlValidated = false;
        private string xmlValidationErrorMessage = "";
        private string version = "";
        private bool enforceHTTPS = false;
        private bool maintenanceMode = false;
        private string language = "EN";
        private bool showAllSolutions = false;
        private string webserviceURL = "";
        private string webserviceHost = "";
        private string defaultLogo = "_content/Silver.Blazor/content/AppLogo.png";
        private bool useDynamicWebserviceURL = false;
        private string dynamicWebserviceURL = "";
        /// <summary>
        /// instanceID, instanceKey and accessCode hold decrypted text once DecryptApplication has
        /// run, while the file may carry them either plain or encrypted.
        /// </summary>
        private string instanceID = "";
        private string instanceNumber = "";
        private string instanceKey = "";
        private string accessCode = "";
        private string maintenanceMessage = "";
        private string localTempDirectory = "";
        private string sharedTempDirectory = "";
        private string userDatabaseIdentifier = "Essence";
        /// <summary>
        /// DecryptApplication decrypts this unless it already contains provider=, which marks plain
        /// OLE DB text.
        /// </summary>
        private string userDatabaseConnectionString = "";
        private string userDatabaseOleDBType = "";
        private SilverUserManagement silverUserManagement = new SilverUserManagement();
        private Core.Errors errors = new Core.Errors();
        private SilverThemesConfiguration themes = new SilverThemesConfiguration();
        private SilverSolutionsConfiguration solutions = new SilverSolutionsConfiguration();
        // New in 8
        private XmlDocument applicationDoc = null;

        // Default constructor
        public SilverApplicationConfiguration() { }

        // Constructor for SilverApplication
        public SilverApplicationConfiguration(XmlNode nodApplication, bool loadSolutions, string applicationPath)
        {
            // Loads from a node supplied by the caller, so the file path and applicationDoc stay
            // unset; without loadSolutions only the settings, user management and domains are
            // parsed.
            this.applicationPath = applicationPath;
            if (loadSolutions)
                LoadConfiguration(nodApplication, ApplicationParts.All);
            else
                LoadConfiguration(nodApplication, ApplicationParts.Settings | ApplicationParts.UserManagement | ApplicationParts.Domains);
        }

        // Constructor for loading applicaiton from file
        public SilverApplicationConfiguration(string applicationPath)
        {
            this.applicationPath = applicationPath;
            // Points at SilverApplication.xml in the Xml subfolder of the application path; every
            // later file read and write in this class uses this path.
            silverApplicationConfigurationFile = Path.Combine(applicationPath, "Xml", "SilverApplication.xml");
            // New in 8
            applicationDoc = new XmlDocument();

            // A missing file is recorded as an error and the object keeps all its field defaults;
            // nothing is thrown.
            if (!File.Exists(silverApplicationConfigurationFile))
            {
                errors.Add(new Error("SilverApplication.xml not found!"));
            }
            else 
            {
                // An exception from validation, loading or merging ends the whole load and is
                // recorded below, and LoadConfiguration is then not reached.
                try
                {
                    // Sets xmlValidated; when validation reports problems the file is neither
                    // loaded nor merged, and only the callback's errors remain.
                    ValidateXml(silverApplicationConfigurationFile);
                    if (xmlValidated)
                    {
                        // 8
                        applicationDoc.Load(silverApplicationConfigurationFile);
                        // Runs before the Solutions lookup so that later parsing finds ExactOnline
                        // nodes instead of the legacy names.
                        MigrateLegacyExactOnlineNodes(applicationDoc);
                        // If the Solutions node is absent this is null, and each pending file with
                        // a matching Solution element then fails inside its own try and is
                        // recorded as a failed load.
                        XmlNode nodSolutions = applicationDoc.SelectSingleNode("SilverApplication/Solutions");
                        // Tracks whether any solution was appended, and later whether the save has
                        // completed, which the catch block uses to choose its error text.
                        bool modified = false;
                        // Lists only files whose solution was actually appended, so files for
                        // solutions already present are left on disk.
                        List<string> processedSolutionFiles = new List<string>();
                        // For all NewSolution_<solutionName> files, check if solution already included
                        string configFiles = Path.Combine(applicationPath, "Xml");
                        IEnumerable<string> directoringContents = Directory.EnumerateFiles(configFiles, "NewSolution_*.xml");
                        // Each pending file named NewSolution_<name>.xml is expected to contain a
                        // Solution element whose name attribute equals <name>.
                        foreach (var file in Directory.EnumerateFiles(Path.Combine(applicationPath, "Xml"), "NewSolution_*.xml"))
                        {
                            string solutionName = Path.GetFileNameWithoutExtension(file);
                            // Example: NewSolution_Sales.xml gives Sales, which is matched against
                            // the name attribute both in that file and in the Solutions node.
                            solutionName = solutionName.Substring("NewSolution_".Length);
                            // A failure in one file is recorded and the loop continues with the
                            // next file.
                            try
                            {
                                // Retrieve Solution -node from independent solution file
                                XmlDocument newSolutionDocument = new XmlDocument();
                                newSolutionDocument.Load(file);
                                // Relative to the document node this only matches when the root
                                // element itself is the named Solution; the second lookup below
                                // searches the children of the root.
                                XmlNode nodNewSolution = newSolutionDocument.SelectSingleNode("Solution[@name='" + solutionName + "']");
                                if (nodNewSolution == null)
                                {
                                    // R2: In sommige gevallen is het hoofdelement Solutions, ipv Solution
                                    nodNewSolution = newSolutionDocument.DocumentElement.SelectSingleNode("Solution[@name='" + solutionName + "']");
                                }
                                // Files without a matching Solution element are skipped without an
                                // error and are not deleted.
                                if (nodNewSolution != null)
                                {
                                    // Check for existence, does this solution already exists in SilverApplication.xml?
                                    if (nodSolutions.SelectSingleNode("Solution[@name='" + solutionName + "']") == null)
                                    {
                                        // Slot not found in silverapplication.xml, append node to solutions
                                        nodSolutions.AppendChild(applicationDoc.ImportNode(nodNewSolution, true));
                                        // The deep ImportNode above is required because a node can
                                        // only be appended to the document that owns it.
                                        modified = true;
                                        processedSolutionFiles.Add(file);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                errors.Add(new Error("Loading additional solution failed: " + ex.Message));
                            }
                        }
                        // Merged content is written back only when at least one solution was
                        // appended, so an unchanged file is not rewritten.
                        if (modified)
                        {
                            try
                            {
                                // Save modified Silverapplication.xml
                                MigrateLegacyExactOnlineNodes(applicationDoc);
                                // Migration runs again just before this save, so legacy nodes
                                // brought in with the merged solutions are renamed as well and the
                                // file is stored in the new structure.
                                applicationDoc.Save(silverApplicationConfigurationFile);
                                // Cleared right after the save so the catch below can tell a
                                // failed save, where this is still true, from a failed delete.
                                modified = false;
                                // Clean up process solution files
                                foreach (var file in processedSolutionFiles)
                                {
                                    // Pending files are deleted only after the merged document has
                                    // been saved, so a failed save leaves every pending file in
                                    // place for the next load.
                                    File.Delete(file);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (modified)
                                    errors.Add(new Error("Saving SilverApplication.xml failed: " + ex.Message));
                                else
                                    errors.Add(new Error("Deleting additional solution(s): " + ex.Message));
                            }
                        }
                        // The static references are published before parsing, so they point to
                        // this instance even if LoadConfiguration then records errors.
                        staticApplicationDoc = applicationDoc;
                        staticApplicationConfiguration = this;
                        XmlNode nodApplication = applicationDoc.SelectSingleNode("SilverApplication");
                        // Parses the merged document, so the appended solutions are loaded
                        // together with the rest.
                        LoadConfiguration(nodApplication, ApplicationParts.All);
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error loading configurationfile [SilverApplication.xml]: " + ex.Message));
                }
            }
        }

        /// <summary>
        /// Encrypts the decrypted instanceID, instanceKey and, when present, accessCode back into
        /// the root attributes of applicationDoc, using the hashed applicationID as key, and can
        /// save the file. It acts only while the instanceID attribute still parses as a GUID, which
        /// marks plain text. It returns false when either required attribute is missing, when the
        /// value is already encrypted, or when anything throws.
        /// </summary>
        public bool EncodeInstanceData(bool save)
        {
            try
            {
                Guid instID;
                XmlAttribute attID = applicationDoc.DocumentElement.Attributes["instanceID"];
                XmlAttribute attKey = applicationDoc.DocumentElement.Attributes["instanceKey"];
                XmlAttribute attCode = applicationDoc.DocumentElement.Attributes["accessCode"];
                // The GUID test on the attribute keeps an already encrypted file from being
                // encrypted a second time.
                if ((attID != null) && (attKey != null) && Guid.TryParse(attID.Value, out instID))
                {
                    // This is the key DecryptApplication uses, so the next load turns these values
                    // back into plain text.
                    IEncryptor encryptor = new Encryptor(GenerateKey(applicationID));
                    attID.Value = encryptor.Encrypt(instanceID);
                    attKey.Value = encryptor.Encrypt(instanceKey);
                    if (attCode != null)
                    {
                        attCode.Value = encryptor.Encrypt(accessCode);
                    }
                    if (save)
                    {
                        // SaveConfiguration records its own errors, so true here means the
                        // attributes were changed, not that the file was written.
                        SaveConfiguration();
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Checks the supplied credentials against the loaded ones, logs each step and returns
        /// false on any mismatch. A value matches either as given or after encryption with the
        /// application key, so callers may pass plain or encrypted text. Instance values compare
        /// case-insensitively and the access code exactly. An empty stored access code skips that
        /// check, and instance data is only checked when the access check passed.
        /// </summary>
        public bool UpdatePermission(string instanceID, string instanceKey, string accessCode, Errors log)
        {
            bool result = true;
            // One iteration gives the same key as GenerateKey(applicationID) elsewhere in the
            // class.
            IEncryptor encryptor = new Encryptor(GenerateKey(applicationID, 1));
            if (this.accessCode.Length > 0)
            {
                log.Add(new Error("Verifying AccessCode"));
                if ((this.accessCode == accessCode) || (this.accessCode == encryptor.Encrypt(accessCode)))
                {
                    log.Add(new Error("AccessCode was Correct"));
                }
                else
                {
                    // Example: when a code is stored and an empty string is passed, the check
                    // fails and the log says that no code was supplied.
                    if (accessCode.Length > 0)
                        log.Add(new Error("AccessCode was Incorrect"));
                    else
                        log.Add(new Error("An AccessCode was not supplied"));
                    result = false;
                }
            }
            // #8815: Later version encrypt in installer
            if (result)
            {
                // When the stored instanceID and instanceKey are both empty, the file carries no
                // instance data and permission is refused.
                if ((this.instanceID.Length > 0) || (this.instanceKey.Length > 0))
                {
                    // The ID and key checks both run even after a failed ID check, so the log
                    // reports on each separately.
                    if ((this.instanceID.ToLower() == instanceID.ToLower()) ||
                        (this.instanceID == encryptor.Encrypt(instanceID)))
                    {
                        log.Add(new Error("The InstanceID supplied matches with this Instance"));
                    }
                    else
                    {
                        log.Add(new Error("The InstanceID supplied does not match with this Instance"));
                        result = false;
                    }
                    if ((this.instanceKey.ToLower() == instanceKey.ToLower()) ||
                        (this.instanceKey == encryptor.Encrypt(instanceKey)))
                    {
                        log.Add(new Error("The InstanceKey supplied matches with this Instance"));
                    }
                    else
                    {
                        log.Add(new Error("The InstanceKey supplied does not match with this Instance"));
                        result = false;
                    }
                }
                else
                {
                    log.Add(new Error("The Application File does not contain the necessary Instance Info"));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes applicationDoc as it currently stands. Values changed through the property
        /// setters are not copied into the document here; what gets saved are edits made to the
        /// document itself, such as those from EncodeInstanceData.
        /// </summary>
        public void SaveConfiguration()
        {
            try
            {
                // applicationDoc is null after the default or XmlNode constructor until a sync
                // runs, and the resulting exception is recorded rather than thrown.
                applicationDoc.Save(silverApplicationConfigurationFile);
            }
            catch (Exception ex)
            {
                errors.Add(new Error("Error saving SilverApplication.xml: " + ex.Message));
            }
        }

        // 10712: Write changed version to silverapplication.xml, without changing rest of content
        public void ChangeConfigurationVersion(string versionNum)
        {
            // Loads through XDocument and saves with SaveOptions.None so the rest of the file
            // keeps its content; load and save errors are not caught here.
            XDocument xdoc = XDocument.Load(silverApplicationConfigurationFile);
            XAttribute xa = xdoc.Element("SilverApplication").Attribute("version");
            // Nothing is written when the root has no version attribute, and in either case the
            // in-memory version field and applicationDoc stay unchanged.
            if (xa != null)
            {
                xa.Value = versionNum;
                xdoc.Save(silverApplicationConfigurationFile, SaveOptions.None);
            }
        }

        // 10481: Write new connectionstring and type to silverapplication.xml, without changing rest of content
        public void SaveConnectionString(string connectionstring, string type)
        {
            // Encrypted with the application key so that DecryptApplication, which decrypts any
            // value lacking provider=, restores it on the next load.
            IEncryptor encryptor = new Encryptor(GenerateKey(applicationID));
            XDocument xdoc = XDocument.Load(silverApplicationConfigurationFile);
            // Throws when the UserDatabaseConnectionString element or its type attribute is
            // missing, and the exception reaches the caller.
            xdoc.Element("SilverApplication").Element("UserDatabaseConnectionString").Value = encryptor.Encrypt(connectionstring);
            xdoc.Element("SilverApplication").Element("UserDatabaseConnectionString").Attribute("type").Value = type;
            // Only the file changes; the in-memory connection string and type keep their old
            // values until the settings are synchronized.
            xdoc.Save(silverApplicationConfigurationFile, SaveOptions.None);
        }

        /// <summary>
        /// When a solution is changed => update configuration settings
        /// </summary>
        /// <param name="solutionName"> The solution that needs to be updated </param>
        public void SynchronizeSolution(string solutionName)
        {
            // The entry is removed first because the Solutions sync only adds solutions whose name
            // is not already in the list.
            solutions.RemoveAll(p => p.Name == solutionName);
            SynchronizeSolutions();
        }

        /// <summary>
        /// When user management settings are changed (settings.aspx) => update configuration
        /// </summary>
        public void SynchronizeSettings()
        {
            SynchronizeApplication(ApplicationParts.Settings);
        }

        /// <summary>
        /// When user management settings are changed (user_management.aspx) => update configuration
        /// </summary>
        public void SynchronizeUserManagement()
        {
            SynchronizeApplication(ApplicationParts.UserManagement);
        }

        /// <summary>
        /// Reloads the file and rebuilds the Exact Online domain list and the OleDB defaults.
        /// </summary>
        public void SynchronizeDomains()
        {
            SynchronizeApplication(ApplicationParts.Domains);
        }

        /// <summary>
        /// When the solution settings are changed (util_environment.aspx) => update configuration
        /// </summary>
        public void SynchronizeSolutions()
        {
            SynchronizeApplication(ApplicationParts.Solutions);
        }

        /// <summary>
        /// Syncronizes one, several or all parts of the application with the configuration file.
        /// </summary>
        /// <param name="applicationParts">Function specific parts: (settings, usermanagement, domains, solutions)</param>
        public void SynchronizeApplication(ApplicationParts applicationParts) 
        {
            // New in v8
            if (applicationDoc == null)
            {
                // Instances built from a node have no document yet, so one is created on the first
                // sync.
                applicationDoc = new XmlDocument();
                staticApplicationDoc = applicationDoc;
            }
            try
            {
                // A file that fails validation leaves every current value untouched, and only the
                // validation errors are added.
                ValidateXml(silverApplicationConfigurationFile);
                if (xmlValidated)
                {
                    // Reloads the whole file into the same document object, so anyone holding
                    // ApplicationDocument sees the reloaded content.
                    applicationDoc.Load(silverApplicationConfigurationFile);
                    MigrateLegacyExactOnlineNodes(applicationDoc);
                    staticApplicationDoc = applicationDoc;
                    staticApplicationConfiguration = this;
                    XmlNode nodApplication = applicationDoc.SelectSingleNode("SilverApplication");
                    if ((applicationParts & ApplicationParts.Settings) != 0)
                    {
                        // Settings go back to their defaults first because LoadConfiguration only
                        // overwrites values whose attribute is present, so an attribute removed
                        // from the file reverts to its default. applicationName, defaultLogo,
                        // customLoginPage and the temp directories are not reset here and keep
                        // their earlier values when their attribute is gone.
                        applicationID = "561CDDA1-84E6-47FA-A2BD-834E1FD6E5E1";
                        version = "";
                        enforceHTTPS = false;
                        maintenanceMode = false;
                        maintenanceMessage = "";
                        showAllSolutions = false;
                        language = "EN";
                        webserviceURL = "";
                        webserviceHost = "";
                        useDynamicWebserviceURL = false;
                        dynamicWebserviceURL = "";
                        instanceID = "";
                        instanceNumber = "";
                        instanceKey = "";
                        accessCode = "";
                        userDatabaseIdentifier = "Essence";
                        userDatabaseConnectionString = "";
                        userDatabaseOleDBType = "";
                        // Decryption runs inside this call after the attributes are read, so the
                        // reloaded applicationID is the key seed.
                        LoadConfiguration(nodApplication, ApplicationParts.Settings);
                    }
                    if ((applicationParts & ApplicationParts.UserManagement) != 0)
                    {
                        // Replaces the user management object when its node exists; if the node is
                        // missing the old object stays and an error is added.
                        LoadConfiguration(nodApplication, ApplicationParts.UserManagement);
                    }
                    if ((applicationParts & ApplicationParts.Domains) != 0)
                    {
                        // Cleared first because LoadConfiguration appends to this list.
                        DomainsExactOnline.Clear();
                        defaultDatabaseServer = "";
                        defaultDatabasePrefix = "";
                        LoadConfiguration(nodApplication, ApplicationParts.Domains);
                    }
                    if ((applicationParts & ApplicationParts.Solutions) != 0)
                    {
                        // Unlike LoadConfiguration, this pass only adds solutions whose name is
                        // not yet in the list, so loaded solutions are not refreshed and ones
                        // dropped from the file stay in memory.
                        foreach (XmlNode nodSolution in nodApplication.SelectNodes("Solutions/Solution"))
                        {
                            if (nodSolution.Attributes["name"] != null)
                            {
                                try
                                {
                                    // The name comparison is exact and case-sensitive.
                                    if (solutions.Find(p => p.Name == nodSolution.Attributes["name"].Value) == null)
                                    {
                                        // New solutions are decrypted with a key from their own ID
                                        // and share the current user management object, as in
                                        // LoadConfiguration.
                                        SilverSolutionConfiguration solutionConfiguration = new SilverSolutionConfiguration(nodSolution, applicationPath);
                                        DecryptSolution(solutionConfiguration);
                                        solutionConfiguration.ApplicationUserManagement = silverUserManagement;
                                        solutions.Add(solutionConfiguration);
                                    }
                                }
                                catch (Exception)
                                {
                                    errors.Add(new Error("Can not load solution (" + nodSolution.Attributes["name"].Value + ")"));
                                }
                            }
                            else
                            {
                                errors.Add(new Error("Can not load solution (--Unknown name--)"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errors.Add(new Error("Error loading configurationfile [SilverApplication.xml]: " + ex.Message));
            }
        }

        /// <summary>
        /// Picks the best Exact Online domain entry through a fallback chain, comparing
        /// case-insensitively: template and country both matching, then the template with an empty
        /// country, then the country with an empty template, then an entry with both empty. Empty
        /// arguments skip the steps that need them. Example: template T1 and country NL try (T1,
        /// NL), (T1, empty), (empty, NL) and (empty, empty) in that order, returning null when none
        /// fits.
        /// </summary>
        public SilverApplicationDomainExactOnline GetMatchingExactOnline(string templateID, string countryCode)
        {
            SilverApplicationDomainExactOnline result = null;
            if ((result == null) && (templateID.Length > 0) && (countryCode.Length > 0))
            {
                // Find returns the first match in file order, so with duplicate entries the
                // earlier one wins.
                result = domainsExactOnline.Find(p => string.Compare(p.TemplateID, templateID, true) == 0 &&
                                           string.Compare(p.CountryCode, countryCode, true) == 0
                                     );
            }
            if ((result == null) && (templateID.Length > 0))
            {
                result = domainsExactOnline.Find(p => string.Compare(p.TemplateID, templateID, true) == 0 &&
                                                    p.CountryCode.Length == 0
                                     );
            }
            if ((result == null) && (countryCode.Length > 0))
            {
                result = domainsExactOnline.Find(p => string.Compare(p.CountryCode, countryCode, true) == 0 &&
                                                      p.TemplateID.Length == 0
                                     );
            }
            if (result == null)
            {
                result = domainsExactOnline.Find(p => p.TemplateID.Length == 0 && p.CountryCode.Length == 0);
            }
            return result;
        }

        /// <summary>
        /// FreeMemory - Release static references
        /// </summary>
        public static void FreeMemory()
        {
            // Only drops the static references; the instance itself and its own document are not
            // touched.
            staticApplicationConfiguration = null;
            staticApplicationDoc = null;
        }

        // *** Properties ***

        public string ApplicationID
        {
            // Read-only here. It is set from the applicationID attribute when settings load and
            // serves as the key seed for instance data, the connection string and user management.
            get { return applicationID; }
        }

        /// <summary>
        /// Each setter below marks IsChanged before storing the value, so the IsChanged
        /// notification fires before the new value can be read.
        /// </summary>
        public string Name
        {
            get { return applicationName; }
            set 
            {
                IsChanged = true;
                applicationName = value; 
            }
        }

        public string Version
        {
            get { return version; }
            set
            {
                IsChanged = true;
                version = value;
            }
        }

        public bool EnforceHTTPS
        {
            get { return enforceHTTPS; }
            set
            {
                IsChanged = true;
                enforceHTTPS = value; 
            }
        }

        public bool MaintenanceMode
        {
            get { return maintenanceMode; }
            set 
            {
                IsChanged = true;
                maintenanceMode = value; 
            }
        }

        public string MaintenanceMessage
        {
            get { return maintenanceMessage; }
            set 
            {
                IsChanged = true;
                maintenanceMessage = value; 
            }
        }

        public string Language
        {
            get { return language; }
            set 
            {
                IsChanged = true;
                language = value; 
            }
        }

        public string CustomLoginPage
        {
            get { return customLoginPage; }
            set
            {
                IsChanged = true;
                customLoginPage = value;
            }
        }

        public bool ShowAllSolutions
        {
            get { return showAllSolutions; }
            set 
            {
                IsChanged = true;
                showAllSolutions = value; 
            }
        }

        public string WebserviceURL
        {
            get { return webserviceURL; }
            set 
            {
                IsChanged = true;
                webserviceURL = value;
            }
        }

        public string WebserviceHost
        {
            get { return webserviceHost; }
            set 
            {
                IsChanged = true;
                webserviceHost = value; 
            }
        }

        public bool UseDynamicWebserviceURL
        {
            get { return (useDynamicWebserviceURL); }
            set 
            {
                IsChanged = true;
                useDynamicWebserviceURL = value;
            }
        }

        public string DynamicWebserviceURL
        {
            get { return dynamicWebserviceURL; }
            set 
            {
                IsChanged = true;
                dynamicWebserviceURL = value; 
            }
        }

        /// <summary>
        /// True when the dynamic URL is switched on, even if that URL is empty, or when a static
        /// URL is set.
        /// </summary>
        public bool UseSilverCentralWebService
        {
            get { return useDynamicWebserviceURL || (webserviceURL.Length > 0); }
        }

        public string SilverCentralWebserviceURL
        {
            get 
            {
                // The dynamic URL is used only when it is switched on and non-empty. Example: with
                // the flag on and an empty dynamic URL, webserviceURL is returned.
                if (useDynamicWebserviceURL && (dynamicWebserviceURL.Length > 0)) 
                    return dynamicWebserviceURL; 
                else 
                    return webserviceURL; 
            }
        }

        public string SilverCentralWebserviceHost
        {
            get
            { 
                // The Uri constructor throws UriFormatException when the chosen URL is not a valid
                // absolute URI, so callers get an exception rather than an empty host.
                if (SilverCentralWebserviceURL.Length > 0) 
                {
                    Uri uri = new Uri(SilverCentralWebserviceURL);
                    return uri.Host;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// get/read instance ID
        /// </summary>
        public string InstanceID
        {
            // Holds the decrypted value after loading when the file stored encrypted text.
            get { return instanceID; }
        }
        /// <summary>
        /// get/read instance number
        /// </summary>
        public string InstanceNumber
        {
            get { return instanceNumber; }
        }
        /// <summary>
        /// get/read instance key
        /// </summary>
        public string InstanceKey
        {
            get { return instanceKey; }
        }

        public string LocalTempDirectory
        {
            get { return localTempDirectory; }
            set
            {
                IsChanged = true;
                localTempDirectory = value;
            }
        }

        public string SharedTempDirectory
        {
            get { return sharedTempDirectory; }
            set
            {
                IsChanged = true;
                sharedTempDirectory = value;
            }
        }

        public string DefaultDatabaseServer
        {
            get { return defaultDatabaseServer; }
            set
            {
                IsChanged = true;
                defaultDatabaseServer = value;
            }
        }

        public string DefaultDatabasePrefix
        {
            get { return defaultDatabasePrefix; }
            set
            {
                IsChanged = true;
                defaultDatabasePrefix = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers editing it change this configuration directly; reloads
        /// clear and refill this same list.
        /// </summary>
        public List<SilverApplicationDomainExactOnline> DomainsExactOnline
        {
            get
            {
                return domainsExactOnline;
            }
        }

        public bool LocalUserDatabase
        {
            // True whenever a connection string is configured, whether or not it was encrypted in
            // the file.
            get { return (userDatabaseConnectionString.Length > 0); }
        }

        public bool UseSilverCentralConnectionString
        {
            get
            {
                // Requires both a connection string and an EssenceCore.lic file in the
                // application's Xml folder, and checks the disk on every read.
                if ((userDatabaseConnectionString.Length > 0) && (applicationPath.Length > 0))
                {
                    var licenseFile = System.IO.Path.Combine(applicationPath, "Xml", "EssenceCore.lic");
                    if (System.IO.File.Exists(licenseFile))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string UserDatabaseIdentifier
        {
            get { return userDatabaseIdentifier; }
            set
            {
                IsChanged = true;
                userDatabaseIdentifier = value;
            }
        }

        public string UserDatabaseConnectionString
        {
            get { return userDatabaseConnectionString; }
            set
            {
                IsChanged = true;
                userDatabaseConnectionString = value;
            }
        }

        public string UserDatabaseOleDBType
        {
            get { return userDatabaseOleDBType; }
            set
            {
                IsChanged = true;
                userDatabaseOleDBType = value;
            }
        }

        public SilverUserManagement SilverUserManagement
        {
            get { return silverUserManagement; }
        }

        /// <summary>
        /// The setter replaces the collection without marking IsChanged.
        /// </summary>
        public SilverSolutionsConfiguration Solutions
        {
            get { return solutions; }
            set { solutions = value; }
        }

        public SilverThemesConfiguration Themes
        {
            get { return themes; }
            set { themes = value; }
        }

        // *** Properties - Static ***

        // 8: The node might be enriched with by now installed solutions
        public XmlDocument ApplicationDocument 
        {
            get { return applicationDoc; }
        }

        // 8: The node might be enriched with by now installed solutions
        public static XmlDocument StaticApplicationDocument
        {
            get { return staticApplicationDoc; }
        }

        // 8: The accompanying object
        public static SilverApplicationConfiguration StaticApplicationConfiguration
        {
            get { return staticApplicationConfiguration; }
        }

        /// <summary>
        /// Collects problems from loading, validation, decryption and saving; most methods report
        /// through this list instead of throwing.
        /// </summary>
        public Core.Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        /// <summary>
        /// v8: Migrates legacy EOLRestDomains and EOLRest domain nodes
        /// to the allowed SilverApplication.xsd structures (ExactOnlineDomains and ExactOnline).
        /// </summary>
        private static void MigrateLegacyExactOnlineNodes(XmlDocument document)
        {
            // The union selects EOLRest and EOLRestDomains directly under any Domains element,
            // plus EOLRest nested in EOLRestDomains. Results come in document order, so a
            // container comes before its children.
            XmlNodeList nodes = document.SelectNodes("//Domains/EOLRest | //Domains/EOLRestDomains | //Domains/EOLRestDomains/EOLRest");
            // Walking backward replaces nested EOLRest nodes before their EOLRestDomains parent,
            // so when the parent's children are moved they are already ExactOnline elements.
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                XmlNode nodLegacyExactOnline = nodes[i];
                // EOLRestDomains becomes ExactOnlineDomains, and both forms of EOLRest become
                // ExactOnline.
                string newNodeName = nodLegacyExactOnline.Name == "EOLRestDomains" ? "ExactOnlineDomains" : "ExactOnline";
                XmlElement nodExactOnline = document.CreateElement(newNodeName);
                // Attributes are copied onto the new element by name and value.
                foreach (XmlAttribute attribute in nodLegacyExactOnline.Attributes)
                {
                    nodExactOnline.SetAttribute(attribute.Name, attribute.Value);
                }
                // AppendChild takes FirstChild out of the old node, so the loop ends once every
                // child has been moved, and their order is kept.
                while (nodLegacyExactOnline.HasChildNodes)
                {
                    nodExactOnline.AppendChild(nodLegacyExactOnline.FirstChild);
                }
                // Puts the new element in the old one's place among its siblings.
                nodLegacyExactOnline.ParentNode.ReplaceChild(nodExactOnline, nodLegacyExactOnline);
            }
        }

        // *** Private methods ***

        /// <summary>
        /// Validates the xml file to XSD
        /// </summary>
        private bool ValidateXml(string fileName)
        {
            using XmlTextReader reader = new XmlTextReader(fileName);
            using XmlValidatingReader validatingReader = new XmlValidatingReader(reader);
            // The callback fires for each validation event raised while reading, adding one error
            // per event.
            validatingReader.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
            // Reset before reading so the result of an earlier validation does not carry over.
            xmlValidated = true;
            xmlValidationErrorMessage = "";
            // Reading to the end is what drives validation; a file that is not well-formed throws
            // here, and the exception goes to the caller's catch.
            while (validatingReader.Read()) { ; }
            validatingReader.Close();
            return xmlValidated;
        }

        /// <summary>
        /// ValidationCallBack
        /// </summary>
        private void ValidationCallBack(Object sender, ValidationEventArgs args)
        {
            // Every event, warning or error, marks the file invalid. The message field keeps only
            // the last message, while errors receives one entry per event.
            xmlValidated = false;
            xmlValidationErrorMessage = args.Message;
            errors.Add(new Error("Error loading document [" + Path.GetFileName(silverApplicationConfigurationFile) + "]: " + args.Message));
        }

        /// <summary>
        /// Laods application configuration from Xml file
        /// </summary>
        private void LoadConfiguration(XmlNode nodApplication, ApplicationParts applicationParts)
        {
            // One try covers all parts, so an exception in any section stops the remaining
            // sections, including decryption and solutions, and is recorded as a load error.
            try
            {
                if ((applicationParts & ApplicationParts.Settings) != 0)
                {
                    if (nodApplication.Attributes["applicationID"] != null) applicationID = nodApplication.Attributes["applicationID"].Value;
                    if (nodApplication.Attributes["applicationName"] != null) applicationName = nodApplication.Attributes["applicationName"].Value;
                    // Unlike the other attributes, version and the UserDatabaseConnectionString
                    // element with its type attribute are read without a null check, so their
                    // absence throws into the catch below and skips the rest of loading.
                    version = nodApplication.Attributes["version"].Value;
                    // Boolean attributes are true only for the text true in any letter case; any
                    // other value gives false.
                    if (nodApplication.Attributes["enforceHTTPS"] != null) enforceHTTPS = nodApplication.Attributes["enforceHTTPS"].Value.ToLower() == "true";
                    if (nodApplication.Attributes["maintenanceMode"] != null) maintenanceMode = nodApplication.Attributes["maintenanceMode"].Value.ToLower() == "true";
                    if (nodApplication.Attributes["maintenanceMessage"] != null) maintenanceMessage = nodApplication.Attributes["maintenanceMessage"].Value;
                    if (nodApplication.Attributes["language"] != null) language = nodApplication.Attributes["language"].Value;
                    if (nodApplication.Attributes["defaultLogo"] != null) defaultLogo = nodApplication.Attributes["defaultLogo"].Value;
                    if (nodApplication.Attributes["customLoginPage"] != null) customLoginPage = nodApplication.Attributes["customLoginPage"].Value;
                    if (nodApplication.Attributes["showAllSolutions"] != null) showAllSolutions = nodApplication.Attributes["showAllSolutions"].Value.ToLower() == "true";
                    if (nodApplication.Attributes["webserviceURL"] != null) webserviceURL = nodApplication.Attributes["webserviceURL"].Value;
                    if (nodApplication.Attributes["webserviceHost"] != null) webserviceHost = nodApplication.Attributes["webserviceHost"].Value;
                    if (nodApplication.Attributes["instanceID"] != null) instanceID = nodApplication.Attributes["instanceID"].Value;
                    if (nodApplication.Attributes["instanceNumber"] != null) instanceNumber = nodApplication.Attributes["instanceNumber"].Value;
                    if (nodApplication.Attributes["instanceKey"] != null) instanceKey = nodApplication.Attributes["instanceKey"].Value;
                    if (nodApplication.Attributes["accessCode"] != null) accessCode = nodApplication.Attributes["accessCode"].Value;
                    if (nodApplication.Attributes["localTempDirectory"] != null) localTempDirectory = nodApplication.Attributes["localTempDirectory"].Value;
                    if (nodApplication.Attributes["sharedTempDirectory"] != null) sharedTempDirectory = nodApplication.Attributes["sharedTempDirectory"].Value;
                    if (nodApplication.Attributes["useDynamicWebserviceURL"] != null) useDynamicWebserviceURL = nodApplication.Attributes["useDynamicWebserviceURL"].Value.ToLower() == "true";
                    if (nodApplication.Attributes["dynamicWebserviceURL"] != null) dynamicWebserviceURL = nodApplication.Attributes["dynamicWebserviceURL"].Value;
                    // InnerXml takes the raw text inside the element, which may still be encrypted
                    // here; DecryptApplication runs after all parts are read.
                    userDatabaseConnectionString = nodApplication.SelectSingleNode("UserDatabaseConnectionString").InnerXml;
                    userDatabaseOleDBType = nodApplication.SelectSingleNode("UserDatabaseConnectionString").Attributes["type"].Value;
                }
                if ((applicationParts & ApplicationParts.UserManagement) != 0)
                {
                    XmlNode nodUserManagement = nodApplication.SelectSingleNode("SilverUserManagement");
                    if (nodUserManagement != null)
                    {
                        // Replaced by a new object built from the node.
                        silverUserManagement = new SilverUserManagement(nodUserManagement);
                    }
                    else
                    {
                        errors.Add(new Error("SilverApplication.xml: SilverUserManagement node not present"));
                    }
                }
                if ((applicationParts & ApplicationParts.Domains) != 0)
                {
                    XmlNode nodDomains = nodApplication.SelectSingleNode("Domains");
                    if (nodDomains != null)
                    {
                        // Appends without clearing, so callers that reload domains clear the list
                        // first.
                        XmlNodeList nodesExactOnline = nodDomains.SelectNodes("ExactOnline");
                        foreach (XmlNode nodExactOnline in nodesExactOnline)
                        {
                            domainsExactOnline.Add(new SilverApplicationDomainExactOnline(nodExactOnline));
                        }
                        XmlNode nodOleDBConfiguration = nodDomains.SelectSingleNode("OleDB");
                        if (nodOleDBConfiguration != null)
                        {
                            if (nodOleDBConfiguration.Attributes["defaultDatabaseServer"] != null) defaultDatabaseServer = nodOleDBConfiguration.Attributes["defaultDatabaseServer"].Value;
                            if (nodOleDBConfiguration.Attributes["defaultDatabasePrefix"] != null) defaultDatabasePrefix = nodOleDBConfiguration.Attributes["defaultDatabasePrefix"].Value;
                        }
                    }
                    else
                    {
                        errors.Add(new Error("SilverApplication.xml: Domains node not present"));
                    }
                }
                // Runs after the settings are read, so an applicationID from the file is the key
                // seed. It runs before solutions load, so solutions receive the user management
                // object after its decryption.
                DecryptApplication(applicationParts);

                if ((applicationParts & ApplicationParts.Solutions) != 0)
                {
                    // Each solution loads on its own, and a failure is recorded with its name
                    // without stopping the others; solutions are added without a duplicate check.
                    foreach (XmlNode nodSolution in nodApplication.SelectNodes("Solutions/Solution"))
                    {
                        try
                        {
                            SilverSolutionConfiguration solutionConfiguration = new SilverSolutionConfiguration(nodSolution, applicationPath);
                            DecryptSolution(solutionConfiguration);
                            solutionConfiguration.ApplicationUserManagement = silverUserManagement;
                            solutions.Add(solutionConfiguration);
                        }
                        catch (Exception)
                        {
                            string solutionName;
                            if (nodSolution.Attributes["name"] != null)
                            {
                                solutionName = nodSolution.Attributes["name"].Value;
                            }
                            else
                            {
                                solutionName = "--Unknown name--";
                            }
                            errors.Add(new Error("Can not load solution (" + solutionName + ")"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errors.Add(new Error("Error loading configurationfile [SilverApplication.xml]: " + ex.Message));
            }
        }

        /// <summary>
        /// TestEncryption
        /// </summary>
        private void TestEncryption(SilverSolutionConfiguration solutionConfig)
        {
            if (solutionConfig.Name == "Silver")
            {
                IEncryptor encryptor = new Encryptor(SecurityUtils.HashCode("<ENCRYPTION-KEY-SEED>"));
                IDecryptor decryptor = new Decryptor(SecurityUtils.HashCode("<ENCRYPTION-KEY-SEED>"));
                string source1 = encryptor.Encrypt("Provider=SQLOLEDB;Data Source=(local);Integrated Security=SSPI;Initial Catalog=SilverSolutions");
                string source2 = encryptor.Encrypt("Provider=SQLOLEDB;Data Source=(local);Integrated Security=SSPI;Initial Catalog=SilverSolutions");
                string source3 = encryptor.Encrypt("Provider=SQLNCLI10;Server=(local);Database=Essence; Trusted_Connection=yes;");
                string source4 = encryptor.Encrypt("Provider=SQLNCLI10;Server=dbserver.example;Database=EssenceTest; Trusted_Connection=yes;");
                string source5 = encryptor.Encrypt("https://start.exactonline.nl");
                string source6 = encryptor.Encrypt("<CLIENT-ID>");
                string source7 = encryptor.Encrypt("<CLIENT-SECRET>");
                string destination1 = decryptor.Decrypt(source1);
                string destination2 = decryptor.Decrypt(source2);
                string destination3 = decryptor.Decrypt(source3);
                string destination4 = decryptor.Decrypt(source4);
                string destination5 = decryptor.Decrypt(source5);
                string destination6 = decryptor.Decrypt(source6);
                string destination7 = decryptor.Decrypt(source7);

                encryptor = new Encryptor(SecurityUtils.HashCode("561CDDA1-84E6-47FA-A2BD-834E1FD6E5E1"));
                decryptor = new Decryptor(SecurityUtils.HashCode("561CDDA1-84E6-47FA-A2BD-834E1FD6E5E1"));
                string source8 = encryptor.Encrypt("Provider=SQLOLEDB;Data Source=(local);Integrated Security=SSPI;Initial Catalog=SilverCentral");
                string destination8 = decryptor.Decrypt(source8);
            }
        }

        /// <summary>
        /// Is the string an oledb connectionstring?
        /// </summary>
        private bool IsConnectionString(string connectionString)
        {
            // Lowercases the text before searching, so Provider= and PROVIDER= both count as plain
            // text.
            return (connectionString.ToLower().Contains("provider="));
        }

        /// <summary>
        /// Is the set string a GUID?
        /// </summary>
        private bool IsGuidValue(string value)
        {
            Guid guidValue;
            // Accepts any format Guid.TryParse understands, with or without braces and hyphens.
            return Guid.TryParse(value, out guidValue);
        }

        /// <summary>
        /// DecryptApplication
        /// </summary>
        private void DecryptApplication(ApplicationParts applicationParts)
        {
            // Judges whether values are encrypted from their shape: instance data counts as
            // encrypted when instanceID is non-empty and not a GUID, and the connection string
            // when it lacks provider=. Example: an instanceID that parses as a GUID leaves the
            // instance key and access code as read too.
            if ((applicationParts & ApplicationParts.Settings) != 0)
            {
                if ((instanceID.Length > 0) && !IsGuidValue(instanceID))
                {
                    try
                    {
                        IDecryptor decryptor = new Decryptor(GenerateKey(applicationID));
                        instanceID = decryptor.Decrypt(instanceID);
                        instanceKey = decryptor.Decrypt(instanceKey);
                        // The three values are decrypted together once instanceID is judged
                        // encrypted; a failure on one is recorded and stops the values after it.
                        accessCode = decryptor.Decrypt(accessCode);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(new Error("SilverApplication.DecryptApplication(), message = " + ex.Message));
                    }
                }
                // Example: a value starting with Provider=SQLOLEDB is kept as plain text, and any
                // other non-empty value is decrypted.
                if ((userDatabaseConnectionString.Length > 0) && !IsConnectionString(userDatabaseConnectionString))
                {
                    try
                    {
                        IDecryptor decryptor = new Decryptor(GenerateKey(applicationID));
                        userDatabaseConnectionString = decryptor.Decrypt(userDatabaseConnectionString);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(new Error("SilverApplication.DecryptApplication(), message = " + ex.Message));
                    }
                }
            }
            if ((applicationParts & ApplicationParts.UserManagement) != 0)
            {
                try
                {
                    // Whenever the user management part is processed, its Decrypt runs with the
                    // application key.
                    IDecryptor decryptor = new Decryptor(GenerateKey(applicationID));
                    silverUserManagement.Decrypt(decryptor);
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("SilverApplication.DecryptApplication(), message = " + ex.Message));
                }
            }
        }

        /// <summary>
        /// DecryptSolution
        /// </summary>
        private void DecryptSolution(SilverSolutionConfiguration solutionConfig)
        {
            // Solutions without an ID are left as read. Each solution's key comes from its own ID,
            // and failures go to the solution's own Errors rather than the application's.
            if (solutionConfig.ID.Length > 0)
            {
                try
                {
                    IDecryptor decryptor = new Decryptor(GenerateKey(solutionConfig.ID));
                    solutionConfig.Decrypt(decryptor);
                }
                catch (Exception ex)
                {
                    solutionConfig.Errors.Add(new Error("Application.DecryptSolution(" + solutionConfig.Name + "), message = " + ex.Message));
                }
            }
        }

        /// <summary>
        /// GenerateKey
        /// </summary>
        private string GenerateKey(string seed)
        {
            // One hashing round, which is the key used for every application and solution value
            // here.
            return GenerateKey(seed, 1);
        }

        /// <summary>
        /// GenerateKey
        /// </summary>
        private string GenerateKey(string seed, int iterations)
        {
            // Hashes the seed repeatedly, feeding each result into the next round. Example: two
            // iterations give HashCode(HashCode(seed)), and an empty seed returns an empty string
            // without hashing.
            string result = "";
            if (seed.Length > 0)
            {
                result = seed;
                for (int i = 0; i < iterations; i++)
                    result = SecurityUtils.HashCode(result);
            }
            return result;
        }

        public string ApplicationPath { get => applicationPath; }

        public string ProjectName 
        {
            get
            {
                // Strips the application base directory and a projects\ folder from the path.
                // Example: the base directory followed by projects\demo yields demo. Replace
                // removes every occurrence, not only a leading one.
                string result = applicationPath.Replace(AppDomain.CurrentDomain.BaseDirectory, "");
                // Cut first directory in path (acutal projects within separated path because of performance)
                result = result.Replace("projects\\", "");
                return result;
            }
        }

        public string DefaultLogo 
        {
            get => defaultLogo;
            set
            {
                // Defaults to a logo inside the Silver.Blazor content and is overridden by the
                // defaultLogo attribute; SynchronizeApplication does not reset it.
                IsChanged = true;
                defaultLogo = value;
            }
        }

        /// <summary>
        /// Raised only by the IsChanged setter, always with IsChanged as the property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
