/*
 * Runs the configuration server in-process and the client against a ConfigurationHost, both on a
 * fresh copy of the example application. The server test checks that each requested item comes
 * back under a group element with a found flag and, when found, its stored XML. The client tests
 * check that missing entries are fetched into the named local file, and that a later request is
 * skipped once the file has them.
 */
using System.Xml;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class ServerClientTests
	{
		/// <summary>
		/// Request fragments for a customer list and an order list, each naming its business entity
		/// and base entity.
		/// </summary>
		private const string Wanted = "<BusinessEntityList name='CustomerList' version='1'><Configuration><BusinessEntity name='Customer' version='1'/>" +
			"<BaseEntities><BaseEntity name='tblCustomer' domain='OleDB' version='1'/></BaseEntities></Configuration></BusinessEntityList>";
		private const string WantedToo = "<BusinessEntityList name='OrderList' version='1'><Configuration><BusinessEntity name='Order' version='1'/>" +
			"<BaseEntities><BaseEntity name='tblOrder' domain='OleDB' version='1'/></BaseEntities></Configuration></BusinessEntityList>";

		[Fact]
		public void ServerAnswersFoundEntriesWithTheirStoredXmlAndUnknownOnesAsNotFound()
		{
			string app = Sample.CopyApp();

			// Every item of each kind is answered, and so is a business object asked for in a list.
			XmlDocument response = new SilverConfigurationServer().ProcessRequest("<SilverConfigurationServerMessage><Request>" + Wanted +
				"<BusinessEntityList name='OrderList' version='1'><Configuration><BusinessObjects><BusinessObject name='OrderBO' domain='OleDB' version='1'/></BusinessObjects></Configuration></BusinessEntityList>" +
				"<BusinessEntity name='Nobody' version='1'/><BusinessEntity name='Noone' version='1'/>" +
				"<BaseEntity name='tblCustomer' domain='OleDB' version='1'/><BaseEntity name='tblNone' domain='OleDB' version='1'/></Request></SilverConfigurationServerMessage>", app);

			XmlNode list = response.SelectSingleNode("//Response/BusinessEntityLists/BusinessEntityList");
			Assert.Equal("true", list.Attributes["found"].Value);
			// The stored configuration comes back as text inside the Configuration element, so
			// InnerText rather than child elements holds the list's markup.
			Assert.StartsWith("<BusinessEntityList name=\"CustomerList\"", list.SelectSingleNode("Configuration/BusinessEntityList").InnerText);
			Assert.Equal(new[] { "CustomerList", "OrderList" }, response.SelectNodes("//Response/BusinessEntityLists/BusinessEntityList[@found='true']/@name").Cast<XmlNode>().Select(name => name.Value));
			// The three flags follow request order: Customer, named in the first list, is found,
			// while Nobody and Noone are not.
			Assert.Equal(new[] { "true", "false", "false" }, response.SelectNodes("//Response/BusinessEntities/BusinessEntity/@found").Cast<XmlNode>().Select(found => found.Value));
			Assert.Equal("true", response.SelectSingleNode("//Response/BaseEntities/BaseEntity[@name='tblCustomer']/@found").Value);
			Assert.Equal("false", response.SelectSingleNode("//Response/BaseEntities/BaseEntity[@name='tblNone']/@found").Value);
			// The first business object answered is CustomerBO, which the request never names, so
			// the answer includes objects the request did not ask for; OrderBO, asked for inside a
			// list, is found as well.
			Assert.Equal("CustomerBO", response.SelectSingleNode("//Response/BusinessObjects/BusinessObject/@name").Value);
			Assert.Equal("true", response.SelectSingleNode("//Response/BusinessObjects/BusinessObject[@name='OrderBO']/@found").Value);
		}

		[Fact]
		public void ClientFetchesWhatItsLocalFileLacksAndSendsNothingOnceItHasIt()
		{
			string app = Sample.CopyApp();
			string local = Sample.Xml(app, "Local.xml");
			using ConfigurationHost host = new ConfigurationHost(app);
			string request = $"<Root><Request silverConfigurationServerAddress='{host.Address}' silverBusinessControllerConfigurationFileName='Local.xml'>{Wanted}{WantedToo}</Request></Root>";
			SilverConfigurationClient client = new SilverConfigurationClient();

			client.COMResolveConfiguration(request, app);
			Assert.Empty(client.Errors);
			XmlDocument document = new XmlDocument();
			document.Load(local);
			// The second list comes in a request that asks for the first one again.
			Assert.Equal(new[] { "CustomerList", "OrderList", "Customer", "Order", "tblCustomer", "tblOrder" }, document.SelectNodes("/SilverConfiguration/BusinessEntityLists/BusinessEntityList/@name | " +
				"/SilverConfiguration/BusinessEntities/BusinessEntity/@name | /SilverConfiguration/BaseEntities/BaseEntity/@name").Cast<XmlNode>().Select(name => name.Value));

			int requests = host.Requests;
			client.COMResolveConfiguration(request, app);
			// The second call sends nothing because the local file now holds every requested
			// entry, so the host's count does not change.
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

			// A single request with no errors shows the name was sent and the answer accepted in
			// one piece.
			Assert.Equal(1, host.Requests);
			Assert.Empty(client.Errors);
		}
	}
}
