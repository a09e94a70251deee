/*
 * Hosts one swappable view of a report (design, SQL or preview) above a row of buttons, and adds
 * print and page-setup actions. Each view button calls Show with a state, and Show disposes the
 * current view and builds a new one for the report given to SetReport. The chosen state is
 * remembered, so SetReport and page setup can rebuild the same view later. Until a CReport is set,
 * no view is shown and the print buttons do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// CReportControl provides a design time UI for CReport
	/// </summary>
	public class CReportControl : System.Windows.Forms.UserControl, IReportControl
	{
		#region Windows Forms Designer generated code
		private System.Windows.Forms.Button btnDesign;
		private System.Windows.Forms.Button btnSql;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnPrintSettings;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.btnDesign = new System.Windows.Forms.Button();
			this.btnSql = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnPrintSettings = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnDesign
			// 
			this.btnDesign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDesign.Location = new System.Drawing.Point(8, 256);
			this.btnDesign.Name = "btnDesign";
			this.btnDesign.TabIndex = 0;
			this.btnDesign.Text = "&Design";
			this.btnDesign.Click += new System.EventHandler(this.btnDesign_Click);
			// 
			// btnSql
			// 
			this.btnSql.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSql.Location = new System.Drawing.Point(96, 256);
			this.btnSql.Name = "btnSql";
			this.btnSql.TabIndex = 1;
			this.btnSql.Text = "&SQL";
			this.btnSql.Click += new System.EventHandler(this.btnSql_Click);
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnPreview.Location = new System.Drawing.Point(184, 256);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.TabIndex = 2;
			this.btnPreview.Text = "&Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnPrintSettings
			// 
			this.btnPrintSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrintSettings.Location = new System.Drawing.Point(416, 256);
			this.btnPrintSettings.Name = "btnPrintSettings";
			this.btnPrintSettings.TabIndex = 4;
			this.btnPrintSettings.Text = "Settings...";
			this.btnPrintSettings.Click += new System.EventHandler(this.btnPrintSettings_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrint.Location = new System.Drawing.Point(328, 256);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.TabIndex = 3;
			this.btnPrint.Text = "Print...";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// CReportControl
			// 
			this.Controls.Add(this.btnPrintSettings);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnSql);
			this.Controls.Add(this.btnDesign);
			this.Controls.Add(this.btnPrint);
			this.Name = "CReportControl";
			this.Size = new System.Drawing.Size(500, 288);
			this.ResumeLayout(false);
		}
		#endregion

		private enum State
		{
			eNull,
			eDesign,
			eSql,
			ePreview,
		}
		/// <summary>
		/// Starts at eDesign, so the first SetReport shows the design view.
		/// </summary>
		private State m_state = State.eDesign;
		private Control m_control = null;
		private CReport m_report = null;

		public CReportControl()
		{
			InitializeComponent();
		}

		public void SetReport(IReport r)
		{
			// The "as" cast gives null for an IReport that is not a CReport, which leaves the
			// control with no view, as before any report is set.
			m_report = r as CReport;
			Show(m_state);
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

		/// <summary>
		/// Rebuilds the hosted view from scratch on every call, so a view never outlives a state
		/// change or a page-setup change.
		/// </summary>
		private void Show(State state)
		{
			// remove any existing control
			Controls.Remove(m_control);
			if (m_control != null)
			{
				m_control.Dispose();
				m_control = null;
			}

			// There is no view to show before a CReport is set.
			switch(m_report == null ? State.eNull : state)
			{
				case State.eDesign:
					m_control = new CDesignControl(m_report);
					break;
				case State.eSql:
					m_control = new CSqlControl(m_report);
					break;
				case State.ePreview:
					m_control = new CPreviewControl(m_report);
					break;
			}

			if (m_control != null)
			{
				m_control.Location = new Point(8,8);
				// Leaves an 8 pixel margin on the left, top and right and room for the buttons
				// below: at the default 500x288 the view is 484x240 and ends at y=248, above the
				// buttons at y=256.
				m_control.Size = new Size(Width - 16, Height - 48);
				m_control.Anchor = AnchorStyles.Bottom | AnchorStyles.Left |
					AnchorStyles.Right | AnchorStyles.Top;

				Controls.Add(m_control);
			}

			// The state is stored even when no view was built, so a later SetReport shows the view
			// asked for.
			m_state = state;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Repaints so the 3D border from OnPaint is drawn again at the new size.
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			ControlPaint.DrawBorder3D(pe.Graphics, 0, 0, Width, Height);
		}

		#region events
		private void btnDesign_Click(object sender, System.EventArgs e)
		{
			Show(State.eDesign);
		}

		private void btnSql_Click(object sender, System.EventArgs e)
		{
			Show(State.eSql);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			Show(State.ePreview);
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// There is nothing to print before a CReport is set.
			if (m_report == null) return;
			PrintDialog dialog = new PrintDialog();
			// The dialog edits the report's own PrinterSettings object, so choices made here stay
			// with the report.
			dialog.PrinterSettings = m_report.printerSettings;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				CPrintDocument p = new CPrintDocument(m_report);
				p.Print();
			}
		}

		private void btnPrintSettings_Click(object sender, System.EventArgs e)
		{
			// There is nothing to set up before a CReport is set.
			if (m_report == null) return;
			PageSetupDialog dialog = new PageSetupDialog();
			dialog.PageSettings = m_report.pageSettings;
			dialog.PrinterSettings = m_report.printerSettings;
			dialog.EnableMetric = true;

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				// The page settings may have changed, so SetWidth is called and the current view
				// is rebuilt from the updated report.
				m_report.SetWidth();
				Show(m_state);
			}
		}
		#endregion

	}
}
