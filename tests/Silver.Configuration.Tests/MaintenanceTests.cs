/*
 * Tests ConfigurationMaintenance, which validates, deletes, copies, renames, creates and queries
 * parts of a controller document, editing the XmlDocument in place. Failed checks come back as
 * false, with a message appended to the instance's Errors list; the list grows across calls, which
 * the error-list assertions rely on. Most tests start from a fresh copy of Sales.xml from the
 * example app, loaded by Controllers. DeleteBusinessControllerAll runs in two modes: with true it
 * only returns a report and leaves the document as it is, and with false it removes what it can.
 * Parts still used elsewhere are kept and reported.
 */
using System.Xml;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class MaintenanceTests
	{
		/// <summary>
		/// Loads a new document on each call, so edits made by one case or test never reach
		/// another.
		/// </summary>
		private static XmlDocument Controllers()
		{
			XmlDocument document = new XmlDocument();
			document.Load(Sample.Xml(Sample.ExampleApp, "Sales.xml"));
			return document;
		}

		/// <summary>
		/// Counts nodes at an XPath relative to the root element. A path may join several paths
		/// with '|'.
		/// </summary>
		private static int Count(XmlDocument document, string path)
		{
			return document.DocumentElement.SelectNodes(path).Count;
		}

		[Fact]
		public void ValidatesTheMainEntitysPrimaryKeysAndReportsWhatIsWrong()
		{
			XmlDocument document = Controllers();
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();

			// The sample's Customers controller passes validation.
			Assert.True(maintenance.ValidateBusinessController(document, "Customers"));
			// Validation also fails for a controller that does not exist, adding a not-found
			// error.
			Assert.False(maintenance.ValidateBusinessController(document, "Nobody"));
			((XmlElement)document.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='tblCustomer']/Properties/Property[@baseEntityPropertyName='Name']")).SetAttribute("primaryKey", "true");
			// Marking Name as primary key next to the existing key gives tblCustomer two keys.
			Assert.False(maintenance.ValidateBusinessController(document, "Customers"));
			// Sets the first primaryKey attribute found in tblOrder to false, so that tblOrder has
			// no key left.
			document.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='tblOrder']/Properties/Property/@primaryKey").Value = "false";
			Assert.False(maintenance.ValidateBusinessController(document, "Orders"));

			// The messages of the three failures above, in call order, all on the one instance.
			Assert.Equal(new[] { "BusinessController named [Nobody] not found", "BaseEntity [tblCustomer] has multiple primary keys", "BaseEntity [tblOrder] has no primary key" },
				maintenance.Errors.Select(error => error.Message));
		}

		[Fact]
		public void DeletingAControllerWithAllItsPartsReportsFirstAndThenRemovesThem()
		{
			XmlDocument document = Controllers();
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();

			// With true nothing is removed. The returned report lists what would go, including the
			// CopyToOrder copy action.
			string report = maintenance.DeleteBusinessControllerAll(document, "Customers", true);
			Assert.Contains("CopyToOrder", report);
			// The copy action is still there after the trial run.
			Assert.Equal(1, Count(document, "CopyActions/CopyAction"));

			// With false the controller and all its parts are removed.
			maintenance.DeleteBusinessControllerAll(document, "Customers", false);
			// A union of every removed part, each matched by name, must match no node at all.
			Assert.Equal(0, Count(document, "BusinessControllers/BusinessController[@name='Customers'] | SilverBusinessEntities/SilverBusinessEntity[@name='Customer'] | " +
				"BusinessEntities/BusinessEntity[@name='Customer'] | BusinessEntityLists/BusinessEntityList[@name='CustomerList'] | CopyActions/CopyAction | " +
				"BaseEntities/BaseEntity[@name='tblCustomer'] | BusinessObjects/BusinessObject[@name='CustomerBO']"));
			// Only the Orders controller is left.
			Assert.Equal(1, Count(document, "BusinessControllers/BusinessController"));

			// A copy of the part at path under another name, in a fresh document.
			XmlDocument WithCopy(string path, string name)
			{
				XmlDocument copy = Controllers();
				XmlElement original = (XmlElement)copy.DocumentElement.SelectSingleNode(path);
				// A deep clone, so the copy keeps all child elements of the original.
				XmlElement twin = (XmlElement)original.CloneNode(true);
				// The new name lets XPath tell the copy from the original.
				twin.SetAttribute("name", name);
				// Added beside the original, under the same parent.
				original.ParentNode.AppendChild(twin);
				return copy;
			}
			// The real run keeps what the test run says it keeps.
			void Keeps(XmlDocument shared, string part)
			{
				// The trial run's report says the part will not be removed.
				Assert.Contains(part + " will not be removed", maintenance.DeleteBusinessControllerAll(shared, "Customers", true));
				// The real run says it was not removed, and the test asserts the same shared part.
				Assert.Contains(part + " was not removed", maintenance.DeleteBusinessControllerAll(shared, "Customers", false));
			}

			// A second controller keeps the main SilverBusinessEntity, and so all beneath it.
			XmlDocument sharedEntity = WithCopy("BusinessControllers/BusinessController[@name='Customers']", "CustomerDesk");
			// Another controller refers to the Customer SilverBusinessEntity, so it and everything
			// under it stay.
			Keeps(sharedEntity, "<b>Customer</b> is in use in other BusinessControllers and");
			// Customers itself is removed, while its copy and Orders remain. The names are sorted
			// so that document order does not matter.
			Assert.Equal(new[] { "CustomerDesk", "Orders" }, sharedEntity.DocumentElement.SelectNodes("BusinessControllers/BusinessController/@name").Cast<XmlNode>().Select(name => name.Value).OrderBy(name => name));
			// The BusinessEntities section is byte for byte that of a freshly loaded document.
			Assert.Equal(Controllers().DocumentElement["BusinessEntities"].OuterXml, sharedEntity.DocumentElement["BusinessEntities"].OuterXml);
			Assert.Equal(1, Count(sharedEntity, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']"));

			// A second SilverBusinessEntity keeps the BusinessEntity with its lists, copy action, base entity and business object.
			XmlDocument sharedBusinessEntity = WithCopy("SilverBusinessEntities/SilverBusinessEntity[@name='Customer']", "Client");
			// The copy Client refers to the same BusinessEntity, so only the Customer
			// SilverBusinessEntity itself goes.
			Keeps(sharedBusinessEntity, "<b>Customer</b> is in use within other SilverBusinessEntities and");
			// The Customer SilverBusinessEntity has gone, while its copy Client stays.
			Assert.Equal(0, Count(sharedBusinessEntity, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']"));
			// All five parts remain, one node each.
			Assert.Equal(5, Count(sharedBusinessEntity, "BusinessEntities/BusinessEntity[@name='Customer'] | BusinessEntityLists/BusinessEntityList[@name='CustomerList'] | CopyActions/CopyAction | " +
				"BaseEntities/BaseEntity[@name='tblCustomer'] | BusinessObjects/BusinessObject[@name='CustomerBO']"));
		}

		[Fact]
		public void EachDeleteRemovesItsPartAndAnUnknownNameRemovesNothing()
		{
			// Each case pairs one delete call with an XPath for what it removes, which must match
			// nothing afterwards.
			var deletes = new (Func<ConfigurationMaintenance, XmlDocument, bool> delete, string path)[]
			{
				((m, d) => m.DeleteBusinessController(d, "Orders"), "BusinessControllers/BusinessController[@name='Orders']"),
				((m, d) => m.DeleteSilverBusinessEntityReference(d, "Customers", "Customer"), "BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='Customer']"),
				((m, d) => m.DeleteSilverBusinessEntity(d, "Customers", "Customer"), "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']"),
				((m, d) => m.DeleteSilverBusinessEntityLinkedList(d, "Customer", "OrderList"), "SilverBusinessEntities/SilverBusinessEntity/LinkedLists/BusinessEntityList"),
				((m, d) => m.DeleteBusinessEntityList(d, "InvoiceList"), "BusinessEntityLists/BusinessEntityList[@name='InvoiceList']"),
				((m, d) => m.DeleteBusinessEntity(d, "Invoice"), "BusinessEntities/BusinessEntity[@name='Invoice']"),
				((m, d) => m.DeleteBusinessEntityBaseEntityMapping(d, "Customer", "tblCustomer"), "BusinessEntities/BusinessEntity[@name='Customer']/BaseEntity"),
				((m, d) => m.DeleteBusinessEntityPropertyMapping(d, "Customer", "tblCustomer", "Name"), "BusinessEntities/BusinessEntity/BaseEntity/Property[@baseEntityPropertyName='Name']"),
				((m, d) => m.DeleteBusinessEntityMethod(d, "Customer", "Approve"), "BusinessEntities/BusinessEntity/Methods/Method"),
				((m, d) => m.DeleteBaseEntity(d, "tblOrder", "OleDB"), "BaseEntities/BaseEntity[@name='tblOrder']"),
				((m, d) => m.DeleteBaseEntityProperty(d, "tblCustomer", "Country"), "BaseEntities/BaseEntity/Properties/Property[@baseEntityPropertyName='Country']"),
				((m, d) => m.DeleteLookUp(d, "Countries"), "LookUps/LookUp"),
				((m, d) => m.DeleteCopyAction(d, "CopyToOrder"), "CopyActions/CopyAction"),
				((m, d) => m.DeleteBasementCall(d, "CanEdit"), "BasementCalls/BasementCall[@name='CanEdit']"),
			};
			// Each case gets a fresh document and a fresh maintenance instance, so earlier deletes
			// and errors cannot affect it.
			foreach (var (delete, path) in deletes)
			{
				XmlDocument document = Controllers();
				// The path is the assertion message, so a failure names the case.
				Assert.True(delete(new ConfigurationMaintenance(), document), path);
				Assert.Equal(0, Count(document, path));
			}

			XmlDocument unchanged = Controllers();
			// An unknown name returns false.
			Assert.False(new ConfigurationMaintenance().DeleteBusinessEntity(unchanged, "Nobody"));
			// The document's XML is identical to a freshly loaded one.
			Assert.Equal(Controllers().OuterXml, unchanged.OuterXml);
		}

		[Fact]
		public void CopiesRenamesPromotesAndDerives()
		{
			XmlDocument document = Controllers();
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();
			// Two matrix lists, each naming OrderList once, one as xList and one as yList.
			XmlDocumentFragment matrix = document.CreateDocumentFragment();
			matrix.InnerXml = "<MatrixLists><MatrixList name='Grid' xList='OrderList' yList='InvoiceList'/><MatrixList name='Pivot' xList='InvoiceList' yList='OrderList'/></MatrixLists>";
			// Added under the Order SilverBusinessEntity, so that the rename below has references
			// to update.
			document.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='Order']").AppendChild(matrix);

			// The calls run in order on one document, so each later call sees the changes of the
			// earlier ones.
			Assert.True(maintenance.CopyBusinessEntity(document, "Customer", "Client"));
			Assert.True(maintenance.CopyLookUp(document, "Countries", "Lands"));
			// The rename also rewrites the matrix list references, as checked below.
			Assert.True(maintenance.RenameBusinessEntityList(document, "OrderList", "OrderOverview"));
			// The rename also reaches business entities that map the base entity, two of them
			// here.
			Assert.True(maintenance.RenameBaseEntity(document, "tblOrder", "tblSalesOrder"));
			Assert.True(maintenance.PromoteBusinessEntityToBusinessController(document, "Invoice", "Invoices"));
			// Derives OrderLite from Orders, with a base entity and a list of its own.
			Assert.True(maintenance.CreateBasicBusinessControllerVersion(document, "Orders", "OrderLite", "OrderLiteList"));
			Assert.True(maintenance.BusinessEntityAddElement(document, "Order", "Methods"));
			// The copied controller refers to the same Customer SilverBusinessEntity, not a copy
			// of it.
			Assert.True(maintenance.CopyBusinessController(document, "Customers", "Clients"));

			// One copied entity and one copied lookup.
			Assert.Equal(2, Count(document, "BusinessEntities/BusinessEntity[@name='Client'] | LookUps/LookUp[@name='Lands']"));
			Assert.Equal(1, Count(document, "BusinessEntityLists/BusinessEntityList[@name='OrderOverview']"));
			ConfigurationHelper helper = new ConfigurationHelper(document);
			// Both the xList and the yList references now carry the new list name.
			Assert.Equal(("OrderOverview", "OrderOverview"), (helper.GetMatrixListNode("Order", "Grid").Attributes["xList"].Value, helper.GetMatrixListNode("Order", "Pivot").Attributes["yList"].Value));
			Assert.Equal("Customer", document.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='Clients']/SilverBusinessEntities/SilverBusinessEntity/@name").Value);
			Assert.Equal(2, Count(document, "BusinessEntities/BusinessEntity/BaseEntity[@name='tblSalesOrder']"));
			Assert.Equal("Invoice", document.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='Invoices']/SilverBusinessEntities/SilverBusinessEntity/@name").Value);
			// The derived version keeps only key, list and search properties of its main base entity.
			Assert.Equal("Id", Assert.Single(document.DocumentElement.SelectNodes("BaseEntities/BaseEntity[@name='OrderLite']/Properties/Property/@baseEntityPropertyName").Cast<XmlNode>()).Value);
			// Exactly one Methods element after the add.
			Assert.Equal(1, Count(document, "BusinessEntities/BusinessEntity[@name='Order']/Methods"));

			// OrderLite already exists as a base entity since the derivation above. This is the
			// first error of this instance.
			Assert.False(maintenance.RenameBaseEntity(document, "tblCustomer", "OrderLite"));
			// Promotion fails because a controller named Customers already exists.
			Assert.False(maintenance.PromoteBusinessEntityToBusinessController(document, "Order", "Customers"));
			Assert.False(maintenance.CopyBusinessController(document, "Nobody", "Others"));
			// The copy fails because the target name Orders is already taken.
			Assert.False(maintenance.CopyBusinessController(document, "Customers", "Orders"));
			Assert.Equal("BaseEntity by name [OrderLite] already exists", maintenance.Errors[0].Message);
			// Skip(2) passes over the rename and promotion errors, leaving the two copy failures
			// in order.
			Assert.Equal(new[] { "BusinessController named [Nobody] not found", "A BusinessController named [Orders] is already present in current solution" },
				maintenance.Errors.Skip(2).Select(error => error.Message));
		}

		[Fact]
		public void AnswersQueriesAboutTheDocument()
		{
			XmlDocument document = Controllers();
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();

			Assert.True(maintenance.BaseEntityExists(document, "tblCustomer"));
			Assert.False(maintenance.BaseEntityExists(document, "tblNothing"));
			// Takes the first BaseEntity node directly, not a name.
			Assert.True(maintenance.BaseEntityHasPrimaryKey(document.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity")));
			// Matches by the domain identifier Main and the table name. Another identifier gives
			// false.
			Assert.True(maintenance.TableExistsAsBaseEntity(document, "Main", "Customer"));
			Assert.False(maintenance.TableExistsAsBaseEntity(document, "Other", "Customer"));
			// The sample's Countries lookup reads table Country through Main.
			Assert.True(maintenance.TableExistsAsLookUp(document, "Main", "Country"));
			// The prefix is recognised case-insensitively.
			Assert.True(maintenance.IsBasementCaller("basementcall:CanEdit"));
			// Without the prefix the string is not taken as a basement call.
			Assert.False(maintenance.IsBasementCaller("CanEdit"));
			// CheckName counts as a validator function and CanEdit does not, though both are
			// basement calls.
			Assert.True(maintenance.IsValidatorFunction(document, "BasementCall:CheckName"));
			Assert.False(maintenance.IsValidatorFunction(document, "BasementCall:CanEdit"));
			// Eight digits, a point, then six digits.
			Assert.Matches(@"^\d{8}\.\d{6}$", ConfigurationMaintenance.EntityVersion());
		}

		[Fact]
		public void CompletesTheDomainContainersOfASolution()
		{
			XmlDocument application = new XmlDocument();
			// A solution with only an OleDBDomains container.
			application.LoadXml("<SilverApplication><Solutions><Solution name='Sales'><Domains><OleDBDomains/></Domains></Solution></Solutions></SilverApplication>");

			// Adds the missing containers to the solution named Sales.
			new ConfigurationMaintenance().CompleteDomains(application, "Sales");

			// Seven containers in all, OleDBDomains among them only once. Ordinal sorting fixes
			// the expected order.
			Assert.Equal(new[] { "ESCRepositoryDomains", "ESEDomains", "ESERepositoryDomains", "ExactOnlineDomains", "ODataDomains", "OleDBDomains", "PanoramioDomains" },
				application.SelectNodes("//Domains/*").Cast<XmlNode>().Select(node => node.Name).OrderBy(name => name, StringComparer.Ordinal));
		}

		[Fact]
		public void CreatesALookUpOnATableWithoutOpeningTheDatabase()
		{
			// Lookups take their connection from the loaded application.
			XmlDocument document = Sample.LoadControllers(out _);
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();

			// No lookup reads table Region through Main yet.
			Assert.False(maintenance.TableExistsAsLookUp(document, "Main", "Region"));
			// Creates lookup Regions on table Region, with key column Code of type string.
			Assert.True(maintenance.CreateLookUpFromOleDBTopic(document, "unused", "OleDB", "Main", "Region", "Regions", "Code", "string", "Code", "Name"));

			// The check now finds the new lookup.
			Assert.True(maintenance.TableExistsAsLookUp(document, "Main", "Region"));
			// Read back without the cache, to parse the new node itself.
			LookUpConfiguration lookUp = LookUpConfiguration.GetLookUpConfigurationNoCache(document.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='Regions']"));
			// Parses back with the table and key column given at creation.
			Assert.Equal(("Region", "Code"), (lookUp.Domains.OleDB.DataSourceName, lookUp.Domains.OleDB.DataKeyColumnName));
		}
	}
}
