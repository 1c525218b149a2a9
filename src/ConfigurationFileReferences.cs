/*
 * Gathers per-solution settings from an application's Xml/SilverApplication.xml: the business
 * controllers file name, the translations database, mail and user-management values, and an
 * optional account duration. The one-argument constructor loads that file and takes the first
 * Solution's name, then hands both to the main constructor. The main constructor looks up
 * Solution[@name] and copies each child element's text into fields. Missing required elements are
 * recorded in Errors rather than thrown, so a caller needs to inspect Errors after construction.
 */
#region Using Directives

using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;
using Silver.Security;

#endregion

namespace Silver.Configuration
{
    [Serializable]
	public class ConfigurationFileReferences  
    {
        #region Constructors and Destructors

        /// <summary>
        /// Reads the application's SilverApplication.xml and takes the references of the first
        /// solution it holds; without that file only the directory and the file path are set.
        /// </summary>
        public ConfigurationFileReferences(string applicationDirectory) : this(applicationDirectory, ReadApplicationSolution(applicationDirectory, out XmlDocument doc), doc) { }

        /// <summary>
        /// In the chained call, ReadApplicationSolution runs before doc is passed on, because
        /// arguments are evaluated left to right; that is what fills the out variable. A missing
        /// file gives a null name and a null doc, so only the two paths get set. The document may
        /// be null only when solutionName is null or empty, since otherwise DocumentElement is read
        /// from it.
        /// </summary>
        public ConfigurationFileReferences(string applicationDirectory, string solutionName, XmlDocument doc)
		{
			this.applicationDirectory = applicationDirectory;
			// The path is built even when the file does not exist; for directory "app" it is app,
			// Xml and SilverApplication.xml joined with the platform's separator.
			silverEssenceConfigurationFile = Path.Combine(applicationDirectory, "Xml", "SilverApplication.xml");
			XmlDocument xmlAppSettings = doc;

            if (!(this.errors.Count > 0))
			{
				XmlNode nodSolution = null;
                // First check that the Solution-Name is not null or empty-string
				if (solutionName != null && 0 < solutionName.Length)
                {
					// Name matching is exact and case-sensitive, because XPath compares strings
					// that way. A name with no matching Solution element leads to the error
					// recorded in the else branch.
					nodSolution = xmlAppSettings.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']", solutionName));
					if (nodSolution != null)
					{
                        #region SilverBusinessControllerConfigurationFile
                        XmlNode nodBusinessControllersConfigurationFile = nodSolution.SelectSingleNode("SilverBusinessControllerConfigurationFile");
						if (nodBusinessControllersConfigurationFile != null)
						{
							// This element is optional: without it the field stays null, and
							// ConfigurationFileLoader's Path.Combine then throws
							// ArgumentNullException.
							businessControllersConfigurationFile = nodBusinessControllersConfigurationFile.InnerText;
						}
						#endregion

						#region SilverTranslationsDatabase
						XmlNode nodSilverTranslationsDatabase = nodSolution.SelectSingleNode("SilverTranslationsDatabase");
						if (nodSilverTranslationsDatabase != null)
						{
							silverTranslationsDatabase = nodSilverTranslationsDatabase.InnerText;
						}
						else
						{
							// Unlike the controllers file, this element is required; its absence
							// is recorded as an error and the field stays empty.
							errors.Add(new Silver.Core.Error("SilverTranslationsDatabase node not present in Configuration"));
						}
						#endregion

						#region SilverUserManagement

						XmlNode nodSilverUserManagment = nodSolution.SelectSingleNode("SilverUserManagement");
						if (nodSilverUserManagment == null)
						{
							// When the whole section is absent only this one error is recorded;
							// the four child values are not checked and stay empty.
							errors.Add(new Silver.Core.Error("SilverUserManagement node not present in SilverApplication.xml"));
						}
						else
						{
							//SMTPServerAddress
							XmlNode smtpServerAddress = nodSolution.SelectSingleNode("SilverUserManagement/SMTPServerAddress");
							if (smtpServerAddress == null)
							{
								errors.Add(new Silver.Core.Error("SMTPServerAddress node not present in SilverEssenceSettings.xml"));
							}
							else
							{
								this.smtpServerAddress = smtpServerAddress.InnerText;
							}

							//MailFromAddress
							XmlNode mailFromAddress = nodSolution.SelectSingleNode("SilverUserManagement/MailFromAddress");
							if (mailFromAddress == null)
							{
								errors.Add(new Silver.Core.Error("MailFromAddress node not present in SilverEssenceSettings.xml"));
							}
							else
							{
								this.mailFromAddress = mailFromAddress.InnerText;
							}


							//ConfirmationEmailTemplate
							XmlNode confirmationEmailTemplate = nodSolution.SelectSingleNode("SilverUserManagement/ConfirmationEmailTemplate");
							if (confirmationEmailTemplate == null)
							{
								errors.Add(new Silver.Core.Error("ConfirmationEmailTemplate node not present in SilverEssenceSettings.xml"));
							}
							else
							{
								this.confirmationEmailTemplate = confirmationEmailTemplate.InnerText;
							}

							//LostPasswordEmailTemplate
							XmlNode lostPasswordEmailTemplate = nodSolution.SelectSingleNode("SilverUserManagement/LostPasswordEmailTemplate");
							if (lostPasswordEmailTemplate == null)
							{
								errors.Add(new Silver.Core.Error("LostPasswordEmailTemplate node not present in SilverEssenceSettings.xml"));
							}
							else
							{
								this.lostPasswordEmailTemplate = lostPasswordEmailTemplate.InnerText;
							}

							//ExternalUsersDefaultAccountDurationDays - optional
							XmlNode node = nodSolution.SelectSingleNode("SilverUserManagement/ExternalUsersDefaultAccountDurationDays");
							if (node != null)
							{
								// An empty element keeps the default 0. Any other text must parse
								// as an int, so "30" gives 30, while "30 days" throws
								// FormatException out of the constructor because nothing here
								// catches it.
								if (node.InnerText.Length > 0) externalUserAccountDefaultDurationDays = int.Parse(node.InnerText);
							}
						}
						#endregion

					}
					else
					{
						// With this error every lookup for the solution is skipped, so all values
						// stay at their defaults.
						errors.Add(new Silver.Core.Error(string.Format("Solution configuration {0} not found in SilverApplication.xml", solutionName)));
					}
				}
                
			}
		}
        #endregion

