using System.Xml;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class ApplicationTests
	{
		[Fact]
		public void LoadsTheSampleApplicationWithItsSolutionAndDomains()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());

			Assert.Empty(application.Errors);
			Assert.Equal("Demo", application.Name);
			Assert.Equal("8.0", application.Version);
			SilverSolutionConfiguration solution = Assert.Single(application.Solutions);
			Assert.Empty(solution.Errors);
			Assert.Equal("Sales", solution.Name);
			Assert.Equal("Main", Assert.Single(solution.Domains.OleDB).Identifier);
			Assert.Equal("E", Assert.Single(solution.Domains.ESE).Identifier);
			Assert.Same(application, SilverApplicationConfiguration.StaticApplicationConfiguration);
		}

		[Fact]
		public void RecordsAMissingFileOrVersionInsteadOfThrowing()
		{
			string app = Sample.CopyApp();
			XmlDocument document = new XmlDocument();
			document.Load(Sample.Xml(app, "SilverApplication.xml"));
			document.DocumentElement.RemoveAttribute("version");
			document.Save(Sample.Xml(app, "SilverApplication.xml"));

			SilverApplicationConfiguration withoutVersion = new SilverApplicationConfiguration(app);
			SilverApplicationConfiguration withoutFile = new SilverApplicationConfiguration(Path.Combine(app, "missing"));

			Assert.NotEmpty(withoutVersion.Errors);
			Assert.Empty(withoutVersion.Solutions);
			Assert.Equal("SilverApplication.xml not found!", Assert.Single(withoutFile.Errors).Message);
		}
	}
}

namespace Silver.Configuration.Tests
{
	using Silver.Core;
	using Silver.Security;

	public class ApplicationWriteTests
	{
		[Fact]
		public void WritesSettingsBackAndSynchronizesEditsFromDisk()
		{
			string app = Sample.CopyApp();
			string file = Sample.Xml(app, "SilverApplication.xml");
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);

			application.ChangeConfigurationVersion("8.1");
			application.SaveConnectionString("Provider=SQLOLEDB;Data Source=db2", "MSSQLSERVER");
			Assert.DoesNotContain("db2", File.ReadAllText(file));
			Assert.Contains("version=\"8.1\"", File.ReadAllText(file));

			application.SynchronizeApplication(ApplicationParts.Settings);
			Assert.Equal("8.1", application.Version);
			Assert.Equal("Provider=SQLOLEDB;Data Source=db2", application.UserDatabaseConnectionString);

			string text = File.ReadAllText(file).Replace("<Solution name=\"Sales\" version=\"1.0\"", "<Solution name=\"Sales\" version=\"2.0\"");
			File.WriteAllText(file, text);
			application.SynchronizeApplication(ApplicationParts.Solutions);
			Assert.Equal("1.0", application.Solutions[0].Version);
			application.SynchronizeSolution("Sales");
			Assert.Equal("2.0", Assert.Single(application.Solutions).Version);
			Assert.Empty(application.Errors);
		}

		[Fact]
		public void EncodesInstanceDataOnceAndStillLoadsIt()
		{
			string app = Sample.CopyApp();
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);

			Assert.True(application.EncodeInstanceData(true));
			Assert.False(application.EncodeInstanceData(true));
			Assert.DoesNotContain("0b7c2f9e-1111", File.ReadAllText(Sample.Xml(app, "SilverApplication.xml")));

			SilverApplicationConfiguration reloaded = new SilverApplicationConfiguration(app);
			Assert.Empty(reloaded.Errors);
			Assert.True(reloaded.UpdatePermission("0b7c2f9e-1111-2222-3333-444455556666", "key-1", "code-1", new Errors()));
		}

		[Fact]
		public void PicksExactOnlineCredentialsFromMostToLeastSpecific()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());

			Assert.Equal("cid-nl", application.GetMatchingExactOnline("T1", "nl").EOLClientID);
			Assert.Equal("cid", application.GetMatchingExactOnline("T2", "BE").EOLClientID);
			Assert.Equal("cid", application.GetMatchingExactOnline("", "").EOLClientID);
		}

		[Fact]
		public void RefusesAWrongOrMissingAccessCodeAndLogsWhy()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());
			Errors wrong = new Errors();
			Errors missing = new Errors();
			Errors right = new Errors();

			Assert.False(application.UpdatePermission("0b7c2f9e-1111-2222-3333-444455556666", "key-1", "code-2", wrong));
			Assert.False(application.UpdatePermission("0b7c2f9e-1111-2222-3333-444455556666", "key-1", "", missing));
			Assert.False(application.UpdatePermission("0b7c2f9e-1111-2222-3333-444455556666", "key-2", "code-1", right));

			Assert.Equal(new[] { "Verifying AccessCode", "AccessCode was Incorrect" }, wrong.Select(error => error.Message));
			Assert.Equal("An AccessCode was not supplied", missing[1].Message);
			Assert.Equal("The InstanceKey supplied does not match with this Instance", right.Last().Message);
			Assert.False(application.UseSilverCentralConnectionString);
		}
	}
}
