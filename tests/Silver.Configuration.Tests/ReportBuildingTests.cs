/*
 * Checks the report and building configuration classes against XML fixtures in the test output's
 * Data folder. Report definitions are read, encrypted, written to new nodes and read back. A
 * building is read from XML or from an edit model, then enriched so its security method strings
 * get resolved calls. The building helper finds raw nodes by their identifiers.
 */
using System.Xml;
using Silver.Configuration;
using Silver.Security;
using EditModel = Silver.Models.EditModel.Buildings;

namespace Silver.Configuration.Tests
{
	public class ReportBuildingTests
	{
		/// <summary>
		/// Each call reads a new document from disk, so a test can change the one it gets without
		/// touching other tests.
		/// </summary>
		private static XmlDocument Data(string file)
		{
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppContext.BaseDirectory, "Data", file));
			return document;
		}

		[Fact]
		public void ReadsReportDefinitionsAndRecordsOneWithoutADomain()
		{
			ReportDefinitions definitions = new ReportDefinitions(Data("ReportDefinitions.xml"), "ReportDefinitions.xml");

			// The list keeps all three definitions, including the third, which is read but records
			// errors instead of being dropped.
			Assert.Equal(3, definitions.ReportDefinitionList.Count);
			ReportDefinition orders = definitions.ReportDefinitionList[0];
			Assert.Empty(orders.Errors);
			Assert.Equal(("Sumatra", "Sumatra", "http://127.0.0.1/sumatra"), (orders.ReportType, orders.Domain, orders.DomainSumatra.ServerBaseURL));
			Assert.Equal("BasementCall:CanEdit", orders.Security.Method);
			Assert.Equal("1", Assert.Single(orders.Parameters).Value);
			Assert.Equal("2", Assert.Single(Assert.Single(orders.BusinessEntities).Parameters).Value);
			Assert.Equal("MSSR", definitions.ReportDefinitionList[1].Domain);
			Assert.NotEmpty(definitions.ReportDefinitionList[2].Errors);
		}

		[Fact]
		public void WrittenReportsReadBackWithTheirServerAndEncryptedCredentials()
		{
			ReportDefinitions definitions = new ReportDefinitions(Data("ReportDefinitions.xml"), "ReportDefinitions.xml");
			XmlDocument document = new XmlDocument();
			document.LoadXml("<ReportDefinitions/>");

			// Encrypting before CreateNode means the written nodes hold the password in encrypted
			// form, which the check on the plain passWord attribute relies on.
			definitions.Encrypt(new Encryptor("key"));
			foreach (ReportDefinition definition in definitions.ReportDefinitionList.Take(2))
				document.DocumentElement.AppendChild(definition.CreateNode(document));
			Assert.DoesNotContain("passWord=\"p\"", document.OuterXml);

			ReportDefinition sumatra = new ReportDefinition(document.DocumentElement.ChildNodes[0]);
			ReportDefinition mssr = new ReportDefinition(document.DocumentElement.ChildNodes[1]);
			// Decryption uses the same key string as the encryptor, and the credentials are
			// compared only after it.
			sumatra.Decrypt(new Decryptor("key"));
			Assert.Equal(("Sumatra", "u", "p", "d"), (sumatra.Domain, sumatra.DomainSumatra.UserName, sumatra.DomainSumatra.PassWord, sumatra.DomainSumatra.Database));
			Assert.Equal(("1", "Order"), (sumatra.Parameters[0].Value, sumatra.BusinessEntities[0].BusinessEntity));
			Assert.Equal("MSSR", mssr.Domain);

			sumatra.Title = "Renamed";
			sumatra.DomainSumatra.Module = "m2";
			// The title is written to the definition node and the module to its Domain/Sumatra
			// child in separate calls; the fresh read checks that both changes landed.
			sumatra.UpdateAttributes(document.DocumentElement.ChildNodes[0]);
			sumatra.DomainSumatra.UpdateAttributes(document.DocumentElement.ChildNodes[0].SelectSingleNode("Domain/Sumatra"));
			ReportDefinition updated = new ReportDefinition(document.DocumentElement.ChildNodes[0]);
			Assert.Equal(("Renamed", "m2"), (updated.Title, updated.DomainSumatra.Module));

			Report report = new BuildingConfiguration(Data("Building.xml").DocumentElement).Reports[1];
			XmlDocument reportDocument = new XmlDocument();
			// The node is created in an empty document and parsed again, so the copy must carry
			// the MSSR domain and server URL on its own.
			Report copy = new Report(report.CreateNode(reportDocument));
			Assert.Equal(("MSSR", "http://127.0.0.1/reports"), (copy.Domain, copy.DomainMSSR.ServerURL));
			// An element holding only definitionID shows what UpdateNode adds: the position and
			// the domain come from the report.
			XmlElement bare = reportDocument.CreateElement("Report");
			bare.SetAttribute("definitionID", report.DefinitionID.ToString());
			report.UpdateNode(bare);
			Assert.Equal(("2", "MSSR"), (new Report(bare).Position, new Report(bare).Domain));
		}

		[Fact]
		public void ReadsABuildingAndResolvesAllItsSecurityMethods()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			BuildingConfiguration building = new BuildingConfiguration(Data("Building.xml").DocumentElement);

			Assert.Empty(building.Errors);
			Assert.Equal(("Main", "1", false), (building.Name, building.Version, building.RestrictTabletMenu));
			Assert.Equal("/in", building.Reception.InternalUserSecurity.RedirectUrl);
			Assert.Equal("CopyAction", Assert.Single(Assert.Single(building.Reception.FilterMasks).ToolBarItems).Type);
			Assert.Single(building.Reception.OmniBoxList);
			Assert.Single(building.Reception.InfoDocuments);
			Assert.Equal("Btn", Assert.Single(building.IndexButtons).UIName);
			Assert.Equal("J", Assert.Single(Assert.Single(building.QuickJumps).QuickJumps).DisplayValue);
			Room room = Assert.Single(Assert.Single(building.Floors).Rooms);
			Assert.Equal("Orders", Assert.Single(room.Who.Controllers).ControllerName);
			// The reports keep the order expected here, so Reports[1] is the second GUID, the
			// report used in the write test above.
			Assert.Equal(new[] { "33333333-1111-1111-1111-111111111111", "22222222-1111-1111-1111-111111111111" }, building.Reports.Select(report => report.DefinitionID.ToString()));

			// Enrichment uses the solution name and controllers document to turn each security
			// Method string into a MethodBasementCall; the assertions check one at every level,
			// from reception to quick jump.
			building.EnrichConfiguration(new ConfigurationEnricher("Sales", controllers));

			Assert.Equal("CanEdit", building.Reception.InternalUserSecurity.MethodBasementCall.Function);
			Assert.NotNull(building.Reception.FilterMasks[0].Security.MethodBasementCall);
			Assert.NotNull(building.Floors[0].Security.MethodBasementCall);
			Assert.NotNull(room.Who.Controllers[0].Security.MethodBasementCall);
			Assert.NotNull(building.IndexButtons[0].Security.MethodBasementCall);
			Assert.NotNull(building.QuickJumps[0].QuickJumps[0].Security.MethodBasementCall);

			// A second floor without its active attribute stops the reading, and says so.
			XmlDocument broken = Data("Building.xml");
			// CloneNode(true) copies the whole floor with its rooms, so the appended floor differs
			// from the first only by the missing attribute.
			XmlElement floor = (XmlElement)broken.SelectSingleNode("//Floors/Floor").CloneNode(true);
			floor.RemoveAttribute("active");
			broken.SelectSingleNode("//Floors").AppendChild(floor);
			BuildingConfiguration partial = new BuildingConfiguration(broken.DocumentElement);
			Assert.Single(partial.Floors);
			Assert.StartsWith("Error reading building configuation 'Main'", Assert.Single(partial.Errors).Message);
		}

		[Fact]
		public void BuildsABuildingFromTheEditModel()
		{
			// The edit model sets only a name, version, one index button and the reception,
			// leaving floors and the other sections unset.
			EditModel.BuildingEditModel model = new EditModel.BuildingEditModel
			{
				Name = "Edit",
				Version = "2",
				IndexButtons = new EditModel.IndexButtons { Buttons = { new EditModel.IndexButton { UiName = "B", Security = new EditModel.BSecurity { Method = "BasementCall:CanEdit" } } } },
				Reception = new EditModel.Reception { DisplayValue = "Home", Security = new EditModel.ReceptionSecurity { InternalUser = new EditModel.ReceptionUserSecurity { RedirectURL = "/in" } } },
			};

			XmlDocument controllers = Sample.LoadControllers(out _);
			BuildingConfiguration building = new BuildingConfiguration(model);

			Assert.Equal(("Edit", "2", "Home"), (building.Name, building.Version, building.Reception.DisplayValue));
			Assert.Equal(("B", "BasementCall:CanEdit"), (building.IndexButtons[0].UIName, building.IndexButtons[0].Security.Method));
			Assert.Equal("/in", building.Reception.InternalUserSecurity.RedirectUrl);
			Assert.Empty(building.Floors);

			// The reception's users carry no method, so enrichment leaves them without a call.
			building.EnrichConfiguration(new ConfigurationEnricher("Sales", controllers));
			Assert.Null(building.Reception.InternalUserSecurity.MethodBasementCall);
			// The button's method string BasementCall:CanEdit resolves to a call whose Function is
			// CanEdit, the text after the colon in this case.
			Assert.Equal("CanEdit", building.IndexButtons[0].Security.MethodBasementCall.Function);
		}

		[Fact]
		public void HelperFindsFloorsRoomsControllersButtonsAndJumps()
		{
			// The helper works on the raw XmlDocument and returns the matching XmlNode, so
			// attributes can be read from it directly.
			BuildingHelper helper = new BuildingHelper(Data("Building.xml"));

			Assert.Equal("F1", helper.GetFloorNode("1").Attributes["uiName"].Value);
			Assert.Single(helper.GetFloorNodes());
			Assert.Equal("R1", helper.GetRoomNode("1", "r1").Attributes["uiName"].Value);
			Assert.Equal("true", helper.GetRoomContentNode("1", "r1", "Who").Attributes["show"].Value);
			Assert.Equal("Orders", helper.GetRoomContentControllerNode("1", "r1", "Who", "C").Attributes["controllerName"].Value);
			Assert.Equal("Orders", helper.GetIndexButtonNode("Btn").Attributes["controllerName"].Value);
			Assert.Equal("/j", helper.GetQuickJumpNode("G", "J").Attributes["url"].Value);
			// A floor number that is not in the file gives null rather than an exception.
			Assert.Null(helper.GetFloorNode("9"));
		}
	}
}
