/*
 * Holds the items placed on a report layout: lines, text labels, and items bound to a table and
 * field. Each item has a position, a size and two colours, kept in a shared base class. Every type
 * can be copied through a copy constructor and saved or restored through ISerializable; each level
 * writes a version number and its own keyed values after the base's. A line keeps its two end
 * points as its real geometry and rebuilds the base location and size from them, padded by half
 * its pen width, whenever an end point, the width or its position changes.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Base class for CLabel, CLine and CData
	/// </summary>
	[Serializable]
	internal class CControlBase : ISerializable
	{
		/// <summary>
		/// Top-left corner of the item's bounding box; for a CLine, SetLocationSize overwrites it
		/// from the end points.
		/// </summary>
		protected Point m_ptLocation;
		protected Size m_size;
		protected Color m_backColour;
		protected Color m_foreColour;

		#region Properties
		public Point ptLocation {
			get { return m_ptLocation; }
			set { m_ptLocation = value; }
		}
		public Size size {
			get { return m_size; }
			set { m_size = value; }
		}

		public Color backColour {
			get { return m_backColour; }
			set { m_backColour = value; }
		}

		public Color foreColour {
			get { return m_foreColour; }
			set { m_foreColour = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// A new item draws in black ink.
		/// </summary>
		public CControlBase() {
			m_foreColour = Color.Black;
		}

		/// <summary>
		/// Copies all four base fields by value; each subclass's copy constructor chains here
		/// before copying its own fields.
		/// </summary>
		public CControlBase(CControlBase o) {
			m_ptLocation = o.m_ptLocation;
			m_size = o.m_size;
			m_backColour = o.m_backColour;
			m_foreColour = o.m_foreColour;
		}

		/// <summary>
		/// Called by the formatter when restoring, and each subclass's restore constructor chains
		/// here first. A missing or wrongly typed key throws inside the try, so the error text is
		/// shown and any field not yet read keeps its default value instead of the load stopping.
		/// </summary>
		internal CControlBase(SerializationInfo info, StreamingContext context) {
			try {
				// Reading the version key first means an item saved without it is reported before
				// any other field is read.
				info.GetInt32("CControlBaseVersion");
				m_ptLocation = (Point) info.GetValue("Location", typeof(Point));
				m_size = (Size) info.GetValue("Size", typeof(Size));
				m_backColour = (Color) info.GetValue("BackColour", typeof(Color));
				m_foreColour = (Color) info.GetValue("ForeColour", typeof(Color));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}
		#endregion

		/// <summary>
		/// Writes the base fields under fixed keys; the restore constructor reads the same keys, so
		/// renaming one here requires renaming it there too.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			try {
				info.AddValue("CControlBaseVersion", 1);
				info.AddValue("Location", m_ptLocation);
				info.AddValue("Size", m_size);
				info.AddValue("BackColour", m_backColour);
				info.AddValue("ForeColour", m_foreColour);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		#region Methods
		/// <summary>
		/// Moves only the top-left corner and leaves the size unchanged; CLine overrides this to
		/// shift both end points instead.
		/// </summary>
		public virtual void MoveTo(int x, int y) {
			m_ptLocation.X = x;
			m_ptLocation.Y = y;
		}
		#endregion
	}

	/// <summary>
	/// Class for lines
	/// </summary>
	[Serializable]
	internal class CLine : CControlBase, ISerializable
	{
		#region Member Variables
		/// <summary>
		/// Pen width; half of it, rounded up, pads the bounding box on each side: width 1 or 2
		/// gives 1 pixel, width 3 gives 2.
		/// </summary>
		private int m_iWidth;
		/// <summary>
		/// End points have getters only, so every change goes through SetStart, SetEnd or MoveTo,
		/// each of which refreshes the bounds.
		/// </summary>
		private Point m_ptStart;
		private Point m_ptEnd;

		#endregion

		#region Properties
		public Point ptStart {
			get { return m_ptStart; }
		}

		public Point ptEnd {
			get { return m_ptEnd; }
		}

		/// <summary>
		/// Setting the width re-pads the bounding box at once; going from width 1 to width 3 grows
		/// the padding from 1 to 2 per side.
		/// </summary>
		public int iWidth {
			get { return m_iWidth; }
			set { 
				m_iWidth = value;
				SetLocationSize();
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// A new line runs 96 pixels across, one pixel wide, so it can be seen and picked.
		/// </summary>
		public CLine() {
			m_iWidth = 1;
			m_ptStart = new Point(0, 8);
			m_ptEnd = new Point(96, 8);
			// With width 1 and these end points, the box comes out at (-1, 7), 98 wide and 2 high.
			SetLocationSize();
		}

		/// <summary>
		/// The base copy already brings the location and size, so the bounds need no recomputing
		/// here.
		/// </summary>
		public CLine(CLine o) : base(o) {
			m_iWidth = o.m_iWidth;
			m_ptStart = o.m_ptStart;
			m_ptEnd = o.m_ptEnd;
		}

		/// <summary>
		/// The base constructor restores location and size first, so the saved bounds are used as
		/// stored rather than rebuilt from the end points read below.
		/// </summary>
		internal CLine(SerializationInfo info, StreamingContext context) : base(info, context) {
			try {
				info.GetInt32("CLineVersion");
				m_iWidth = info.GetInt32("Width");
				m_ptStart = (Point) info.GetValue("Start", typeof(Point));
				m_ptEnd = (Point) info.GetValue("End", typeof(Point));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}
		#endregion

		#region ISerializable members
		/// <summary>
		/// Because CLine lists ISerializable again, the formatter's interface call lands on this
		/// method even though it hides the base one with new; it writes the base keys first, then
		/// the line's own.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			try {
				info.AddValue("CLineVersion", 1);
				info.AddValue("Width", m_iWidth);
				info.AddValue("Start", m_ptStart);
				info.AddValue("End", m_ptEnd);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}
		#endregion


		#region Methods

		/// <summary>
		/// Keeps the line's length and direction by measuring the start-to-end offset and
		/// reapplying it from the new start. For example, start (0, 8) and end (96, 8) moved to
		/// (10, 20) become start (10, 20) and end (106, 20), with the box at (9, 19).
		/// </summary>
		public override void MoveTo(int x, int y) {
			int w = m_ptEnd.X - m_ptStart.X;
			int h = m_ptEnd.Y - m_ptStart.Y;

			m_ptStart.X = x;
			m_ptEnd.X = x + w;
			m_ptStart.Y = y;
			m_ptEnd.Y = y + h;
			SetLocationSize();
		}

		/// <summary>
		/// Moves only the start while the end stays put, so the line can change length and
		/// direction.
		/// </summary>
		public void SetStart(int x, int y) {
			m_ptStart.X = x;
			m_ptStart.Y = y;
			SetLocationSize();
		}

		public void SetEnd(int x, int y) {
			m_ptEnd.X = x;
			m_ptEnd.Y = y;
			SetLocationSize();
		}

		/// <summary>
		/// Builds the box from the end points, padded by (width + 1) / 2 on every side; Min and Max
		/// make this work whichever end is left or above. For start (0, 8), end (96, 8) and width
		/// 1, the padding is 1, the location is (-1, 7), the width is 96 + 1 + 1 = 98 and the
		/// height is 8 + 1 - 7 = 2.
		/// </summary>
		private void SetLocationSize() {
			m_ptLocation.X = Math.Min(m_ptStart.X, m_ptEnd.X) - (m_iWidth + 1) / 2;
			m_ptLocation.Y = Math.Min(m_ptStart.Y, m_ptEnd.Y) - (m_iWidth + 1) / 2;
			m_size.Width = Math.Max(m_ptStart.X, m_ptEnd.X) + (m_iWidth + 1) / 2 - m_ptLocation.X;
			m_size.Height = Math.Max(m_ptStart.Y, m_ptEnd.Y) + (m_iWidth + 1) / 2 - m_ptLocation.Y;
		}
		#endregion
	}


	/// <summary>
	/// Class for labels
	/// </summary>
	[Serializable]
	internal class CLabel : CControlBase, ISerializable
	{
		/// <summary>
		/// Public fields, so callers set them directly and the label runs no code when they change.
		/// </summary>
		public string sText = "Label";
		public StringAlignment horizontalAlignment = StringAlignment.Near;
		public StringAlignment verticalAlignment = StringAlignment.Near;
		public bool bRightToLeft = false;
		public bool bVerticalText = false;
		public Font font = new Font("Microsoft Sans Serif", 8.0f);

		/// <summary>
		/// The implicit base constructor makes the text black; the location stays at (0, 0).
		/// </summary>
		public CLabel() {
			m_size = new Size(96, 16);
		}

		/// <summary>
		/// The copy refers to the same Font object as the original; the other fields are values or
		/// immutable strings.
		/// </summary>
		public CLabel(CLabel o) : base(o) {
			sText = o.sText;
			horizontalAlignment = o.horizontalAlignment;
			verticalAlignment = o.verticalAlignment;
			bRightToLeft = o.bRightToLeft;
			bVerticalText = o.bVerticalText;
			font = o.font;
		}

		/// <summary>
		/// Since CLabel lists ISerializable again, the formatter calls this method rather than the
		/// hidden base one. It writes the base keys first, then the label's own keys, starting with
		/// "LabelVersion".
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			try {
				info.AddValue("LabelVersion", 1);
				info.AddValue("Text", sText);
				info.AddValue("HorizontalAlignment", horizontalAlignment);
				info.AddValue("VerticalAlignment", verticalAlignment);
				info.AddValue("RightToLeft", bRightToLeft);
				info.AddValue("VerticalText", bVerticalText);
				info.AddValue("Font", font);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Restores the base fields through the base constructor, then the label's own, using the
		/// keys written in GetObjectData. On failure the error is shown and later fields keep their
		/// initial values, such as "Label" for the text.
		/// </summary>
		internal CLabel(SerializationInfo info, StreamingContext context) : base(info, context) {
			try {
				info.GetInt32("LabelVersion");
				sText = info.GetString("Text");
				horizontalAlignment = (StringAlignment) info.GetValue("HorizontalAlignment", typeof(StringAlignment));
				verticalAlignment = (StringAlignment) info.GetValue("VerticalAlignment", typeof(StringAlignment));
				bRightToLeft = info.GetBoolean("RightToLeft");
				bVerticalText = info.GetBoolean("VerticalText");
				font = (Font) info.GetValue("Font", typeof(Font));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

	}

	/// <summary>
	/// Class for data from database
	/// </summary>
	[Serializable]
	internal class CData : CControlBase, ISerializable
	{
		/// <summary>
		/// Table, field and alias start null, so a new item names no column until they are set.
		/// </summary>
		public string sTable = null;
		public string sField = null;
		public string sAlias = null;
		public string sFormat = "";
		public StringAlignment horizontalAlignment = StringAlignment.Near;
		public StringAlignment verticalAlignment = StringAlignment.Near;
		public bool bRightToLeft = false;
		public bool bVerticalText = false;
		public Font font = new Font("Microsoft Sans Serif", 8.0f);

		/// <summary>
		/// Gets the same default 96 by 16 box as a new label.
		/// </summary>
		public CData() {
			m_size = new Size(96, 16);
		}

		/// <summary>
		/// The Font object is shared with the original; strings and enum values are copied.
		/// </summary>
		public CData(CData o) : base(o){
			sTable = o.sTable;
			sField = o.sField;
			sAlias = o.sAlias;
			sFormat = o.sFormat;
			horizontalAlignment = o.horizontalAlignment;
			verticalAlignment = o.verticalAlignment;
			bRightToLeft = o.bRightToLeft;
			bVerticalText = o.bVerticalText;
			font = o.font;
		}

		/// <summary>
		/// The formatter reaches this method because CData lists ISerializable again; it writes the
		/// base keys, then this item's own.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			try {
				info.AddValue("DataVersion", 1);
				info.AddValue("sTable", sTable);
				info.AddValue("sField", sField);
				info.AddValue("sAlias", sAlias);
				info.AddValue("sFormat", sFormat);
				info.AddValue("HorizontalAlignment", horizontalAlignment);
				info.AddValue("VerticalAlignment", verticalAlignment);
				info.AddValue("RightToLeft", bRightToLeft);
				info.AddValue("VerticalText", bVerticalText);
				info.AddValue("Font", font);
			}
			catch (SerializationException e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Reads back exactly the keys written in GetObjectData; a missing key shows the error and
		/// leaves the remaining fields at their initial values.
		/// </summary>
		internal CData(SerializationInfo info, StreamingContext context) : base(info, context) {
			try {
				info.GetInt32("DataVersion");
				sTable = info.GetString("sTable");
				sField = info.GetString("sField");
				sAlias = info.GetString("sAlias");
				sFormat = info.GetString("sFormat");
				horizontalAlignment = (StringAlignment) info.GetValue("HorizontalAlignment", typeof(StringAlignment));
				verticalAlignment = (StringAlignment) info.GetValue("VerticalAlignment", typeof(StringAlignment));
				bRightToLeft = info.GetBoolean("RightToLeft");
				bVerticalText = info.GetBoolean("VerticalText");
				font = (Font) info.GetValue("Font", typeof(Font));
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Joins table and field with nothing between them, so "Orders" and "Date" give
		/// "OrdersDate", and a null part counts as empty. CSectionPair.SetTableField uses the same
		/// rule, and CReport passes this alias to CSql.AddSelect.
		/// </summary>
		public void SetAlias() {
			sAlias = sTable + sField;
		}
	}
}
