/*
 * Holds a database schema in memory and serializes it. Interrogate asks an
 * EasiReportsMetadata.CMetadata reader for tables, columns, primary keys and foreign keys, copies
 * each record into the nested serializable classes, and files them under m_htTables. Tables are
 * keyed by upper-cased name, and each TableItem owns a column list, a primary key list and a
 * hashtable of foreign key lists keyed by the upper-cased foreign table name. Tables must be added
 * before their columns and keys, because each Add method drops an entry whose table is not yet
 * present. Both constructors need CLicense.sbRun to be true already, so CLicense.Set must have
 * succeeded first.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization;
using EasiReportsMetadata;
namespace EasiReports {
	/// <summary>
	/// Summary description for CMetadata.
	/// </summary>
	/// 
	[Serializable()]
	public class CMetadata : IMetadata, ISerializable
	{
		/// <summary>
		/// The license flag is static and is set only by CLicense.Set, so until Set has granted a
		/// run, creating the metadata fails with a LicenseException.
		/// </summary>
		public CMetadata()
		{
			if (!CLicense.sbRun) throw new System.ComponentModel.LicenseException(typeof(CMetadata));
			}

		/// <summary>
		/// Writes a version of 1 and then the whole table hashtable, so each TableItem inside it
		/// goes through its own GetObjectData. A SerializationException is shown in a message box
		/// instead of being passed to the caller.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			try {
				info.AddValue("MetadataVersion", 1);
				info.AddValue("htTables", m_htTables);
				} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
			}
		/// <summary>
		/// Deserialization constructor, with the same license check as the default one. If reading
		/// fails, a message box shows the error and m_htTables keeps the empty hashtable from its
		/// initializer, or becomes null when the stored value is not a Hashtable.
		/// </summary>
		public CMetadata(SerializationInfo info, StreamingContext context)
		{
			if (!CLicense.sbRun) throw new System.ComponentModel.LicenseException(typeof(CMetadata));
			try {
				// The version is read only so that a missing entry fails here; its value is not
				// used.
				info.GetInt32("MetadataVersion");
				m_htTables = info.GetValue("htTables", typeof(System.Collections.Hashtable)) as System.Collections.Hashtable;
				} catch (Exception e) { MessageBox.Show(e.ToString()); }
			}

		/// <summary>
		/// Upper-cased table name mapped to its TableItem; Interrogate and deserialization replace
		/// it wholesale.
		/// </summary>
		System.Collections.Hashtable m_htTables = new System.Collections.Hashtable();

		/// <summary>
		/// TableInfo
		/// </summary>
		[Serializable()]
		public class TableInfo : ISerializable
		{
			/// <summary>
			/// Copies a reader's table record field by field into a serializable form.
			/// </summary>
			public TableInfo(ITableInfo t)
			{
				Catalog = t.Catalog;
				Schema = t.Schema;
				Name = t.Name;
				Type = t.Type;
				guidTable = t.guidTable;
				Description = t.Description;
				}
			/// <summary>
			/// Copy constructor; TableItem uses it to turn a TableInfo into a table entry that can
			/// also hold columns and keys.
			/// </summary>
			public TableInfo(TableInfo t)
			{
				Catalog = t.Catalog;
				Schema = t.Schema;
				Name = t.Name;
				Type = t.Type;
				guidTable = t.guidTable;
				Description = t.Description;
				}

			/// <summary>
			/// Writes version 1 and every table field; TableItem calls this first and then appends
			/// its own entries to the same SerializationInfo, so the names here and there must not
			/// clash.
			/// </summary>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				try {
					info.AddValue("TableInfoVersion", 1);
					info.AddValue("Catalog", Catalog);
					info.AddValue("Schema", Schema);
					info.AddValue("Name", Name);
					info.AddValue("Type", Type);
					info.AddValue("guidTable", guidTable);
					info.AddValue("Description", Description);
					} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
				}
			/// <summary>
			/// Reads the fields back by the names GetObjectData wrote. A missing name stops reading
			/// at that point and shows a message box, so the later fields keep their default
			/// values.
			/// </summary>
			public TableInfo(SerializationInfo info, StreamingContext context)
			{
				try {
					info.GetInt32("TableInfoVersion");
					Catalog = info.GetString("Catalog");
					Schema = info.GetString("Schema");
					Name = info.GetString("Name");
					Type = info.GetString("Type");
					guidTable = (System.Guid)info.GetValue("guidTable", typeof(System.Guid));
					Description = info.GetString("Description");
					} catch (Exception e) { MessageBox.Show(e.ToString()); }
				}
			public string Catalog;
			public string Schema;
			public string Name;
			public string Type;
			public System.Guid guidTable;
			public string Description;
			}

		/// <summary>
		/// class TableItem
		/// </summary>
		[Serializable()]
		public class TableItem : TableInfo, ISerializable 
		{

			/// <summary>
			/// AddTable is where these entries are created, from a TableInfo.
			/// </summary>
			public TableItem(TableInfo t) : base(t) {}

			/// <summary>
			/// Declared new, hiding the TableInfo method; because TableItem lists ISerializable
			/// again, the interface maps to this method, so a serializer reaches it, and it calls
			/// the base first to write the table fields.
			/// </summary>
			public new void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info,context);
				try {
					info.AddValue("TableItemVersion", 1);
					info.AddValue("Columns", Columns);
					info.AddValue("PrimaryKeys", PrimaryKeys);
					info.AddValue("ForeignKeys", ForeignKeys);
					} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
				}

			/// <summary>
			/// Runs the TableInfo deserialization constructor first, then restores the three
			/// collections; if one fails to read, the rest keep their empty initial values, and a
			/// stored value of the wrong type becomes null through the as cast.
			/// </summary>
			public TableItem(SerializationInfo info, StreamingContext context) : base(info,context)
			{
				try {
					info.GetInt32("TableItemVersion");
					Columns = info.GetValue("Columns", typeof(System.Collections.ArrayList)) as System.Collections.ArrayList;
					PrimaryKeys = info.GetValue("PrimaryKeys", typeof(System.Collections.ArrayList)) as System.Collections.ArrayList;
					ForeignKeys = info.GetValue("ForeignKeys", typeof(System.Collections.Hashtable)) as System.Collections.Hashtable;
					} catch (Exception e) { MessageBox.Show(e.ToString()); }
				}

			public System.Collections.ArrayList Columns = new System.Collections.ArrayList(); 
			public System.Collections.ArrayList PrimaryKeys = new System.Collections.ArrayList();
			/// <summary>
			/// Each list holds the ForeignKeyInfo records added by AddForeignKey for this table as
			/// the primary side and one foreign table.
			/// </summary>
			public System.Collections.Hashtable ForeignKeys = new System.Collections.Hashtable(); // keyed on the FK table name
			
			}
		
		/// <summary>
		/// class ColumnInfo
		/// </summary>
		[Serializable()]
		public class ColumnInfo : ISerializable
		{
			/// <summary>
			/// Copies a reader's column record; ColumnHasDefault and IsNullable arrive as numbers
			/// and become bools here, any nonzero value meaning true.
			/// </summary>
			public ColumnInfo(IColumnInfo c)
			{
				TableCatalog = c.TableCatalog;
				TableSchema = c.TableSchema;
				TableName = c.TableName;
				ColumnName = c.ColumnName;
				guidColumn = c.guidColumn;
				ColumnPropID = c.ColumnPropID;
				OrdinalPosition = c.OrdinalPosition;
				ColumnHasDefault = c.ColumnHasDefault != 0;
				ColumnDefault = c.ColumnDefault;
				ColumnFlags = c.ColumnFlags;
				IsNullable = c.IsNullable != 0; 
				DataType = c.DataType;
				guidType = c.guidType;
				MaxLength = c.MaxLength;
				OctetLength = c.OctetLength;
				NumericPrecision = c.NumericPrecision;
				NumericScale = c.NumericScale;
				DateTimePrecision = c.DateTimePrecision;
				CharSetCatalog = c.CharSetCatalog;
				CharSetSchema = c.CharSetSchema;
				CharSetName = c.CharSetName;
				CollationCatalog = c.CollationCatalog;
				CollationSchema = c.CollationSchema;
				CollationName = c.CollationName;
				DomainCatalog = c.DomainCatalog;
				DomainSchema = c.DomainSchema;
				DomainName = c.DomainName;
				Description = c.Description;
				}

			/// <summary>
			/// Writes version 1 and all 28 column fields under their own field names.
			/// </summary>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				try {
					info.AddValue("ColumnInfoVersion", 1);
					info.AddValue("TableCatalog", TableCatalog);
					info.AddValue("TableSchema", TableSchema);
					info.AddValue("TableName", TableName);
					info.AddValue("ColumnName", ColumnName);
					info.AddValue("guidColumn", guidColumn);
					info.AddValue("ColumnPropID", ColumnPropID);
					info.AddValue("OrdinalPosition", OrdinalPosition);
					info.AddValue("ColumnHasDefault", ColumnHasDefault);
					info.AddValue("ColumnDefault", ColumnDefault);
					info.AddValue("ColumnFlags", ColumnFlags);
					info.AddValue("IsNullable", IsNullable);
					info.AddValue("DataType", DataType);
					info.AddValue("guidType", guidType);
					info.AddValue("MaxLength", MaxLength);
					info.AddValue("OctetLength", OctetLength);
					info.AddValue("NumericPrecision", NumericPrecision);
					info.AddValue("NumericScale", NumericScale);
					info.AddValue("DateTimePrecision", DateTimePrecision);
					info.AddValue("CharSetCatalog", CharSetCatalog);
					info.AddValue("CharSetSchema", CharSetSchema);
					info.AddValue("CharSetName", CharSetName);
					info.AddValue("CollationCatalog", CollationCatalog);
					info.AddValue("CollationSchema", CollationSchema);
					info.AddValue("CollationName", CollationName);
					info.AddValue("DomainCatalog", DomainCatalog);
					info.AddValue("DomainSchema", DomainSchema);
					info.AddValue("DomainName", DomainName);
					info.AddValue("Description", Description);
					} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
				}
			/// <summary>
			/// Reads the fields back in the order they were written; a failure shows a message box
			/// and stops reading, so the remaining fields keep their defaults.
			/// </summary>
			public ColumnInfo(SerializationInfo info, StreamingContext context)
			{
				try {
					info.GetInt32("ColumnInfoVersion");
					TableCatalog = info.GetString("TableCatalog");
					TableSchema = info.GetString("TableSchema");
					TableName = info.GetString("TableName");
					ColumnName = info.GetString("ColumnName");
					guidColumn = (System.Guid)info.GetValue("guidColumn", typeof(System.Guid));
					ColumnPropID = info.GetUInt32("ColumnPropID");
					OrdinalPosition = info.GetUInt32("OrdinalPosition");
					ColumnHasDefault = info.GetBoolean("ColumnHasDefault");
					ColumnDefault = info.GetString("ColumnDefault");
					ColumnFlags = info.GetUInt32("ColumnFlags");
					IsNullable = info.GetBoolean("IsNullable"); 
					DataType = info.GetUInt16("DataType");
					guidType = (System.Guid)info.GetValue("guidType", typeof(System.Guid));
					MaxLength = info.GetUInt32("MaxLength");
					OctetLength = info.GetUInt32("OctetLength");
					NumericPrecision = info.GetUInt16("NumericPrecision");
					NumericScale = info.GetInt16("NumericScale");
					DateTimePrecision = info.GetUInt32("DateTimePrecision");
					CharSetCatalog = info.GetString("CharSetCatalog");
					CharSetSchema = info.GetString("CharSetSchema");
					CharSetName = info.GetString("CharSetName");
					CollationCatalog = info.GetString("CollationCatalog");
					CollationSchema = info.GetString("CollationSchema");
					CollationName = info.GetString("CollationName");
					DomainCatalog = info.GetString("DomainCatalog");
					DomainSchema = info.GetString("DomainSchema");
					DomainName = info.GetString("DomainName");
					Description = info.GetString("Description");
					} catch (Exception e) { MessageBox.Show(e.ToString()); }
				}



			public string TableCatalog;
			public string TableSchema;
			/// <summary>
			/// AddColumn uses this name, upper-cased, to find the owning TableItem.
			/// </summary>
			public string TableName;
			/// <summary>
			/// GetColumn compares this name exactly, so its case matters for lookups.
			/// </summary>
			public string ColumnName;
			public System.Guid guidColumn;
			public ulong ColumnPropID;
			public ulong OrdinalPosition;
			public bool ColumnHasDefault;
			public string ColumnDefault;
			public ulong ColumnFlags;
			public bool IsNullable; 
			public ushort DataType;
			public System.Guid guidType;
			public ulong MaxLength;
			public ulong OctetLength;
			public ushort NumericPrecision;
			public short NumericScale;
			public ulong DateTimePrecision;
			public string CharSetCatalog;
			public string CharSetSchema;
			public string CharSetName;
			public string CollationCatalog;
			public string CollationSchema;
			public string CollationName;
			public string DomainCatalog;
			public string DomainSchema;
			public string DomainName;
			public string Description;
		}

		/// <summary>
		/// PrimaryKeyInfo
		/// </summary>
		[Serializable()]
		public class PrimaryKeyInfo : ISerializable
		{
			/// <summary>
			/// Copies a reader's primary key record; TableName decides which TableItem
			/// AddPrimaryKey files it under.
			/// </summary>
			public PrimaryKeyInfo(IPrimaryKeyInfo k)
			{
				TableCatalog = k.TableCatalog;
				TableSchema = k.TableSchema;
				TableName = k.TableName;
				ColumnName = k.ColumnName;
				guidColumn = k.guidColumn;
				ColumnPropID = k.ColumnPropID;
				Ordinal = k.Ordinal;
				}

			/// <summary>
			/// Writes version 1 and the seven key fields.
			/// </summary>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				try {
					info.AddValue("PrimaryKeyInfoVersion", 1);
					info.AddValue("TableCatalog", TableCatalog);
					info.AddValue("TableSchema", TableSchema);
					info.AddValue("TableName", TableName);
					info.AddValue("ColumnName", ColumnName);
					info.AddValue("guidColumn", guidColumn);
					info.AddValue("ColumnPropID", ColumnPropID);
					info.AddValue("Ordinal", Ordinal);
					} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
				}
			/// <summary>
			/// Reads the fields back by name; a failure shows a message box and leaves later fields
			/// at their defaults.
			/// </summary>
			public PrimaryKeyInfo(SerializationInfo info, StreamingContext context)
			{
				try {
					info.GetInt32("PrimaryKeyInfoVersion");
					TableCatalog = info.GetString("TableCatalog");
					TableSchema = info.GetString("TableSchema");
					TableName = info.GetString("TableName");
					ColumnName = info.GetString("ColumnName");
					guidColumn = (System.Guid)info.GetValue("guidColumn", typeof(System.Guid));
					ColumnPropID = info.GetUInt32("ColumnPropID");
					Ordinal = info.GetUInt32("Ordinal");
					} catch (Exception e) { MessageBox.Show(e.ToString()); }
				}

			public string TableCatalog;
			public string TableSchema;
			public string TableName;
			public string ColumnName;
			public System.Guid guidColumn;
			public ulong ColumnPropID;
			public ulong Ordinal;
			}

		/// <summary>
		/// Foreign key info
		/// </summary>
		[Serializable()]
		public class ForeignKeyInfo : ISerializable
		{
			/// <summary>
			/// Copies a reader's foreign key record; PKTableName picks the owning TableItem and
			/// FKTableName picks the list inside its ForeignKeys hashtable.
			/// </summary>
			public ForeignKeyInfo(IForeignKeyInfo k)
			{
				PKTableCatalog = k.PKTableCatalog;
				PKTableSchema = k.PKTableSchema;
				PKTableName = k.PKTableName;
				PKColumnName = k.PKColumnName;
				guidPKColumn = k.guidPKColumn;
				PKColumnPropID = k.PKColumnPropID;
				FKTableCatalog = k.FKTableCatalog;
				FKTableSchema = k.FKTableSchema;
				FKTableName = k.FKTableName;
				FKColumnName = k.FKColumnName;
				guidFKColumn = k.guidFKColumn;
				FKColumnPropID = k.FKColumnPropID;
				Ordinal = k.Ordinal;
				UpdateRule = k.UpdateRule;
				DeleteRule = k.DeleteRule;
				}

			/// <summary>
			/// Writes version 1 and all 15 foreign key fields.
			/// </summary>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				try {
					info.AddValue("ForeignKeyInfoVersion", 1);
					info.AddValue("PKTableCatalog", PKTableCatalog);
					info.AddValue("PKTableSchema", PKTableSchema);
					info.AddValue("PKTableName", PKTableName);
					info.AddValue("PKColumnName", PKColumnName);
					info.AddValue("guidPKColumn", guidPKColumn);
					info.AddValue("PKColumnPropID", PKColumnPropID);
					info.AddValue("FKTableCatalog", FKTableCatalog);
					info.AddValue("FKTableSchema", FKTableSchema);
					info.AddValue("FKTableName", FKTableName);
					info.AddValue("FKColumnName", FKColumnName);
					info.AddValue("guidFKColumn", guidFKColumn);
					info.AddValue("FKColumnPropID", FKColumnPropID);
					info.AddValue("Ordinal", Ordinal);
					info.AddValue("UpdateRule", UpdateRule);
					info.AddValue("DeleteRule", DeleteRule);
					} catch (SerializationException se) { MessageBox.Show(se.ToString()); }
				}
			/// <summary>
			/// Reads the fields back by name; a failure shows a message box and leaves later fields
			/// at their defaults.
			/// </summary>
			public ForeignKeyInfo(SerializationInfo info, StreamingContext context)
			{
				try {
					info.GetInt32("ForeignKeyInfoVersion");
					PKTableCatalog = info.GetString("PKTableCatalog");
					PKTableSchema = info.GetString("PKTableSchema");
					PKTableName = info.GetString("PKTableName");
					PKColumnName = info.GetString("PKColumnName");
					guidPKColumn = (System.Guid)info.GetValue("guidPKColumn", typeof(System.Guid));
					PKColumnPropID = info.GetUInt32("PKColumnPropID");
					FKTableCatalog = info.GetString("FKTableCatalog");
					FKTableSchema = info.GetString("FKTableSchema");
					FKTableName = info.GetString("FKTableName");
					FKColumnName = info.GetString("FKColumnName");
					guidFKColumn = (System.Guid)info.GetValue("guidFKColumn", typeof(System.Guid));
					FKColumnPropID = info.GetUInt32("FKColumnPropID");
					Ordinal = info.GetUInt32("Ordinal");
					UpdateRule = info.GetString("UpdateRule");
					DeleteRule = info.GetString("DeleteRule");
					} catch (Exception e) { MessageBox.Show(e.ToString()); }
				}
			public string PKTableCatalog;
			public string PKTableSchema;
			public string PKTableName;
			public string PKColumnName;
			public System.Guid guidPKColumn;
			public ulong PKColumnPropID;
			public string FKTableCatalog;
			public string FKTableSchema;
			public string FKTableName;
			public string FKColumnName;
			public System.Guid guidFKColumn;
			public ulong FKColumnPropID;
			public ulong Ordinal;
			public string UpdateRule;
			public string DeleteRule;
			}

		/// <summary>
		/// Prompt for a connection string
		/// </summary>
		public string PromptForConnection()
		{
			// Hands the prompt to a new reader and returns null when the reader reports failure,
			// otherwise the connection string it produced.
			EasiReportsMetadata.IMetadata im = new EasiReportsMetadata.CMetadata();
			string sConnection;
			if (!im.PromptForConnection(out sConnection)) return null;
			return sConnection;
			}

		/// <summary>
		/// Interrogate a database
		/// </summary>
		public bool Interrogate(string sConnection)
		{
			// Cleared before connecting, so after a failed interrogation the object holds an empty
			// table set rather than the earlier results.
			m_htTables = new System.Collections.Hashtable();

			EasiReportsMetadata.IMetadata im = new EasiReportsMetadata.CMetadata();
			im.Connection = sConnection;
			// On false nothing is copied. The loops below run in a fixed order: tables go in
			// first, because AddColumn, AddPrimaryKey and AddForeignKey discard records whose
			// table is not found.
			if (!im.Interrogate()) return false;

			// Add the tables
			for (int i=0; i<im.TableCount; i++) this.AddTable(new TableInfo(im.Table(i)));

			// Add the columns
			for (int i=0; i<im.ColumnCount; i++) this.AddColumn(new ColumnInfo(im.Column(i)));

			// Add the primary keys
			for (int i=0; i<im.PrimaryKeyCount; i++) this.AddPrimaryKey(new PrimaryKeyInfo(im.PrimaryKey(i)));

			// Add the foreign keys
			for (int i=0; i<im.ForeignKeyCount; i++) this.AddForeignKey(new ForeignKeyInfo(im.ForeignKey(i)));

			return true;
			}



	// Create the data structures
	public void AddTable(TableInfo TableInfo)
	{
		// A table name already present, compared without regard to case, is ignored, so the first
		// table with a given name wins.
		if (GetTable(TableInfo.Name) != null) return;
		TableItem item = new TableItem(TableInfo);
		// The key is the upper-cased name, so "Orders" and "ORDERS" share the key "ORDERS".
		m_htTables.Add(item.Name.ToUpper(), item);
	}

	public void AddColumn(ColumnInfo c)
	{
		// Skips a column whose name already exists in that table, matched exactly; GetColumn also
		// returns null for an unknown table, which the lookup below handles.
		if (GetColumn(c.TableName,c.ColumnName) != null) return;

		TableItem item = (TableItem)m_htTables[c.TableName.ToUpper()];
		// A column whose table was never added is dropped without notice.
		if (item == null) return;
		item.Columns.Add(c);
	}

	public void AddPrimaryKey(PrimaryKeyInfo k)
	{
		// No duplicate check here, so the same key column added twice appears twice in the list; a
		// key for an unknown table is dropped.
		TableItem item = (TableItem)m_htTables[k.TableName.ToUpper()];
		if (item == null) return;
		item.PrimaryKeys.Add(k);
	}

	/// <summary>
	/// Returns the list for the Primary and Foreign table pair, creating an empty one under the
	/// upper-cased Foreign name on first use; returns null only when the Primary table is unknown.
	/// </summary>
	private System.Collections.ArrayList GetCreateForeignKeys(string Primary, string Foreign)
	{
		TableItem item = GetTable(Primary);
		if (item == null) return null;

		System.Collections.ArrayList keys = GetForeignKeys(Primary,Foreign);

		if (keys == null) {
			item.ForeignKeys.Add(Foreign.ToUpper(),new System.Collections.ArrayList());
			// Fetches the list back through the same lookup, so the reference returned is the one
			// stored in the hashtable.
			keys = GetForeignKeys(Primary,Foreign);
			}

		return keys;
		}

	public void AddForeignKey(ForeignKeyInfo k)
	{
		// For example, a key with PKTableName "Customers" and FKTableName "Orders" is appended to
		// GetTable("Customers").ForeignKeys["ORDERS"].
		System.Collections.ArrayList keys = GetCreateForeignKeys(k.PKTableName,k.FKTableName);
		if (keys == null) return;

		keys.Add(k);
		}

	/// <summary>
	/// Get all table info
	/// </summary>
	public System.Collections.Hashtable GetTables() { return m_htTables; }

	/// <summary>
	/// Get the columns for a specified Table
	/// </summary>
	public System.Collections.ArrayList GetColumns(string TableName)
	{
		// Returns the stored list itself, so changes by a caller change the metadata; null means
		// the table is unknown, while an empty list means no columns were added.
		TableItem item = GetTable(TableName);
		if (item == null) return null;
		return item.Columns;
		}

	/// <summary>
	/// Get the primary keys for a specified Table
	/// </summary>
	public System.Collections.ArrayList GetPrimaryKeys(string TableName)
	{
		// Returns the stored list; null for an unknown table.
		TableItem item = GetTable(TableName);
		if (item == null) return null;
		return item.PrimaryKeys;
		}

	/// <summary>
	/// Get the foreign keys for a specified Table
	/// </summary>
	public System.Collections.Hashtable GetForeignKeys(string TableName)
	{
		// The hashtable of lists for this table as the primary side, keyed by upper-cased foreign
		// table name; null for an unknown table.
		TableItem item = GetTable(TableName);
		if (item == null) return null;
		return item.ForeignKeys;
		}

	/// <summary>
	/// Get the foreign keys for a specified primary/foreign Table
	/// </summary>
	public System.Collections.ArrayList	GetForeignKeys(string Primary,string Foreign)
	{
		TableItem item = GetTable(Primary);
		if (item == null) return null;

		// Hashtable indexing gives null for an absent key and the cast lets null through, so a
		// pair with no keys returns null.
		return (System.Collections.ArrayList) item.ForeignKeys[Foreign.ToUpper()];
		}

	/// <summary>
	/// Get a table
	/// </summary>
	public TableItem GetTable(string TableName)
	{
		// Guards the ToUpper call against null; an empty name also returns null.
		if (TableName == null || TableName == "") return null;
		return (TableItem)m_htTables[TableName.ToUpper()];
		}

	/// <summary>
	/// Look up a column
	/// </summary>
	public ColumnInfo GetColumn(string TableName,string ColumnName)
	{
		System.Collections.ArrayList ca = GetColumns(TableName);
		if (ca == null) return null;
		foreach (ColumnInfo c in ca) {
			// Exact, case-sensitive match, unlike the table lookup: "CustomerID" does not match
			// "customerid". The first match is returned.
			if (c.ColumnName == ColumnName) return c;
			}
		return null;
		}

	}
}
