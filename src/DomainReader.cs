/*
 * Reads table and column metadata from OLE DB sources into DataTable objects. It reads either the
 * database catalogs directly or repository tables (the Ebc tables) that describe top-level
 * components, their data components and their properties. Each querying method opens and closes
 * its own OleDbConnection from the string it is given, so calls share no state and need no order.
 * List methods return one row per table, view or component relation, and the single-item methods
 * take a name or relation ID from such a row and return one row per column or property. Failures
 * differ by method: some return an empty table, some throw, one returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Data.OleDb;


namespace Silver.Configuration
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls; nearly every result is a new
    /// DataTable owned by the caller, the exception being ReadESETopicExtra, which returns the
    /// table it was handed.
    /// </summary>
    public class DomainReader
    {

        public DomainReader()
        {
        }

        /// <summary>
        /// Lists user tables and views from the sysobjects catalog, sorted by name, with name, id,
        /// type and crdate per row; an empty result can mean either no objects or a failure, since
        /// every exception ends in the empty fallback table.
        /// </summary>
        public DataTable ReadTopics(string oleDBConnectionString)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

                // Types 'U' and 'V' select tables and views, and the uid = 1 condition leaves out
                // objects with any other uid.
                string query = "SELECT [name], [id], [type], [crdate] FROM sysobjects WHERE ([Type] = 'U' OR [Type]='V') AND uid = 1 Order By [Name]";

                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);
                connection.Open();

                // The command's connection is already open, so Fill leaves it open and the
                // explicit Close below ends it; the using declaration also disposes it if an
                // exception is thrown.
                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                return dataset.Tables[0];
            }
            catch (Exception)
            {
                // The fallback table is named Topic but has no columns and no rows, so a caller
                // looping over rows simply sees nothing.
                return new System.Data.DataTable("Topic");
            }
        }

        /// <summary>
        /// Reads the systables catalog and aliases its columns to name, id, type and crdate, giving
        /// the same column names as ReadTopics; type is the constant 'U' on every row, views
        /// included, and crdate is null.
        /// </summary>
        public DataTable ReadTopicsSQLBase(string oleDBConnectionString)
        {
            try
            {
                //--------- SQLBase ------------
                string query = "SELECT NAME AS name, SNUM AS id, 'U' AS type, NULL AS crdate";
                // Keeps types T and V with System = 'N' and drops any name starting with SYS.
                query += " FROM systables WHERE Type IN ('T','V') AND System = 'N' AND name NOT LIKE 'SYS%' ORDER BY NAME";
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);
                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                return dataset.Tables[0];
            }
            catch (Exception)
            {
                // Unlike ReadTopics, any error here yields null rather than an empty table, so
                // callers must check for null before using the result.
                return null;
            }
        }

        /// <summary>
        /// Lists table names through the OLE DB Tables schema rowset instead of a SQL query and
        /// copies only Table_Name into a one-column result; there is no try/catch, so a bad
        /// connection string or failed Open throws to the caller.
        /// </summary>
        public DataTable ReadOleDBTopicsMSACCESSJet40(string oleDBConnectionString)
        {
            using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

            connection.Open();
            System.Data.DataTable schemaTable = new DataTable();
            // Four null restrictions (catalog, schema, table name, table type) leave the rowset
            // unfiltered, so the name check in the loop below is the only filter applied.
            schemaTable = connection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[4]);

            // The output has a single untyped column, Name, which defaults to string.
            System.Data.DataTable tables = new DataTable();
            DataColumn nameCol = new DataColumn();
            nameCol.ColumnName = "Name";
            tables.Columns.Add(nameCol);

            foreach (System.Data.DataRow row in schemaTable.Rows)
            {
                // Names are lowered before the prefix check, so both MSysObjects and msysqueries
                // are skipped while Customers is kept.
                if (!row["Table_Name"].ToString().ToLower().StartsWith("msys"))
                {
                    DataRow newRow = tables.NewRow();
                    newRow["Name"] = row["Table_Name"].ToString();
                    tables.Rows.Add(newRow);
                }
            }
            // Close runs only on the success path; on an exception the using declaration still
            // disposes the connection.
            connection.Close();
            return tables;
        }

        /// <summary>
        /// Defaults the database type to MSSQLSERVER, which selects bracket quoting and TOP 1 in
        /// the three-argument overload.
        /// </summary>
        public DataTable ReadTopic(string oleDBConnectionString, string topicName)
        {
            return ReadTopic(oleDBConnectionString, "MSSQLSERVER", topicName);
        }

        /// <summary>
        /// Builds column metadata for one table or view by running the same SELECT twice: once with
        /// KeyInfo to learn the key columns and once with SchemaOnly for the column schema. It then
        /// copies that schema into a table of string columns while rewriting IsKey. Any error
        /// leaves an empty table with no columns.
        /// </summary>
        public DataTable ReadTopic(string oleDBConnectionString, string oleDBType, string topicName)
        {
            OleDbConnection connection = new OleDbConnection();
            OleDbCommand command = new OleDbCommand();
            DataTable tableproperties = new DataTable();

            try
            {
                connection.ConnectionString = oleDBConnectionString;
                connection.Open();
                command.Connection = connection;
                // Only MSSQLSERVER and MSACCESS get bracket quoting with TOP 1; any other value,
                // including null, gets double quotes and no row limit. Closing brackets are
                // doubled, so a]b becomes [a]]b], and the other branch doubles quotes the same
                // way; a null topicName leaves empty delimiters.
                if (oleDBType == "MSSQLSERVER" || oleDBType == "MSACCESS")
                    command.CommandText = "SELECT TOP 1 * FROM [" + topicName?.Replace("]", "]]") + "]";
                else
                    command.CommandText = "SELECT * FROM \"" + topicName?.Replace("\"", "\"\"") + "\"";

                DataTable schema;
                OleDbDataReader reader;

                //get primary keys first: bugfix msaccess jet.oledb 4.0: primary key is not detected
                reader = command.ExecuteReader(System.Data.CommandBehavior.KeyInfo);
                // GetSchemaTable returns one row per result column; with KeyInfo the provider
                // fills IsKey, and that flag is all this first pass keeps.
                schema = reader.GetSchemaTable();

                // A table without any key column leaves this list empty, and then IsKey stays
                // unset (DBNull) on every row of the result.
                List<string> primaryKeyColumns = new List<string>();
                foreach (DataRow dataRow in schema.Rows)
                {
                    // IsKey is compared through its string form, so only a boolean true matches;
                    // DBNull turns into an empty string and counts as not a key.
                    if (dataRow["IsKey"].ToString() == "True")
                    {
                        primaryKeyColumns.Add(dataRow["ColumnName"].ToString());
                    }
                }
                // The first reader is closed before the command runs again, since a second
                // ExecuteReader on a connection that still has an open reader throws.
                reader.Close();

                //get sorted schema with datatypes
                reader = command.ExecuteReader(System.Data.CommandBehavior.SchemaOnly);
                // SchemaOnly returns column information only; this schema supplies every value
                // copied below except the rewritten IsKey.
                schema = reader.GetSchemaTable();

                //Add Columns
                foreach (DataColumn column in schema.Columns)
                {
                    // Columns are created without a DataType, so they are strings and every value
                    // below is stored through ToString, with DBNull becoming an empty string.
                    DataColumn sessionColumn = new DataColumn();
                    sessionColumn.ColumnName = column.ColumnName;

                    tableproperties.Columns.Add(sessionColumn);
                }

                //add rows
                bool primaryKeyAdded = false;
                // For columns Id, Code and Name with key Code: Id gets no IsKey value, Code gets
                // 'True', and Name gets whatever the SchemaOnly schema reports, because once a key
                // is placed IsKey is copied as is.
                foreach (DataRow dataRow in schema.Rows)
                {
                    DataRow sessionRow = tableproperties.NewRow();
                    foreach (DataColumn column in schema.Columns)
                    {
                        if (primaryKeyAdded || column.ColumnName != "IsKey") //dit zorgt ervoor dat enkel het eerste veld dat written is als true wordt toegevoegd als IsKey
                        {
                            sessionRow[column.ColumnName] = dataRow[column].ToString();
                        }
                        else
                        {
                            // Matching by ColumnName lets the key list from the KeyInfo pass apply
                            // to the SchemaOnly pass even if the two schemas list their rows in a
                            // different order.
                            if (primaryKeyColumns.Contains(dataRow["ColumnName"].ToString()))
                            {
                                sessionRow[column.ColumnName] = "True";
                                primaryKeyAdded = true;
                            }
                        }
                    }
                    tableproperties.Rows.Add(sessionRow);
                }

                reader.Close();
            }
            catch (Exception)
            {
                // A failure after some rows were already added replaces the partial table with an
                // empty one, so callers never get half-filled metadata.
                tableproperties = new DataTable();
            }
            // Close sits after the catch, so the connection is closed whether the try finished or
            // was cut short.
            connection.Close();

            return tableproperties;
        }

        public DataTable ReadExactOnlineResources(XmlDocument document)
        {
            return Silver.Configuration.ExactOnline.ExactOnlineResourceReader.ReadResources(document);
        }

        public DataTable ReadExactOnlineResource(XmlDocument document, string resourceName)
        {
            return Silver.Configuration.ExactOnline.ExactOnlineResourceReader.ReadResource(document, resourceName);
        }

        public string MapEdmTypeToDataType(string edmType)
        {
            return Silver.Configuration.ExactOnline.ExactOnlineResourceReader.MapEdmTypeToDataType(edmType);
        }

        public DataTable ReadODataResources(string serviceName)
        {
            DataTable tableproperties = new DataTable();

            return tableproperties;
        }

        public DataTable ReadODataResource(string resourceName)
        {

            DataTable tableproperties = new DataTable();


            return tableproperties;
        }

        #region @@@ Silver stuff

        /// <summary>
        /// Returns one row per data relation of each top-level component (ComponentTypeID 0), split
        /// by how many data components the component reaches. The first half of the UNION takes
        /// components that reach exactly one and sets MultiDataComponent to 0; the second takes
        /// those that reach two or more and sets 1. A component reaches data components through
        /// itself and through components linked to it by enabled type-14 or type-15 relations.
        /// </summary>
        private DataTable OBSOLETEReadESETopics(string oleDBConnectionString)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

                string query = "SELECT ubc.GroupID, ubc.GroupName, ";
                query += " ubc.BusinessComponent, ubc.Description, ubc.MultiDataComponent, ";
                query += " ubc.CompRelationId, ubc.CompRelationTypeId, ubc.DataComponentID, ";
                query += " ubc.BaseEntityName, ubc.DataTableName, ubc.ServiceTopicName ";
                query += " FROM ";
                query += " (SELECT mbc.GroupID,  g.GroupName,  ";
                query += "   mbc.ComponentName as BusinessComponent,  mbc.Description,  0 as MultiDataComponent, ";
                query += "   cr.CompRelationId,  cr.CompRelationTypeId,  dc.CompID as DataComponentID, ";
                // BaseEntityName joins the component name and the data component's BaseTable with
                // an underscore, so Item and Items give Item_Items.
                query += "   mbc.ComponentName + '_' + dc.BaseTable as BaseEntityName,   dc.BaseTable as DataTableName, mbc.ComponentName as ServiceTopicName ";
                query += "   FROM EbcComponents mbc ";
                query += "   INNER JOIN EbcGroups g ON g.GroupID = mbc.GroupID ";
                query += "   INNER JOIN EbcComponentRelations cr ON cr.CompId1 = mbc.CompId AND cr.CompRelationTypeId IN (0,2) AND cr.Enabled = 1  ";
                query += "   INNER JOIN EbcComponents dc ON dc.CompID = cr.CompId2 AND dc.ComponentTypeId = 2  ";
                query += "   WHERE mbc.ComponentTypeID = 0 AND  ";
                // This correlated COUNT counts type-2 data components reached through enabled
                // type-0 or type-2 relations of the reachable set; a component with a single such
                // relation counts 1 and lands in this half, while one whose linked component adds
                // a second counts 2 and lands in the other half.
                query += "     (SELECT COUNT(*)  ";
                query += "    FROM  (  ";
                query += "         SELECT mbc.CompId AS compid  ";
                query += "         UNION ";
                query += "         SELECT CompId2 AS compid FROM ebcComponentRelations";
                query += "         WHERE CompId1 = mbc.CompId AND CompRelationTypeId = 14 AND Enabled = 1 ";
                query += "         UNION ";
                query += "         SELECT CompId1 AS Compid FROM ebcComponentRelations";
                query += "         WHERE CompId2 = mbc.CompId AND CompRelationTypeId = 15 AND Enabled = 1) xbc ";
                query += "     INNER JOIN EbcComponentRelations xcr ON xcr.CompId1 = xbc.CompId AND xcr.CompRelationTypeId IN (0,2) AND xcr.Enabled = 1 ";
                query += "     INNER JOIN EbcComponents xdc ON xdc.CompId = xcr.CompId2 AND xdc.ComponentTypeId = 2) = 1 ";
                query += " UNION ";
                query += "     SELECT mbc.GroupID,  g.GroupName,  ";
                query += "     mbc.ComponentName as BusinessComponent,  mbc.Description, 1 as MultiDataComponent, ";
                query += "     scr.CompRelationId,  scr.CompRelationTypeId,  sdc.CompID as DataComponentID, ";
                query += "     mbc.ComponentName + '_' + sdc.BaseTable as BaseEntityName,   sdc.BaseTable as DataTableName, mbc.ComponentName as ServiceTopicName ";
                query += "     FROM EbcComponents mbc ";
                query += "     INNER JOIN EbcGroups g ON g.GroupID = mbc.GroupID ";
                query += "     INNER JOIN EbcComponents sbc ON sbc.CompId IN ( ";
                query += "         SELECT mbc.compid as CompID  ";
                query += "         UNION  ";
                query += "         SELECT CompId2 AS CompID FROM ebcComponentRelations  ";
                query += "         WHERE CompId1 = mbc.CompId AND CompRelationTypeId = 14 AND Enabled = 1  ";
                query += "         UNION  ";
                query += "         SELECT CompId1 AS CompID FROM ebcComponentRelations  ";
                query += "         WHERE CompId2 = mbc.CompId AND CompRelationTypeId = 15 AND Enabled = 1) ";
                query += "     INNER JOIN EbcComponentRelations scr ON scr.CompId1 = sbc.CompId AND scr.CompRelationTypeId IN (0,2) AND scr.Enabled = 1  ";
                query += "     INNER JOIN EbcComponents sdc ON sdc.CompID = scr.CompId2 AND sdc.ComponentTypeId = 2  ";
                query += "     WHERE mbc.ComponentTypeID = 0 AND  ";
                query += "  ";
                query += "     (SELECT COUNT(*)  ";
                query += "    FROM  (  ";
                query += "         SELECT mbc.CompId AS compid  ";
                query += "         UNION ";
                query += "         SELECT CompId2 AS compid FROM ebcComponentRelations  ";
                query += "         WHERE CompId1 = mbc.CompId AND CompRelationTypeId = 14 AND Enabled = 1 ";
                query += "         UNION ";
                query += "         SELECT CompId1 AS Compid FROM ebcComponentRelations  ";
                query += "         WHERE CompId2 = mbc.CompId AND CompRelationTypeId = 15 AND Enabled = 1) xbc ";
                query += "     INNER JOIN EbcComponentRelations xcr ON xcr.CompId1 = xbc.CompId AND xcr.CompRelationTypeId IN (0,2) AND xcr.Enabled = 1 ";
                query += "     INNER JOIN EbcComponents xdc ON xdc.CompId = xcr.CompId2 AND xdc.ComponentTypeId = 2) >= 2 ";
                query += " ) ubc ";
                // Rows are ordered by group, then by component name, across both halves of the
                // UNION.
                query += " ORDER BY ubc.GroupId, ubc.BusinessComponent ";

                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);
                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);

                connection.Close();

                return dataset.Tables[0];
            }
            catch (Exception)
            {
                return new System.Data.DataTable("Topic");
            }
        }

        /// <summary>
        /// Reads all available topic groups from the repository
        /// </summary>
        public DataTable ReadESETopicGroups(string oleDBConnectionString)
        {
            // The derived table x only wraps a plain SELECT; the result is every group with
            // GroupId and Description ordered by GroupId, read through ReadDataSet under the name
            // ESETopicGroups.
            string query = "SELECT GroupId, Description\n";
            query += "FROM (\n";
            query += "    SELECT GroupId, Description\n";
            query += "    FROM EbcGroups\n";
            query += ") x\n";
            query += "ORDER BY GroupId";
            return ReadDataSet(oleDBConnectionString, query, "ESETopicGroups");
        }

        /// <summary>
        /// Reads all topics from EverSuite Engine repository
        /// </summary>
        /// <returns>DataTable containing the topics</returns>
        public DataTable ReadESETopics(string oleDBConnectionString, bool mainDataSourcesOnly)
        {
            // Passing -1 disables the group filter, since the overload below adds a GroupID
            // condition only for values of zero or more.
            return ReadESETopics(oleDBConnectionString, -1, mainDataSourcesOnly);
        }

        /// <summary>
        /// Reads all topics for the selected group from EverSuite Engine repository
        /// </summary>
        /// <param name="repositoryGroupID">The GroupID of the repository (-1 for no filter)</param>
        /// <returns>DataTable containing the topics</returns>
        public DataTable ReadESETopics(string oleDBConnectionString, int repositoryGroupID, bool mainDataSourcesOnly)
        {
            // Picks one of three queries, then appends an optional group filter and a fixed ORDER
            // BY; every branch therefore ends with a WHERE clause that the appended AND can
            // extend.
            string query = "";

            // For group ID 1799 this branch ignores mainDataSourcesOnly, joins only enabled type-0
            // relations, and fills BaseEntityName and DataTableName with the component name
            // instead of the data component's BaseTable.
            if (repositoryGroupID == 1799)
            {
                query = "SELECT\tmbc.GroupID, g.GroupName, ";
                query += "  	mbc.ComponentName as BusinessComponent, mbc.Description, 1 as MultiDataComponent, ";
                query += "  	scr.CompRelationId, scr.CompRelationTypeId, sdc.CompID as DataComponentID, ";
                query += "		mbc.ComponentName as BaseEntityName, mbc.ComponentName as DataTableName, mbc.ComponentName as ServiceTopicName	";
                query += "FROM EbcComponents mbc ";
                query += "INNER JOIN EbcGroups g ON g.GroupID = mbc.GroupID ";
                query += "INNER JOIN EbcComponentRelations scr ON scr.CompId1 = mbc.CompId AND scr.CompRelationTypeId = 0 AND scr.Enabled = 1 ";
                query += "INNER JOIN EbcComponents sdc ON sdc.CompID = scr.CompId2 and sdc.ComponentTypeId = 2 ";
                query += "WHERE mbc.ComponentTypeID = 0";
            }
            else if (mainDataSourcesOnly)
            {
                query = "SELECT\tmbc.GroupID, g.GroupName, ";
                query += "  	mbc.ComponentName as BusinessComponent, mbc.Description, 1 as MultiDataComponent, ";
                query += "  	scr.CompRelationId, scr.CompRelationTypeId, sdc.CompID as DataComponentID, ";
                query += "		mbc.ComponentName + '_' + sdc.BaseTable as BaseEntityName, sdc.BaseTable as DataTableName, mbc.ComponentName as ServiceTopicName	";
                query += "FROM EbcComponents mbc ";
                query += "INNER JOIN EbcGroups g ON g.GroupID = mbc.GroupID ";
                query += "INNER JOIN EbcComponentRelations scr ON scr.CompId1 = mbc.CompId AND scr.CompRelationTypeId = 0 AND scr.Enabled = 1 ";
                query += "INNER JOIN EbcComponents sdc ON sdc.CompID = scr.CompId2 and sdc.ComponentTypeId = 2 ";
                query += "WHERE mbc.ComponentTypeID = 0";
            }
            else
            {
                // Otherwise the component is widened to itself plus the components linked by
                // enabled type-14 relations (it as CompId1) and type-15 relations (it as CompId2).
                // Every enabled type-0 or type-2 relation of that set to a type-2 data component
                // yields a row. MultiDataComponent is the constant 1 in all three branches.
                query = "SELECT\tmbc.GroupID, g.GroupName, ";
                query += "  	mbc.ComponentName as BusinessComponent, mbc.Description, 1 as MultiDataComponent, ";
                query += "  	scr.CompRelationId, scr.CompRelationTypeId, sdc.CompID as DataComponentID, ";
                query += "		mbc.ComponentName + '_' + sdc.BaseTable as BaseEntityName, sdc.BaseTable as DataTableName, mbc.ComponentName as ServiceTopicName	";
                query += "FROM EbcComponents mbc ";
                query += "INNER JOIN EbcGroups g ON g.GroupID = mbc.GroupID ";
                query += "INNER JOIN EbcComponents sbc on sbc.CompId in ( ";
                query += "	SELECT mbc.compid as CompID ";
                query += "	UNION ";
                query += "	SELECT CompId2 AS CompID FROM ebcComponentRelations ";
                query += "	WHERE CompId1 = mbc.CompId AND CompRelationTypeId = 14 AND Enabled = 1 ";
                query += "	UNION ";
                query += "	SELECT CompId1 as CompID FROM ebcComponentRelations ";
                query += "	WHERE CompId2 = mbc.CompId AND CompRelationTypeId = 15 AND Enabled = 1) ";
                query += "INNER JOIN EbcComponentRelations scr ON scr.CompId1 = sbc.CompId AND scr.CompRelationTypeId in (0,2) AND scr.Enabled = 1 ";
                query += "INNER JOIN EbcComponents sdc ON sdc.CompID = scr.CompId2 and sdc.ComponentTypeId = 2 ";
                query += "WHERE mbc.ComponentTypeID = 0";
            }

            // Group IDs below zero add no filter; the ID is appended as an integer, so for 12 the
            // tail reads AND mbc.GroupID = 12 followed by the ORDER BY.
            if (repositoryGroupID >= 0)
            {
                query += " AND mbc.GroupID = " + repositoryGroupID.ToString();
            }
            // Sorting by CompRelationTypeID last puts a component's type-0 relation rows ahead of
            // its type-2 rows.
            query += " ORDER BY mbc.GroupId, mbc.ComponentName, scr.CompRelationTypeID";

            return ReadDataSet(oleDBConnectionString, query, "Topics");
        }

        /// <summary>
        /// This shared helper returns an empty table carrying dataSetName on any error, so a
        /// failure looks the same as a query with no rows. The connection is disposed either way.
        /// </summary>
        private DataTable ReadDataSet(string oleDBConnectionString, string query, string dataSetName)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
                DataSet dataset = new DataSet(dataSetName);
                OleDbCommand command = new OleDbCommand(query, connection);
                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                // Fill puts the query's rows in Tables[0]; if the command returns no result set
                // this index throws, and the catch turns that into the named empty table.
                return dataset.Tables[0];
            }
            catch (Exception)
            {
                return new System.Data.DataTable(dataSetName);
            }
        }

        /// <summary>
        /// Reads a topic from EverSuite Engine repository
        /// </summary>
        /// <param name="oleDBConnectionString">EverSuite Engine repository oleDBConnectionString</param>
        /// <param name="componentRelationID">The ID string of the topic</param>
        /// <returns>A DataTable containing metadata of the topic</returns>
        public DataTable ReadESETopic(string oleDBConnectionString, string componentRelationID, string businessComponentName)
        {
            // Routes by business component name: names starting with CSNob1799 go to
            // ReadESESelrifenTopic and never use the relation ID, while every other name is read
            // by componentRelationID. The exact name Associates then gets two extra property rows.
            // businessComponentName must not be null, since StartsWith on null throws outside any
            // try block.
            DataTable tblProperties;

            // StartsWith with a single string argument is culture-sensitive and case-sensitive, so
            // a name in a different letter case takes the relation-ID path.
            if (businessComponentName.StartsWith("CSNob1799"))
            {
                tblProperties = ReadESESelrifenTopic(oleDBConnectionString, businessComponentName);
                return tblProperties;
            }
            else
            {
                tblProperties = ReadESETopic(oleDBConnectionString, componentRelationID);

                // The Associates check is exact and case-sensitive, and it runs after the relation
                // read, so the extra rows are added to whatever ReadESETopic returned, even the
                // empty fallback table.
                if (businessComponentName == "Associates")
                {
                    tblProperties = ReadESETopicExtra(oleDBConnectionString, businessComponentName, tblProperties);
                }

                return tblProperties;
            }
        }

        /// <summary>
        /// Reads the CustomerType and CustomerStatus properties of the Associates component and
        /// merges them into tblProperties, changing it in place. TableName is 'cicmpy', ColumnName
        /// maps CustomerType to cmp_type and CustomerStatus to cmp_status, and IsKey is the
        /// constant 'False'.
        /// </summary>
        public DataTable ReadESETopicExtra(string oleDBConnectionString, string businessComponentName, DataTable tblProperties)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

                string query = "SELECT \nRTRIM(Props.PropName) AS PropertyName, \n";
                query += "(CASE WHEN bc.ComponentName = 'Associates' THEN 'cicmpy'\n";
                query += "      ELSE ''                                           end) as TableName, \n";
                query += "(CASE WHEN Props.PropName = 'CustomerType' THEN 'cmp_type'\n";
                query += "      WHEN Props.PropName = 'CustomerStatus' THEN 'cmp_status'\n";
                query += "      ELSE '' END) AS ColumnName,\n";
                query += "RTRIM(Props.Description) AS Description, RTRIM(ISNULL(Props.Caption, Props.PropName)) AS LabelText, \n";
                query += "RTRIM(Props.Caption) as Caption, Props.CaptionTermID AS TermID, Props.BrowseID, 0 AS IsReadOnly, Props.DefaultValue, \n";
                query += "PropType.PropPrecision AS ColumnSize, PropType.PropScale AS ColumnScale, PropType.NumericString, \n";
                query += "PropType.AutoIncrement, PropType.ZeroIsNull, BasicType.BasicTypeName as BasicDataType,\n";
                // BasicTypeId 1 and 5 become float when the scale is above zero and int otherwise,
                // so precision 18 with scale 2 maps to float and scale 0 maps to int; id 7 and any
                // unlisted id fall to string.
                query += "(CASE BasicType.BasicTypeId \n";
                query += " WHEN 0 THEN 'string' \n";
                query += " WHEN 1 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 2 THEN 'datetime'\n";
                query += " WHEN 3 THEN 'oledbimage'\n";
                query += " WHEN 4 THEN 'guid'\n";
                query += " WHEN 5 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 6 THEN 'boolean'\n";
                query += " WHEN 8 THEN 'oledbimage'\n";
                query += " WHEN 9 THEN 'int'\n";
                query += " ELSE 'string' END) AS DataType,\n";
                query += " 'False' AS IsKey, \n";
                // NoEmpty values 1 and 3 make Required 1; every other value, including null, gives
                // 0.
                query += "(CASE WHEN Props.NoEmpty IN (1,3) THEN 1 ELSE 0 END) AS Required, \n";
                query += "1 as MainTable\n";
                query += "\n";
                query += "From EbcComponents bc\n";
                query += "INNER JOIN EbcProps Props on Props.CompId = bc.CompId\n";
                query += "INNER JOIN ebcPropTypes PropType ON PropType.PropTypeId = Props.PropTypeId \n";
                query += "INNER JOIN ebcBasicTypes BasicType ON BasicType.BasicTypeId = PropType.BasicTypeId \n";
                query += "\n";
                query += "WHERE bc.ComponentName = 'Associates'\n";
                query += "and Props.PropName in ('CustomerType', 'CustomerStatus')\n";
                query += "\n";
                query += "ORDER BY Props.PropName\n";


                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);

                OleDbParameter compRelationParameter = new OleDbParameter();
                compRelationParameter.ParameterName = "@ComponentName";
                compRelationParameter.OleDbType = OleDbType.VarChar;
                compRelationParameter.Value = businessComponentName;
                command.Parameters.Add(compRelationParameter);

                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                // Merge is skipped when the extra query finds nothing. If this method fails, it
                // returns the rows already read.
                if (dataset.Tables[0].Rows.Count > 0)
                {
                    // Merge matches columns by name and adds any that tblProperties lacks; with no
                    // primary key on tblProperties, incoming rows are appended rather than matched
                    // to existing ones.
                    tblProperties.Merge(dataset.Tables[0]);
                }

                return tblProperties;
            }
            catch (Exception)
            {
                return tblProperties;
            }
        }

        /// <summary>
        /// Reads property metadata for a component backed by a view of the same name. It takes
        /// properties on its enabled type-0, 1 and 2 data relations and keeps one only when the
        /// view has a column of that name, or when it is EntityStatusCode or
        /// EntityStatusDescription. Those two are renamed StatusCode and StatusDescription in
        /// ColumnName, and TableName is the component name itself.
        /// </summary>
        public DataTable ReadESESelrifenTopic(string oleDBConnectionString, string componentName)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

                string query = "SELECT\n";
                query += "RTRIM(Props.PropName) AS PropertyName, \n";
                query += "bc.ComponentName AS TableName, \n";
                query += "(CASE PropRelation.PropName WHEN 'EntityStatusCode' THEN 'StatusCode'\n";
                query += "                            WHEN 'EntityStatusDescription' THEN 'StatusDescription'\n";
                query += "                            ELSE PropRelation.PropName END) AS ColumnName, \n";
                query += "RTRIM(Props.Description) AS Description, RTRIM(ISNULL(Props.Caption, Props.PropName)) AS LabelText, \n";
                query += "RTRIM(Props.Caption) as Caption, Props.CaptionTermID AS TermID, Props.BrowseID, 0 AS IsReadOnly, Props.DefaultValue, \n";
                query += "PropType.PropPrecision AS ColumnSize, PropType.PropScale AS ColumnScale, PropType.NumericString, \n";
                query += "PropType.AutoIncrement, PropType.ZeroIsNull, BasicType.BasicTypeName as BasicDataType,\n";
                query += "(CASE BasicType.BasicTypeId \n";
                query += " WHEN 0 THEN 'string' \n";
                query += " WHEN 1 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 2 THEN 'datetime'\n";
                query += " WHEN 3 THEN 'oledbimage'\n";
                query += " WHEN 4 THEN 'guid'\n";
                query += " WHEN 5 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 6 THEN 'boolean'\n";
                // Unlike the other property queries in this class, BasicTypeId 7 maps to datetime
                // here instead of falling to string.
                query += " WHEN 7 THEN 'datetime'\n";
                query += " WHEN 8 THEN 'oledbimage'\n";
                query += " WHEN 9 THEN 'int'\n";
                query += " ELSE 'string' END) AS DataType,\n";
                // Only a property named ProjectNr is marked as key; every other row gets 'False',
                // whatever its relation state.
                query += "(CASE WHEN Props.PropName = 'ProjectNr' THEN 'True' ELSE 'False' END) AS isKey,\n";
                query += "(CASE WHEN Props.NoEmpty IN (1,3) THEN 1 ELSE 0 END) AS Required, \n";
                query += "(CASE WHEN dcr.CompRelationTypeId = 0 THEN 1 ELSE 0 END) AS MainTable\n";
                query += "\n";
                query += "FROM EbcComponents bc\n";
                query += "INNER JOIN EbcComponentRelations dcr ON dcr.compid1 = bc.compId AND dcr.CompRelationTypeId IN (0,1,2) AND dcr.Enabled = 1\n";
                query += "INNER JOIN EbcComponents dc ON dc.CompId = dcr.CompId2 AND dc.ComponentTypeId = 2\n";
                // Only property relations with type 0 and state 0 are joined, so no row here comes
                // from a relation in another state.
                query += "INNER JOIN ebcPropRelations PropRelation ON PropRelation.CompRelationId = dcr.CompRelationId AND PropRelation.PropRelationTypeId = 0 AND PropRelation.PropRelationStateID = 0\n";
                query += "INNER JOIN ebcProps Props ON Props.PropId = PropRelation.PropId \n";
                query += "INNER JOIN ebcPropTypes PropType ON PropType.PropTypeId = Props.PropTypeId \n";
                query += "INNER JOIN ebcBasicTypes BasicType ON BasicType.BasicTypeId = PropType.BasicTypeId\n";
                query += "\n";
                query += "INNER JOIN sysobjects so ON so.name = bc.ComponentName AND so.xtype = 'V'\n";
                // The LEFT JOIN keeps a property row even when the view has no matching column, so
                // the WHERE clause below can still admit the two status properties; any other
                // property needs a non-null sc.id.
                query += "LEFT JOIN syscolumns sc ON sc.id = so.id AND sc.name = PropRelation.PropName\n";
                query += "WHERE bc.ComponentName = ?\n";
                query += "AND (sc.id IS NOT NULL OR PropRelation.PropName IN ('EntityStatusCode', 'EntityStatusDescription'))\n";
                query += "ORDER BY props.PropName\n";

                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);

                OleDbParameter compRelationParameter = new OleDbParameter();
                // OLE DB binds ? markers by position, so this single parameter fills the one
                // marker in the WHERE clause and its name plays no part in matching.
                compRelationParameter.ParameterName = "@ComponentName";
                compRelationParameter.OleDbType = OleDbType.VarChar;
                compRelationParameter.Value = componentName;
                command.Parameters.Add(compRelationParameter);

                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                return dataset.Tables[0];
            }
            catch (Exception)
            {
                return new System.Data.DataTable("Topic");
            }
        }

        /// <summary>
        /// Reads property metadata for one component relation given as a GUID string. Rows come
        /// from that relation and, when it has type 0, also from enabled type-1 relations of the
        /// same top-level component, ordered by property name.
        /// </summary>
        public DataTable ReadESETopic(string oleDBConnectionString, string componentRelationID)
        {
            try
            {
                using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);

                string query = "SELECT\n";
                query += "RTRIM(Props.PropName) AS PropertyName, \n";
                // One row is special-cased: the Description property on ItemCountries under the
                // Item component reports TableName Items, while every other row uses the trimmed
                // BaseTable.
                query += "(CASE WHEN bc.ComponentName = 'Item' AND dc.BaseTable = 'ItemCountries' AND PropRelation.PropName = 'Description' \n";
                query += "      THEN 'Items' ELSE RTRIM(dc.BaseTable) end) as TableName, \n";
                query += "RTRIM(propRelation.PropName) AS ColumnName, \n";
                query += "RTRIM(Props.Description) AS Description, RTRIM(ISNULL(Props.Caption, Props.PropName)) AS LabelText, \n";
                query += "RTRIM(Props.Caption) as Caption, Props.CaptionTermID AS TermID, Props.BrowseID, 0 AS IsReadOnly, Props.DefaultValue, \n";
                query += "PropType.PropPrecision AS ColumnSize, PropType.PropScale AS ColumnScale, PropType.NumericString, \n";
                query += "PropType.AutoIncrement, PropType.ZeroIsNull, BasicType.BasicTypeName as BasicDataType,\n";
                query += "(CASE BasicType.BasicTypeId \n";
                query += " WHEN 0 THEN 'string' \n";
                query += " WHEN 1 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 2 THEN 'datetime'\n";
                query += " WHEN 3 THEN 'oledbimage'\n";
                query += " WHEN 4 THEN 'guid'\n";
                query += " WHEN 5 THEN (CASE WHEN PropType.PropScale > 0 THEN 'float' ELSE 'int' END)\n";
                query += " WHEN 6 THEN 'boolean'\n";
                query += " WHEN 8 THEN 'oledbimage'\n";
                query += " WHEN 9 THEN 'int'\n";
                query += " ELSE 'string' END) AS DataType,\n";
                // IsKey is 'True' for property relations in state 1 and 'False' for every other
                // state.
                query += "(CASE WHEN PropRelation.PropRelationStateId = 1 THEN 'True' ELSE 'False' END) AS IsKey, \n";
                query += "(CASE WHEN Props.NoEmpty IN (1,3) THEN 1 ELSE 0 END) AS Required, \n";
                query += "(CASE WHEN dcr.CompRelationTypeId = 0 THEN 1 ELSE 0 END) AS MainTable\n";
                query += "\n";
                query += "FROM EbcComponentRelations xcr \n";
                query += "INNER JOIN EbcComponents bc ON bc.CompId = xcr.CompId1 AND bc.ComponentTypeId = 0\n";
                query += "INNER JOIN EbcComponentRelations dcr ON dcr.CompId1 = bc.CompId \n";
                // dcr is either the requested relation itself or, when the requested one has type
                // 0, an enabled type-1 relation of the same component.
                query += "	AND ((dcr.CompRelationId = xcr.CompRelationId) OR (dcr.CompRelationTypeId = 1 AND xcr.CompRelationTypeId = 0 AND dcr.Enabled = 1))\n";
                query += "INNER JOIN EbcComponents dc ON dc.CompId = dcr.CompId2 AND dc.ComponentTypeId = 2\n";
                query += "\n";
                query += "INNER JOIN ebcPropRelations PropRelation ON PropRelation.CompRelationId = dcr.CompRelationId AND PropRelation.PropRelationTypeId = 0 \n";
                query += "INNER JOIN ebcProps Props ON Props.PropId = PropRelation.PropId \n";
                query += "INNER JOIN ebcPropTypes PropType ON PropType.PropTypeId = Props.PropTypeId \n";
                query += "INNER JOIN ebcBasicTypes BasicType ON BasicType.BasicTypeId = PropType.BasicTypeId \n";
                query += "\n";
                query += "WHERE xcr.CompRelationId = ?\n";
                // Rows from the requested relation pass when it has type 0 or 2, or when the
                // property is required; rows from an added type-1 relation pass only when the
                // property is required (NoEmpty 1 or 3) and its property relation is in state 0.
                query += "  AND (dcr.CompRelationTypeId IN (0,2) OR Props.NoEmpty IN (1,3))\n";
                query += "  AND (xcr.CompRelationId = dcr.CompRelationId OR (dcr.CompRelationTypeId = 1 AND PropRelation.PropRelationStateId = 0))\n";
                query += "ORDER BY Props.PropName";

                DataSet dataset = new DataSet("Topic");
                OleDbCommand command = new OleDbCommand(query, connection);

                OleDbParameter compRelationParameter = new OleDbParameter();
                compRelationParameter.ParameterName = "@CompRelationID";
                compRelationParameter.OleDbType = OleDbType.Guid;
                // new Guid throws on a null or malformed string, and the catch turns that into an
                // empty Topic table, the same shape as a relation with no properties.
                compRelationParameter.Value = new Guid(componentRelationID);
                command.Parameters.Add(compRelationParameter);

                connection.Open();

                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                adapter.Fill(dataset);
                connection.Close();

                return dataset.Tables[0];
            }
            catch (Exception)
            {
                return new System.Data.DataTable("Topic");
            }
        }






        /// <summary>
        /// Reads all topics from Repository
        /// </summary>
        /// <param name="oleDBConnectionString"></param>
        /// <returns>DataTable containing the topics</returns>
        public DataTable ReadESCRepositoryTopics(string oleDBConnectionString)
        {

            using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
            // Lists top-level components once per type-0 relation, with group name and the related
            // component's BaseTable, leaving out the fixed DD and ER component names. There is no
            // try/catch, so connection or query errors reach the caller.
            string query = "SELECT bc.GroupID , EbcGroups.GroupName, bc.ComponentTypeID, bc.ComponentName, bc.Description, dc.BaseTable FROM EbcComponents bc INNER JOIN EbcGroups ON EbcGroups.GroupID = bc.GroupID INNER JOIN EbcComponentRelations cr ON cr.CompId1 = bc.CompId AND cr.CompRelationTypeId = 0 INNER JOIN EbcComponents dc ON dc.CompID = cr.CompId2 WHERE bc.ComponentTypeID = 0  AND bc.ComponentName NOT IN ('DDColumns', 'DDIndexColumns', 'DDIndexes', 'DDReferenceColumns', 'DDReferences', 'DDTables', 'DDTests') AND bc.ComponentName NOT IN ('ERBrowser', 'ERBusinessComponent', 'ERBusinessEntity', 'ERColumnGroup', 'ERComponentRelation', 'ERDataComponent', 'ERDomain', 'EREntityRelation', 'ERFunctionalComponent', 'ERGroup', 'EROperationPermissions', 'ERProperty', 'ERPropertyRelation') ORDER BY bc.ComponentName";

            DataSet dataset = new DataSet("Topic");
            OleDbCommand command = new OleDbCommand(query, connection);
            connection.Open();

            OleDbDataAdapter adapter = new OleDbDataAdapter(command);
            adapter.Fill(dataset);
            connection.Close();

            return dataset.Tables[0];

        }

        /// <summary>
        /// Reads a topic from EverSuite Engine repository
        /// </summary>
        /// <param name="topicName">The name of the topic</param>
        /// <returns>A DataTable containing metadata of the topic</returns>
        public DataTable ReadESCRepositoryTopic(string oleDBConnectionString, string topicName)
        {

            using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
            // Returns properties of the named component through its enabled type-0 relations;
            // IsKey is 'True' for state-1 property relations. A row is kept when it is in state 1,
            // or when that property has no state-1 row on the same relation, so a property with
            // both a state-1 and a state-0 row appears once, as the state-1 row.
            string query = "SELECT Props.PropName AS BusinessComponentPropertyName, propRelation.PropName AS ColumnName, Props.Description, Props.Caption, Props.CaptionTermID AS TermID, Props.BrowseID, 0 AS ReadOnly, Props.DefaultValue, PropType.PropPrecision AS ColumnSize, PropType.PropScale AS ColumnScale, PropType.NumericString, PropType.AutoIncrement, PropType.ZeroIsNull, BasicType.BasicTypeName as DataType, (CASE WHEN dcr.CompRelationTypeId = 0 AND PropRelation.PropRelationStateId = 1 THEN 'True' ELSE 'False' END) AS IsKey, (CASE WHEN Props.NoEmpty IN (1,3) THEN 1 ELSE 0 END) AS Required, (CASE WHEN dcr.CompRelationTypeId = 0 THEN 1 ELSE 0 END) AS MainTable FROM ebcComponents bc INNER JOIN ebcComponentRelations dcr ON dcr.CompId1 = bc.CompId AND dcr.CompRelationTypeId = 0 AND dcr.Enabled = 1 INNER JOIN ebcComponents dc ON dc.CompId = dcr.CompId2 INNER JOIN ebcPropRelations PropRelation ON PropRelation.CompRelationId = dcr.CompRelationId AND PropRelation.PropRelationTypeId = 0 INNER JOIN ebcProps Props ON Props.PropId = PropRelation.PropId INNER JOIN ebcPropTypes PropType ON PropType.PropTypeId = Props.PropTypeId INNER JOIN ebcBasicTypes BasicType ON BasicType.BasicTypeId = PropType.BasicTypeId WHERE bc.ComponentName = ? AND bc.ComponentTypeId = 0 AND NOT EXISTS(SELECT CompId FROM ebcComponents mdc INNER JOIN ebcComponentRelations mdcr ON mdcr.CompId2 = mdc.CompId AND mdcr.CompRelationTypeId = 0 WHERE mdc.CompId = dcr.CompId2 AND mdc.ComponentTypeId = 2 AND dcr.CompRelationTypeId = 2 AND dcr.Enabled = 1) AND (PropRelation.PropRelationStateId = 1 OR NOT EXISTS(SELECT pr.proprelationid FROM EbcPropRelations pr WHERE pr.Comprelationid = dcr.comprelationid AND pr.PropRelationTypeId = 0 AND pr.PropRelationStateId = 1 AND Pr.PropId = Props.PropId)) ORDER BY dcr.CompRelationTypeID, Props.PropName";

            OleDbCommand command = new OleDbCommand(query, connection);
            DataSet dataset = new DataSet("Topic");

            OleDbParameter relationParameter = new OleDbParameter();
            relationParameter.ParameterName = "@BusinessComponent";
            relationParameter.OleDbType = OleDbType.VarWChar;
            // The parameter is declared as a Unicode string of size 30 and fills the single ?
            // marker in the WHERE clause by position.
            relationParameter.Size = 30;
            relationParameter.Value = topicName;

            command.Parameters.Add(relationParameter);
            connection.Open();

            OleDbDataAdapter adapter = new OleDbDataAdapter(command);
            adapter.Fill(dataset);
            connection.Close();

            // Exceptions are not caught here, so failures reach the caller instead of becoming an
            // empty table.
            return dataset.Tables[0];

        }

        public DataTable ReadESERepositoryTopics(string oleDBConnectionString)
        {
            using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
            // Lists top-level components with their enabled type-0 and type-2 relations to type-2
            // data components, ordered by name, with the same DD and ER exclusions as
            // ReadESCRepositoryTopics.
            string query = "SELECT bc.GroupID , EbcGroups.GroupName, bc.ComponentTypeID, bc.ComponentName, bc.Description, dc.BaseTable FROM EbcComponents bc INNER JOIN EbcGroups ON EbcGroups.GroupID = bc.GroupID INNER JOIN EbcComponentRelations cr ON cr.CompId1 = bc.CompId AND cr.CompRelationTypeId in (0,2) AND cr.Enabled = 1";
            query += " INNER JOIN EbcComponents dc ON dc.CompID = cr.CompId2 WHERE bc.ComponentTypeID = 0 and dc.ComponentTypeID = 2 ";
            // This NOT EXISTS drops a type-2 row whenever the same component also has a type-0
            // relation, so a component with both kinds is listed only through its type-0 rows,
            // while one with only type-2 relations keeps them.
            query += " AND NOT EXISTS(SELECT CompId FROM EbcComponents mdc INNER JOIN EbcComponentRelations mdcr ON mdcr.CompId1 = bc.CompId AND mdcr.CompId2 = mdc.CompId AND mdcr.CompRelationTypeId = 0 WHERE cr.CompRelationTypeId = 2)";
            query += " AND bc.ComponentName NOT IN ('DDColumns', 'DDIndexColumns', 'DDIndexes', 'DDReferenceColumns', 'DDReferences', 'DDTables', 'DDTests') AND bc.ComponentName NOT IN ('ERBrowser', 'ERBusinessComponent', 'ERBusinessEntity', 'ERColumnGroup', 'ERComponentRelation', 'ERDataComponent', 'ERDomain', 'EREntityRelation', 'ERFunctionalComponent', 'ERGroup', 'EROperationPermissions', 'ERProperty', 'ERPropertyRelation') ORDER BY bc.ComponentName";

            DataSet dataset = new DataSet("Topic");
            OleDbCommand command = new OleDbCommand(query, connection);
            connection.Open();

            OleDbDataAdapter adapter = new OleDbDataAdapter(command);
            adapter.Fill(dataset);
            connection.Close();

            return dataset.Tables[0];
        }

        public DataTable ReadESERepositoryTopic(string oleDBConnectionString, string topicName)
        {
            using OleDbConnection connection = new OleDbConnection(oleDBConnectionString);
            // Combines the widening used by ReadESETopics (the named component plus its type-14
            // and type-15 linked components) with the row filters of ReadESCRepositoryTopic. It
            // also adds TableName from BaseTable and a SynchMasterPropertyName column that holds a
            // single space on every row.
            string query = "SELECT Props.PropName AS BusinessComponentPropertyName, ";
            query += " dc.BaseTable as TableName, propRelation.PropName AS ColumnName, ";
            query += " Props.Description, Props.Caption, Props.CaptionTermID AS TermID, Props.BrowseID, 0 AS ReadOnly,";
            query += " Props.DefaultValue, PropType.PropPrecision AS ColumnSize, PropType.PropScale AS ColumnScale, PropType.NumericString,";
            query += "PropType.AutoIncrement, PropType.ZeroIsNull, BasicType.BasicTypeName as DataType, (CASE WHEN dcr.CompRelationTypeId = 0 AND ";
            query += "PropRelation.PropRelationStateId = 1 THEN 'True' ELSE 'False' END) AS IsKey, (CASE WHEN Props.NoEmpty IN (1,3) THEN 1 ELSE 0 END)";
            query += "AS Required, (CASE WHEN dcr.CompRelationTypeId = 0 THEN 1 ELSE 0 END) AS MainTable, ' ' AS SynchMasterPropertyName";
            query += " FROM ebcComponents mbc INNER JOIN ebcComponents bc ON bc.CompID IN ";
            query += "(SELECT mbc.compid as CompID ";
            query += " UNION ";
            query += "SELECT CompId2 AS CompID FROM ebcComponentRelations ";
            query += "WHERE CompId1 = mbc.CompId AND CompRelationTypeId = 14 AND Enabled = 1 ";
            query += "UNION ";
            query += "SELECT CompId1 as CompID FROM ebcComponentRelations WHERE CompId2 = mbc.CompId AND CompRelationTypeId = 15 AND Enabled = 1) ";
            query += "INNER JOIN ebcComponentRelations dcr ON dcr.CompId1 = bc.CompId AND dcr.CompRelationTypeId IN (0,2) AND dcr.Enabled = 1 ";
            query += "INNER JOIN ebcComponents dc ON dc.CompId = dcr.CompId2 INNER JOIN ebcPropRelations PropRelation ON ";
            query += "PropRelation.CompRelationId = dcr.CompRelationId AND PropRelation.PropRelationTypeId = 0 INNER JOIN ebcProps Props ON ";
            query += "Props.PropId = PropRelation.PropId INNER JOIN ebcPropTypes PropType ON PropType.PropTypeId = Props.PropTypeId INNER JOIN ";
            query += "ebcBasicTypes BasicType ON BasicType.BasicTypeId = PropType.BasicTypeId WHERE mbc.ComponentName = ? AND mbc.ComponentTypeId = 0 and bc.ComponentTypeId = 0 AND NOT EXISTS(SELECT CompId FROM ebcComponents mdc ";
            query += "INNER JOIN ebcComponentRelations mdcr ON mdcr.CompId2 = mdc.CompId AND mdcr.CompRelationTypeId = 0 WHERE ";
            // This NOT EXISTS drops a type-2 relation whose data component is also the target of
            // some type-0 relation, so such a data component is not listed again through the
            // type-2 link.
            query += "mdc.CompId = dcr.CompId2 AND mdc.ComponentTypeId = 2 AND dcr.CompRelationTypeId = 2 AND dcr.Enabled = 1) AND ";
            query += "(PropRelation.PropRelationStateId = 1 OR NOT EXISTS(SELECT pr.proprelationid FROM EbcPropRelations pr WHERE pr.Comprelationid = dcr.comprelationid AND pr.PropRelationTypeId = 0 AND pr.PropRelationStateId = 1 ";
            // Ordering by relation type first puts all type-0 rows before type-2 rows, each group
            // sorted by property name.
            query += "AND Pr.PropId = Props.PropId)) ORDER BY dcr.CompRelationTypeID, Props.PropName";

            DataSet dataset = new DataSet("Topic");
            OleDbCommand command = new OleDbCommand(query, connection);

            OleDbParameter relationParameter = new OleDbParameter();
            relationParameter.ParameterName = "@BusinessComponent";
            relationParameter.OleDbType = OleDbType.VarWChar;
            relationParameter.Size = 30;
            relationParameter.Value = topicName;

            command.Parameters.Add(relationParameter);
            connection.Open();

            OleDbDataAdapter adapter = new OleDbDataAdapter(command);
            adapter.Fill(dataset);
            connection.Close();

            // Errors from Open or Fill propagate to the caller; there is no empty-table fallback
            // in this method.
            return dataset.Tables[0];
        }

        #endregion
    }
}
