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
