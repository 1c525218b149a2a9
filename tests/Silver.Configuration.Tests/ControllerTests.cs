/*
 * Builds configuration objects from the controllers document that Sample.LoadControllers returns:
 * a business controller, a SilverBusinessEntity with its prints, exports and copy actions, a list
 * with its query extensions, a lookup, and URL and controller reference settings. Each object is
 * built from an XmlNode and resolves the names it references against the rest of that node's
 * document. Missing or broken references end up in the object's Errors rather than being thrown,
 * and the tests edit the document in place to produce them.
 */
using System.Xml;
using Silver.Configuration;
using Silver.Models.EditModel.Lookup;

namespace Silver.Configuration.Tests
{
	public class ControllerTests
	{
		/// <summary>
		/// XPath is relative to the root element; a path that matches nothing gives null, as
		/// SelectSingleNode does.
		/// </summary>
		private static XmlNode Node(XmlDocument controllers, string path)
		{
			return controllers.DocumentElement.SelectSingleNode(path);
		}

		[Fact]
		public void LoadsAControllerWithItsEntitiesListsObjectsAndSubControllers()
		{
			XmlDocument controllers = Sample.LoadControllers(out SilverApplicationConfiguration application);

			// The controller name is passed in lower case, yet the controller loads and Name reads
			// Customers, so the lookup does not depend on case.
			BusinessControllerConfiguration controller = new BusinessControllerConfiguration("customers", application.ApplicationPath, controllers, "Sales", application.ApplicationDocument);

			Assert.Empty(controller.Errors);
			Assert.Equal("Customers", controller.Name);
			Assert.Equal("Customer", Assert.Single(controller.Entities).SilverBusinessEntityConfiguration.Name);
			Assert.Equal("CustomerList", controller.MainListConfiguration.Name);
			Assert.Equal(new[] { "CustomerBO", "OrderBO" }, controller.BusinessObjects.Select(businessObject => businessObject.Name).OrderBy(name => name));
			Assert.Equal("Recalc", Assert.Single(controller.ExtendedMethods).Name);
			Assert.Equal("Orders", Assert.Single(controller.SubControllers).BusinessController);
			Assert.Equal(7, controller.Domains.ESERepository.TermID);
			Assert.NotNull(controller.Roles);
			Assert.Equal("Sales", controller.SolutionSettings.SolutionName);

			// InjectDomain copies the solution's domain settings into the loaded business objects:
			// after the connection string is changed on the solution, every business object
			// reports the new one.
			application.Solutions[0].Domains.OleDB[0].ConnectionString = "Provider=SQLOLEDB;Data Source=injected";
			controller.InjectDomain(new DomainInjector(application.Solutions[0]));
			Assert.All(controller.BusinessObjects, businessObject => Assert.Equal("Provider=SQLOLEDB;Data Source=injected", businessObject.Domains.OleDB.ConnectionString));
			// A second domain for a name is kept; a second entry for name and domain is not.
			foreach (string domain in new[] { "ESE", "ESE" })
				controller.BusinessObjects.Add(new BusinessObjectConfiguration { Name = "CustomerBO", Domain = domain });
			// The loaded CustomerBO is OleDB; of the two ESE entries added, only one stays, and it
			// comes after the loaded one.
			Assert.Equal(new[] { "OleDB", "ESE" }, controller.BusinessObjects.Where(businessObject => businessObject.Name == "CustomerBO").Select(businessObject => businessObject.Domain));

			BusinessControllerConfiguration unknown = new BusinessControllerConfiguration("Nobody", application.ApplicationPath, controllers, "Sales", application.ApplicationDocument);
			Assert.NotEmpty(unknown.Errors);
		}

		[Fact]
		public void CreatesANewControllersDocumentFromTheCoreFile()
		{
			// CreateNew takes the application folder and returns a document that already holds a
			// Users controller and a SolutionName setting.
			XmlDocument document = new BusinessControllerConfigurationFileManager().CreateNew(Sample.CopyApp());

			Assert.Equal("Users", Node(document, "BusinessControllers/BusinessController/@name").Value);
			Assert.NotNull(Node(document, "SolutionSettings/SolutionName"));
		}

		[Fact]
		public void LoadsASilverBusinessEntityWithItsActionsAndLists()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);

