/*
 * Groups a header section and a footer section that belong together, with a display name and, for
 * group pairs, the table and field the group is on. The pair creates both sections with itself as
 * their pair, so CSection.sText can tell header from footer by comparing against it. CReport holds
 * two fixed pairs built from this class and a list of group pairs.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EasiReports
{
	[Serializable]
	internal class CSectionPair : ISerializable {

		#region Member Variables

		private CReport m_report = null;
		private string m_sText = "";
		/// <summary>
		/// Grouping column, empty until SetTableField is called; CReport.sql reads it, with the
		/// alias, for each group pair.
		/// </summary>
		private string m_sTable = "";
		private string m_sField = "";
		private string m_sAlias = "";

		private CSection m_sectionHeader = null;
		private CSection m_sectionFooter = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates empty header and footer sections owned by this pair and the given report; the
		/// name stays empty until the caller sets sText.
		/// </summary>
		public CSectionPair(CReport report) {
			m_report = report;
			m_sectionHeader = new CSection(m_report, this);
			m_sectionFooter = new CSection(m_report, this);
		}

		/// <summary>
		/// Copies the names and column, then rebuilds both sections so they point at the new pair
		/// and report rather than the source's.
		/// </summary>
		public CSectionPair(CSectionPair o, CReport r) {
			m_report = r;
			m_sText = o.m_sText;
			m_sTable = o.m_sTable;
			m_sField = o.m_sField;
			m_sAlias = o.m_sAlias;
			m_sectionHeader = new CSection(o.m_sectionHeader, r, this);
			m_sectionFooter = new CSection(o.m_sectionFooter, r, this);
		}

		#endregion

		#region ISerializable methods

		/// <summary>
		/// Also writes the owning report, so saving a pair on its own writes its report too.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			try {
				info.AddValue("SectionPairVersion", 1);
				info.AddValue("Report", m_report);
				info.AddValue("sText", m_sText);
				info.AddValue("sTable", m_sTable);
				info.AddValue("sField", m_sField);
				info.AddValue("sAlias", m_sAlias);
				info.AddValue("sectionHeader", m_sectionHeader);
				info.AddValue("sectionFooter", m_sectionFooter);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Restore counterpart of GetObjectData; its keys must match the ones written there.
		/// </summary>
		public CSectionPair(SerializationInfo info, StreamingContext context) {
			try {
				info.GetInt32("SectionPairVersion");
				m_report = (CReport) info.GetValue("Report", typeof(CReport));
				m_sText = info.GetString("sText");
				m_sTable = info.GetString("sTable");
				m_sField = info.GetString("sField");
				m_sAlias = info.GetString("sAlias");
				m_sectionHeader = (CSection) info.GetValue("sectionHeader", typeof(CSection));
				m_sectionFooter = (CSection) info.GetValue("sectionFooter", typeof(CSection));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

		#endregion

		#region Properties
		public CReport report {
			get { return m_report; }
		}

		public string sText {
			get { return m_sText; }
			set { m_sText = value; }
		}

		public string sTable {
			get { return m_sTable; }
		}

		public string sField {
			get { return m_sField; }
		}

		public string sAlias {
			get { return m_sAlias; }
		}

		public CSection sectionHeader {
			get { return m_sectionHeader; }
		}

		public CSection sectionFooter {
			get { return m_sectionFooter; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sets the column and derives the alias and display name from it: ("Orders", "Date") gives
		/// alias "OrdersDate" and name "Orders.Date". The alias follows the same joining rule as
		/// CData.SetAlias.
		/// </summary>
		public void SetTableField(string sTable, string sField) {
			m_sTable = sTable;
			m_sField = sField;
			m_sAlias = sTable + sField;
			m_sText = m_sTable + "." + m_sField;
		}
		#endregion

	}
}
