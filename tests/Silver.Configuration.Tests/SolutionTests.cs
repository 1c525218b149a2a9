/*
 * Tests solution-level configuration on a fresh copy of the example application. It covers
 * round-tripping a solution and its domains through CreateNode, encrypting secrets with a key
 * derived from the solution ID, reading and writing authorization profiles, switching themes,
 * registering domains and locating the solution's files. Several tests read back from a new node
 * or from SilverApplication.xml after saving, so both the written and the parsed form are checked.
 */
using System.Xml;
using Silver.Configuration.Authorizations;
using Silver.Models.Authorizations;
using Silver.Security;

namespace Silver.Configuration.Tests
{
	public class SolutionTests
	{
		[Fact]
		public void SolutionRoundTripsThroughCreateNodeWithItsSmtpFallBack()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());
			SilverSolutionConfiguration solution = application.Solutions[0];
			// Authorizations are only written under a solution ID.
			solution.ID = "S-1";
			solution.PortalLogo = "orbit.png";

			XmlDocument document = new XmlDocument();
			// The copy is read from the node just created, with the application path passed in, so
			// each value below must survive writing.
			SilverSolutionConfiguration copy = new SilverSolutionConfiguration(solution.CreateNode(document), application.ApplicationPath);

			Assert.Equal(("Sales", "1.0", "Blue", "orbit.png"), (copy.Name, copy.Version, copy.SilverThemeName, copy.PortalLogo));
			Assert.Equal(new[] { "Main" }, copy.Domains.OleDB.Select(domain => domain.Identifier));
			// Plain OData and ExactOnline domains share the OData list and keep their order; the
			// ExactOnline entry is read as its own type, which the cast below relies on for
			// Division.
			Assert.Equal(new[] { "OData OD", "ExactOnline EOL" }, copy.Domains.OData.Select(domain => domain.ODataType + " " + domain.Identifier));
			Assert.Equal("123", ((SilverSolutionDomainExactOnline)copy.Domains.OData[1]).Division);
			Assert.Equal(("E", "T"), (copy.Domains.ESE[0].Identifier, copy.Domains.Twilio[0].Identifier));
			Assert.True(copy.UpdateSettings.Translations);
			Assert.Single(application.SilverUserManagement.ExternalAuthentications);
			Assert.Single(new SilverUserManagement(application.SilverUserManagement.CreateNode(document)).ExternalAuthentications);
			// A listener reads the new value and learns which property changed.
			string seen = null;
			// The handler reads the property inside the event, so the expected text shows the new
			// value is already set when the event fires.
			application.SilverUserManagement.PropertyChanged += (sender, args) => seen = args.PropertyName + "=" + application.SilverUserManagement.ConfirmationEmailTemplate;
			application.SilverUserManagement.ConfirmationEmailTemplate = "welcome.html";
			Assert.Equal("ConfirmationEmailTemplate=welcome.html", seen);
			// A domain without a division is written without one.
			Assert.Null(new SilverSolutionDomainEOLRest().CreateNode(document).Attributes["division"]);
			// The solution has no SMTP address of its own, so the application's serves it.
			Assert.Equal("127.0.0.1", solution.SmtpServerAddress);
			Assert.Equal("noreply@example.org", solution.MailFromAddress);
		}

		[Fact]
		public void EncryptedSolutionSecretsLoadPlainAndExactOnlineGetsItsRegionalUrl()
		{
			string app = Sample.CopyApp();
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);
			SilverSolutionConfiguration solution = application.Solutions[0];
			solution.ID = "S-1";
			// The encryption key is the hash of the ID just set; the reload below is given no key
			// yet returns plain values, so the reader is expected to derive the same key from the
			// stored ID.
			solution.Encrypt(new Encryptor(SecurityUtils.HashCode("S-1")));
			XmlNode stored = application.ApplicationDocument.SelectSingleNode("SilverApplication/Solutions/Solution");
			// The encrypted solution replaces the stored Solution element in the application
			// document, and SaveConfiguration writes that document to SilverApplication.xml.
			stored.ParentNode.ReplaceChild(solution.CreateNode(application.ApplicationDocument), stored);
			application.SaveConfiguration();

			string text = File.ReadAllText(Sample.Xml(app, "SilverApplication.xml"));
			Assert.DoesNotContain("Initial Catalog=Sales", text);
			Assert.DoesNotContain(">secret<", text);
			Assert.Contains("encrypted=\"true\"", text);

			SilverSolutionConfiguration reloaded = new SilverApplicationConfiguration(app).Solutions[0];
			Assert.Empty(reloaded.Errors);
			Assert.Equal("Provider=SQLOLEDB;Data Source=(local);Initial Catalog=Sales", reloaded.Domains.OleDB[0].ConnectionString);
			Assert.Equal("http://127.0.0.1:5007/ese", reloaded.Domains.ESE[0].ServiceURL);
			Assert.Equal("secret", reloaded.Authorizations.Profiles[0].OAuth2.ClientSecret);
			// The ExactOnline service root is built from the regional address and the division 123
			// set on that domain.
			Assert.Equal("https://start.exactonline.nl/api/v1/123/", reloaded.Domains.OData[1].ServiceRootURL);
		}

		[Fact]
		public void AuthorizationsAreWrittenEncryptedAndReadBackPlain()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml("<Solution/>");
			SolutionAuthorizations authorizations = new SolutionAuthorizations();
			authorizations.Profiles.Add(new AuthorizationProfile { ProfileId = "k", Type = AuthorizationType.ApiKey, AppCredentials = new AppCredentials { ApiKeyValue = "v1" }, OAuth2 = new OAuth2Settings { ClientSecret = "dropped" } });

			AuthorizationConfigurationSerializer.Write(document.DocumentElement, authorizations, "S-1");
			AuthorizationProfile profile = AuthorizationConfigurationSerializer.Read(document.DocumentElement, "S-1").Profiles.Single();

			Assert.DoesNotContain("v1", document.OuterXml);
			Assert.Equal(("k", "v1"), (profile.ProfileId, profile.AppCredentials.ApiKeyValue));
			// The OAuth2 settings given to this ApiKey profile do not come back after the write
			// and read.
			Assert.Null(profile.OAuth2);
			Assert.Throws<InvalidOperationException>(() => AuthorizationConfigurationSerializer.Write(document.DocumentElement, authorizations, ""));
			Assert.ThrowsAny<Exception>(() => AuthorizationConfigurationSerializer.Read(document.DocumentElement, "S-2"));
		}

		[Fact]
		public void ReloadThemeLoadsTheNamedThemeAndRecordsAnUnknownOne()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());
			SilverSolutionConfiguration solution = application.Solutions[0];

			// This overload takes the theme from the application document; the sample's theme has
			// width 1200.
			solution.ReloadTheme(application.ApplicationDocument);
			Assert.True(solution.ThemeConfigured());
			Assert.Equal(1200, solution.SilverTheme.Width);

			// An unknown theme name records one error naming the theme rather than throwing.
			solution.ReloadTheme("Green");
			Assert.Equal("SilverTheme [Green] not found", Assert.Single(solution.Errors).Message);
			XmlDocument plain = new XmlDocument();
			plain.LoadXml("<SilverTheme name='Plain' version='1'><EntityViewer/></SilverTheme>");
			Assert.Null(new SilverThemeConfiguration(plain.DocumentElement).EntityViewerMenu);

			solution.ResetTheme();
			// As in the round-trip test, an ID is set before CreateNode; after ResetTheme the
			// written node carries no silverTheme attribute.
			solution.ID = "S-1";
			Assert.False(solution.ThemeConfigured());
			Assert.Null(solution.CreateNode(new XmlDocument()).Attributes["silverTheme"]);
		}

		[Fact]
		public void RegistersTheChosenDomainsAndRejectsUnknownOnes()
		{
			string app = Sample.CopyApp();
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);
			DomainRegistration registration = new DomainRegistration(application);

			// Keys are the solution name and domain type joined by a pipe, and each value is the
			// identifier to register; here Sales|OleDB maps to Main.
			Dictionary<string, string> unregistered = registration.GetUnregisteredDomains("Sales");
			Assert.Equal("Main", unregistered["Sales|OleDB"]);
			Assert.True(registration.RegisterDomains(new Dictionary<string, string> { { "Sales|OleDB", "Main" } }));

			Assert.Contains("registered=\"true\"", File.ReadAllText(Sample.Xml(app, "SilverApplication.xml")));
			// An identifier the solution does not have, Other, makes RegisterDomains return false
			// and record one error.
			Assert.False(registration.RegisterDomains(new Dictionary<string, string> { { "Sales|OleDB", "Other" } }));
			Assert.Equal("RegisterDomains: Unknown identifier.", Assert.Single(registration.Errors).Message);
			// When a server address is passed to the constructor, the unregistered list also
			// carries it under the ServerAddress key.
			Assert.Equal("http://127.0.0.1:5010/", new DomainRegistration(application, "http://127.0.0.1:5010/").GetUnregisteredDomains("Sales")["ServerAddress"]);
		}

		[Fact]
		public void FileReferencesFindTheSolutionsControllersFile()
		{
			string app = Sample.CopyApp();
			XmlDocument applicationDocument = new XmlDocument();
			applicationDocument.Load(Sample.Xml(app, "SilverApplication.xml"));

			ConfigurationFileReferences references = new ConfigurationFileReferences(app, "Sales", applicationDocument);
			// The loader finds the controllers file from the application folder alone; its
			// SolutionName element holds Sales.
			XmlDocument controllers = new ConfigurationFileLoader().ConfigurationFile(app);

			Assert.Equal("Sales.xml", references.BusinessControllersConfigurationFile);
			Assert.Equal(Sample.Xml(app, "SilverApplication.xml"), references.SilverEssenceConfigurationFile);
			Assert.Equal("Sales", controllers.SelectSingleNode("SilverConfiguration/SolutionSettings/SolutionName").InnerText);

			// The settings write their actions and cards files back.
			XmlDocument settingsDocument = new XmlDocument();
			// The settings XML lists the basic elements with empty values and has no actions or
			// cards entries; after UpdateNode the reread finds both file names.
			settingsDocument.LoadXml("<SolutionSettings><SolutionName>Sales</SolutionName><SolutionFileName>Sales.xml</SolutionFileName><Stylesheet/><CircleMenuFile/>" +
				"<DefaultController/><ConfigurationServerAddress/><SolutionDateFormat/><SolutionDateTimeFormat/><SolutionTimeFormat/></SolutionSettings>");
			SilverSolutionSettings settings = new SilverSolutionSettings(settingsDocument.DocumentElement) { ActionsFile = "actions.json", CardsFile = "cards.json" };
			settings.UpdateNode(settingsDocument.DocumentElement);
			SilverSolutionSettings reread = new SilverSolutionSettings(settingsDocument.DocumentElement);
			Assert.Equal(("actions.json", "cards.json"), (reread.ActionsFile, reread.CardsFile));
		}
	}
}
