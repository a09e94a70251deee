// Stand-in for System.Data.OleDb's connection and schema rowsets, built into EasiReports only off
// Windows, where Mono has no OLE DB. It opens the SQLite file that the OLE DB connection string's
// Data Source names, through Mono.Data.Sqlite, and reads the schema from SQLite's own catalogue.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Primary_Keys = new Guid("c8b522c5-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Foreign_Keys = new Guid("c8b522c4-5cf3-11ce-ade5-00aa0044773d");
	}

	internal class OleDbConnection : IDisposable
	{
		private const string m_sTables = "SELECT name AS TABLE_NAME, CASE WHEN name LIKE 'sqlite\\_%' ESCAPE '\\' THEN 'SYSTEM TABLE'"
			+ " ELSE upper(type) END AS TABLE_TYPE FROM sqlite_master WHERE type IN ('table', 'view') ORDER BY name";
		private const string m_sColumns = "SELECT @table AS TABLE_NAME, name AS COLUMN_NAME, cid + 1 AS ORDINAL_POSITION,"
			+ " dflt_value IS NOT NULL AS COLUMN_HASDEFAULT, dflt_value AS COLUMN_DEFAULT, \"notnull\" = 0 AS IS_NULLABLE,"
			+ " type AS TYPE_NAME FROM pragma_table_info(@table)";
		private const string m_sPrimaryKeys = "SELECT @table AS TABLE_NAME, name AS COLUMN_NAME, pk AS ORDINAL"
			+ " FROM pragma_table_info(@table) WHERE pk > 0";
		// A key that names no column refers to the primary key of the referenced table.
		private const string m_sForeignKeys = "SELECT \"table\" AS PK_TABLE_NAME, coalesce(\"to\", (SELECT name FROM"
			+ " pragma_table_info(\"table\") WHERE pk = seq + 1)) AS PK_COLUMN_NAME, @table AS FK_TABLE_NAME,"
			+ " \"from\" AS FK_COLUMN_NAME, seq + 1 AS ORDINAL, on_update AS UPDATE_RULE, on_delete AS DELETE_RULE"
			+ " FROM pragma_foreign_key_list(@table)";

		private SqliteConnection m_connection;

		public OleDbConnection(string sConnection)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = sConnection;
			object oSource;
			builder.TryGetValue("Data Source", out oSource);
			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = oSource as string;
			// As with the provider, a database that does not exist fails to open; none is made.
			sqlite.FailIfMissing = true;
			m_connection = new SqliteConnection(sqlite.ToString());
		}

		public void Open()
		{
			m_connection.Open();
		}

		public void Close()
		{
			m_connection.Close();
		}

		public void Dispose()
		{
			m_connection.Dispose();
		}

		public OleDbCommand CreateCommand()
		{
			return new OleDbCommand(m_connection.CreateCommand());
		}

		/// <summary>
		/// The schema rowset under the OLE DB column names; restrictions are not applied.
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable tables = Load(new DataTable(), m_sTables, null);
			if (schema == OleDbSchemaGuid.Tables) return tables;

			string sQuery = m_sForeignKeys;
			if (schema == OleDbSchemaGuid.Columns) sQuery = m_sColumns;
			if (schema == OleDbSchemaGuid.Primary_Keys) sQuery = m_sPrimaryKeys;
			DataTable result = new DataTable();
			foreach (DataRow table in tables.Rows)
			{
				Load(result, sQuery, (string)table["TABLE_NAME"]);
			}
			if (schema == OleDbSchemaGuid.Columns)
			{
				result.Columns.Add("DATA_TYPE", typeof(int));
				foreach (DataRow column in result.Rows)
				{
					column["DATA_TYPE"] = DataType(column["TYPE_NAME"] as string);
				}
			}
			return result;
		}

		private DataTable Load(DataTable result, string sQuery, string sTable)
		{
			using (SqliteCommand command = m_connection.CreateCommand())
			{
				command.CommandText = sQuery;
				command.Parameters.AddWithValue("@table", sTable);
				// Read row by row: DataTable.Load asks for column metadata, which SQLite has not got
				// for the pragma functions.
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++)
					{
						if (!result.Columns.Contains(reader.GetName(i))) result.Columns.Add(reader.GetName(i));
					}
					while (reader.Read())
					{
						DataRow row = result.NewRow();
						for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.GetValue(i);
						result.Rows.Add(row);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The OLE DB type number for a declared column type, after SQLite's own affinity rules
		/// with Access's names added.
		/// </summary>
		internal static int DataType(string sDeclared)
		{
			string s = (sDeclared == null) ? "" : sDeclared.ToUpperInvariant();
			if (s.Contains("DATE") || s.Contains("TIME")) return (int)OleDbType.Date;
			if (s.Contains("BOOL") || s == "BIT" || s == "YESNO") return (int)OleDbType.Boolean;
			if (s.Contains("MONEY") || s.Contains("CURRENCY")) return (int)OleDbType.Currency;
			if (s.Contains("GUID") || s.Contains("UNIQUEIDENTIFIER")) return (int)OleDbType.Guid;
			if (s.Contains("INT") || s == "COUNTER" || s == "AUTOINCREMENT") return (int)OleDbType.Integer;
			if (s.Contains("CHAR") || s.Contains("CLOB") || s.Contains("TEXT") || s == "MEMO") return (int)OleDbType.WChar;
			if (s == "" || s.Contains("BLOB") || s.Contains("BINARY")) return (int)OleDbType.Binary;
			if (s.Contains("REAL") || s.Contains("FLOA") || s.Contains("DOUB")) return (int)OleDbType.Double;
			return (int)OleDbType.Numeric;
		}
	}
}
