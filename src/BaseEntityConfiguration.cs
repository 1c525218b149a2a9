/*
 * Builds the in-memory description of one business entity from its XML element. It reads the
 * identity attributes, then the domain block chosen by the domain attribute, then the property
 * mappings and relationships. Last, it merges solution-level connection settings into both this
 * object and a BusinessObjectConfiguration. That last step runs after parsing because it reads
 * Domain, BusinessObjectName and the domain objects set before it. The business object is shared
 * through the per-solution BusinessObjectCache, so building one entity can create and cache an
 * object that later entities reuse and change. Problems are gathered in Errors instead of being
 * thrown, so callers must check Errors after construction.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Silver.Configuration.ESERepository;
using Silver.Configuration.ESCRepository;
using Silver.Configuration.OleDB;
using Silver.Configuration.OData;
using Silver.Configuration.ESE;
using Silver.Cache.Interfaces;
using Silver.Core;

namespace Silver.Configuration
{
	/// <summary>
	/// Implements ICacheable so instances can be held by the cache layer.
	/// </summary>
	[Serializable]
	public class BaseEntityConfiguration : Cache.Interfaces.ICacheable
	{
		/// <summary>
		/// Stays null until the XML constructor reads it; it is used in error messages and stamped
		/// onto every property mapping.
		/// </summary>
		private string name = null;
		/// <summary>
		/// These three default to empty strings, which is what they hold when the constructor is
		/// given a null node.
		/// </summary>
		private string domain = "";
		private string version = "";
		private string businessObjectName = "";
		private BaseEntityPropertyMappings propertyMappings = null;
		private BaseEntityConfigurationDomains domains = null;
		private BaseEntityRelationships relationships = null;
		/// <summary>
		/// The constructor and InjectDomainSettings add to this list, and injection also copies in
		/// the business object's own errors.
		/// </summary>
		private Silver.Core.Errors errors = new Silver.Core.Errors();

		/// <summary>
		/// Creates the three collections so they are never null; the XML constructor chains here
		/// first so its loops can Add to them.
		/// </summary>
		public BaseEntityConfiguration()
		{
			propertyMappings = new BaseEntityPropertyMappings();
			domains = new BaseEntityConfigurationDomains();
			relationships = new BaseEntityRelationships();			
		}

		/// <summary>
		/// Read configuration
		/// </summary>
		/// <param name="nodConfig">BaseEntity Node in the configuration</param>
		public BaseEntityConfiguration(XmlNode nodConfig):this() //First call the constructor
		{
			// A null node leaves the object exactly as the parameterless constructor made it, and
			// no error is recorded.
			if (nodConfig != null)
			{		
				try
				{
					// All four attributes are required: a missing one makes the indexer return
					// null, and reading Value then throws. The catch below records that, and the
					// remaining parsing and injection are skipped.
					name = nodConfig.Attributes[@"name"].Value;
					domain = nodConfig.Attributes[@"domain"].Value;
					version = nodConfig.Attributes[@"version"].Value;
					businessObjectName = nodConfig.Attributes[@"businessObjectName"].Value;

					// Only the block matching the domain attribute is parsed; for example,
					// domain="OData" reads Domain/OData and ignores any other Domain children.
					// Matching is case-sensitive, so an unknown value like "odata" fits no case:
					// every domain object stays null and no error is added here.
					switch (domain)
					{
						case "ESERepository": 
							// A missing element records an error and leaves this domain object
							// null, but parsing goes on with properties and relationships.
							if(nodConfig.SelectSingleNode("Domain/ESERepository") != null)
							{
								Domains.ESERepository = new ESERepositoryBaseEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESERepository"));
							} else {
								errors.Add(new Error("Domain [ESERepository] specific configuration element missing for Entity " + name)); 
							}
							break;
						case "ESCRepository": 
							if(nodConfig.SelectSingleNode("Domain/ESCRepository") != null)
							{
								Domains.ESCRepository = new ESCRepositoryBaseEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESCRepository"));
							} else {
								errors.Add(new Error("Domain [ESCRepository] specific configuration element missing for Entity " + name)); 
							}
							break;
						case "OleDB": 
							if(nodConfig.SelectSingleNode("Domain/OleDB") != null)
							{
								Domains.OleDB = new OleDBBaseEntityConfiguration(nodConfig.SelectSingleNode("Domain/OleDB"));
							} else {
								errors.Add(new Error("Domain [OleDB] specific configuration element missing for Entity " + name)); 
							}
							break;
						case "OData": 
							if(nodConfig.SelectSingleNode("Domain/OData") != null)
							{
								Domains.OData = new ODataBaseEntityConfiguration(nodConfig.SelectSingleNode("Domain/OData"));
							} else {
								errors.Add(new Error("Domain [OData] specific configuration element missing for Entity " + name));
							}
							break;
						case "ESE": 
							if(nodConfig.SelectSingleNode("Domain/ESE") != null)
							{
								Domains.ESE = new ESEBaseEntityConfiguration(nodConfig.SelectSingleNode("Domain/ESE"));
							} else {
								errors.Add(new Error("Domain [ESE] specific configuration element missing for Entity " + name)); 
							}
							break;
					}

					// Mappings are added in document order. Each is stamped with this entity's
					// name, so FullBasePropertyName becomes, for example, "Customer.Id".
					XmlNodeList nodPropertys = nodConfig.SelectNodes(@"Properties/Property");

					foreach (XmlNode nodProperty in nodPropertys)
					{
						BaseEntityPropertyMapping PropertyMapping =  new BaseEntityPropertyMapping(nodProperty);
						// The mapping's own constructor never reads the entity name, so it has to
						// be set here.
						PropertyMapping.BaseEntityName = name;
						propertyMappings.Add(PropertyMapping);
					}

					// With no Relationships/Relationship elements, the list simply stays empty.
					XmlNodeList nodRelationships = nodConfig.SelectNodes(@"Relationships/Relationship");

					foreach (XmlNode nodRelationship in nodRelationships)
					{
                        BaseEntityRelationship Relationship = new BaseEntityRelationship(nodRelationship);
                        relationships.Add(Relationship);
					}


					// now add configuration properties from solution
					this.InjectDomainSettings(nodConfig);
				}
				catch(Exception ex)
				{
					// Records the exception message; whatever was read before the failure is kept.
					errors.Add(new Error("Error reading ESERepository_node: " + ex.Message));
				}


			}
		}

		/// <summary>
		/// Reads specific solution configuration info
		/// Can be used to "Inject" configuration settings of the server from the client
		/// </summary>
		private void InjectDomainSettings(XmlNode node)
		{
			// The static application document is the server-side configuration that the repository
			// branches search. node.OwnerDocument is the document this entity came from.
			XmlDocument localConfigurationDocument = SilverApplicationConfiguration.StaticApplicationDocument;
				
			// SolutionSettings/SolutionName must exist under the root; if it is absent, InnerText
			// is read from null and the constructor records the exception. An empty name sends
			// OleDB to the application-wide user database and makes ESE record an error.
			string solutionName = node.OwnerDocument.DocumentElement.SelectSingleNode(@"SolutionSettings/SolutionName").InnerText;

			// The BusinessObject element must match on both name and domain, each compared with
			// this entity's values.
			XmlNode nodChildConfiguration = node.OwnerDocument.DocumentElement.SelectSingleNode(
				"BusinessObjects/BusinessObject[@name='" + BusinessObjectName + "' and @domain='" + Domain + "']");
		
			if (nodChildConfiguration != null) 
			{

				// check if BusinessObject already exists
				BusinessObjectConfiguration businessObject = null;

				string businessObjectName = nodChildConfiguration.Attributes[@"name"].Value;

				// The cache is looked up by name only. The first entity that names a business
				// object creates and caches it; later entities get the same instance, so every
				// assignment below changes a shared object. A cached item that is not a
				// BusinessObjectConfiguration fails the cast, and the constructor records that.
				ICacheable cacheItem = Cache.BusinessObjectCache.GetCache(solutionName).Get(businessObjectName);


				if (cacheItem != null)
				{
					businessObject = (BusinessObjectConfiguration) cacheItem;
				} 
				else 
				{
					businessObject = new BusinessObjectConfiguration(nodChildConfiguration);
					Cache.BusinessObjectCache.GetCache(solutionName).Add(businessObject.Name,businessObject);
				}
	
				// inject solution configuration
				if (Domain == "OleDB") 
				{					
					// read from client configuration
					string connectionString = string.Empty;
					string dbType = @"";

					if (solutionName.Length > 0) 
					{
						SilverSolutionConfiguration solutionConfig = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(x => x.Name == solutionName);

						if (solutionConfig != null) 
						{
							SilverSolutionDomainOleDB silverSolutionDomainOleDB = solutionConfig.Domains.OleDB.Find(s => s.Identifier == Domains.OleDB.OleDBIdentifier);
							if (silverSolutionDomainOleDB != null) 
							{
								connectionString = silverSolutionDomainOleDB.ConnectionString;
								dbType = silverSolutionDomainOleDB.OleDBType;
							}
						}
					}
					else 
					{
						connectionString = SilverApplicationConfiguration.StaticApplicationConfiguration.UserDatabaseConnectionString;
						dbType = SilverApplicationConfiguration.StaticApplicationConfiguration.UserDatabaseOleDBType;
					}

					// The business object gets a new OleDB domain object that replaces any it had,
					// and the type is copied only into this entity.
					if (connectionString.Length > 0) 
					{
						businessObject.Domains.OleDB = new BusinessObjectConfigurationDomainOleDB();
						businessObject.Domains.OleDB.Identifier = Domains.OleDB.OleDBIdentifier;
						businessObject.Domains.OleDB.ConnectionString = connectionString;						

						Domains.OleDB.ConnectionString = connectionString;						
						Domains.OleDB.Type = dbType;											
					} 
					else 
					{
						errors.Add(new Silver.Core.Error("Domain configuration incorrect"));
					}
				}
				// ESE requires a solution name. Without one, two errors are recorded: the "No
				// solutionname" error, then "Domain configuration incorrect", because
				// connectionString stays empty.
				if (Domain == "ESE") 
				{					
					// read from client configuration
					string connectionString = string.Empty;
					string dbType = @"";

					string connectionStringADS = string.Empty;

					string serviceURL = "";
					string serviceDomain = "";
					string serviceUserName = "";
					string servicePassword = "";
					string authenticationMode = "";
					
					if (solutionName.Length > 0) 
					{
						SilverSolutionConfiguration solutionConfig = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(x => x.Name == solutionName);

						if (solutionConfig != null) 
						{
							SilverSolutionDomainESE silverSolutionDomainESE = solutionConfig.Domains.ESE.Find(d => d.Identifier == Domains.ESE.Identifier);
							if (silverSolutionDomainESE != null) 
							{
								connectionString = silverSolutionDomainESE.OleDBConnectionString;
								dbType = silverSolutionDomainESE.OleDBType;

								serviceURL = silverSolutionDomainESE.ServiceURL;
								serviceDomain = silverSolutionDomainESE.ServiceDomain;
								serviceUserName = silverSolutionDomainESE.ServiceUserName;
								servicePassword = silverSolutionDomainESE.ServicePassword;
								authenticationMode = silverSolutionDomainESE.AuthenticationMode;
							}
						}
					}
					else 
					{
						errors.Add(new Error("BaseEntityConfiguration.InjectDomainSettings(ESE): No solutionname provided."));
					}

					if (connectionString.Length > 0) 
					{
						// The business object gets the identifier, connection string, type and
						// service URL. Service domain, user name, password and authentication mode
						// are copied only into this entity's Domains.ESE.
						businessObject.Domains.ESE = new BusinessObjectConfigurationDomainESE();
						businessObject.Domains.ESE.Identifier = Domains.ESE.Identifier;
						businessObject.Domains.ESE.OleDBConnectionString = connectionString;
						businessObject.Domains.ESE.OleDBType = dbType;
						businessObject.Domains.ESE.ServiceURL = serviceURL;						

						Domains.ESE.OleDBConnectionString = connectionString;						
						Domains.ESE.OleDBType = dbType;
						Domains.ESE.ServiceURL = serviceURL;						
						Domains.ESE.ServiceDomain = serviceDomain;						
						Domains.ESE.ServiceUserName = serviceUserName;						
						Domains.ESE.ServicePassword = servicePassword;						
						Domains.ESE.AuthenticationMode = authenticationMode;						

					} 
					else 
					{
						errors.Add(new Error("Domain configuration incorrect"));
					}
				}
				// Reads from the server document. For example, solution "Sales" and identifier
				// "Main" select
				// Solutions/Solution[@name='Sales']/Domains/ESERepositoryDomains/ESERepository[@identifier='Main'].
				if (Domain == "ESERepository") 
				{					
					// read from server configuration

					XmlNode nodSolution = localConfigurationDocument.DocumentElement.SelectSingleNode(@"Solutions/Solution[@name='" + solutionName + "']" + @"/Domains"
						+ @"/ESERepositoryDomains/ESERepository[@identifier='" + Domains.ESERepository.Identifier + @"']");

					if (nodSolution != null)
					{

						if (nodSolution.Attributes[@"oleDBConnectionString"] != null)
						{
							// Unlike the ESCRepository branch, no object is created here when
							// there is none, so businessObject.Domains.ESERepository must already
							// exist from the business object's own configuration.
							businessObject.Domains.ESERepository.OleDBConnectionString = nodSolution.Attributes[@"oleDBConnectionString"].Value;
						}
						// The identifier is set whether or not the connection string attribute
						// exists.
						businessObject.Domains.ESERepository.Identifier = Domains.ESERepository.Identifier;

						if (nodSolution.Attributes[@"oleDBConnectionString"] != null)
						{
							Domains.ESERepository.OleDBConnectionString = nodSolution.Attributes[@"oleDBConnectionString"].Value;
						}

						// silverEntityServerAddress is required on the solution node; if it is
						// missing, Value is read from null and the exception is recorded by the
						// constructor after the earlier assignments have already taken effect.
						Domains.ESERepository.ServiceAddress = nodSolution.Attributes[@"silverEntityServerAddress"].Value;

					} 
					else 
					{
						errors.Add(new Error("Domain configuration incorrect"));
					}
				}
				// Same lookup as the ESERepository branch, under ESCRepositoryDomains instead.
				if (Domain == "ESCRepository") 
				{					
					// read from server configuration

					XmlNode nodSolution = localConfigurationDocument.DocumentElement.SelectSingleNode(@"Solutions/Solution[@name='" + solutionName + "']" + @"/Domains"
						+ @"/ESCRepositoryDomains/ESCRepository[@identifier='" + Domains.ESCRepository.Identifier + @"']");

					if (nodSolution != null)
					{

						if (nodSolution.Attributes[@"oleDBConnectionString"] != null)
						{
							// The business object's own settings are kept; a domain object is
							// only created when it has none.
							if (businessObject.Domains.ESCRepository == null)
								businessObject.Domains.ESCRepository = new BusinessObjectConfigurationDomainESCRepository();
							businessObject.Domains.ESCRepository.OleDBConnectionString = nodSolution.Attributes[@"oleDBConnectionString"].Value;
						}
						// When the attribute is absent, no object is created above, so this
						// assignment relies on an ESCRepository object from the business object's
						// own configuration.
						businessObject.Domains.ESCRepository.Identifier = Domains.ESCRepository.Identifier;

						if (nodSolution.Attributes[@"oleDBConnectionString"] != null)
						{
							Domains.ESCRepository.OleDBConnectionString = nodSolution.Attributes[@"oleDBConnectionString"].Value;
						}

						Domains.ESCRepository.ServiceAddress = nodSolution.Attributes[@"silverEntityServerAddress"].Value;

					} 
					else 
					{
						errors.Add(new Error("Domain configuration incorrect"));
					}
				}

				// From here on, the business object's own Domain decides what runs. Because the
				// cache lookup matches on name alone, a reused object's domain can differ from
				// this entity's.
				if (businessObject.Domain == "ESERepository")
				{
					// The server address comes from the entity's document. The controller file
					// name comes from the server document and is cut to its file name, for example
					// "C:\cfg\sales.xml" becomes "sales.xml". Both nodes must exist.
					businessObject.Domains.ESERepository.SilverConfigurationServerAddress = node.OwnerDocument.DocumentElement.SelectSingleNode(@"SolutionSettings/ConfigurationServerAddress").InnerText;
					businessObject.Domains.ESERepository.SilverBusinessControllerConfigurationFileName = System.IO.Path.GetFileName(localConfigurationDocument.DocumentElement.SelectSingleNode(@"Solutions/Solution[@name='" + solutionName + "']" + @"/SilverBusinessControllerConfigurationFile").InnerText);
				} 

				if (businessObject.Domain == "ESCRepository")
				{
					businessObject.Domains.ESCRepository.SilverConfigurationServerAddress = node.OwnerDocument.DocumentElement.SelectSingleNode(@"SolutionSettings/ConfigurationServerAddress").InnerText;
					businessObject.Domains.ESCRepository.SilverBusinessControllerConfigurationFileName = System.IO.Path.GetFileName(localConfigurationDocument.DocumentElement.SelectSingleNode(@"Solutions/Solution[@name='" + solutionName + "']" + @"/SilverBusinessControllerConfigurationFile").InnerText);
				} 

				// OData sets values only when a solution name is given and a matching solution
				// domain exists; otherwise nothing is set and no error is added. ResourcePath
				// comes from this entity's ServiceName and the root URL from the solution.
				if (businessObject.Domain == "OData") 
				{
					if (solutionName.Length > 0) 
					{
						SilverSolutionConfiguration silverSolutionConfigOData = SilverApplicationConfiguration.StaticApplicationConfiguration.Solutions.Find(x => x.Name == solutionName);

						if (silverSolutionConfigOData != null) 
						{
							SilverSolutionDomainOData silverSolutionDomainOData = silverSolutionConfigOData.Domains.OData.Find(p => p.Identifier == domains.OData.Identifier);
							if (silverSolutionDomainOData != null) 
							{
								businessObject.Domains.OData = new BusinessObjectConfigurationDomainOData();
								businessObject.Domains.OData.Identifier = Domains.OData.Identifier;
								businessObject.Domains.OData.ResourcePath = Domains.OData.ServiceName;
								businessObject.Domains.OData.ServiceRootURL = silverSolutionDomainOData.ServiceRootURL;
							}
						}
					}
				}

				// The business object's errors are copied every time an entity injects into it, so
				// a shared object's errors can show up in several entities.
				if (businessObject .Errors.Count > 0) 
				{
					foreach (Error error in businessObject .Errors) 
					{
						errors .Add(error);
					}
				}
			} 
			else
			{
				// No matching BusinessObject element was found, so nothing is injected.
				errors.Add(new Silver.Core.Error("BusinessObject configuration not found for " + BusinessObjectName));
			}

		}

		/// <summary>
		/// The serialization attribute names match the attribute names that the XML constructor
		/// reads.
		/// </summary>
		[XmlAttribute(AttributeName = "name")]
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}

		[XmlAttribute(AttributeName = "businessObjectName")]
		public string BusinessObjectName
		{
			get{ return businessObjectName; }
			set{ businessObjectName = value; }
		}

		[XmlAttribute(AttributeName = "domain")]
		public string Domain
		{
			get{ return domain; }
			set{ domain = value; }
		}
		

		/// <summary>
		/// Computed, so it is excluded from XML serialization. It returns the identifier for OleDB,
		/// OData and ESE, and "" for every other domain. It throws if the matching domain object is
		/// null.
		/// </summary>
		[XmlIgnore]
		public string DomainIdentifier
		{
			get
			{
				switch(domain)
				{
					case "OleDB": return domains.OleDB.OleDBIdentifier;
					case "OData": return domains.OData.Identifier;
					case "ESE": return domains.ESE.Identifier;
				}
				return "";
			}
		}

		[XmlAttribute(AttributeName = "version")]
		public string Version
		{
			get{ return version; }
			set{ version = value; }
		}

		public BaseEntityPropertyMappings PropertyMappings
		{
			get{ return propertyMappings; }
			set{ propertyMappings = value; }
		}
		public BaseEntityConfigurationDomains Domains
		{
			get{ return domains; }
			set{ domains = value; }
		}
		/// <summary>
		/// There is no setter; callers change the contents of the list created in the constructor.
		/// </summary>
		public BaseEntityRelationships Relationships
		{
			get{ return relationships; }
		}

		/// <summary>
		/// The setter replaces the whole list, including errors gathered during construction.
		/// </summary>
		public Silver.Core.Errors Errors
		{
			get{ return errors; }
			set{ errors = value; }
		}

	}
}