			// The method takes the SilverBusinessEntity node and looks up its BusinessEntity by
			// businessEntityName in the same document, as the failures below show.
			SilverBusinessEntityConfiguration entity = SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(Node(controllers, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']"));

			Assert.Empty(entity.Errors);
			Assert.Equal("Customer", entity.Base.Name);
			Assert.Equal("OrderList", Assert.Single(entity.LinkedLists).Name);
			SilverPrint print = Assert.Single(entity.Prints);
			Assert.Equal(("card.tpl", "a@example.test"), (print.Template, print.MailAction.MailPrimaryRecipient));
			Assert.Equal("CustomerName", Assert.Single(print.Constraints).PropertyName);
			Assert.Equal("csv.tpl", Assert.Single(entity.Exports).template);
			SilverCopyAction copy = Assert.Single(entity.CopyActions);
			Assert.Equal(("Order", "Orders"), (copy.TargetEntityConfiguration.Name, copy.TargetBusinessControllerName));
			Assert.Equal("CustomerId", Assert.Single(copy.Transformations).TargetProperty);
			Assert.Single(entity.Methods);

			// A missing BusinessEntity is recorded, not thrown.
			XmlElement ghost = (XmlElement)Node(controllers, "SilverBusinessEntities/SilverBusinessEntity[@name='Order']").CloneNode(true);
			ghost.SetAttribute("name", "Ghost");
			ghost.SetAttribute("businessEntityName", "Nobody");
			// Cloned from Order so it keeps valid children, and renamed and appended so it can be
			// found by name, but it points at a BusinessEntity that does not exist.
			Node(controllers, "SilverBusinessEntities").AppendChild(ghost);
			SilverBusinessEntityConfiguration orphan = SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(ghost);
			Assert.Equal("BusinessEntityConfiguration not found for [@name='Nobody']", Assert.Single(orphan.Errors).Message);
			Assert.Null(orphan.Base);
			// A BusinessEntity that fails to load is recorded too, and so is an entity defined nowhere.
			((XmlElement)Node(controllers, "BusinessEntities/BusinessEntity[@name='Invoice']")).RemoveAttribute("version");
			ghost.SetAttribute("businessEntityName", "Invoice");
			ghost.SetAttribute("name", "Ghost2");
			Assert.StartsWith("Error adding BusinessEntityConfiguration", Assert.Single(SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(ghost).Errors).Message);
			// This element is created but never added to the document, so no SilverBusinessEntity
			// named Unlisted can be found there.
			XmlElement unlisted = controllers.CreateElement("SilverBusinessEntity");
			unlisted.SetAttribute("name", "Unlisted");
			Assert.Equal("SilverBusinessEntity not found [Unlisted]", Assert.Single(SilverBusinessEntityConfiguration.GetSilverBusinessEntityConfiguration(unlisted).Errors).Message);
		}

		[Fact]
		public void CopyActionFindsTheControllerOfAnEntityNamedOtherwiseThanItsBusinessEntity()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			// The SilverBusinessEntity Order is renamed wherever it appears while its
			// BusinessEntity is not, and the controller is renamed too; the copy action still
			// reports OrderDesk, so the controller is read from the document and not derived from
			// a name.
			foreach (XmlAttribute name in controllers.SelectNodes("//SilverBusinessEntity[@name='Order']/@name"))
				name.Value = "SalesOrder";
			Node(controllers, "BusinessControllers/BusinessController[@name='Orders']/@name").Value = "OrderDesk";

			SilverCopyAction copy = new SilverCopyAction(Node(controllers, "CopyActions/CopyAction"));

			Assert.Equal("OrderDesk", copy.TargetBusinessControllerName);
		}

