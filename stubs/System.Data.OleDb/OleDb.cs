// STAND-IN: System.Data.OleDb works on Windows only. This is a small replacement with the members
// the configuration library calls, handing the work on to SQLite (Microsoft.Data.Sqlite): the
// connection string's Data Source names a SQLite file. Every row comes from that file.
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		VarChar,
		VarWChar,
		Guid
	}

	public static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}

	public class OleDbConnection : IDisposable
	{
		private SqliteConnection connection;
		private string connectionString = "";

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Only Data Source is kept; the provider and the rest are for OLE DB.
		/// </summary>
		public string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value;
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = value };
				string dataSource = builder.TryGetValue("Data Source", out object source) ? source.ToString() : "";
				connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dataSource, Mode = SqliteOpenMode.ReadWrite }.ToString());
			}
		}

		internal SqliteConnection Sqlite
		{
			get { return connection; }
		}

		public void Open()
		{
			connection.Open();
		}

		public void Close()
		{
			connection?.Close();
		}

		public void Dispose()
		{
			connection?.Dispose();
		}

		/// <summary>
		/// The tables and views; restriction 3, when given, is the table type (TABLE or VIEW).
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable tables = new DataTable("Tables");
			tables.Columns.Add("TABLE_NAME");
			tables.Columns.Add("TABLE_TYPE");
			using SqliteCommand command = connection.CreateCommand();
			command.CommandText = "SELECT name, upper(type) FROM sqlite_master WHERE type IN ('table','view') ORDER BY name";
			using SqliteDataReader reader = command.ExecuteReader();
			while (reader.Read())
			{
				string type = reader.GetString(1);
				if (restrictions?.Length > 3 && restrictions[3] != null && !type.Equals(restrictions[3].ToString(), StringComparison.OrdinalIgnoreCase))
					continue;
				tables.Rows.Add(reader.GetString(0), type);
			}
			return tables;
		}
	}

	public class OleDbParameter
	{
		public string ParameterName { get; set; }
		public OleDbType OleDbType { get; set; }
		public object Value { get; set; }
		public int Size { get; set; }
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
		public new OleDbParameter Add(OleDbParameter parameter)
		{
			base.Add(parameter);
			return parameter;
		}
	}

	public class OleDbCommand : IDisposable
	{
		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public string CommandText { get; set; }
		public OleDbConnection Connection { get; set; }
		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(CreateSqliteCommand().ExecuteReader(behavior), Connection.Sqlite);
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// The T-SQL the library sends, in SQLite's words, with the '?' placeholders bound in order.
		/// </summary>
		internal SqliteCommand CreateSqliteCommand()
		{
			SqliteCommand command = Connection.Sqlite.CreateCommand();
			command.CommandText = Translate(CommandText);
			for (int index = 0; index < Parameters.Count; index++)
			{
				object value = Parameters[index].Value;
				command.Parameters.AddWithValue("@p" + index, value is Guid guid ? guid.ToString() : value ?? DBNull.Value);
			}
			return command;
		}

		internal static string Translate(string sql)
		{
			Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
			if (top.Success)
				sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
			sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\.AutoIncrement\b", ".\"AutoIncrement\"");
			// '+' beside a string literal joins strings in T-SQL.
			sql = Regex.Replace(sql, @"\+(\s*')", "||$1");
			sql = Regex.Replace(sql, @"('\s*)\+", "$1||");

			StringBuilder translated = new StringBuilder();
			bool inString = false;
			int parameter = 0;
			foreach (char character in sql)
			{
				if (character == '\'')
					inString = !inString;
				if (character == '?' && !inString)
					translated.Append("@p").Append(parameter++);
				else
					translated.Append(character);
			}
			return translated.ToString();
		}
	}

	public class OleDbDataReader : IDisposable
	{
		private readonly SqliteDataReader reader;
		private readonly SqliteConnection connection;

		internal OleDbDataReader(SqliteDataReader reader, SqliteConnection connection)
		{
			this.reader = reader;
			this.connection = connection;
		}

		/// <summary>
		/// As OLE DB gives it: DataType is the CLR type of the declared column type, ColumnSize its
		/// declared length, and IsReadOnly is there.
		/// </summary>
		public DataTable GetSchemaTable()
		{
			DataTable schema = reader.GetSchemaTable();
			if (!schema.Columns.Contains("IsReadOnly"))
				schema.Columns.Add("IsReadOnly", typeof(bool));
			foreach (DataRow row in schema.Rows)
			{
				string declared = DeclaredType(connection, row) ?? row["DataTypeName"]?.ToString() ?? "";
				Type type = ClrType(declared);
				row["DataType"] = type;
				Match size = Regex.Match(declared, @"\(\s*(\d+)");
				row["ColumnSize"] = size.Success ? int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : type == typeof(string) ? int.MaxValue : -1;
				row["IsReadOnly"] = false;
			}
			return schema;
		}

		public void Close()
		{
			reader.Close();
		}

		public void Dispose()
		{
			reader.Dispose();
		}

		/// <summary>
		/// The declared type of the table column behind a row of SQLite's schema table; null for a
		/// column that is no table column.
		/// </summary>
		internal static string DeclaredType(SqliteConnection connection, DataRow column)
		{
			string table = column["BaseTableName"]?.ToString();
			if (string.IsNullOrEmpty(table))
				return null;
			using SqliteCommand command = connection.CreateCommand();
			command.CommandText = "SELECT type FROM pragma_table_info(@table) WHERE name = @column";
			command.Parameters.AddWithValue("@table", table);
			command.Parameters.AddWithValue("@column", column["BaseColumnName"]?.ToString() ?? column["ColumnName"].ToString());
			return command.ExecuteScalar() as string;
		}

		/// <summary>
		/// The type SQLite gives back for the values of a declared column type.
		/// </summary>
		internal static Type StoredType(string declared)
		{
			Type type = ClrType(declared);
			if (type == typeof(Guid) || type == typeof(DateTime)) return typeof(string);
			if (type == typeof(double) || type == typeof(string) || type == typeof(byte[])) return type;
			return typeof(long);
		}

		private static Type ClrType(string declared)
		{
			string type = declared.ToUpperInvariant();
			if (type.Contains("UNIQUEIDENTIFIER") || type.Contains("GUID")) return typeof(Guid);
			if (type.StartsWith("TINYINT")) return typeof(byte);
			if (type.StartsWith("BIGINT")) return typeof(long);
			if (type.StartsWith("SMALLINT")) return typeof(short);
			if (type.Contains("INT")) return typeof(int);
			if (type.StartsWith("BIT") || type.StartsWith("BOOL")) return typeof(bool);
			if (type.Contains("DATE") || type.Contains("TIME")) return typeof(DateTime);
			if (type.Contains("CHAR") || type.Contains("TEXT") || type.Contains("CLOB")) return typeof(string);
			if (type.Contains("BLOB") || type.Contains("BINARY") || type.Contains("IMAGE")) return typeof(byte[]);
			if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB") || type.Contains("NUM") || type.Contains("DEC")) return typeof(double);
			return typeof(string);
		}
	}

	public class OleDbDataAdapter
	{
		private readonly OleDbCommand command;

		public OleDbDataAdapter(OleDbCommand command)
		{
			this.command = command;
		}

		/// <summary>
		/// Adds one table, "Table", with the rows of the query; a column takes the type of its first
		/// value that is not null, else that of its declared type, so that a column typed in one
		/// result and empty in another gets one type in both; a column of neither is a string.
		/// </summary>
		public int Fill(DataSet dataSet)
		{
			using SqliteCommand sqlite = command.CreateSqliteCommand();
			using SqliteDataReader reader = sqlite.ExecuteReader();
			DataTable schema = reader.GetSchemaTable();
			List<object[]> rows = new List<object[]>();
			while (reader.Read())
			{
				object[] values = new object[reader.FieldCount];
				reader.GetValues(values);
				rows.Add(values);
			}
			DataTable table = new DataTable("Table");
			for (int column = 0; column < reader.FieldCount; column++)
			{
				object first = rows.Select(values => values[column]).FirstOrDefault(value => value != DBNull.Value);
				string declared = first == null ? OleDbDataReader.DeclaredType(sqlite.Connection, schema.Rows[column]) : null;
				table.Columns.Add(reader.GetName(column), first?.GetType() ?? (declared == null ? typeof(string) : OleDbDataReader.StoredType(declared)));
			}
			foreach (object[] values in rows)
				table.Rows.Add(values);
			dataSet.Tables.Add(table);
			return rows.Count;
		}
	}
}
