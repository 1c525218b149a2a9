using System.Xml;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class ServerClientTests
	{
		private const string Wanted = "<BusinessEntityList name='CustomerList' version='1'><Configuration><BusinessEntity name='Customer' version='1'/>" +
			"<BaseEntities><BaseEntity name='tblCustomer' domain='OleDB' version='1'/></BaseEntities></Configuration></BusinessEntityList>";

		[Fact]
		public void ServerAnswersFoundEntriesWithTheirStoredXmlAndUnknownOnesAsNotFound()
		{
			string app = Sample.CopyApp();

			XmlDocument response = new SilverConfigurationServer().ProcessRequest("<SilverConfigurationServerMessage><Request>" + Wanted +
				"<BusinessEntity name='Nobody' version='1'/></Request></SilverConfigurationServerMessage>", app);

			XmlNode list = response.SelectSingleNode("//Response/BusinessEntityLists/BusinessEntityList");
			Assert.Equal("true", list.Attributes["found"].Value);
			Assert.StartsWith("<BusinessEntityList name=\"CustomerList\"", list.SelectSingleNode("Configuration/BusinessEntityList").InnerText);
			Assert.Equal(new[] { "true", "false" }, response.SelectNodes("//Response/BusinessEntities/BusinessEntity/@found").Cast<XmlNode>().Select(found => found.Value));
			Assert.Equal("true", response.SelectSingleNode("//Response/BaseEntities/BaseEntity[@name='tblCustomer']/@found").Value);
			Assert.Equal("CustomerBO", response.SelectSingleNode("//Response/BusinessObjects/BusinessObject/@name").Value);
		}

		[Fact]
		public void ClientFetchesWhatItsLocalFileLacksAndSendsNothingOnceItHasIt()
		{
			string app = Sample.CopyApp();
			string local = Sample.Xml(app, "Local.xml");
			using ConfigurationHost host = new ConfigurationHost(app);
			string request = $"<Root><Request silverConfigurationServerAddress='{host.Address}' silverBusinessControllerConfigurationFileName='Local.xml'>{Wanted}</Request></Root>";
			SilverConfigurationClient client = new SilverConfigurationClient();

			client.COMResolveConfiguration(request, app);
			Assert.Empty(client.Errors);
			XmlDocument document = new XmlDocument();
			document.Load(local);
			Assert.Equal(3, document.SelectNodes("/SilverConfiguration/BusinessEntityLists/BusinessEntityList[@name='CustomerList'] | " +
				"/SilverConfiguration/BusinessEntities/BusinessEntity[@name='Customer'] | /SilverConfiguration/BaseEntities/BaseEntity[@name='tblCustomer']").Count);

			int requests = host.Requests;
			client.COMResolveConfiguration(request, app);
			Assert.Equal(requests, host.Requests);
		}

		[Fact]
		public void ClientSendsANameWithANonAsciiLetterWhole()
		{
			string app = Sample.CopyApp();
			using ConfigurationHost host = new ConfigurationHost(app);
			SilverConfigurationClient client = new SilverConfigurationClient();

			client.COMResolveConfiguration($"<Root><Request silverConfigurationServerAddress='{host.Address}' silverBusinessControllerConfigurationFileName='Local.xml'>" +
				"<BusinessEntity name='Société' version='1'/></Request></Root>", app);

			Assert.Equal(1, host.Requests);
			Assert.Empty(client.Errors);
		}
	}
}
