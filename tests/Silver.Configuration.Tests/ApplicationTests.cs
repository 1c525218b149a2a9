/*
 * Checks SilverApplicationConfiguration against the application folder that Sample.CopyApp
 * returns. Loading records problems in Errors instead of throwing. Settings are written back to
 * SilverApplication.xml and re-read part by part through the Synchronize methods, and instance
 * data is encoded once and read back plain. UpdatePermission checks instance data first, then the
 * access code, then the key, and logs each failure to the Errors passed in; a wrong access code
 * stops before the key is checked.
 */
using System.Xml;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class ApplicationTests
	{
		[Fact]
		public void LoadsTheSampleApplicationWithItsSolutionAndDomains()
		{
			// The constructor takes the application folder and reads SilverApplication.xml in it;
			// the loaded configuration also becomes StaticApplicationConfiguration, which the last
			// line checks by reference.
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
			// Without the root's version attribute loading fails: errors are recorded and no
			// solution is read, but nothing throws.
			Sample.EditApplication(app, root => root.RemoveAttribute("version"));

			SilverApplicationConfiguration withoutVersion = new SilverApplicationConfiguration(app);
			// A folder that does not exist yields one error naming the missing file.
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
		/// <summary>
		/// xUnit builds a new class instance for each test, so every test gets its own random
		/// instance ID, key and access code.
		/// </summary>
		private readonly string id = Guid.NewGuid().ToString();
		private readonly string key = Guid.NewGuid().ToString("N");
		private readonly string code = Guid.NewGuid().ToString("N");

		/// <summary>
		/// The sample ships no instance data: a copy gets random values of its own.
		/// </summary>
		private string CopyAppWithInstance()
		{
			string app = Sample.CopyApp();
			Sample.EditApplication(app, root =>
			{
				root.SetAttribute("instanceID", id);
				root.SetAttribute("instanceKey", key);
				root.SetAttribute("accessCode", code);
			});
			return app;
		}

		[Fact]
		public void WritesSettingsBackAndSynchronizesEditsFromDisk()
		{
			string app = CopyAppWithInstance();
			string file = Sample.Xml(app, "SilverApplication.xml");
			Sample.EditApplication(app, root =>
			{
				root.SetAttribute("maintenanceMessage", "Back soon");
				root.SetAttribute("showAllSolutions", "true");
			});
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);

			// The version reaches the file at once, but the saved connection string does not
			// appear there as plain text.
			application.ChangeConfigurationVersion("8.1");
			application.SaveConnectionString("Provider=SQLOLEDB;Data Source=db2", "MSSQLSERVER");
			Assert.DoesNotContain("db2", File.ReadAllText(file));
			Assert.Contains("version=\"8.1\"", File.ReadAllText(file));

			// These attributes are removed on disk after loading; synchronizing only Settings
			// re-reads them, so the message falls back to "" and ShowAllSolutions to false, while
			// the version and connection string saved above are kept.
			Sample.EditApplication(app, root =>
			{
				root.RemoveAttribute("accessCode");
				root.RemoveAttribute("maintenanceMessage");
				root.RemoveAttribute("showAllSolutions");
			});
			application.SynchronizeApplication(ApplicationParts.Settings);
			Assert.Equal("8.1", application.Version);
			Assert.Equal("Provider=SQLOLEDB;Data Source=db2", application.UserDatabaseConnectionString);
			Assert.Equal(("", false), (application.MaintenanceMessage, application.ShowAllSolutions));
			// Without a stored access code only the instance is checked.
			Errors log = new Errors();
			Assert.False(application.UpdatePermission(id, "wrong", "", log));
			Assert.Equal("The InstanceKey supplied does not match with this Instance", log.Last().Message);
			// No AccessCode message is logged at all, so that step is skipped, not failed.
			Assert.DoesNotContain(log, error => error.Message.Contains("AccessCode"));

			// The replace only works while this exact text is in the sample file; otherwise the
			// later 2.0 check fails.
			string text = File.ReadAllText(file).Replace("<Solution name=\"Sales\" version=\"1.0\"", "<Solution name=\"Sales\" version=\"2.0\"");
			File.WriteAllText(file, text);
			// Synchronizing the Solutions part leaves the loaded version unchanged;
			// SynchronizeSolution with the name picks up the edit and replaces the solution rather
			// than adding a second.
			application.SynchronizeApplication(ApplicationParts.Solutions);
			Assert.Equal("1.0", application.Solutions[0].Version);
			application.SynchronizeSolution("Sales");
			Assert.Equal("2.0", Assert.Single(application.Solutions).Version);
			Assert.Empty(application.Errors);
		}

		[Fact]
		public void EncodesInstanceDataOnceAndReloadsItPlain()
		{
			string app = CopyAppWithInstance();
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(app);

			// EncodeInstanceData reports true only when it changed the file; the second call finds
			// nothing left to encode.
			Assert.True(application.EncodeInstanceData(true));
			Assert.False(application.EncodeInstanceData(true));
			string text = File.ReadAllText(Sample.Xml(app, "SilverApplication.xml"));
			Assert.DoesNotContain(id, text);
			Assert.DoesNotContain(key, text);
			Assert.DoesNotContain(code, text);

			SilverApplicationConfiguration reloaded = new SilverApplicationConfiguration(app);
			Assert.Empty(reloaded.Errors);
			Assert.Equal((id, key), (reloaded.InstanceID, reloaded.InstanceKey));
			Errors log = new Errors();
			// With a wrong key and the right code, the last failure is the key mismatch; since a
			// wrong code stops before the key, the code still matched after encoding.
			Assert.False(reloaded.UpdatePermission(id, "wrong", code, log));
			Assert.Equal("The InstanceKey supplied does not match with this Instance", log.Last().Message);
		}

		[Fact]
		public void PicksExactOnlineCredentialsFromMostToLeastSpecific()
		{
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(Sample.CopyApp());

			// An entry for T1 with nl wins when both arguments match it; other pairs, and empty
			// strings, fall back to the general entry with client ID cid.
			Assert.Equal("cid-nl", application.GetMatchingExactOnline("T1", "nl").EOLClientID);
			Assert.Equal("cid", application.GetMatchingExactOnline("T2", "BE").EOLClientID);
			Assert.Equal("cid", application.GetMatchingExactOnline("", "").EOLClientID);
		}

		[Fact]
		public void RefusesMissingInstanceDataAWrongOrMissingAccessCodeAndAWrongKey()
		{
			SilverApplicationConfiguration shipped = new SilverApplicationConfiguration(Sample.CopyApp());
			SilverApplicationConfiguration application = new SilverApplicationConfiguration(CopyAppWithInstance());
			Errors none = new Errors();
			Errors wrong = new Errors();
			Errors missing = new Errors();
			Errors wrongKey = new Errors();

			// The shipped sample has no instance attributes, so it fails on that alone, with one
			// error.
			Assert.False(shipped.UpdatePermission(id, key, code, none));
			Assert.False(application.UpdatePermission(id, key, "code-2", wrong));
			Assert.False(application.UpdatePermission(id, key, "", missing));
			Assert.False(application.UpdatePermission(id, "key-2", code, wrongKey));

			Assert.Equal("The Application File does not contain the necessary Instance Info", Assert.Single(none).Message);
			// A wrong code logs exactly these two messages; a missing code logs its own message
			// second.
			Assert.Equal(new[] { "Verifying AccessCode", "AccessCode was Incorrect" }, wrong.Select(error => error.Message));
			Assert.Equal("An AccessCode was not supplied", missing[1].Message);
			Assert.Equal("The InstanceKey supplied does not match with this Instance", wrongKey.Last().Message);
			Assert.False(application.UseSilverCentralConnectionString);
		}
	}
}