		[Fact]
		public void LoadsAListWithItsQueryExtensionsAndInLookUps()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);

			SilverBusinessEntityListConfiguration list = new SilverBusinessEntityListConfiguration(Node(controllers, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']/MainList/BusinessEntityList"));

			Assert.Empty(list.Errors);
			Assert.Equal("Customer", list.Base.BusinessEntityName);
			// The Where append compares with in against the Countries lookup, which is also
			// collected into InLookUpConfigurations.
			var append = Assert.Single(list.Base.Domains.OleDB.QueryExtensions.Where.Appends);
			Assert.Equal(("in", "Countries"), (append.Operator, append.InLookUp));
			Assert.Single(list.Base.Domains.QueryExtensionsOrderByAppends);
			Assert.Equal("Countries", Assert.Single(list.Base.Domains.InLookUpConfigurations).Name);
			Assert.Equal("CanEdit", Assert.Single(list.Base.OptimizedQueries).MethodBasementCall.Function);
			Assert.Equal("Country", Assert.Single(list.ExcludeProperties).Name);
			// A list made without XML still has an empty, non-null OrderBy append collection.
			Assert.Empty(new Silver.Configuration.ESE.BusinessEntityListConfiguration().QueryExtensions.OrderBy.Appends);

			// A missing base list is recorded, also for a list that excludes properties.
			Node(controllers, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']/MainList/BusinessEntityList/@baseListName").Value = "Missing";
			// Errors are recorded, yet ExcludeProperties is still read from the node, so it does
			// not depend on the base list.
			SilverBusinessEntityListConfiguration orphan = new SilverBusinessEntityListConfiguration(Node(controllers, "SilverBusinessEntities/SilverBusinessEntity[@name='Customer']/MainList/BusinessEntityList"));
			Assert.Equal("Referenced BusinessEntityList [@name=Missing] not found in configuration", Assert.Single(orphan.Errors).Message);
			Assert.Equal("Country", Assert.Single(orphan.ExcludeProperties).Name);
		}

		[Fact]
		public void LoadsALookUpWithItsDomainAndRecordsUnknownTypesAndFunctions()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			XmlElement node = (XmlElement)Node(controllers, "LookUps/LookUp[@name='Countries']");

			LookUpConfiguration lookUp = LookUpConfiguration.GetLookUpConfiguration(node);

			Assert.Empty(lookUp.Errors);
			// GetLookUpConfiguration caches: the same node gives back the same object, which is
			// why the edited node below is read with GetLookUpConfigurationNoCache.
			Assert.Same(lookUp, LookUpConfiguration.GetLookUpConfiguration(node));
			Assert.Equal(LookupType.Select, lookUp.LookupType);
			Assert.Equal(("Country", "Provider=SQLOLEDB;Data Source=(local);Initial Catalog=Sales"), (lookUp.Domains.OleDB.DataSourceName, lookUp.Domains.OleDB.ConnectionString));
			Assert.Equal("Name", Assert.Single(lookUp.LookUpDomainBase.QueryExtensions.Select.Appends).FieldName);

			node.SetAttribute("lookupType", "Pivot");
			// An unknown lookupType is recorded with a message naming the two LookupType members.
			Assert.Equal("Invalid lookupType 'Pivot' for lookup 'Countries'. Expected Select or Aggregate.", Assert.Single(LookUpConfiguration.GetLookUpConfigurationNoCache(node).Errors).Message);
			node.SetAttribute("lookupType", "Aggregate");
			// This column uses a function outside LookupAggregateFunction; the error lands in the
			// QueryExtensions' own Errors, and the lookup type still reads Aggregate.
			node.SelectSingleNode("Domain/OleDB/QueryExtensions").InnerXml = "<Aggregate><Column fieldName='*' alias='N' function='Median'/></Aggregate>";
			LookUpConfiguration aggregate = LookUpConfiguration.GetLookUpConfigurationNoCache(node);
			Assert.Equal(LookupType.Aggregate, aggregate.LookupType);
			Assert.Contains(aggregate.LookUpDomainBase.QueryExtensions.Errors, error => error.Message.StartsWith("Invalid aggregate function 'Median'"));
			// The domain attribute and the Domain child are both switched, and the lookup then
			// reads its data source from ESCRepository.
			node.SetAttribute("domain", "ESCRepository");
			node["Domain"].InnerXml = "<ESCRepository identifier='C' dataSourceName='Country'/>";
			Assert.Equal("Country", LookUpConfiguration.GetLookUpConfigurationNoCache(node).Domains.ESCRepository.DataSourceName);
		}

		[Fact]
		public void BuildsUrlsAndReadsRoomControllerReferences()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml("<Who show='True'><Controllers><Controller uiName='C' controllerName='Customers' active='true'/></Controllers>" +
				"<NavigateUrl basePath='docs/a' target='_blank'><Parameter name='a' value='1'/><Parameter name='b' value=' 2 '/><Parameter name='c'/></NavigateUrl></Who>");

			UrlConstruction url = new UrlConstruction(document.DocumentElement.SelectSingleNode("NavigateUrl"));
			ControllerReferences references = new ControllerReferences(document.DocumentElement);

			// Parameters are joined in order after '?' with '&'; b's value loses its spaces, and
			// c, which has no value, adds an empty one.
			Assert.Equal("docs/a?a=1&b=2&c=", url.ConstructedUrl);
			Assert.StartsWith("Error reading UrlConstructionParameter", Assert.Single(url.Parameters[2].Errors).Message);
			Assert.True(references.Show);
			Assert.Equal("Customers", Assert.Single(references.Controllers).ControllerName);
		}
	}
}
