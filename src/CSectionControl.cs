/*
 * Design surface for one report section. It keeps a list of CControl wrappers alongside the
 * section's own list of report items, paints them, routes mouse and key input to them, and offers
 * a context menu to add, cut, copy, paste, reorder and edit items. Both lists are front-first:
 * index 0 is the topmost item, so painting walks from the end and hit tests walk from the start.
 * Adds, removes and reorders change both lists so they stay in step. After the section's own
 * properties are edited, the control rebuilds itself from the section and asks its parent to lay
 * out the sections again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// CSectionControl is a UserControl that relies on it's parent to lay it out and size it,
	/// CSectionControl maintains a collection of child controls.
	/// </summary>
	internal class CSectionControl : System.Windows.Forms.UserControl
	{
		public CSection section
		{
			get {return m_section;}
		}

		#region Windows Forms Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region menu
		private System.Windows.Forms.ContextMenu menuContextMenu =
				new System.Windows.Forms.ContextMenu();
		private System.Windows.Forms.MenuItem menuItemNew = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemNewLine = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemNewLabel = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemNewData = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemSeparator1 = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemCut = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemCopy = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemPaste = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemSeparator2 = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemBringToFront = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemSendToBack = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemSeparator3 = new System.Windows.Forms.MenuItem();
		private System.Windows.Forms.MenuItem menuItemProperties = new System.Windows.Forms.MenuItem();
		#endregion

		#endregion

		private CSection m_section = null;
		/// <summary>
		/// One wrapper per item in the section, in the same front-first order; index 0 is painted
		/// last and is hit first.
		/// </summary>
		private ArrayList m_alControls = null;
		/// <summary>
		/// True between a mouse down and the next mouse up; while it is set, each mouse move
		/// repaints.
		/// </summary>
		private bool m_bDragging = false;
		/// <summary>
		/// Set by OnDoubleClick and used and cleared by the next OnMouseUp.
		/// </summary>
		private bool m_bDoubleClick = false;

		public CSectionControl(CSection section)
		{
			InitializeComponent();

			// The context menu is built in code here and not by the designer; all of its items
			// share ContextMenu_Click.
			this.ContextMenu = menuContextMenu;

			menuItemNew.Text = "New";
			menuItemNewLine.Text = "Line";
			menuItemNewLine.Click += new System.EventHandler(this.ContextMenu_Click);
			menuItemNewLabel.Text = "Label";
			menuItemNewLabel.Click += new System.EventHandler(this.ContextMenu_Click);
			menuItemNewData.Text = "Data";
			menuItemNewData.Click += new System.EventHandler(this.ContextMenu_Click);
			menuItemNew.MenuItems.Add(0, menuItemNewLine);
			menuItemNew.MenuItems.Add(1, menuItemNewLabel);
			menuItemNew.MenuItems.Add(2, menuItemNewData);

			menuContextMenu.MenuItems.Add(0, menuItemNew);
			
			menuItemSeparator1.Text = "-";
			menuContextMenu.MenuItems.Add(1, menuItemSeparator1);
			
			menuItemCut.Text = "Cu&t";
			menuItemCut.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(2, menuItemCut);
			menuItemCopy.Text = "&Copy";
			menuItemCopy.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(3, menuItemCopy);
			menuItemPaste.Text = "&Paste";
			menuItemPaste.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(4, menuItemPaste);
			
			menuItemSeparator2.Text = "-";
			menuContextMenu.MenuItems.Add(5, menuItemSeparator2);
			
			menuItemBringToFront.Text = "Bring to &Front";
			menuItemBringToFront.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(6, menuItemBringToFront);
			menuItemSendToBack.Text = "Send to &Back";
			menuItemSendToBack.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(7, menuItemSendToBack);
			
			menuItemSeparator3.Text = "-";
			menuContextMenu.MenuItems.Add(8, menuItemSeparator3);

			menuItemProperties.Text = "&Properties ...";
			menuItemProperties.Click += new System.EventHandler(this.ContextMenu_Click);
			menuContextMenu.MenuItems.Add(9, menuItemProperties);

			m_section = section;
			SetFromSection();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "CSectionControl";
		}
		#endregion

		/// <summary>
		/// Copies size, text and colour from the section and rebuilds the wrapper list from
		/// nothing, so any selection is lost. The section is walked from the end and each wrapper
		/// is inserted at 0, which keeps the order: section [A,B,C] gives C, then B, then A
		/// inserted at the front, ending as [A,B,C]. Items that are not a CLine, CLabel or CData
		/// get no wrapper.
		/// </summary>
		private void SetFromSection()
		{
			Width = m_section.report.iWidth;
			Height = m_section.iHeight;
			Text = m_section.sText;
			BackColor = m_section.backColor;

			m_alControls = new ArrayList();
			ArrayList a = m_section.alControls;

			for (int i = a.Count - 1; i >= 0; i--)
			{
				CControlBase c = a[i] as CControlBase;

				if (c is CLine)
				{
					NewLineControl(c as CLine);
				}
				else if (c is CLabel)
				{
					NewLabelControl(c as CLabel);
				}
				else if (c is CData)
				{
					NewDataControl(c as CData);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);

			// The grid is drawn before the items so they paint over it.
			if (m_section.grid.bShowGrid)
			{
				ControlPaint.DrawGrid(pe.Graphics, ClientRectangle, (Size)m_section.grid, BackColor);
			}

			ArrayList a = m_alControls;

			// Walks from the end so index 0 is painted last and shows on top.
			for (int i = a.Count - 1; i >= 0; i--)
			{
				CControl c = a[i] as CControl;

				c.OnPaint(pe);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{}

		/// <summary>
		/// Losing focus clears the selection, so delete, cut and copy act only on items picked
		/// since this section took focus.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			DeselectAll();
		}

		/// <summary>
		/// Deselects everything first, so a click leaves at most one item selected.
		/// </summary>
		private void SetSelected(CControl c)
		{
			DeselectAll();
			c.bSelected = true;
		}

		private void DeselectAll()
		{
			foreach (CControl c in m_alControls)
			{
				c.bSelected = false;
			}

			Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				// Selected items are collected first because removing from m_alControls while a
				// foreach runs over it would throw.
				ArrayList a = new ArrayList();

				foreach (CControl c in m_alControls)
				{
					if (c.bSelected)
					{
						a.Add(c);
					}
				}

				foreach (CControl c in a)
				{
					m_alControls.Remove(c);
					m_section.Remove(c.controlBase);
				}

				Invalidate();
			}

			if (e.Control && e.KeyCode == Keys.X)
			{
				Cut();
			}
			if (e.Control && e.KeyCode == Keys.C)
			{
				Copy();
			}
			if (e.Control && e.KeyCode == Keys.V)
			{
				Paste();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Takes focus so key presses come here and a later loss of focus clears the selection.
			Focus();
			
			m_bDragging = true;
			bool bSelected = false;

			// enumerate to find hit
			foreach (CControl c in m_alControls)
			{
				if (c.bHitTest(e.X, e.Y))
				{
					SetSelected(c);
					c.OnMouseDown(e);
					bSelected = true;
					break;
				}
			}

			// A left click on empty space clears the selection; a right click keeps it, so the
			// context menu acts on the current selection.
			if (!bSelected && (e.Button == MouseButtons.Left))
			{
				DeselectAll();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			m_bDragging = false;

			// Every wrapper gets the mouse up, not only the one under the pointer, so any drag
			// inside one ends here.
			foreach (CControl c in m_alControls)
			{
				c.OnMouseUp(e);
			}

			// Windows Forms raises DoubleClick before the second MouseUp, so the double click is
			// handled here. The frontmost item under the pointer handles it; with no item hit, the
			// section's properties are shown.
			if (m_bDoubleClick)
			{
				// enumerate to find hit
				bool bDone = false;
				foreach (CControl c in m_alControls)
				{
					if (c.bHitTest(e.X, e.Y))
					{
						c.OnDoubleClick(e);
						Invalidate();
						bDone = true;
						break;
					}
				}

				if (!bDone)
				{
					ShowProperties();
				}
			}

			m_bDoubleClick = false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (m_bDragging)
			{
				Invalidate();
			}

			// Every wrapper sees each move whether or not the pointer is over it.
			foreach (CControl c in m_alControls)
			{
				c.OnMouseMove(e);
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			m_bDoubleClick = true;
		}

		/// <summary>
		/// One handler serves all menu items and picks the action by which item sent the event.
		/// </summary>
		protected void ContextMenu_Click(object sender, System.EventArgs e)
		{
			if (sender == menuItemNewLine)
			{
				NewLine();
			}
			if (sender == menuItemNewLabel)
			{
				NewLabel();
			}
			if (sender == menuItemNewData)
			{
				NewData();
			}
			if (sender == menuItemCut)
			{
				Cut();
			}
			if (sender == menuItemCopy)
			{
				Copy();
			}
			if (sender == menuItemPaste)
			{
				Paste();
			}
			if (sender == menuItemBringToFront)
			{
				BringSelectedToFront();
			}
			if (sender == menuItemSendToBack)
			{
				SendSelectedToBack();
			}
			if (sender == menuItemProperties)
			{
				ShowProperties();
			}
		}

		protected void NewLine()
		{
			CLine l = new CLine();
			CDlgLine d = new CDlgLine(l);

			// The new item is added only if the dialog returns OK; it goes in at index 0 of both
			// lists, so it shows in front.
			if (d.ShowDialog(this) == DialogResult.OK)
			{
				m_section.alControls.Insert(0, l);			
				NewLineControl(l);
			}
		}
		/// <summary>
		/// Adds only the wrapper, not the section item; SetFromSection uses this for items already
		/// in the section.
		/// </summary>
		protected void NewLineControl(CLine l)
		{
			CLineControl c = new CLineControl(l, m_section.grid);
			m_alControls.Insert(0, c);

			Invalidate();
		}

		protected void NewLabel()
		{
			CLabel l = new CLabel();
			// New labels take the section's background colour by default.
			l.backColour = this.m_section.backColor;

			CDlgLabel d = new CDlgLabel(l);

			if (d.ShowDialog(this) == DialogResult.OK)
			{
				m_section.alControls.Insert(0, l);
				NewLabelControl(l);
			}
		}
		protected void NewLabelControl(CLabel l)
		{
			CLabelControl c = new CLabelControl(l, m_section.grid);
			m_alControls.Insert(0, c);

			Invalidate();
		}

		protected void NewData()
		{
			CData d = new CData();
			d.backColour = this.m_section.backColor;

			CDlgData dialog = new CDlgData(m_section.report.metadata, d);

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				m_section.alControls.Insert(0, d);
				NewDataControl(d);
			}
		}
		protected void NewDataControl(CData d)
		{
			CDataControl c = new CDataControl(m_section.report.metadata, d, m_section.grid);
			m_alControls.Insert(0, c);

			Invalidate();
		}

		/// <summary>
		/// Acts only when exactly one item is selected; with none or several it does nothing. The
		/// wrapper goes on the clipboard and is then removed from both lists.
		/// </summary>
		private void Cut()
		{
			ArrayList al = new ArrayList();

			foreach (CControl c in m_alControls)
			{
				if (c.bSelected)
				{
					al.Add(c);
				}
			}

			if (al.Count == 0)
			{
				// No valid controls selected
			}
			else if (al.Count != 1)
			{
				// More than 1 valid control selected
			}
			else
			{
				foreach (CControl c in al)
				{
					Clipboard.SetDataObject(new DataObject(c));

					m_alControls.Remove(c);
					m_section.alControls.Remove(c.controlBase);
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Like Cut with the same exactly-one rule, but leaves the item in place.
		/// </summary>
		private void Copy()
		{
			ArrayList al = new ArrayList();

			foreach (CControl c in m_alControls)
			{
				if (c.bSelected)
				{
					al.Add(c);
				}
			}

			if (al.Count == 0)
			{
				// No valid controls selected
			}
			else if (al.Count != 1)
			{
				// More than 1 valid control selected
			}
			else
			{
				foreach (CControl c in al)
				{
					Clipboard.SetDataObject(new DataObject(c));
				}

				Invalidate();
			}
		}

		private void Paste()
		{
			IDataObject o = Clipboard.GetDataObject();
			// Mono gives no data object for an empty clipboard; there is then nothing to paste.
			if (o == null) return;

			CControl c = null;
			
			// If several formats are present, the last check that matches wins: data over label
			// over line.
			if (o.GetDataPresent(typeof(CLineControl)))
			{
				c = o.GetData(typeof(CLineControl)) as CControl;
			}
			if (o.GetDataPresent(typeof(CLabelControl)))
			{
				c = o.GetData(typeof(CLabelControl)) as CControl;
			}
			if (o.GetDataPresent(typeof(CDataControl)))
			{
				c = o.GetData(typeof(CDataControl)) as CControl;
			}

			if (c == null)
			{
				// unknown clipboard format
				return;
			}

			// Each paste puts in a copy on this section's grid, so the item on the clipboard can be
			// pasted again and every copy is edited apart.
			if (c is CLineControl)
				c = new CLineControl(new CLine((c as CLineControl).line), m_section.grid);
			else if (c is CLabelControl)
				c = new CLabelControl(new CLabel((c as CLabelControl).label), m_section.grid);
			else
				c = new CDataControl(m_section.report.metadata, new CData((c as CDataControl).data), m_section.grid);

			// The pasted copy goes in at index 0 of both lists, so it shows in front.
			m_alControls.Insert(0, c);
			m_section.alControls.Insert(0, c.controlBase);

			Invalidate();
		}

		/// <summary>
		/// Selected items are collected from the end and each is moved to index 0, which keeps
		/// their relative order: [A,B,C,D] with B and D selected becomes [D,A,B,C] and then
		/// [B,D,A,C].
		/// </summary>
		public void BringSelectedToFront()
		{
			ArrayList al = new ArrayList();

			// enumerate to add selected
			for (int i = m_alControls.Count - 1; i >= 0; i--)
			{
				CControl c = m_alControls[i] as CControl;

				if (c.bSelected)
				{
					al.Add(c);
				}
			}

			foreach (CControl c in al)
			{
				m_alControls.Remove(c);
				m_alControls.Insert(0, c);
				m_section.alControls.Remove(c.controlBase);
				m_section.alControls.Insert(0, c.controlBase);
			}

			Invalidate();
		}

		/// <summary>
		/// Selected items are collected from the end and each is appended, so [A,B,C,D] with B and
		/// D selected becomes [A,B,C,D] and then [A,C,D,B].
		/// </summary>
		public void SendSelectedToBack()
		{
			ArrayList al = new ArrayList();

			// enumerate to add selected
			for (int i = m_alControls.Count - 1; i >= 0; i--)
			{
				CControl c = m_alControls[i] as CControl;

				if (c.bSelected)
				{
					al.Add(c);
				}
			}

			foreach (CControl c in al)
			{
				m_alControls.Remove(c);
				m_alControls.Add(c);
				m_section.alControls.Remove(c.controlBase);
				m_section.alControls.Add(c.controlBase);
			}

			Invalidate();
		}

		/// <summary>
		/// The frontmost selected item shows its own properties and the section dialog is skipped.
		/// With nothing selected, the section dialog is shown; its result is not checked, and the
		/// control is rebuilt either way.
		/// </summary>
		protected void ShowProperties()
		{
			// enumerate to find selected
			foreach (CControl c in m_alControls)
			{
				if (c.bSelected)
				{
					c.ShowProperties();
					return;
				}
			}
			
			CDlgSection d = new CDlgSection(m_section);
			d.ShowDialog(this);

			SetFromSection();
			Invalidate();

			// The parent must be a CDesignControl here; the section's height may have changed, so
			// all sections are laid out again.
			CDesignControl p = Parent as CDesignControl;
			p.LayoutSections();
		}
	}
}