        /// <summary>
        /// Returns the name attribute of the first Solution element in document order, or null when
        /// there is none. When the file is absent it returns null and leaves doc null.
        /// </summary>
        private static string ReadApplicationSolution(string applicationDirectory, out XmlDocument doc)
        {
            doc = null;
            string file = Path.Combine(applicationDirectory, "Xml", "SilverApplication.xml");
            if (!File.Exists(file)) return null;
            doc = new XmlDocument();
            doc.Load(file);
            return (doc.DocumentElement.SelectSingleNode("Solutions/Solution/@name") as XmlAttribute)?.Value;
        }

        #region Getters and Setters
        public string ApplicationDirectory { get { return applicationDirectory; } }
		public string SilverEssenceConfigurationFile { get {return silverEssenceConfigurationFile; }}
		public string BusinessControllersConfigurationFile { get {return businessControllersConfigurationFile; }}
		public string SilverTranslationsDatabase { get {return silverTranslationsDatabase;} }
		public string UserDatabaseConnectionString { get {return this.userDatabaseConnectionString;} }
		public string SmtpServerAddress {	get { return this.smtpServerAddress; } }
		public string ConfirmationEmailTemplate { get { return this.confirmationEmailTemplate; } }
		public string LostPasswordEmailTemplate { get { return this.lostPasswordEmailTemplate; } }
		public string MailFromAddress { get { return this.mailFromAddress; } }
		/// <summary>
		/// Stays 0 unless the optional duration element holds a number.
		/// </summary>
		public int ExternalUserAccountDefaultDurationDays { get { return externalUserAccountDefaultDurationDays; } }
		public Silver.Core.Errors Errors { get { return this.errors; } }

    #endregion

    #region Private Fields

    private string applicationDirectory;
		private string silverEssenceConfigurationFile;
		private string businessControllersConfigurationFile;
		private string silverTranslationsDatabase = "";
		private string userDatabaseConnectionString = "";
		private string smtpServerAddress = "";
		private string confirmationEmailTemplate = "";
		private string lostPasswordEmailTemplate = "";
		private string mailFromAddress = "";
		private int externalUserAccountDefaultDurationDays = 0;
		private Silver.Core.Errors errors = new Silver.Core.Errors();

        #endregion
    }
}
