/*
 * Reads the schema of a database behind an OLE DB connection string and hands it out as typed
 * records. A caller sets Connection, directly or from the text PromptForConnection returns, and
 * then calls Interrogate. Interrogate opens the database once and copies the Tables, Columns,
 * Primary_Keys and Foreign_Keys schema rowsets into four row arrays. The count and index members
 * then read only those arrays and do not touch the database again. Each index call wraps one row
 * in a new CRowInfo, which implements all four record interfaces over whatever columns that row's
 * rowset carries.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using EasiReports;

namespace EasiReportsMetadata
{
	#region Interfaces
	/// <summary>
	/// Reads the tables, columns and keys of the database behind an OLE DB connection string.
	/// </summary>
	public interface IMetadata
	{
		bool PromptForConnection(out string sConnection);
		/// <summary>
		/// Must hold a connection string before Interrogate is called. Setting it again leaves the
		/// earlier results in place until the next Interrogate that succeeds.
		/// </summary>
		string Connection { get; set; }
		/// <summary>
		/// False when the connection cannot be opened.
		/// </summary>
		bool Interrogate();
		/// <summary>
		/// Each index runs from 0 to its Count minus 1. Every Count is 0 until an Interrogate
		/// succeeds.
		/// </summary>
		int TableCount { get; }
		ITableInfo Table(int i);
		int ColumnCount { get; }
		IColumnInfo Column(int i);
		int PrimaryKeyCount { get; }
		IPrimaryKeyInfo PrimaryKey(int i);
		int ForeignKeyCount { get; }
		IForeignKeyInfo ForeignKey(int i);
	}

	/// <summary>
	/// A row of the OLE DB Tables rowset.
	/// </summary>
	public interface ITableInfo
	{
		string Catalog { get; }
		string Schema { get; }
		string Name { get; }
		string Type { get; }
		Guid guidTable { get; }
		string Description { get; }
	}

	/// <summary>
	/// A row of the OLE DB Columns rowset. ColumnHasDefault and IsNullable are 0 for false.
	/// </summary>
	public interface IColumnInfo
	{
		string TableCatalog { get; }
		string TableSchema { get; }
		string TableName { get; }
		string ColumnName { get; }
		Guid guidColumn { get; }
		uint ColumnPropID { get; }
		uint OrdinalPosition { get; }
		int ColumnHasDefault { get; }
		string ColumnDefault { get; }
		uint ColumnFlags { get; }
		int IsNullable { get; }
		ushort DataType { get; }
		Guid guidType { get; }
		uint MaxLength { get; }
		uint OctetLength { get; }
		ushort NumericPrecision { get; }
		short NumericScale { get; }
		uint DateTimePrecision { get; }
		string CharSetCatalog { get; }
		string CharSetSchema { get; }
		string CharSetName { get; }
		string CollationCatalog { get; }
		string CollationSchema { get; }
		string CollationName { get; }
		string DomainCatalog { get; }
		string DomainSchema { get; }
		string DomainName { get; }
		string Description { get; }
	}

	/// <summary>
	/// A row of the OLE DB Primary_Keys rowset.
	/// </summary>
	public interface IPrimaryKeyInfo
	{
		string TableCatalog { get; }
		string TableSchema { get; }
		string TableName { get; }
		string ColumnName { get; }
		Guid guidColumn { get; }
		uint ColumnPropID { get; }
		uint Ordinal { get; }
	}

	/// <summary>
	/// A row of the OLE DB Foreign_Keys rowset.
	/// </summary>
	public interface IForeignKeyInfo
	{
		string PKTableCatalog { get; }
		string PKTableSchema { get; }
		string PKTableName { get; }
		string PKColumnName { get; }
		Guid guidPKColumn { get; }
		uint PKColumnPropID { get; }
		string FKTableCatalog { get; }
		string FKTableSchema { get; }
		string FKTableName { get; }
		string FKColumnName { get; }
		Guid guidFKColumn { get; }
		uint FKColumnPropID { get; }
		uint Ordinal { get; }
		string UpdateRule { get; }
		string DeleteRule { get; }
	}
	#endregion

	#region CMetadata
	/// <summary>
	/// Fills its four lists from the OLE DB schema rowsets of the connection.
	/// </summary>
	public class CMetadata : IMetadata
	{
		private string m_sConnection = null;
		/// <summary>
		/// The four arrays start empty rather than null, so the counts read 0 before the first
		/// successful Interrogate and after a failed first one.
		/// </summary>
		private DataRow[] m_arTables = new DataRow[0];
		private DataRow[] m_arColumns = new DataRow[0];
		private DataRow[] m_arPrimaryKeys = new DataRow[0];
		private DataRow[] m_arForeignKeys = new DataRow[0];

		public string Connection
		{
			get { return m_sConnection; }
			set { m_sConnection = value; }
		}

		/// <summary>
		/// On OK the result is true and sConnection holds the dialog's text. On Cancel the result
		/// is false and sConnection is null. Connection is not set here either way.
		/// </summary>
		public bool PromptForConnection(out string sConnection)
		{
			sConnection = null;
			// The dialog opens with the provider part of the string filled in, ending at "Data
			// Source=".
			CDlgEditText dlg = new CDlgEditText("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=");
			dlg.Text = "Connection String";
			if (dlg.ShowDialog() != DialogResult.OK) return false;
			sConnection = dlg.text;
			return true;
		}

		public bool Interrogate()
		{
			// When Open fails, the connection is disposed here because the using block below is
			// never reached. The four arrays then keep whatever they held before.
			OleDbConnection connection = new OleDbConnection(m_sConnection);
			try {
				// Any exception from Open counts as failure, for example a file that does not
				// exist.
				connection.Open();
			}
			catch (Exception) {
				connection.Dispose();
				return false;
			}
			using (connection) {
				// Tables and views only: system tables and other kinds are left out.
				m_arTables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Select("TABLE_TYPE = 'TABLE' OR TABLE_TYPE = 'VIEW'");
				m_arColumns = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, null).Select();
				m_arPrimaryKeys = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, null).Select();
				m_arForeignKeys = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, null).Select();
			}
			return true;
		}

		public int TableCount { get { return m_arTables.Length; } }
		/// <summary>
		/// Each call builds a new CRowInfo over the same row. An index outside 0 to TableCount
		/// minus 1 throws IndexOutOfRangeException from the array.
		/// </summary>
		public ITableInfo Table(int i) { return new CRowInfo(m_arTables[i]); }
		public int ColumnCount { get { return m_arColumns.Length; } }
		public IColumnInfo Column(int i) { return new CRowInfo(m_arColumns[i]); }
		public int PrimaryKeyCount { get { return m_arPrimaryKeys.Length; } }
		public IPrimaryKeyInfo PrimaryKey(int i) { return new CRowInfo(m_arPrimaryKeys[i]); }
		public int ForeignKeyCount { get { return m_arForeignKeys.Length; } }
		public IForeignKeyInfo ForeignKey(int i) { return new CRowInfo(m_arForeignKeys[i]); }
	}
	#endregion

	#region CRowInfo
	/// <summary>
	/// One schema rowset row, read under its OLE DB column names. A column the rowset lacks, or a
	/// null in it, reads as null, zero or Guid.Empty.
	/// </summary>
	internal class CRowInfo : ITableInfo, IColumnInfo, IPrimaryKeyInfo, IForeignKeyInfo
	{
		private DataRow m_row;

		public CRowInfo(DataRow row)
		{
			m_row = row;
		}

		/// <summary>
		/// The existence check comes first because DataRow's string indexer throws for a column
		/// name the table lacks. DBNull becomes null so that every helper below shares one empty
		/// case.
		/// </summary>
		private object Value(string sColumn)
		{
			if (!m_row.Table.Columns.Contains(sColumn) || m_row[sColumn] is DBNull) return null;
			return m_row[sColumn];
		}
		/// <summary>
		/// The "as" cast also gives null when the value is present but is not a string.
		/// </summary>
		private string String(string sColumn) { return Value(sColumn) as string; }
		/// <summary>
		/// A value that is present must be a boxed Guid; any other type throws
		/// InvalidCastException.
		/// </summary>
		private Guid Guid(string sColumn) { object o = Value(sColumn); return o == null ? System.Guid.Empty : (Guid)o; }
		/// <summary>
		/// Convert.ToUInt32 turns null into 0. A negative stored value, for example -1, throws
		/// OverflowException.
		/// </summary>
		private uint UInt(string sColumn) { return Convert.ToUInt32(Value(sColumn)); }

		/// <summary>
		/// The table record and the column and key records read the same TABLE_* columns under
		/// different property names.
		/// </summary>
		public string Catalog { get { return String("TABLE_CATALOG"); } }
		public string Schema { get { return String("TABLE_SCHEMA"); } }
		public string Name { get { return String("TABLE_NAME"); } }
		public string Type { get { return String("TABLE_TYPE"); } }
		public Guid guidTable { get { return Guid("TABLE_GUID"); } }
		public string Description { get { return String("DESCRIPTION"); } }

		public string TableCatalog { get { return String("TABLE_CATALOG"); } }
		public string TableSchema { get { return String("TABLE_SCHEMA"); } }
		public string TableName { get { return String("TABLE_NAME"); } }
		public string ColumnName { get { return String("COLUMN_NAME"); } }
		public Guid guidColumn { get { return Guid("COLUMN_GUID"); } }
		public uint ColumnPropID { get { return UInt("COLUMN_PROPID"); } }
		public uint OrdinalPosition { get { return UInt("ORDINAL_POSITION"); } }
		/// <summary>
		/// Convert.ToInt32 turns a boolean true into 1, and false or null into 0. IsNullable below
		/// is read the same way.
		/// </summary>
		public int ColumnHasDefault { get { return Convert.ToInt32(Value("COLUMN_HASDEFAULT")); } }
		public string ColumnDefault { get { return String("COLUMN_DEFAULT"); } }
		public uint ColumnFlags { get { return UInt("COLUMN_FLAGS"); } }
		public int IsNullable { get { return Convert.ToInt32(Value("IS_NULLABLE")); } }
		/// <summary>
		/// A value outside 0 to 65535 throws OverflowException.
		/// </summary>
		public ushort DataType { get { return Convert.ToUInt16(Value("DATA_TYPE")); } }
		public Guid guidType { get { return Guid("TYPE_GUID"); } }
		public uint MaxLength { get { return UInt("CHARACTER_MAXIMUM_LENGTH"); } }
		public uint OctetLength { get { return UInt("CHARACTER_OCTET_LENGTH"); } }
		public ushort NumericPrecision { get { return Convert.ToUInt16(Value("NUMERIC_PRECISION")); } }
		/// <summary>
		/// Read as a signed 16-bit number, so a stored null gives 0.
		/// </summary>
		public short NumericScale { get { return Convert.ToInt16(Value("NUMERIC_SCALE")); } }
		public uint DateTimePrecision { get { return UInt("DATETIME_PRECISION"); } }
		public string CharSetCatalog { get { return String("CHARACTER_SET_CATALOG"); } }
		public string CharSetSchema { get { return String("CHARACTER_SET_SCHEMA"); } }
		public string CharSetName { get { return String("CHARACTER_SET_NAME"); } }
		public string CollationCatalog { get { return String("COLLATION_CATALOG"); } }
		public string CollationSchema { get { return String("COLLATION_SCHEMA"); } }
		public string CollationName { get { return String("COLLATION_NAME"); } }
		public string DomainCatalog { get { return String("DOMAIN_CATALOG"); } }
		public string DomainSchema { get { return String("DOMAIN_SCHEMA"); } }
		public string DomainName { get { return String("DOMAIN_NAME"); } }

		/// <summary>
		/// Shared by IPrimaryKeyInfo and IForeignKeyInfo, because both rowsets name a column's
		/// place in its key ORDINAL.
		/// </summary>
		public uint Ordinal { get { return UInt("ORDINAL"); } }

		public string PKTableCatalog { get { return String("PK_TABLE_CATALOG"); } }
		public string PKTableSchema { get { return String("PK_TABLE_SCHEMA"); } }
		public string PKTableName { get { return String("PK_TABLE_NAME"); } }
		public string PKColumnName { get { return String("PK_COLUMN_NAME"); } }
		public Guid guidPKColumn { get { return Guid("PK_COLUMN_GUID"); } }
		public uint PKColumnPropID { get { return UInt("PK_COLUMN_PROPID"); } }
		public string FKTableCatalog { get { return String("FK_TABLE_CATALOG"); } }
		public string FKTableSchema { get { return String("FK_TABLE_SCHEMA"); } }
		public string FKTableName { get { return String("FK_TABLE_NAME"); } }
		public string FKColumnName { get { return String("FK_COLUMN_NAME"); } }
		public Guid guidFKColumn { get { return Guid("FK_COLUMN_GUID"); } }
		public uint FKColumnPropID { get { return UInt("FK_COLUMN_PROPID"); } }
		public string UpdateRule { get { return String("UPDATE_RULE"); } }
		public string DeleteRule { get { return String("DELETE_RULE"); } }
	}
	#endregion
}
