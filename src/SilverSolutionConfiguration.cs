/*
 * Holds the configuration of one solution, read from a Solution XML element and written back to
 * one. The XmlNode constructor reads attributes and child elements, and it records several missing
 * children in Errors instead of throwing. CreateNode rebuilds a whole element, while ReadNode and
 * UpdateNode touch only the authorization section. Encrypt and Decrypt pass the translations
 * database string, the user management and the domains through the given cipher. Decrypt then
 * derives each Exact Online domain's base URL from its authorization profile, so Authorizations
 * must hold the profiles first. Two domain types, ESE and Exact Online, follow with their own XML
 * reading, writing and registration flag.
 */
using Newtonsoft.Json;
using Silver.Configuration.Authorizations;
using Silver.Configuration.ESERepository;
using Silver.Configuration.ExactOnline;
using Silver.Configuration.OData;
using Silver.Configuration.OleDB;
using Silver.Configuration.WebService;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Models.Authorizations;
using Silver.Models.EditModel.Solution;
using Silver.Rules.Interfaces;
using Silver.Security;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Silver.Configuration
{
    /// <summary>
    /// Mail and account values are taken from the solution's user management, falling back to the
    /// application-level one assigned through ApplicationUserManagement.
    /// </summary>
    [Serializable]
    public class SilverSolutionConfiguration : IRuleSilverSolutionConfiguration, IEncryption
    {
        public static readonly int STANDARD_SMTPSERVERPORT = 25;
        /// <summary>
        /// Root under which LoadTheme looks for Xml/SilverThemes.xml; only the constructors set it,
        /// and the parameterless one leaves it null.
        /// </summary>
        private string applicationDirectory = null;
        private string solutionName = "";

        private string solutionID = "";

        private string version = "";

        /// <summary>
        /// Default used when the ui attribute is absent; CreateNode writes it back whenever it is
        /// non-empty.
        /// </summary>
        private string ui = "business";

        /// <summary>
        /// ResetTheme sets this to null, which is why CreateNode tests it with IsNullOrEmpty and
        /// ThemeConfigured compares it with null.
        /// </summary>
        private string silverThemeName = "";

        private string portalLogo = "";

        /// <summary>
        /// Stays null when the SilverBusinessControllerConfigurationFile element is missing;
        /// ValidationCallBack also puts it into its error text.
        /// </summary>
        private string businessControllersConfigurationFile = null;
        private SilverThemeConfiguration silverTheme = null;
        /// <summary>
        /// ValidateXml sets this to true before reading and either validation callback clears it;
        /// LoadTheme reads it right after ValidateXml returns.
        /// </summary>
        private bool xmlValidated = false;
        private bool activeSolution = true;
        private string xmlValidationErrorMessage = "";
        private string silverTranslationsIdentifier = "";
        private string silverTranslationsDatabase = "";
        /// <summary>
        /// Null until a caller assigns ApplicationUserManagement; while it is null, every mail and
        /// account property returns the solution's own value.
        /// </summary>
        private SilverUserManagement applicationUserManagement = null;
        /// <summary>
        /// Created up front so that the mail properties and Encrypt work on an instance built
        /// without an XmlNode; the XmlNode constructor replaces it only when a SilverUserManagement
        /// element exists.
        /// </summary>
        private SilverUserManagement solutionUserManagement = new SilverUserManagement();
        private SilverSolutionUpdateSettings updateSettings = new SilverSolutionUpdateSettings();
        private SolutionDirectoryManagement solutionDirectoryManagement = new SolutionDirectoryManagement();
        private SolutionVariables environmentVariables = new SolutionVariables();
        private SolutionVariables environmentSecrets = new SolutionVariables();
        /// <summary>
        /// Likewise replaced only when a Domains element exists, so Domains, the translations
        /// lookups and Decrypt always have an object to work on.
        /// </summary>
        private SilverSolutionDomains domains = new SilverSolutionDomains();
        /// <summary>
        /// Collects messages from the XmlNode constructor, nested user management, theme loading
        /// and validation callbacks; nothing here removes entries, so each further theme load
        /// appends more.
        /// </summary>
        private Errors errors = new Errors();
        public SolutionAuthorizations Authorizations { get; set; } = new SolutionAuthorizations();
        #region forSerialization

        /// <summary>
        /// Used by serializers; applicationDirectory stays null and every other field keeps its
        /// initializer.
        /// </summary>
        public SilverSolutionConfiguration() : base() { }
        #endregion

        public SilverSolutionConfiguration(string applicationDirectory)
        {
            this.applicationDirectory = applicationDirectory;
        }

        /// <summary>
        /// The name and version attributes are required: if one is absent, its indexer returns null
        /// and reading Value throws NullReferenceException. A missing business controller file,
        /// translations database, user management or domains element is instead added to Errors, so
        /// callers check Errors after construction.
        /// </summary>
        public SilverSolutionConfiguration(XmlNode nodConfig, string applicationDirectory)
        {
            this.applicationDirectory = applicationDirectory;
            solutionName = nodConfig.Attributes["name"].Value;
            version = nodConfig.Attributes["version"].Value;
            ui = nodConfig.Attributes["ui"] != null ? nodConfig.Attributes["ui"].Value : "business";
            // Only the text "false", in any letter case and with surrounding whitespace, disables
            // the solution; any other value, such as "no" or "0", leaves it active.
            if (nodConfig.Attributes["active"] != null)
                if (nodConfig.Attributes["active"].Value.ToLower().Trim() == "false")
                    activeSolution = false;
            // The ID has to be read before AuthorizationConfigurationSerializer.Read further down,
            // which receives it.
            if (nodConfig.Attributes["solutionID"] != null)
            {
                solutionID = nodConfig.Attributes["solutionID"].Value;
            }
            if (nodConfig.Attributes["portalLogo"] != null)
            {
                portalLogo = nodConfig.Attributes["portalLogo"].Value;
            }
            // Only the name is read here; the theme itself is loaded by ReloadTheme.
            if (nodConfig.Attributes["silverTheme"] != null)
            {
                silverThemeName = nodConfig.Attributes["silverTheme"].Value;
            }
            XmlNode nodBusinessController = nodConfig.SelectSingleNode("SilverBusinessControllerConfigurationFile");
            if (nodBusinessController != null)
            {
                businessControllersConfigurationFile = nodBusinessController.InnerText;
            }
            else
            {
                errors.Add(new Error("No solutionfile specified for solution [" + solutionName + "]"));
            }
            // Optional, with no error when absent; the identifier then stays "", and the
            // SilverTranslationsOleDB properties fall back to their defaults.
            XmlNode nodTranslationsIdentifier = nodConfig.SelectSingleNode("SilverTranslationsIdentifier");
            if (nodTranslationsIdentifier != null)
            {
                silverTranslationsIdentifier = nodTranslationsIdentifier.InnerText;
            }
            XmlNode nodTranslationsDatabase = nodConfig.SelectSingleNode("SilverTranslationsDatabase");
            if (nodTranslationsDatabase != null)
            {
                silverTranslationsDatabase = nodTranslationsDatabase.InnerText;
            }
            else
            {
                errors.Add(new Error("SilverTranslationsDatabase node not present in Configuration"));
            }

            XmlNode nodUserManagement = nodConfig.SelectSingleNode("SilverUserManagement");
            if (nodUserManagement != null)
            {
                // The nested object's own errors are copied into this list so that one Errors
                // collection reports everything found while parsing.
                solutionUserManagement = new SilverUserManagement(nodUserManagement);
                errors.AddRange(solutionUserManagement.Errors);
            }
            else
            {
                errors.Add(new Error("SilverUserManagement node not present"));
            }
            // Optional: when absent, the default instance created at the field stays in place and
            // no error is recorded.
            XmlNode nodUpdateSettings = nodConfig.SelectSingleNode("UpdateSettings");
            if (nodUpdateSettings != null)
            {
                updateSettings = new SilverSolutionUpdateSettings(nodUpdateSettings);
            }

            // solution directory management: parse from solution node (optional)
            solutionDirectoryManagement = nodConfig.TryParse<SolutionDirectoryManagement>("SolutionDirectoryManagement") ?? new SolutionDirectoryManagement();

            // solution variables: parse from solution node (optional)
            environmentVariables = nodConfig.TryParse<SolutionVariables>("SolutionVariables");
            // Both the variables and the secrets take TryParse's result as it is, without the ??
            // default used for directory management just above.
            environmentSecrets = nodConfig.TryParse<SolutionVariables>("SolutionSecrets");
            // Authorization configuration
            this.Authorizations = AuthorizationConfigurationSerializer.Read(nodConfig, this.solutionID);

            // Required: when absent, the empty SilverSolutionDomains from the field initializer is
            // kept and an error is recorded.
            XmlNode nodDomains = nodConfig.SelectSingleNode("Domains");
            if (nodDomains != null)
            {
                domains = new SilverSolutionDomains(nodDomains);
            }
            else
            {
                errors.Add(new Error("Domains node not present in Configuration"));
            }
        }

        /// <summary>
        /// Replaces the translations database string and delegates to user management and domains;
        /// name, ID, theme and authorization profiles are not touched. A second call encrypts the
        /// already encrypted values again.
        /// </summary>
        public void Encrypt(IEncryptor encryptor)
        {
            silverTranslationsDatabase = encryptor.Encrypt(silverTranslationsDatabase);
            solutionUserManagement.Encrypt(encryptor);
            domains.Encrypt(encryptor);
        }
        /// <summary>
        /// Reverses Encrypt on the same three parts and then sets the Exact Online base URLs. These
        /// URLs are not persisted, because the Exact Online domain removes baseURL when it writes
        /// XML, so they exist only after this runs.
        /// </summary>
        public void Decrypt(IDecryptor decryptor)
        {
            silverTranslationsDatabase = decryptor.Decrypt(silverTranslationsDatabase);
            solutionUserManagement.Decrypt(decryptor);
            domains.Decrypt(decryptor);

            // Only Exact Online entries among the OData domains are visited; one with a blank
            // AuthorizationProfileId keeps whatever BaseURL it already has.
            foreach (var domain in domains.OData.OfType<SilverSolutionDomainExactOnline>())
            {
                if (string.IsNullOrWhiteSpace(domain.AuthorizationProfileId))
                {
                    continue;
                }

                // The profile is null when Authorizations or its Profiles is null or no ProfileId
                // matches; if several profiles share the ID, the first one wins.
                var profile = this.Authorizations?.Profiles?.FirstOrDefault(item => item.ProfileId == domain.AuthorizationProfileId);
                string baseUrl;

                // A failed resolution throws and leaves Decrypt half done: the translations
                // database, user management and every domain are already decrypted, and Exact
                // Online domains earlier in the list already carry their new BaseURL.
                if (!ExactOnlineEndpointResolver.TryResolveBaseUrl(profile, out baseUrl))
                {
                    throw new InvalidOperationException("ExactOnline domain " + domain.Identifier + " requires an Exact Online OAuth profile with matching regional endpoints.");
                }

                domain.BaseURL = baseUrl;
            }

        }

        /// <summary>
        /// Builds a new Solution element. Optional attributes are written only when they differ
        /// from their defaults: solutionID, portalLogo and silverTheme when non-empty, and active
        /// only when false. This mirrors what the XmlNode constructor assumes when an attribute is
        /// absent.
        /// </summary>
        public XmlNode CreateNode(XmlDocument docApplication)
        {
            // Attributes are appended in the order name, solutionID, portalLogo, version,
            // silverTheme, ui, active.
            XmlNode nodSolution = docApplication.CreateElement("Solution");
            XmlAttribute attName = docApplication.CreateAttribute("name");
            attName.Value = solutionName;
            nodSolution.Attributes.Append(attName);
            if (solutionID.Length > 0)
            {
                XmlAttribute attSolutionID = docApplication.CreateAttribute("solutionID");
                attSolutionID.Value = solutionID;
                nodSolution.Attributes.Append(attSolutionID);
            }
            if (portalLogo.Length > 0)
            {
                XmlAttribute attPortalLogo = docApplication.CreateAttribute("portalLogo");
                attPortalLogo.Value = portalLogo;
                nodSolution.Attributes.Append(attPortalLogo);
            }
            XmlAttribute attVersion = docApplication.CreateAttribute("version");
            attVersion.Value = version;
            nodSolution.Attributes.Append(attVersion);
            // ResetTheme can leave the name null, so a plain Length check would throw here.
            if (!string.IsNullOrEmpty(silverThemeName))
            {
                XmlAttribute attSilverTheme = docApplication.CreateAttribute("silverTheme");
                attSilverTheme.Value = silverThemeName;
                nodSolution.Attributes.Append(attSilverTheme);
            }
            // An empty ui is omitted, and the constructor then restores "business", so an empty
            // value does not survive a round trip.
            if (ui.Length > 0)
            {
                XmlAttribute attUI = docApplication.CreateAttribute("ui");
                attUI.Value = ui;
                nodSolution.Attributes.Append(attUI);
            }
            // Written only when false, which matches the constructor treating a missing attribute
            // as active.
            if (!activeSolution)
            {
                XmlAttribute attValue = docApplication.CreateAttribute("active");
                attValue.Value = Utils.XmlEncode(activeSolution, "boolean");
                nodSolution.Attributes.Append(attValue);
            }

            // Always written, even when the file name is null, so the element is present on every
            // output.
            XmlNode nodBusinessController = docApplication.CreateElement("SilverBusinessControllerConfigurationFile");
            nodBusinessController.InnerText = businessControllersConfigurationFile;
            nodSolution.AppendChild(nodBusinessController);

            // Both translations fields default to "", so these elements are written, possibly
            // empty, unless a setter stored null.
            if (silverTranslationsIdentifier != null)
            {
                XmlNode NodOleDBTranslationsIdentifier = docApplication.CreateElement("SilverTranslationsIdentifier");
                NodOleDBTranslationsIdentifier.InnerText = silverTranslationsIdentifier;
                nodSolution.AppendChild(NodOleDBTranslationsIdentifier);
            }
            if (silverTranslationsDatabase != null)
            {
                XmlNode nodSilverTranslationsDatabase = docApplication.CreateElement("SilverTranslationsDatabase");
                nodSilverTranslationsDatabase.InnerText = silverTranslationsDatabase;
                nodSolution.AppendChild(nodSilverTranslationsDatabase);
            }

            // Children follow in this order: business controller file, translations identifier and
            // database, user management, update settings and domains, with the authorization
            // section written last by the serializer.
            nodSolution.AppendChild(solutionUserManagement.CreateNode(docApplication));
            nodSolution.AppendChild(updateSettings.CreateNode(docApplication));
            nodSolution.AppendChild(domains.CreateNode(docApplication));
            // Written under solutionID, the same key that Read receives in the constructor and
            // ReadNode.
            AuthorizationConfigurationSerializer.Write(nodSolution, this.Authorizations, this.solutionID);

            return nodSolution;
        }

        /// <summary>
        /// Reloads only the authorization section from an existing element, using the current ID,
        /// so the ID must match the one used when the section was written.
        /// </summary>
        public void ReadNode(XmlNode nodSolution)
        {
            this.Authorizations = AuthorizationConfigurationSerializer.Read(nodSolution, this.solutionID);
        }

        /// <summary>
        /// Writes only the authorization section into an existing element; other attributes and
        /// children stay as they are.
        /// </summary>
        public void UpdateNode(XmlNode nodSolution)
        {
            AuthorizationConfigurationSerializer.Write(nodSolution, this.Authorizations, this.solutionID);
        }

        /// <summary>
        /// Clears both fields, so ThemeConfigured returns false and CreateNode omits silverTheme
        /// until a theme loads again.
        /// </summary>
        public void ResetTheme()
        {
            silverTheme = null;
            silverThemeName = null;
        }

        /// <summary>
        /// Finds the Solution element under Solutions whose name attribute equals Name and loads
        /// the theme named by its silverTheme attribute; without that attribute nothing changes.
        /// </summary>
        public void ReloadTheme(XmlDocument applicationDoc)
        {
            XmlNode nodConfig = applicationDoc.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']", this.Name));
            LoadTheme(nodConfig);
        }
        public void ReloadTheme(string themeName)
        {
            LoadTheme(themeName);
        }
        /// <summary>
        /// True only after a successful LoadTheme with no ResetTheme since then.
        /// </summary>
        public bool ThemeConfigured()
        {
            return silverTheme != null && silverThemeName != null;
        }

        public string Name { get { return solutionName; } set { solutionName = value; } }

        /// <summary>
        /// An alias of Name that is excluded from XML and JSON serialization, so the name is
        /// serialized once, under Name.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string SolutionName { get { return solutionName; } set { solutionName = value; } }

        public string PortalLogo { get { return portalLogo; } set { portalLogo = value; } }

        public string ID { get { return solutionID; } set { solutionID = value; } }

        public string Version { get { return version; } set { version = value; } }

        public string SilverThemeName { get { return silverThemeName; } set { silverThemeName = value; } }

        public string UI { get { return ui; } set { ui = value; } }

        public bool Active { get { return activeSolution; } set { activeSolution = value; } }

        /// <summary>
        /// Read-only; set only by the constructors.
        /// </summary>
        public string ApplicationDirectory { get { return applicationDirectory; } }

        public string BusinessControllersConfigurationFile { get { return businessControllersConfigurationFile; } set { businessControllersConfigurationFile = value; } }

        public string SilverTranslationsIdentifier { get { return silverTranslationsIdentifier; } set { silverTranslationsIdentifier = value; } }

        public string SilverTranslationsDatabase { get { return silverTranslationsDatabase; } set { silverTranslationsDatabase = value; } }

        public SolutionDirectoryManagement DirectoryManagement { get { return solutionDirectoryManagement; } set { solutionDirectoryManagement = value; } }

        public SolutionVariables EnvironmentVariables { get { return environmentVariables; } set { environmentVariables = value; } }

        public SolutionVariables EnvironmentSecrets { get { return environmentSecrets; } set { environmentSecrets = value; } }

        /// <summary>
        /// Returns the OleDBType of the OleDB domain whose identifier equals
        /// SilverTranslationsIdentifier. For example, identifier "Trans" with a domain "Trans" of
        /// type "MYSQL" gives "MYSQL", while an empty identifier or no matching domain gives
        /// "MSSQLSERVER".
        /// </summary>
        public string SilverTranslationsOleDBType
        {
            get
            {
                if (silverTranslationsIdentifier.Length > 0)
                {
                    SilverSolutionDomainOleDB targetDomain = domains.OleDB.Find(delegate (SilverSolutionDomainOleDB p) { return p.Identifier == silverTranslationsIdentifier; });
                    if (targetDomain != null) return targetDomain.OleDBType;
                }
                return "MSSQLSERVER";
            }
        }

        /// <summary>
        /// Uses the same lookup and returns the matching domain's connection string. Otherwise it
        /// returns the SilverTranslationsDatabase text itself, which therefore holds a connection
        /// string when no identifier is used, in plain form once Decrypt has run.
        /// </summary>
        public string SilverTranslationsOleDBConnectionString
        {
            get
            {
                if (silverTranslationsIdentifier.Length > 0)
                {
                    SilverSolutionDomainOleDB targetDomain = domains.OleDB.Find(delegate (SilverSolutionDomainOleDB p) { return p.Identifier == silverTranslationsIdentifier; });
                    if (targetDomain != null) return targetDomain.ConnectionString;
                }
                return silverTranslationsDatabase;
            }
        }

        public SilverThemeConfiguration SilverTheme { get { return silverTheme; } }

        public SilverUserManagement SolutionUserManagement { get { return solutionUserManagement; } }

        /// <summary>
        /// Write-only; it serves only as the fallback source for the mail and account properties
        /// below.
        /// </summary>
        public SilverUserManagement ApplicationUserManagement { set { applicationUserManagement = value; } }

        public SilverSolutionUpdateSettings UpdateSettings { get { return updateSettings; } }

        public SilverSolutionDomains Domains { get { return domains; } }

        /// <summary>
        /// True when the theme has the same name as the solution, e.g. solution "Sales" with theme
        /// "Sales"; after ResetTheme the name is null and the result is false for any non-null
        /// solution name.
        /// </summary>
        public bool HasCustomTheme { get { return (silverThemeName == this.solutionName); } }
        public Errors Errors { get { return errors; } }


        #region Implementation of ISMTPSettings
        /// <summary>
        /// All seven SMTP values come from the single source that CurrentSMTPSettings picks, so
        /// server, credentials, port and SSL flag are never mixed between solution and application.
        /// </summary>
        public string SmtpServerAddress { get { return CurrentSMTPSettings.SmtpServerAddress; } }
        public string SmtpServerUserDomain { get { return CurrentSMTPSettings.SmtpServerUserDomain; } }
        public string SmtpServerUsername { get { return CurrentSMTPSettings.SmtpServerUsername; } }
        public string SmtpServerPassword { get { return CurrentSMTPSettings.SmtpServerPassword; } }
        public int SmtpServerPort { get { return CurrentSMTPSettings.SmtpServerPort; } }
        public bool EnableSSL { get { return CurrentSMTPSettings.EnableSSL; } }
        public bool SmtpServerRequiresAuthentication { get { return CurrentSMTPSettings.SmtpServerRequiresAuthentication; } }
        /// <summary>
        /// Unlike the SMTP values, each template and the sender address fall back on their own. The
        /// solution value wins when non-empty; otherwise the application's value is used if one is
        /// assigned. For example, a solution template "" and an application template "confirm.html"
        /// give "confirm.html".
        /// </summary>
        public string ConfirmationEmailTemplate
        {
            get
            {
                if (solutionUserManagement.ConfirmationEmailTemplate.Length > 0 || applicationUserManagement == null)
                    return solutionUserManagement.ConfirmationEmailTemplate;
                else
                    return applicationUserManagement.ConfirmationEmailTemplate;
                
            }
        }
        public string LostPasswordEmailTemplate
        {
            get
            {
                if (solutionUserManagement.LostPasswordEmailTemplate.Length > 0 || applicationUserManagement == null)
                    return solutionUserManagement.LostPasswordEmailTemplate;
                else
                    return applicationUserManagement.LostPasswordEmailTemplate;
            
            }
        }
        public string MailFromAddress
        {
            get
            {
                if (solutionUserManagement.MailFromAddress.Length > 0 || applicationUserManagement == null)
                    return solutionUserManagement.MailFromAddress;
                else
                    return applicationUserManagement.MailFromAddress;
                
            }
        }
        /// <summary>
        /// A solution value of zero or below counts as unset and defers to the application. With no
        /// application management, the solution value is returned even when it is 0.
        /// </summary>
        public int ExternalUserAccountDefaultDurationDays
        {
            get
            {
                if (solutionUserManagement.ExternalUserAccountDefaultDurationDays > 0 || applicationUserManagement == null)
                    return solutionUserManagement.ExternalUserAccountDefaultDurationDays;
                else
                    return applicationUserManagement.ExternalUserAccountDefaultDurationDays;
                
            }
        }
        #endregion

        /// <summary>
        /// A missing silverTheme attribute leaves the current theme and its name untouched.
        /// </summary>
        private void LoadTheme(XmlNode nodConfig)
        {
            if (nodConfig.Attributes["silverTheme"] != null)
            {
                LoadTheme(nodConfig.Attributes["silverTheme"].Value);
            }
        }

        /// <summary>
        /// An empty name does nothing and records no error. The file must exist and pass
        /// ValidateXml, and silverThemeName changes only after validation passes. If the named
        /// SilverTheme element is then not found, the new name is kept while silverTheme still
        /// holds the previously loaded object.
        /// </summary>
        private void LoadTheme(string themeName)
        {
            if (themeName.Length > 0)
            {
                string filePath = Path.Combine(applicationDirectory, "Xml", "SilverThemes.xml");
                XmlDocument docThemes = new XmlDocument();
                if (File.Exists(filePath))
                {
                    // Any exception from validation, loading or theme parsing inside this block is
                    // swallowed and reported as one generic error, without its message.
                    try
                    {
                        ValidateXml(filePath);
                        if (xmlValidated)
                        {
                            docThemes.Load(filePath);
                            silverThemeName = themeName;
                            XmlNode nodThemeConfig = docThemes.DocumentElement.SelectSingleNode("SilverTheme[@name='" + silverThemeName + "']");
                            if (nodThemeConfig != null)
                            {
                                silverTheme = new SilverThemeConfiguration(nodThemeConfig);
                                foreach (Error themeError in (System.Collections.Generic.List<Error>)silverTheme.Errors)
                                    errors.Add(new Error("SilverTheme > " + themeError.Message));
                            }
                            else
                            {
                                errors.Add(new Error("SilverTheme [" + silverThemeName + "] not found"));
                            }
                        }
                    }
                    catch
                    {
                        errors.Add(new Error("Error loading SilverThemes.xml"));
                    }
                }
                else
                {
                    errors.Add(new Error("SilverThemes.xml not found"));
                }
            }
        }
        /// <summary>
        /// Attached for any file not named SilverThemes.xml; its message names the business
        /// controllers file, whichever file is actually being read.
        /// </summary>
        private void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            xmlValidated = false;
            xmlValidationErrorMessage = args.Message;
            errors.Add(new Error("Error loading [" + businessControllersConfigurationFile + "]: " + args.Message));
        }
        private void ValidationThemeCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            xmlValidated = false;
            xmlValidationErrorMessage = args.Message;
            errors.Add(new Error("Error loading [SilverThemes.xml]: " + args.Message));
        }
        /// <summary>
        /// Sets the flag to valid, then reads the whole document; each validation event raised by
        /// the reader runs a callback that clears the flag, so the result is true only when no
        /// event fired. Malformed XML makes Read throw XmlException instead of raising an event.
        /// The callback is chosen by file name alone, so a SilverThemes.xml in any directory uses
        /// the theme callback.
        /// </summary>
        private bool ValidateXml(string fileName)
        {
            using XmlTextReader tr = new XmlTextReader(fileName);
            using XmlValidatingReader tvr = new XmlValidatingReader(tr);
            if (Path.GetFileName(fileName) == "SilverThemes.xml")
                tvr.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationThemeCallBack);
            else
                tvr.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);
            xmlValidated = true;
            xmlValidationErrorMessage = "";
            while (tvr.Read()) { }
            tvr.Close();
            return xmlValidated;
        }

        /// <summary>
        /// The application's SMTP settings are used only when the solution has no server address
        /// and the application has one. For example, solution "" with application "smtp.local" uses
        /// the application, while both empty returns the solution settings with their empty
        /// address.
        /// </summary>
        private ISMTPSettings CurrentSMTPSettings
        {
            get
            {
                if (solutionUserManagement.SmtpServerAddress.Length == 0 && applicationUserManagement != null && applicationUserManagement.SmtpServerAddress.Length > 0)
                    return applicationUserManagement;
                else
                    return solutionUserManagement;
            }
        }
    }
    /// <summary>
    /// ESE domain holding a database connection, a service endpoint and credentials as attributes;
    /// its registered flag is written only through RegisterNode.
    /// </summary>
    public class SilverSolutionDomainESE : IEncryption, IDomainRegistration
    {
        private string identifier = "";
        private string oleDBConnectionString = "";
        private string oleDBType = "MSSQLSERVER";
        private string serviceURL = "";
        private string serviceDomain = "";
        private string serviceUserName = "";
        private string servicePassword = "";
        private string authenticationMode = "Windows";
        private bool registered = false;
        public SilverSolutionDomainESE() { }
        /// <summary>
        /// The identifier, oleDBConnectionString and serviceURL attributes are required; the others
        /// fall back to the field initializers. The type is upper-cased, so "mssqlserver" is stored
        /// as "MSSQLSERVER", and registered is true only for "true" in any letter case.
        /// </summary>
        public SilverSolutionDomainESE(XmlNode nodConfig)
        {
            identifier = nodConfig.Attributes["identifier"].Value;
            oleDBConnectionString = nodConfig.Attributes["oleDBConnectionString"].Value;
            if (nodConfig.Attributes["oleDBType"] != null) oleDBType = nodConfig.Attributes["oleDBType"].Value.ToUpper();
            serviceURL = nodConfig.Attributes["serviceURL"].Value;
            if (nodConfig.Attributes["serviceDomain"] != null) serviceDomain = nodConfig.Attributes["serviceDomain"].Value;
            if (nodConfig.Attributes["serviceUserName"] != null) serviceUserName = nodConfig.Attributes["serviceUserName"].Value;
            if (nodConfig.Attributes["servicePassword"] != null) servicePassword = nodConfig.Attributes["servicePassword"].Value;
            if (nodConfig.Attributes["authenticationMode"] != null) authenticationMode = nodConfig.Attributes["authenticationMode"].Value;
            if (nodConfig.Attributes["registered"] != null) registered = nodConfig.Attributes["registered"].Value.ToLower() == "true";
        }
        /// <summary>
        /// The identifier, type and authentication mode stay in plain text; Decrypt reverses the
        /// same five fields.
        /// </summary>
        public void Encrypt(IEncryptor encryptor)
        {
            oleDBConnectionString = encryptor.Encrypt(oleDBConnectionString);
            serviceURL = encryptor.Encrypt(serviceURL);
            serviceDomain = encryptor.Encrypt(serviceDomain);
            serviceUserName = encryptor.Encrypt(serviceUserName);
            servicePassword = encryptor.Encrypt(servicePassword);
        }
        public void Decrypt(IDecryptor decryptor)
        {
            oleDBConnectionString = decryptor.Decrypt(oleDBConnectionString);
            serviceURL = decryptor.Decrypt(serviceURL);
            serviceDomain = decryptor.Decrypt(serviceDomain);
            serviceUserName = decryptor.Decrypt(serviceUserName);
            servicePassword = decryptor.Decrypt(servicePassword);
        }
        /// <summary>
        /// Writes every attribute in a fixed order, even when empty; registered is left out here
        /// and handled by RegisterNode.
        /// </summary>
        public XmlNode CreateNode(XmlDocument docApplication)
        {
            XmlElement nodSilverSolutionDomainESE = docApplication.CreateElement("ESE");
            XmlAttribute attSilverSolutionDomainESEIdentifier = docApplication.CreateAttribute("identifier");
            attSilverSolutionDomainESEIdentifier.Value = identifier;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDomainESEIdentifier);
            XmlAttribute attESEConnection = docApplication.CreateAttribute("oleDBConnectionString");
            attESEConnection.Value = oleDBConnectionString;
            nodSilverSolutionDomainESE.Attributes.Append(attESEConnection);
            XmlAttribute attsqlClientType = docApplication.CreateAttribute("oleDBType");
            attsqlClientType.Value = oleDBType;
            nodSilverSolutionDomainESE.Attributes.Append(attsqlClientType);
            XmlAttribute attSilverSolutionDomainESEServiceURL = docApplication.CreateAttribute("serviceURL");
            attSilverSolutionDomainESEServiceURL.Value = serviceURL;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDomainESEServiceURL);
            XmlAttribute attSilverSolutionDomainESEServiceDomain = docApplication.CreateAttribute("serviceDomain");
            attSilverSolutionDomainESEServiceDomain.Value = serviceDomain;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDomainESEServiceDomain);
            XmlAttribute attSilverSolutionDomainESEServiceUserName = docApplication.CreateAttribute("serviceUserName");
            attSilverSolutionDomainESEServiceUserName.Value = serviceUserName;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDomainESEServiceUserName);
            XmlAttribute attSilverSolutionDomainESEPassword = docApplication.CreateAttribute("servicePassword");
            attSilverSolutionDomainESEPassword.Value = servicePassword;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDomainESEPassword);
            XmlAttribute attSilverSolutionDataDomainESEAuthenticationMode = docApplication.CreateAttribute("authenticationMode");
            attSilverSolutionDataDomainESEAuthenticationMode.Value = authenticationMode;
            nodSilverSolutionDomainESE.Attributes.Append(attSilverSolutionDataDomainESEAuthenticationMode);
            return nodSilverSolutionDomainESE;
        }
        /// <summary>
        /// Edits an existing ESE element in place. The identifier, oleDBConnectionString and
        /// serviceURL attributes must already exist, or the indexer returns null and setting Value
        /// throws. Optional attributes are created right after the last one written and removed
        /// when empty (authenticationMode when "Windows"), so an absent attribute reads back as the
        /// constructor default.
        /// </summary>
        public void UpdateNode(XmlNode nodDomainESE)
        {
            nodDomainESE.Attributes["identifier"].Value = identifier;
            nodDomainESE.Attributes["oleDBConnectionString"].Value = oleDBConnectionString;
            // Anchor after which the next newly created optional attribute is inserted, which
            // keeps the attribute order CreateNode produces.
            XmlAttribute last = nodDomainESE.Attributes["oleDBConnectionString"];

            XmlAttribute sqlClientType = nodDomainESE.Attributes["oleDBType"];
            if (oleDBType.Length > 0)
            {
                if (sqlClientType == null)
                {
                    sqlClientType = nodDomainESE.OwnerDocument.CreateAttribute("oleDBType");
                    nodDomainESE.Attributes.InsertAfter(sqlClientType, last);
                }
                sqlClientType.Value = oleDBType;
                last = sqlClientType;
            }
            else
            {
                // Once the attribute is removed, the constructor reads the type back as
                // "MSSQLSERVER", so an empty type does not survive a round trip.
                if (sqlClientType != null)
                {
                    nodDomainESE.Attributes.Remove(sqlClientType);
                }
            }
            nodDomainESE.Attributes["serviceURL"].Value = serviceURL;
            // The anchor moves to serviceURL, so with no serviceDomain a new serviceUserName is
            // inserted directly after serviceURL.
            last = nodDomainESE.Attributes["serviceURL"];

            XmlAttribute eseServiceDomain = nodDomainESE.Attributes["serviceDomain"];
            if (serviceDomain.Length > 0)
            {
                if (eseServiceDomain == null)
                {
                    eseServiceDomain = nodDomainESE.OwnerDocument.CreateAttribute("serviceDomain");
                    nodDomainESE.Attributes.InsertAfter(eseServiceDomain, last);
                }
                eseServiceDomain.Value = serviceDomain;
                last = eseServiceDomain;
            }
            else
            {
                if (eseServiceDomain != null)
                {
                    nodDomainESE.Attributes.Remove(eseServiceDomain);
                }
            }
            XmlAttribute eseServiceUserName = nodDomainESE.Attributes["serviceUserName"];
            if (serviceUserName.Length > 0)
            {
                if (eseServiceUserName == null)
                {
                    eseServiceUserName = nodDomainESE.OwnerDocument.CreateAttribute("serviceUserName");
                    nodDomainESE.Attributes.InsertAfter(eseServiceUserName, last);
                }
                eseServiceUserName.Value = serviceUserName;
                last = eseServiceUserName;
            }
            else
            {
                if (eseServiceUserName != null)
                {
                    nodDomainESE.Attributes.Remove(eseServiceUserName);
                }
            }
            XmlAttribute eseServicePassword = nodDomainESE.Attributes["servicePassword"];
            if (servicePassword.Length > 0)
            {
                if (eseServicePassword == null)
                {
                    eseServicePassword = nodDomainESE.OwnerDocument.CreateAttribute("servicePassword");
                    nodDomainESE.Attributes.InsertAfter(eseServicePassword, last);
                }
                eseServicePassword.Value = servicePassword;
                last = eseServicePassword;
            }
            else
            {
                if (eseServicePassword != null)
                {
                    nodDomainESE.Attributes.Remove(eseServicePassword);
                }
            }

            XmlAttribute eseAuthenticationMode = nodDomainESE.Attributes["authenticationMode"];
            // "Windows" is the constructor default, so the attribute is stored only for other
            // modes.
            if (authenticationMode != "Windows")
            {
                if (eseAuthenticationMode == null)
                {
                    eseAuthenticationMode = nodDomainESE.OwnerDocument.CreateAttribute("authenticationMode");
                    nodDomainESE.Attributes.InsertAfter(eseAuthenticationMode, last);
                }
                eseAuthenticationMode.Value = authenticationMode;
                last = eseAuthenticationMode;
            }
            else
            {
                if (eseAuthenticationMode != null)
                {
                    nodDomainESE.Attributes.Remove(eseAuthenticationMode);
                }
            }

        }

        /// <summary>
        /// Explicit implementation, reachable only through IDomainRegistration. It sets the flag
        /// and mirrors it on the node by appending or updating registered="true" at the end, or by
        /// removing the attribute, which the constructor reads as false.
        /// </summary>
        void IDomainRegistration.RegisterNode(System.Xml.XmlNode node, bool value)
        {
            registered = value;
            var attribute = node.Attributes["registered"];
            if (registered)
            {
                if (attribute == null)
                {
                    attribute = node.OwnerDocument.CreateAttribute("registered");
                    node.Attributes.Append(attribute);
                }
                attribute.Value = "true";
            }
            else
            {
                if (attribute != null)
                {
                    node.Attributes.Remove(attribute);
                }
            }
        }

        public string Identifier { get { return identifier; } set { identifier = value; } }
        public string OleDBConnectionString { get { return oleDBConnectionString; } set { oleDBConnectionString = value; } }

        public string OleDBType { get { return oleDBType; } set { oleDBType = value; } }
        public string ServiceURL { get { return serviceURL; } set { serviceURL = value; } }
        /// <summary>
        /// Null for an empty URL; otherwise System.Uri throws UriFormatException for text that is
        /// not a valid absolute URI. On an encrypted configuration, read it after Decrypt, since
        /// before then serviceURL holds encryptor output.
        /// </summary>
        public System.Uri ServiceUri { get { if (serviceURL.Length > 0) return new System.Uri(serviceURL); else return null; } }
        public string ServiceDomain { get { return serviceDomain; } set { serviceDomain = value; } }
        public string ServiceUserName { get { return serviceUserName; } set { serviceUserName = value; } }
        public string ServicePassword { get { return servicePassword; } set { servicePassword = value; } }
        public string AuthenticationMode { get { return authenticationMode; } set { authenticationMode = value; } }
        /// <summary>
        /// Read-only; it changes only through the constructor or RegisterNode.
        /// </summary>
        public bool Registered { get { return registered; } }
    }

    /// <summary>
    /// Exact Online domain as mounted on the solution. The service base path is "api/v1/{division}/".
    /// </summary>
    public class SilverSolutionDomainExactOnline : SilverSolutionDomainOData, IDomainRegistration
    {
        /// <summary>
        /// Fixes the service base path, including the literal {division} placeholder, exactly as
        /// the XmlNode constructor does.
        /// </summary>
        public SilverSolutionDomainExactOnline() : base()
        {
            serviceBase = "api/v1/{division}/";
        }

        /// <summary>
        /// The base constructor reads the OData attributes first. The division goes into
        /// ExtendedProperties only when ReadDivision returns non-null, so Division stays null
        /// otherwise, and trace is copied as it is. serviceBase is assigned after the base
        /// constructor, replacing any value it read.
        /// </summary>
        public SilverSolutionDomainExactOnline(XmlNode nodConfig) : base(nodConfig)
        {
            string division = ExactOnlineDomainConfiguration.ReadDivision(nodConfig);
            if (division != null) this.ExtendedProperties.Add("division", division);
            
            if (nodConfig.Attributes["trace"] != null) this.ExtendedProperties.Add("trace", nodConfig.Attributes["trace"].Value);

            // hard-coded; only accept Exact online values here in the silver solution/domain declaration
            // including the literal {division} to indicate the XML input location
            serviceBase = "api/v1/{division}/";
        }

        /// <summary>
        /// Same add, update or remove logic as the ESE version, applied to the registered field
        /// inherited from the OData base.
        /// </summary>
        void IDomainRegistration.RegisterNode(XmlNode node, bool value)
        {
            registered = value;
            var attribute = node.Attributes["registered"];
            if (registered)
            {
                if (attribute == null)
                {
                    attribute = node.OwnerDocument.CreateAttribute("registered");
                    node.Attributes.Append(attribute);
                }
                attribute.Value = "true";
            }
            else
            {
                if (attribute != null)
                {
                    node.Attributes.Remove(attribute);
                }
            }
        }
        /// <summary>
        /// Builds the OData element under the name ExactOnline and then drops baseURL, because
        /// Decrypt derives that value from the authorization profile. RemoveNamedItem returns null
        /// without error when the attribute is absent. The division is written last.
        /// </summary>
        public override XmlNode CreateNode(XmlDocument docApplication)
        {
            XmlNode nodSilverSolutionDommainExactOnline = base.CreateNode(docApplication, "ExactOnline");
            nodSilverSolutionDommainExactOnline.Attributes.RemoveNamedItem("baseURL");
            ExactOnlineDomainConfiguration.WriteDivision(nodSilverSolutionDommainExactOnline, this.Division);
            return nodSilverSolutionDommainExactOnline;
        }

        /// <summary>
        /// Applies the same baseURL removal and division write to an existing element after the
        /// base update.
        /// </summary>
        public override void UpdateNode(XmlNode nodExactOnline)
        {
            base.UpdateNode(nodExactOnline);
            nodExactOnline.Attributes.RemoveNamedItem("baseURL");
            ExactOnlineDomainConfiguration.WriteDivision(nodExactOnline, this.Division);
        }

        public override string ODataType { get { return "ExactOnline"; } }

        /// <summary>
        /// The getter returns null when no division is stored. The setter uses Set when a value
        /// already exists and Add otherwise, so assigning null when none exists adds a null entry.
        /// </summary>
        public string Division
        {
            get { return this.ExtendedProperties.Get("division"); }
            set
            {
                if (this.ExtendedProperties.Get("division") != null) this.ExtendedProperties.Set("division", value);
                else this.ExtendedProperties.Add("division", value);
            }
        }
    }
}
