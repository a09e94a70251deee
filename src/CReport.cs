/*
 * Represents a report layout that builds its SQL query and is saved to and loaded from binary
 * files. It owns a report header/footer pair, a page header/footer pair, an ordered list of group
 * pairs and a detail section, each section holding CControlBase items, along with a where tree, a
 * sort order and extra tables. The sql property walks these from headers to footers and feeds
 * every data item to CSql. Loading deserializes a whole new report through a binder that limits
 * which types may appear, then copies it into this instance. Every constructor throws unless
 * CLicense.sbRun is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EasiReports
{
	[Serializable]
	public class CReport : IReport, ISerializable
	{
		#region Members

		/// <summary>
		/// Connection string handed to CSql; null until set by a constructor or the property.
		/// </summary>
		private string m_sConnection = null;
		private CMetadata m_metadata = null;
		/// <summary>
		/// SetWidth reads this, so it must exist before Init runs; the field initializer provides
		/// it.
		/// </summary>
		private CPageSettings m_pageSettings = new CPageSettings();
		/// <summary>
		/// GetObjectData does not write this, so a loaded report carries a fresh PrinterSettings
		/// from this initializer.
		/// </summary>
		private PrinterSettings m_printerSettings = new PrinterSettings();
		private CSectionPair m_spReport = null;
		private CSectionPair m_spPage = null;
		/// <summary>
		/// Group header/footer pairs; their order sets the order of the group selects built by sql.
		/// </summary>
		private ArrayList m_alSectionPairs = new ArrayList();
		private CSection m_sectionDetail = null;
		/// <summary>
		/// Printable width from SetWidth, or its fallback; it is saved and restored as is.
		/// </summary>
		private int m_iWidth = 0;
		private CSql.CWhereTree m_treeWhere = new CSql.CWhereTree();
		private ArrayList m_alOrder = new ArrayList();
		private ArrayList m_alTables = new ArrayList();

		#endregion

		#region Properties

		public string sConnection {
			get { return m_sConnection; }
			set { m_sConnection = value; }
		}

		/// <summary>
		/// Setting through the interface keeps the value only if it is a CMetadata; any other
		/// IMetadata implementation is stored as null.
		/// </summary>
		public IMetadata IMetadata {
			get { return m_metadata; }
			set { m_metadata = value as CMetadata; }
		}

		public CMetadata metadata {
			get { return m_metadata; }
			set { m_metadata = value; }
		}

		internal CPageSettings pageSettings {
			get { return m_pageSettings; }
		}

		internal PrinterSettings printerSettings {
			get { return m_printerSettings; }
		}

		internal CSectionPair spReport {
			get { return m_spReport; }
		}

		internal CSectionPair spPage {
			get { return m_spPage; }
		}

		internal ArrayList alSectionPairs {
			get { return m_alSectionPairs; }
		}

		internal CSection sectionDetail {
			get { return m_sectionDetail; }
		}

		internal int iWidth {
			get { return m_iWidth; }
		}

		internal ArrayList alOrder {
			get { return m_alOrder; }
		}

		internal ArrayList alTables {
			get { return m_alTables; }
		}

		internal CSql.CWhereTree treeWhere {
			get { return m_treeWhere; }
		}

		#endregion

		#region Constructors

		public CReport() {
            // The licence flag is checked before anything else, so no report is built when it is
            // off.
            if (!CLicense.sbRun) {
                throw new LicenseException(typeof(CReport));
            }
            Init();
		}

		public CReport(string sConnection, CMetadata metadata) {
            if (!CLicense.sbRun) {
                throw new LicenseException(typeof(CReport));
            }
            m_sConnection = sConnection;
			m_metadata = metadata;
			Init();
		}

		/// <summary>
		/// Sets the width from the page settings, then creates the two fixed pairs and the detail
		/// section with this report as their owner. The names "Report" and "Page" are what
		/// CSection.sText shows for their sections.
		/// </summary>
		private void Init() {
			SetWidth();
			m_spReport = new CSectionPair(this);
			m_spReport.sText = "Report";
			m_spPage = new CSectionPair(this);
			m_spPage.sText = "Page";
			m_sectionDetail = new CSection(this, null);
		}

		/// <summary>
		/// Builds an independent copy through the same Copy method that LoadFromFile uses.
		/// </summary>
		internal CReport(CReport that) {
            if (!CLicense.sbRun) {
                throw new LicenseException(typeof(CReport));
            }
            Copy(that);
		}

		/// <summary>
		/// Sections and group pairs are rebuilt with this report as their owner, and the where tree
		/// and each order item go through their own copy constructors. Metadata, page settings and
		/// printer settings are only referenced, so both reports share those objects. Table names
		/// are strings, so copying the list is enough.
		/// </summary>
		internal void Copy(CReport o) {

			// Make copies.
			m_sConnection = o.m_sConnection;

			m_metadata = o.m_metadata;

			m_pageSettings = o.m_pageSettings;

			m_printerSettings = o.m_printerSettings;

			m_spReport = new CSectionPair(o.m_spReport, this);

			m_spPage = new CSectionPair(o.m_spPage, this);

			m_alSectionPairs = new ArrayList();
			foreach (CSectionPair sp in o.m_alSectionPairs) {
				m_alSectionPairs.Add(new CSectionPair(sp, this));
			}

			m_sectionDetail = new CSection(o.m_sectionDetail, this, null);

			m_iWidth = o.m_iWidth;

			m_treeWhere = new CSql.CWhereTree(o.m_treeWhere);

			m_alOrder = new ArrayList();
			foreach (CSql.COrderItem order in o.m_alOrder) {
				m_alOrder.Add(new CSql.COrderItem(order));
			}

			m_alTables = new ArrayList();
			foreach (string sTable in o.m_alTables) {
				m_alTables.Add(sTable);
			}
		}

		/// <summary>
		/// Printable width is the page bounds width less the left and right margins; for example,
		/// bounds 850 wide with margins of 100 give 650. Without a valid printer, a fixed 627 is
		/// used.
		/// </summary>
		internal void SetWidth() {

			if (m_pageSettings.PrinterSettings.IsValid) {
				m_iWidth = m_pageSettings.Bounds.Width - m_pageSettings.Margins.Right - m_pageSettings.Margins.Left;
			} else {
				// Since we don't have a printer we'll just have to guess.
				m_iWidth = 627;
			}
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Each key written here must match the restore constructor below; the printer settings are
		/// not written.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			try {
				info.AddValue("ReportVersion", 1);

				// Strings
				info.AddValue("Connection", m_sConnection);

				// Simple Serializable types
				info.AddValue("Metadata", m_metadata);
				info.AddValue("PageSettings", m_pageSettings);
				info.AddValue("SectionPairReport", m_spReport);
				info.AddValue("SectionPairPage", m_spPage);
				info.AddValue("SectionPairs", m_alSectionPairs);
				info.AddValue("SectionDetail", m_sectionDetail);

				// Ints
				info.AddValue("Width", m_iWidth);

				// Types that use interfaces
				info.AddValue("Where", m_treeWhere);

				// Collections
				info.AddValue("Order", m_alOrder);
				info.AddValue("Tables", m_alTables);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Called by the formatter after the licence check. The as casts turn a wrongly typed value
		/// into null rather than throwing, while a missing key throws into the catch, leaving later
		/// fields at their initializer values (empty lists, a new where tree) or null.
		/// </summary>
		internal CReport(SerializationInfo info, StreamingContext context) {
            if (!CLicense.sbRun) {
                throw new LicenseException(typeof(CReport));
            }
            try {
				info.GetInt32("ReportVersion");

				// Strings
				m_sConnection = info.GetValue("Connection", typeof(string)) as string;

				// Simple Serializable types
				m_metadata = info.GetValue("Metadata", typeof(CMetadata)) as CMetadata;
				m_pageSettings = info.GetValue("PageSettings", typeof(CPageSettings)) as CPageSettings;
				m_spReport = info.GetValue("SectionPairReport", typeof(CSectionPair)) as CSectionPair;
				m_spPage = info.GetValue("SectionPairPage", typeof(CSectionPair)) as CSectionPair;
				m_alSectionPairs = info.GetValue("SectionPairs", typeof(ArrayList)) as ArrayList;
				m_sectionDetail = info.GetValue("SectionDetail", typeof(CSection)) as CSection;

				// Ints
				m_iWidth = info.GetInt32("Width");

				// Types that use interfaces
				m_treeWhere = info.GetValue("Where", typeof(CSql.CWhereTree)) as CSql.CWhereTree;

				// Collections
				m_alOrder = info.GetValue("Order", typeof(ArrayList)) as ArrayList;
				m_alTables = info.GetValue("Tables", typeof(ArrayList)) as ArrayList;
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

		#endregion

		#region File Management

		/// <summary>
		/// Serializes the whole object graph reachable from this report; FileMode.Create overwrites
		/// an existing file. Errors are shown and reported as false rather than thrown.
		/// </summary>
		public bool SaveToFile(string filename) {
		
			try {
				using (Stream saveFile = File.Open(filename, FileMode.Create)) {
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(saveFile, this);
				}

				return true;
			} 
			catch (Exception e) {
				MessageBox.Show(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// Deserializes into a separate object and copies it into this one, so callers keep using
		/// the same report instance. A refused type, a file that is not a report, or a read error
		/// shows the message and returns false.
		/// </summary>
		public bool LoadFromFile(string filename) {
		
			try {
        
				CReport o;
				using (Stream loadFile = File.Open(filename, FileMode.Open)) {
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new CReportBinder();
					o = formatter.Deserialize(loadFile) as CReport;
				}

				// Copy the data over.
				Copy(o);

				return true;
			} catch (Exception e) {
				MessageBox.Show(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// Lets a report file name only the types that a report holds: this library's own, and the
		/// framework types of their fields. Any other type is refused before it is made.
		/// </summary>
		private class CReportBinder : SerializationBinder {
			/// <summary>
			/// Each entry is an assembly simple name, a space and a full type name, matched exactly
			/// against the string BindToType builds.
			/// </summary>
			private static readonly string[] s_asTypes = {
				"mscorlib System.Collections.ArrayList", "mscorlib System.Collections.Hashtable",
				"mscorlib System.Guid", "mscorlib System.UnitySerializationHolder",	// DBNull
				"System.Drawing System.Drawing.Color", "System.Drawing System.Drawing.Point",
				"System.Drawing System.Drawing.Size", "System.Drawing System.Drawing.StringAlignment",
				"System.Drawing System.Drawing.Font", "System.Drawing System.Drawing.FontStyle",
				"System.Drawing System.Drawing.GraphicsUnit", "System.Drawing System.Drawing.Printing.PaperKind",
				"System.Drawing System.Drawing.Printing.PaperSourceKind" };

			/// <summary>
			/// Accepts any type from this library's own assembly. Any other type passes only if its
			/// assembly's simple name, a space and its full type name appear in the list, for
			/// example "System.Drawing System.Drawing.Point". AssemblyName.Name drops the version
			/// and key parts, so they play no part in the match.
			/// </summary>
			public override Type BindToType(string sAssemblyName, string sTypeName) {
				string sAssembly = new System.Reflection.AssemblyName(sAssemblyName).Name;
				if (sAssembly != typeof(CReport).Assembly.GetName().Name && Array.IndexOf(s_asTypes, sAssembly + " " + sTypeName) < 0) {
					// The exception reaches LoadFromFile's catch, which shows it and returns
					// false.
					throw new SerializationException("A report holds no " + sTypeName);
				}
				// The formatter binds the type as it would without a binder.
				return null;
			}
		}

		#endregion


		#region Collection Handling Members

		/// <summary>
		/// There is no range check, so an index below 0 or above Count throws from
		/// ArrayList.Insert.
		/// </summary>
		internal void InsertSectionPair(int i, CSectionPair sectionPair) {
			m_alSectionPairs.Insert(i, sectionPair);
		}

		internal void RemoveSectionPair(int i) {
			m_alSectionPairs.RemoveAt(i);
		}

		/// <summary>
		/// Swaps item i with the one before it; i must be from 1 to Count - 1, otherwise nothing
		/// happens. For example, with three pairs, i = 0 leaves the list as is.
		/// </summary>
		internal void MoveSectionPairIn(int i) {
			if (i < 1 || i > m_alSectionPairs.Count - 1) {
				return;
			}
			SwapSectionPairs(i, i - 1);
		}

		/// <summary>
		/// Swaps item i with the one after it; valid for i from 0 to Count - 2, so the last item or
		/// an empty list changes nothing.
		/// </summary>
		internal void MoveSectionPairOut(int i) {
			if (i < 0 || i > m_alSectionPairs.Count - 2) {
				return;
			}
			SwapSectionPairs(i, i + 1);
		}

		private void SwapSectionPairs(int i, int j) {
			object tmp = m_alSectionPairs[i];
			m_alSectionPairs[i] = m_alSectionPairs[j];
			m_alSectionPairs[j] = tmp;
		}

		internal void InsertOrder(int index, CSql.COrderItem orderItem) {
			m_alOrder.Insert(index, orderItem);
		}

		internal void RemoveOrder(int index) {
			m_alOrder.RemoveAt(index);
		}

		/// <summary>
		/// Same bounds rule as MoveSectionPairIn: moving up needs i from 1 to Count - 1.
		/// </summary>
		internal void MoveOrderUp(int i) {
			if (i < 1 || i > m_alOrder.Count - 1) {
				return;
			}
			SwapOrders(i, i - 1);
		}

		/// <summary>
		/// Moving down needs i from 0 to Count - 2; any other index is ignored.
		/// </summary>
		internal void MoveOrderDown(int i) {
			if (i < 0 || i > m_alOrder.Count - 2) {
				return;
			}
			SwapOrders(i, i + 1);
		}

		private void SwapOrders(int i, int j) {
			object tmp = m_alOrder[i];
			m_alOrder[i] = m_alOrder[j];
			m_alOrder[j] = tmp;
		}

		internal void InsertTable(int index, string sTable) {
			m_alTables.Insert(index, sTable);
		}

		internal void RemoveTable(int index) {
			m_alTables.RemoveAt(index);
		}

		/// <summary>
		/// Same silent bounds check as for orders, applied to the extra tables.
		/// </summary>
		internal void MoveTableUp(int i) {
			if (i < 1 || i > m_alTables.Count - 1) {
				return;
			}
			SwapTables(i, i - 1);
		}

		internal void MoveTableDown(int i) {
			if (i < 0 || i > m_alTables.Count - 2) {
				return;
			}
			SwapTables(i, i + 1);
		}

		private void SwapTables(int i, int j) {
			object tmp = m_alTables[i];
			m_alTables[i] = m_alTables[j];
			m_alTables[j] = tmp;
		}

		#endregion

		#region CReport Methods and Properties

		/// <summary>
		/// Builds the statement fresh from the current layout on every read. Data items are added
		/// in this order: report and page headers, then for each group its own grouping field
		/// followed by its header and footer items, then the detail, then page and report footers.
		/// The where tree, sort items and extra tables follow.
		/// </summary>
		internal string sql {
			get {
				CSql sql = new CSql(m_sConnection, m_metadata);

				// Selects - for variables
				AddSelect(sql, m_spReport.sectionHeader);
				AddSelect(sql, m_spPage.sectionHeader);

				// SectionPairs
				foreach (CSectionPair sp in m_alSectionPairs) {
					// Selects for variables in the group clause need to go first
					sql.AddSelect(sp.sTable, sp.sField, sp.sAlias);

					AddSelect(sql, sp.sectionHeader);
					AddSelect(sql, sp.sectionFooter);
				}

				// Detail section
				AddSelect(sql, m_sectionDetail);

				// Selects - for variables
				AddSelect(sql, m_spPage.sectionFooter);
				AddSelect(sql, m_spReport.sectionFooter);

				// Where clause
				sql.AddWhereTree(m_treeWhere);

				// Order by
				foreach (CSql.COrderItem order in m_alOrder) {
					sql.AddOrder(order);
				}

				// Additional tables that don't need to be joined.
				foreach (string sTable in m_alTables) {
					sql.AddTable(sTable);
				}

				return sql.sStatement;
			}
		}

		/// <summary>
		/// Only CData items name a column; labels and lines in the section are skipped.
		/// </summary>
		private void AddSelect(CSql sql, CSection section) {
			foreach (CControlBase cb in section.alControls) {
				if (cb is CData) {
					CData data = cb as CData;
					sql.AddSelect(data.sTable, data.sField, data.sAlias);
				}
			}
		}
	
		#endregion
	}
}
