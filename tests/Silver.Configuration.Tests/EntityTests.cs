/*
 * Tests loading of business-entity, base-entity, basement-call and business-rule configuration
 * from the sample controller document, which Sample.LoadControllers returns along with the
 * application configuration. Each test starts from a freshly loaded document and sometimes edits
 * its XML before parsing. It then checks the parsed objects: property mappings merged from entity
 * and base, problems recorded in Errors instead of thrown, domain settings taken from the
 * application, and the XSLT of the generated rules. The cached lookups are keyed by solution
 * "Sales" plus a name. Tests that edit XML pass the edited node straight to the NoCache variant.
 */
using System.Xml;
using Silver.Cache;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	public class EntityTests
	{
		/// <summary>
		/// Looks the Customer business entity up by an absolute path from the document node. A
		/// missing node comes back as null, so callers that cast and use it fail on first access.
		/// </summary>
		private static XmlNode Customer(XmlDocument controllers)
		{
			return controllers.SelectSingleNode("SilverConfiguration/BusinessEntities/BusinessEntity[@name='Customer']");
		}

		[Fact]
		public void LoadsABusinessEntityWithItsBaseEntitiesAndParts()
		{
			// The application configuration is discarded here, because only the controller
			// document is read.
			XmlDocument controllers = Sample.LoadControllers(out _);

			// Looked up by solution name and entity name rather than by XML node.
			BusinessEntityConfiguration entity = BusinessEntityConfiguration.GetBusinessEntityConfiguration("Sales", "Customer", controllers);

			Assert.Empty(entity.Errors);
			// A second lookup with the same solution and name returns the very same instance, so
			// results are cached per key.
			Assert.Same(entity, BusinessEntityConfiguration.GetBusinessEntityConfiguration("Sales", "Customer", controllers));
			// An unknown entity name yields null rather than an error entry or an exception.
			Assert.Null(BusinessEntityConfiguration.GetBusinessEntityConfiguration("Sales", "Nobody", controllers));
			// The entity's own property names are listed, in this order. For example, the base
			// property Name is exposed as CustomerName.
			Assert.Equal(new[] { "Id", "CustomerName", "Country", "Extra" }, entity.PropertyMappings.Select(mapping => mapping.PropertyName));
			BusinessEntityPropertyMapping name = entity.PropertyMapping("CustomerName");
			// The mapping reaches through to the base entity's property name and data type, and
			// carries its own label text.
			Assert.Equal(("Name", "string", "Name"), (name.Base.BaseEntityPropertyName, name.Base.DataType, name.Label.LabelText));
			Assert.True(name.Validators.RequiredField);
			// The entity's own maxLength stands over the base's 80.
			Assert.Equal(50, name.Input.MaxLength);
			// The lookup is resolved from the name after the colon in the input's control type.
			// The test below shows that an undefined name leaves it null.
			Assert.Equal("Countries", entity.PropertyMapping("Country").Input.LookUp.Name);
			// Assert.Single also fails if the entity maps more than one base entity.
			Assert.Equal("tblCustomer", Assert.Single(entity.BaseEntityMappings).BaseEntity.Name);
			BusinessEntityMethod method = Assert.Single(entity.Methods);
			// One Approve method with one parameter and one pre-validation.
			Assert.Equal(("Approve", 1, 1), (method.Name, method.Parameters.Count, method.PreValidation.Validations.Count));
			// The filter's values keep the order of the attribute they were read from.
			Assert.Equal(new[] { "A", "B" }, Assert.Single(entity.Security.Filters).FilterValues.Select(value => value.Value));
			Assert.Single(entity.Security.Exceptions);
			// A pre-check holds a resolved basement call whose Function names the called function.
			Assert.Equal("CanEdit", Assert.Single(entity.Security.PreChecks).FunctionBasementCall.Function);
			Assert.Single(Assert.Single(entity.Triggers).EmailRecipients);
			Assert.Single(entity.ExternalReports);
			Assert.Single(entity.Searches);
		}

		[Fact]
		public void RecordsABrokenPropertyAndSkipsAnUndefinedLookUp()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			// Cast to XmlElement so attributes can be removed and set on the nodes found beneath
			// it.
			XmlElement entityNode = (XmlElement)Customer(controllers);
			((XmlElement)entityNode.SelectSingleNode("BaseEntity/Property[@baseEntityPropertyName='Extra']")).RemoveAttribute("dataType");
			// Points Country's input at a lookup named Missing, which no LookUp element defines.
			entityNode.SelectSingleNode("BaseEntity/Property[@baseEntityPropertyName='Country']/Input/@controlType").Value = "CSSilverDropDownList:Missing";
			// The base property behind CustomerName, edited next to check which settings win.
			XmlElement nameNode = (XmlElement)entityNode.SelectSingleNode("BaseEntity/Property[@baseEntityPropertyName='Name']");
			((XmlElement)nameNode["Label"]).SetAttribute("controlType", "Hyperlink");
			((XmlElement)nameNode["Input"]).SetAttribute("steps", "0.5");
			// Appending to InnerXml reparses the whole content of Name's node, with a Source child
			// added. The identifier carries the BasementCall: prefix, which resolution requires
			// (an unprefixed name resolves to null further down).
			nameNode.InnerXml += "<Source identifier='BasementCall:CanEdit'/>";
			((XmlElement)entityNode.SelectSingleNode("Security/Filters/Filter")).RemoveAttribute("values");

			// The edited node is parsed directly, so the cached, unedited Customer plays no part.
			BusinessEntityConfiguration entity = BusinessEntityConfiguration.GetBusinessEntityConfigurationNoCache(entityNode);

			// Only the Extra property, stripped of its dataType, produces an error. The other
			// edits are accepted without any entry in Errors.
			Assert.StartsWith("Error adding BusinessEntityPropertyMapping", Assert.Single(entity.Errors).Message);
			// The entity's own plain label type, point-decimal steps and identifier call stand.
			BusinessEntityPropertyMapping name = entity.PropertyMapping("CustomerName");
			// Steps "0.5" is read as the double 0.5 whatever the current culture's decimal
			// separator.
			Assert.Equal(("Hyperlink", 0.5, "CanEdit"), (name.Label.ControlType, name.Input.Steps, name.Source.IdentifierBasementCall.Function));
			// A filter without a values attribute gets an empty value list rather than an error.
			Assert.Empty(Assert.Single(entity.Security.Filters).FilterValues);
			// An undefined lookup falls back on the base input's control.
			BusinessEntityPropertyMapping country = entity.PropertyMapping("Country");
			Assert.Null(country.Input.LookUp);
			// The control type is copied from the base property's input control when the lookup
			// cannot be resolved.
			Assert.Equal(country.Base.InputControl.ControlType, country.Input.ControlType);
		}

		[Fact]
		public void BaseEntityTakesItsDomainSettingsFromTheApplicationAndPassesThemToItsBusinessObject()
		{
			// The application configuration is kept, because its domain settings are changed
			// further down.
			XmlDocument controllers = Sample.LoadControllers(out SilverApplicationConfiguration application);
			// Built from the first BaseEntity node of the document.
			BaseEntityConfiguration baseEntity = new BaseEntityConfiguration(controllers.SelectSingleNode("SilverConfiguration/BaseEntities/BaseEntity"));

			Assert.Empty(baseEntity.Errors);
			// The connection string is not in the base entity's XML. It comes from the
			// application's OleDB domain, which the entity names by identifier.
			Assert.Equal("Provider=SQLOLEDB;Data Source=(local);Initial Catalog=Sales", baseEntity.Domains.OleDB.ConnectionString);
			Assert.Equal("CustomerId", Assert.Single(baseEntity.Relationships).ChildBaseEntityProperty);

			// The business object is read from the Sales cache after the base entity is built.
			// Get's result is cast to the concrete configuration type.
			BusinessObjectConfiguration businessObject = (BusinessObjectConfiguration)BusinessObjectCache.GetCache("Sales").Get("CustomerBO");
			// The business object's OleDB domain carries the identifier Main, which the injector
			// below matches against the solution's domains.
			Assert.Equal("Main", businessObject.Domains.OleDB.Identifier);

			// Edits the application's first OleDB domain in place, so only a new injection can
			// carry the change into the business object.
			application.Solutions[0].Domains.OleDB[0].ConnectionString = "Provider=SQLOLEDB;Data Source=other";
			// An injector built over the solution alone copies the changed connection string into
			// the business object.
			businessObject.InjectDomain(new DomainInjector(application.Solutions[0]));
			Assert.Equal("Provider=SQLOLEDB;Data Source=other", businessObject.Domains.OleDB.ConnectionString);
			// An identifier list that does not name the business object's domain leaves it as it is.
			application.Solutions[0].Domains.OleDB[0].ConnectionString = "Provider=SQLOLEDB;Data Source=skipped";
			businessObject.InjectDomain(new DomainInjector(application.Solutions[0], new List<string> { "Else" }));
			// Still the value injected before the "Else"-only injection.
			Assert.Equal("Provider=SQLOLEDB;Data Source=other", businessObject.Domains.OleDB.ConnectionString);
		}

		[Fact]
		public void BaseEntitiesOfTheOtherDomainsTakeTheirSettingsFromTheApplication()
		{
			XmlDocument controllers = Sample.LoadControllers(out SilverApplicationConfiguration application);
			// The fragment is created by the application document itself, because a node can only
			// be appended to the document that owns it.
			XmlDocumentFragment escDomains = application.ApplicationDocument.CreateDocumentFragment();
			escDomains.InnerXml = "<ESCRepositoryDomains><ESCRepository identifier='C' oleDBConnectionString='Provider=SQLOLEDB;Data Source=(local);Initial Catalog=ESC' silverEntityServerAddress='http://127.0.0.1:5009/'/></ESCRepositoryDomains>";
			// Adds an ESCRepository domain with identifier C under the solution's Domains, so that
			// escAccount below can resolve it.
			application.ApplicationDocument.SelectSingleNode("SilverApplication/Solutions/Solution/Domains").AppendChild(escDomains);
			XmlDocumentFragment baseEntities = controllers.CreateDocumentFragment();
			// One base entity per remaining domain kind. unknownAccount names an ESE identifier X
			// that the application does not define.
			baseEntities.InnerXml = "<BaseEntity name='odAccount' domain='OData' version='1' businessObjectName='odBO'><Domain><OData serviceName='Accounts' identifier='OD'/></Domain></BaseEntity>" +
				"<BaseEntity name='eseAccount' domain='ESE' version='1' businessObjectName='eseBO'><Domain><ESE identifier='E' dataTableName='cicmpy' topicName='Associates'/></Domain></BaseEntity>" +
				"<BaseEntity name='repAccount' domain='ESERepository' version='1' businessObjectName='repBO'><Domain><ESERepository businessComponentName='Associates' dataTableName='cicmpy' identifier='R'/></Domain></BaseEntity>" +
				"<BaseEntity name='escAccount' domain='ESCRepository' version='1' businessObjectName='escBO'><Domain><ESCRepository dataTableName='cicmpy' identifier='C'/></Domain></BaseEntity>" +
				"<BaseEntity name='unknownAccount' domain='ESE' version='1' businessObjectName='eseBO'><Domain><ESE identifier='X' dataTableName='cicmpy' topicName='Associates'/></Domain></BaseEntity>";
			// The indexer returns the first child element named BaseEntities. Appending a fragment
			// moves all five of its elements there.
			controllers.DocumentElement["BaseEntities"].AppendChild(baseEntities);
			XmlDocumentFragment businessObjects = controllers.CreateDocumentFragment();
			// Business objects for the four domains. Only the two repository kinds carry a termID
			// and a business component name of their own.
			businessObjects.InnerXml = "<BusinessObject name='odBO' domain='OData' version='1'><Domain><OData/></Domain></BusinessObject>" +
				"<BusinessObject name='eseBO' domain='ESE' version='1'><Domain><ESE/></Domain></BusinessObject>" +
				"<BusinessObject name='repBO' domain='ESERepository' version='1'><Domain><ESERepository termID='5' businessComponentName='Associates'/></Domain></BusinessObject>" +
				"<BusinessObject name='escBO' domain='ESCRepository' version='1'><Domain><ESCRepository termID='6' businessComponentName='Contacts'/></Domain></BusinessObject>";
			controllers.DocumentElement["BusinessObjects"].AppendChild(businessObjects);
			// Builds a base entity from its node, found by name. The names come from the fixed
			// literals above.
			BaseEntityConfiguration Load(string name) => new BaseEntityConfiguration(controllers.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + name + "']"));

			BaseEntityConfiguration oData = Load("odAccount");
			BaseEntityConfiguration ese = Load("eseAccount");
			BaseEntityConfiguration repository = Load("repAccount");

			Assert.Empty(oData.Errors);
			// The OData service root URL is set on the business object in the cache, not read from
			// the base entity.
			Assert.Equal("http://127.0.0.1:5006/odata/", ((BusinessObjectConfiguration)BusinessObjectCache.GetCache("Sales").Get("odBO")).Domains.OData.ServiceRootURL);
			Assert.Empty(ese.Errors);
			// Both the ESE connection string and the service URL come from the application domain
			// with identifier E.
			Assert.Equal(("Provider=SQLOLEDB;Data Source=(local);Initial Catalog=ESE", "http://127.0.0.1:5007/ese"), (ese.Domains.ESE.OleDBConnectionString, ese.Domains.ESE.ServiceURL));
			Assert.Empty(repository.Errors);
			// The ESERepository domain takes a connection string and a service address from the
			// application.
			Assert.Equal(("Provider=SQLOLEDB;Data Source=(local);Initial Catalog=Repository", "http://127.0.0.1:5008/"), (repository.Domains.ESERepository.OleDBConnectionString, repository.Domains.ESERepository.ServiceAddress));
			BaseEntityConfiguration escRepository = Load("escAccount");
			Assert.Empty(escRepository.Errors);
			// The service address comes from the domain added to the application at the start of
			// this test.
			Assert.Equal("http://127.0.0.1:5009/", escRepository.Domains.ESCRepository.ServiceAddress);
			// The business object keeps its own settings beside the injected connection string.
			BusinessObjectConfigurationDomainESCRepository escObject = ((BusinessObjectConfiguration)BusinessObjectCache.GetCache("Sales").Get("escBO")).Domains.ESCRepository;
			// termID '6' is parsed to the integer 6, and Contacts stays as given, next to the
			// connection string taken from the application.
			Assert.Equal((6, "Contacts", "Provider=SQLOLEDB;Data Source=(local);Initial Catalog=ESC"), (escObject.TermID, escObject.BusinessComponentName, escObject.OleDBConnectionString));
			// Identifier X matches no application domain, so loading records exactly this one
			// error.
			Assert.Equal("Domain configuration incorrect", Assert.Single(Load("unknownAccount").Errors).Message);
			XmlDocument broken = new XmlDocument();
			broken.LoadXml("<ESCRepository termID='six' businessComponentName='Contacts'/>");
			// A non-numeric termID is recorded as a single error by the constructor, not thrown.
			Assert.Single(new BusinessObjectConfigurationDomainESCRepository(broken.DocumentElement).Errors);
		}

		[Fact]
		public void AnEseLookUpWithoutAConnectionTakesTheOneOfItsBaseLookUp()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			XmlElement root = controllers.DocumentElement;
			// Two ESE lookups: EseBase uses identifier E, which the application defines, and
			// EseOwn uses None.
			root["LookUps"].InnerXml += "<LookUp name='EseBase' domain='ESE'><Domain><ESE identifier='E' dataSourceName='cicmpy'/></Domain></LookUp>" +
				"<LookUp name='EseOwn' domain='ESE'><Domain><ESE identifier='None' dataSourceName='cicmpy'/></Domain></LookUp>";
			// A base entity whose Kind property points its input at EseBase.
			root["BaseEntities"].InnerXml += "<BaseEntity name='tblEseLookUps' domain='OleDB' version='1' businessObjectName='CustomerBO'><Domain><OleDB dataTableName='Kinds' oleDBIdentifier='Main'/></Domain>" +
				"<Properties><Property baseEntityPropertyName='Kind' dataType='string'><Input controlType='CSSilverDropDownList:EseBase'/></Property></Properties></BaseEntity>";
			// The business entity overrides Kind's input to use EseOwn.
			root["BusinessEntities"].InnerXml += "<BusinessEntity name='EseLookUps' domain='Sales' version='1'><BaseEntity name='tblEseLookUps' domain='OleDB' version='1'>" +
				"<Property baseEntityPropertyName='Kind'><Input controlType='CSSilverDropDownList:EseOwn'/></Property></BaseEntity></BusinessEntity>";

			BusinessEntityConfiguration entity = BusinessEntityConfiguration.GetBusinessEntityConfigurationNoCache(root.SelectSingleNode("BusinessEntities/BusinessEntity[@name='EseLookUps']"));

			// EseOwn's identifier None gives it no connection, so it takes the one of the base
			// property's lookup, EseBase.
			Assert.Equal("Provider=SQLOLEDB;Data Source=(local);Initial Catalog=ESE", entity.PropertyMapping("Kind").Input.LookUp.Domains.ESE.OleDBConnectionString);
		}

		[Fact]
		public void ResolvesBasementCallsAndEntitiesByName()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			// An enricher for solution Sales over the same document.
			ConfigurationEnricher enricher = new ConfigurationEnricher("Sales", controllers);

			// The first argument is passed as null, and the call is found by the prefixed name.
			BasementCallConfiguration call = BasementCallConfiguration.GetBasementCallConfiguration(null, "BasementCall:CanEdit", controllers);

			Assert.Equal(("CanEdit", "OleDB", "Main"), (call.Function, call.BasementDomain, call.BasementDomainIdentifier));
			// An unknown function name yields null.
			Assert.Null(BasementCallConfiguration.GetBasementCallConfiguration(null, "BasementCall:Missing", controllers));
			// Without the BasementCall: prefix nothing is resolved, even though CanEdit exists.
			Assert.Null(BasementCallConfiguration.GetBasementCallConfiguration(null, "CanEdit", controllers));
			// The enricher returns the same instance as the static lookup, so both go through one
			// cache.
			Assert.Same(call, enricher.GetBasementCall("BasementCall:CanEdit"));
			// Entities are resolved by name through the enricher as well.
			Assert.Equal("Customer", enricher.GetBusinessEntity("Customer").Name);
		}

		[Fact]
		public void RequiredFieldRuleReportsAnEmptyRequiredProperty()
		{
			XmlDocument controllers = Sample.LoadControllers(out _);
			// Parsed without the cache, so the business rules are built for this load.
			BusinessEntityConfiguration entity = BusinessEntityConfiguration.GetBusinessEntityConfigurationNoCache(Customer(controllers));

			// The rules come in this order: a generated required-fields rule, a generated deletion
			// prohibition named after the child base entity tblOrder, then the declared rule R1.
			Assert.Equal(new[] { "Customer_sys_RequiredFields", "Customer_sys_ChildrenExistDeletionProhibition_tblOrder", "R1" },
				entity.BusinessRules.Select(rule => rule.RuleName));
			// Builds the rule from the mappings marked required. The ?. skips mappings that have
			// no validators, and those count as not required.
			SilverBusinessRulesConfiguration required = SilverBusinessRulesConverter.CreateRequiredFieldRule(entity,
				entity.PropertyMappings.Where(mapping => mapping.Validators?.RequiredField == true).ToList());
			XmlDocument execution = new XmlDocument();
			// A rule-execution document in which CustomerName of tblCustomer has an empty
			// ValueToString.
			execution.LoadXml("<RuleExecution><TargetEntity><Properties>" +
				"<Property PropertyName='CustomerName' BaseEntityName='tblCustomer' ValueToString=''/></Properties></TargetEntity></RuleExecution>");
			StringWriter result = new StringWriter();
			// The rule's compiled XSLT runs over the execution document and writes its output into
			// the StringWriter.
			required.XSLT.Transform(execution, null, result);
			// An empty required value gives a false Result for that property and base entity.
			Assert.Contains("<Result propertyName=\"CustomerName\" baseEntityName=\"tblCustomer\">false</Result>", result.ToString());

			// The cascading rule is built from the first relationship of the first mapped base
			// entity, and targets the Order entity.
			SilverBusinessRulesConfiguration cascade = SilverBusinessRulesConverter.CreateCascadingDeleteRule(entity, entity.BaseEntityMappings[0].BaseEntity.Relationships[0]);
			Assert.Equal("Order", cascade.TargetEntityName);
			// Index 2 is the declared rule R1. The cast reaches its rule type and violation
			// message.
			SilverBusinessRulesConfiguration declared = (SilverBusinessRulesConfiguration)entity.BusinessRules[2];
			Assert.Equal(("Prohibition", "v"), (declared.RuleType, declared.ViolationMessage));
		}
	}
}
