/*
 * Represents one band of a report layout: an ordered list of items plus a height, a background
 * colour, grid settings, and page-break and first/last-record print flags. Each section knows its
 * owning report and, unless it is the detail section, the header/footer pair it belongs to; sText
 * uses that link to build its name. Copying rebuilds every item through its type's copy
 * constructor, and serialization writes the owner links as well.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EasiReports
{
	[Serializable]
	internal class CSection : ISerializable
	{
		#region Member Variables
		private ArrayList m_alControls = new ArrayList();
		/// <summary>
		/// A new section starts 26 high.
		/// </summary>
		private int m_iHeight = 26;
		private Color m_backColour = Color.White;
		/// <summary>
		/// Each new section gets its own grid object; copies share the source's, as the copy
		/// constructor shows.
		/// </summary>
		private CGridSettings m_grid = new CGridSettings();
		private bool m_bPageBreakBefore = false;
		private bool m_bPageBreakAfter = false;
		private bool m_bDontPrintFirstRecord = false;
		private bool m_bDontPrintLastRecord = false;
		/// <summary>
		/// Owner links used by sText and by copies; the detail section has no pair, so
		/// m_sectionPair stays null for it.
		/// </summary>
		private CReport m_report = null;
		private CSectionPair m_sectionPair = null;
		#endregion

		#region Constructors
		public CSection(CReport report, CSectionPair sectionPair) {
			m_report = report;
			m_sectionPair = sectionPair;
		}

		/// <summary>
		/// Creates a fresh CLine, CLabel or CData for each item; an item of any other CControlBase
		/// type is left out of the copy. The grid object is shared with the source, and the owner
		/// report and pair come from the arguments, so CSectionPair can pass itself while it is
		/// still being constructed.
		/// </summary>
		public CSection(CSection o, CReport r, CSectionPair sp) {
			foreach (CControlBase cb in o.m_alControls) {
				CControlBase tmp = null;
				if (cb is CLine) {
					tmp = new CLine(cb as CLine);
				}
				if (cb is CLabel) {
					tmp = new CLabel(cb as CLabel);
				}
				if (cb is CData) {
					tmp = new CData(cb as CData);	
				}
				if (tmp != null) {
					m_alControls.Add(tmp);
				}
			} 
			m_iHeight = o.m_iHeight;
			m_backColour = o.m_backColour;
			m_grid = o.m_grid;
			m_bPageBreakBefore = o.m_bPageBreakBefore;
			m_bPageBreakAfter = o.m_bPageBreakAfter;
			m_bDontPrintFirstRecord = o.m_bDontPrintFirstRecord;
			m_bDontPrintLastRecord = o.m_bDontPrintLastRecord;
			m_report = r;
			m_sectionPair = sp;
		}
		#endregion

		#region ISerializable methods
		/// <summary>
		/// Also writes the owner report and pair, so saving a section brings its whole report into
		/// the stream.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			try {
				info.AddValue("SectionVersion", 1);
				info.AddValue("alControls", m_alControls);
				info.AddValue("iHeight", m_iHeight);
				info.AddValue("backColour", m_backColour);
				info.AddValue("Grid", m_grid);
				info.AddValue("bPageBreakBefore", m_bPageBreakBefore);
				info.AddValue("bPageBreakAfter", m_bPageBreakAfter);
				info.AddValue("bDontPrintFirstRecord", m_bDontPrintFirstRecord);
				info.AddValue("bDontPrintLastRecord", m_bDontPrintLastRecord);
				info.AddValue("Report", m_report);
				info.AddValue("sectionPair", m_sectionPair);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Restores fields in the order they were written; a cast throws on a wrong type, and the
		/// catch shows the error while the remaining fields keep their initializer values.
		/// </summary>
		public CSection(SerializationInfo info, StreamingContext context) {
			try {
				info.GetInt32("SectionVersion");
				m_alControls = (ArrayList) info.GetValue("alControls", typeof(ArrayList));
				m_iHeight = info.GetInt32("iHeight");
				m_backColour = (Color) info.GetValue("backColour", typeof(Color));
				m_grid = (CGridSettings) info.GetValue("Grid", typeof(CGridSettings));
				m_bPageBreakBefore = info.GetBoolean("bPageBreakBefore");
				m_bPageBreakAfter = info.GetBoolean("bPageBreakAfter");
				m_bDontPrintFirstRecord = info.GetBoolean("bDontPrintFirstRecord");
				m_bDontPrintLastRecord = info.GetBoolean("bDontPrintLastRecord");
				m_report = (CReport) info.GetValue("Report", typeof(CReport));
				m_sectionPair = (CSectionPair) info.GetValue("sectionPair", typeof(CSectionPair));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}
		#endregion

		#region Properties
		public ArrayList alControls {
			get { return m_alControls; }
		}
		
		public int iHeight {
			get { return m_iHeight; }
			set { m_iHeight = value; }
		}

		public Color backColor {
			get { return m_backColour; }
			set { m_backColour = value; }
		}

		public CGridSettings grid {
			get { return m_grid; }
		}

		public bool bPageBreakBefore {
			get { return m_bPageBreakBefore; }
			set { m_bPageBreakBefore = value; }
		}

		public bool bPageBreakAfter {
			get { return m_bPageBreakAfter; }
			set { m_bPageBreakAfter = value; }
		}

		public bool bDontPrintFirstRecord {
			get { return m_bDontPrintFirstRecord; }
			set { m_bDontPrintFirstRecord = value; }
		}

		public bool bDontPrintLastRecord {
			get { return m_bDontPrintLastRecord; }
			set { m_bDontPrintLastRecord = value; }
		}

		public CReport report {
			get { return m_report; }
		}

		public CSectionPair sectionPair {
			get { return m_sectionPair; }
		}

		/// <summary>
		/// The name of this section - as displayed in the treeview
		/// </summary>
		public string sText {
			// Returns "Details" for a section with no pair, otherwise the pair's text plus "
			// Header" or " Footer", followed by one tag for each flag that is set. For example,
			// the header of the "Page" pair with a page break before reads "Page Header
			// (PageBreakBefore)".
			get {
				string s = "Details";
				if (m_sectionPair != null) {
					s = m_sectionPair.sText;
					if (this == m_sectionPair.sectionHeader) {
						s += " Header";
					}
					if (this == m_sectionPair.sectionFooter) {
						s += " Footer";
					}
				}
				if (m_bPageBreakBefore) {
					s += " (PageBreakBefore)";
				}
				if (m_bPageBreakAfter) {
					s += " (PageBreakAfter)";
				}
				if (m_bDontPrintFirstRecord) {
					s += " (DontPrintFirstTime)";
				}
				if (m_bDontPrintLastRecord) {
					s += " (DontPrintLastTime)";
				}
				return s;
			}
		}
		#endregion

		#region Methods
		// These methods are for internal use and don't include update or cache invalidation.
		public void Add(CControlBase c) {
			// Appends, so a new item ends up last in the list.
			m_alControls.Add(c);
		}

		public void Remove(CControlBase c) {
			// ArrayList.Remove takes out the first matching item and does nothing if the item is
			// absent.
			m_alControls.Remove(c);
		}
		#endregion
	}
}
