/*
 * Checks DomainReader's readers for tables, columns, the ESE and ESC repositories and a metadata
 * document, and ConfigurationMaintenance's import of a table into a base entity. Every test gets a
 * new database file. One test shows that an unreachable database gives an empty table, null or an
 * exception, depending on the reader.
 */
using System.Data;
using System.Xml;
using Microsoft.Data.Sqlite;
using Silver.Configuration;

namespace Silver.Configuration.Tests
{
	/// <summary>
	/// The readers run through the OLE DB stand-in against a SQLite database built from Data/repository.sql.
	/// </summary>
	public class DomainReaderTests
	{
		private readonly string connectionString;
		private readonly DomainReader reader = new DomainReader();

		/// <summary>
		/// xUnit runs the constructor before each test, so each test gets its own file under the
		/// temp folder; the whole script runs as one command, and Microsoft.Data.Sqlite executes
		/// each statement in it.
		/// </summary>
		public DomainReaderTests()
		{
			string file = Path.Combine(Path.GetTempPath(), "silver-" + Guid.NewGuid().ToString("N") + ".db");
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
			{
				connection.Open();
				using SqliteCommand command = connection.CreateCommand();
				command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "repository.sql"));
				command.ExecuteNonQuery();
			}
			// This empties the connection pools, so no pooled connection keeps the file open when
			// OleDbConnection opens it again.
			SqliteConnection.ClearAllPools();
			// OleDbConnection keeps only Data Source, so the provider part has no effect.
			connectionString = "Provider=SQLOLEDB;Data Source=" + file;
		}

		/// <summary>
		/// Values come back as text, so DBNull reads as "" and booleans as True or False.
		/// </summary>
		private static IEnumerable<string> Column(DataTable table, string column)
		{
			return table.Rows.Cast<DataRow>().Select(row => row[column].ToString());
		}

		[Fact]
		public void ListsTheTablesOfADatabase()
		{
			Assert.Contains("Customers", Column(reader.ReadTopics(connectionString), "name"));
			Assert.Contains("Customers", Column(reader.ReadTopicsSQLBase(connectionString), "name"));
			Assert.Contains("Customers", Column(reader.ReadOleDBTopicsMSACCESSJet40(connectionString), "Name"));
		}

		[Fact]
		public void DescribesTheColumnsOfATable()
		{
			DataTable columns = reader.ReadTopic(connectionString, "Customers");

			Assert.Equal(new[] { "Id", "Name", "Active", "Created", "Balance", "Photo" }, Column(columns, "ColumnName"));
			Assert.Equal(new[] { "True", "False", "False", "False", "False", "False" }, Column(columns, "IsKey"));
			Assert.Equal(new[] { "System.Int32", "System.String", "System.Boolean", "System.DateTime", "System.Double", "System.Byte[]" }, Column(columns, "DataType"));
			// This is Name's declared length; the table holds the size as text, hence the string.
			Assert.Equal("50", columns.Rows[1]["ColumnSize"]);
			// The overload with a database kind gives the same columns for SQLITE and copes with a
			// table name that holds a space.
			Assert.Equal(columns.Rows.Count, reader.ReadTopic(connectionString, "SQLITE", "Customers").Rows.Count);
			Assert.Equal(new[] { "Id", "Quantity" }, Column(reader.ReadTopic(connectionString, "SQLITE", "Order Lines"), "ColumnName"));
		}

		[Fact]
		public void ImportsATableAsABaseEntityWithItsBusinessObject()
		{
			XmlDocument document = new XmlDocument();
			document.Load(Sample.Xml(Sample.ExampleApp, "Sales.xml"));
			ConfigurationMaintenance maintenance = new ConfigurationMaintenance();
			// A base entity of another domain under the same name is passed over.
			document.DocumentElement.SelectSingleNode("BaseEntities").InnerXml += "<BaseEntity name='tblCustomers' domain='ESE'><Domain><ESE/></Domain></BaseEntity>";

			// Imports table Customers of domain Main as base entity tblCustomers and returns true
			// when it adds it.
			Assert.True(maintenance.CreateBaseEntityFromOleDBTopic(document, "MSSQLSERVER", connectionString, "Main", "Customers", "tblCustomers"));

			XmlNode baseEntity = document.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='tblCustomers' and @domain='OleDB']");
			Assert.Equal("true", baseEntity.SelectSingleNode("Properties/Property[@baseEntityPropertyName='Id']/@primaryKey").Value);
			// Active, read as Boolean above, is written as int, and Photo as oledbimage.
			Assert.Equal(new[] { "int", "string", "int", "datetime", "float", "oledbimage" },
				baseEntity.SelectNodes("Properties/Property/@dataType").Cast<XmlNode>().Select(type => type.Value));
			Assert.Equal("50", baseEntity.SelectSingleNode("Properties/Property[@baseEntityPropertyName='Name']/Input/@maxLength").Value);
			Assert.NotNull(document.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='Customers']"));
			Assert.True(maintenance.TableExistsAsBaseEntity(document, "Main", "Customers"));
			// Once imported, the table counts as present, and importing it again fails even under
			// a new name.
			Assert.False(maintenance.CreateBaseEntityFromOleDBTopic(document, "MSSQLSERVER", connectionString, "Main", "Customers", "tblCustomers2"));
		}

		[Fact]
		public void ReadsTheEseRepository()
		{
			Assert.Equal(new[] { "1", "2" }, Column(reader.ReadESETopicGroups(connectionString), "GroupId"));

			DataTable main = reader.ReadESETopics(connectionString, true);
			Assert.Equal(new[] { "Associates_cicmpy", "Item_Items" }, Column(main, "BaseEntityName"));
			Assert.Equal(new[] { "Associates_cicmpy", "Associates_Items" }, Column(reader.ReadESETopics(connectionString, 1, false), "BaseEntityName"));

			DataTable topic = reader.ReadESETopic(connectionString, "a0000000-0000-0000-0000-000000000001", "Associates");
			// Associates also gets its extra properties, though only the extra one has a BrowseID.
			Assert.Equal(new[] { "ID", "Name", "CustomerType" }, Column(topic, "PropertyName"));
			// Through Column, the missing BrowseIDs read as empty strings.
			Assert.Equal(new[] { "", "", "7" }, Column(topic, "BrowseID"));
			Assert.Equal(new[] { "True", "False", "False" }, Column(topic, "IsKey"));
			Assert.Equal("Name", topic.Rows[1]["LabelText"]);
			Assert.Equal("string", topic.Rows[1]["DataType"]);

			Assert.Equal(new[] { "Associates", "Item" }, Column(reader.ReadESCRepositoryTopics(connectionString), "ComponentName"));
			Assert.Equal(new[] { "ID", "Name" }, Column(reader.ReadESCRepositoryTopic(connectionString, "Associates"), "BusinessComponentPropertyName"));
			Assert.Equal(new[] { "Associates", "Item" }, Column(reader.ReadESERepositoryTopics(connectionString), "ComponentName"));
			Assert.Equal(new[] { "Code", "ID", "Name" }, Column(reader.ReadESERepositoryTopic(connectionString, "Associates"), "BusinessComponentPropertyName"));
		}

		[Fact]
		public void AnUnreachableDatabaseGivesWhatEachReaderPromises()
		{
			// The OleDb connection opens read-write, which never creates a file, so this one
			// cannot be opened.
			string missing = "Provider=SQLOLEDB;Data Source=" + Path.Combine(Path.GetTempPath(), "silver-missing", "none.db");

			Assert.Equal(0, reader.ReadTopics(missing).Rows.Count);
			Assert.Null(reader.ReadTopicsSQLBase(missing));
			Assert.Equal(0, reader.ReadESETopics(missing, true).Rows.Count);
			// This call uses the working database; only the malformed id makes the result empty.
			Assert.Equal(0, reader.ReadESETopic(connectionString, "not-a-guid", "Item").Rows.Count);
			Assert.ThrowsAny<Exception>(() => reader.ReadESCRepositoryTopics(missing));
		}

		[Fact]
		public void ReadsExactOnlineResourcesFromAMetadataDocument()
		{
			XmlDocument metadata = new XmlDocument();
			metadata.Load(Path.Combine(AppContext.BaseDirectory, "Data", "metadata.xml"));

			Assert.Equal(new[] { "Accounts", "Items" }, Column(reader.ReadExactOnlineResources(metadata), "name"));
			DataTable account = reader.ReadExactOnlineResource(metadata, "Accounts");
			Assert.Equal(new[] { "ID", "Name", "Created", "CreditLine", "Blocked" }, Column(account, "ColumnName"));
			// Edm types map to these short names, and Edm.Int64 becomes int.
			Assert.Equal(new[] { "guid", "string", "datetime", "float", "boolean" }, Column(account, "DataType"));
			Assert.Equal(new[] { "True", "False", "False", "False", "False" }, Column(account, "IsKey"));
			Assert.Empty(reader.ReadExactOnlineResource(metadata, "Nothing").Rows.Cast<DataRow>());
			Assert.Equal("int", reader.MapEdmTypeToDataType("Edm.Int64"));
			Assert.Empty(reader.ReadODataResources("any").Columns);
		}
	}
}
