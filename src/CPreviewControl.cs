/*
 * Wraps a PrintPreviewControl that shows a CPrintDocument built from the given CReport, above a
 * toolbar with spinners for page, columns, rows and zoom percent, plus an Auto zoom check box.
 * Each toolbar handler writes its value straight into the preview control. The page spinner's
 * maximum and the "of N" label are filled in from the preview's Paint handler, once the print
 * document reports bMaxPageSet.
 */
namespace EasiReports
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal class CPreviewControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblPage;
		private System.Windows.Forms.NumericUpDown udPage;
		private System.Windows.Forms.Label lblCols;
		private System.Windows.Forms.NumericUpDown udCols;
		private System.Windows.Forms.Label lblRows;
		private System.Windows.Forms.NumericUpDown udRows;
		private System.Windows.Forms.Label lblZoom;
		private System.Windows.Forms.NumericUpDown udZoom;
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.PrintPreviewControl printPreviewControl;
		private System.Windows.Forms.Label lblOf;
		private System.Windows.Forms.Label lblMaxPage;
		private System.Windows.Forms.CheckBox cbZoomAuto;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CReport m_report = null;
		private CPrintDocument m_printDocument = null;
		/// <summary>
		/// Stays true until the page maximum has been copied from the print document, so that copy
		/// happens only once.
		/// </summary>
		private bool m_bFirst = true;

		public CPreviewControl(CReport r)
		{
			InitializeComponent();

			m_report = r;
			m_printDocument = new CPrintDocument( m_report );
			printPreviewControl.Document = m_printDocument;
			// Overrides the designer's zoom of 0.3 so the preview starts at 100%, matching
			// udZoom's initial value.
			printPreviewControl.Zoom = 1.0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPage = new System.Windows.Forms.Label();
			this.udPage = new System.Windows.Forms.NumericUpDown();
			this.lblCols = new System.Windows.Forms.Label();
			this.udCols = new System.Windows.Forms.NumericUpDown();
			this.lblRows = new System.Windows.Forms.Label();
			this.udRows = new System.Windows.Forms.NumericUpDown();
			this.lblZoom = new System.Windows.Forms.Label();
			this.udZoom = new System.Windows.Forms.NumericUpDown();
			this.lblPercent = new System.Windows.Forms.Label();
			this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl();
			this.lblOf = new System.Windows.Forms.Label();
			this.lblMaxPage = new System.Windows.Forms.Label();
			this.cbZoomAuto = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.udPage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udCols)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udZoom)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPage
			// 
			this.lblPage.Location = new System.Drawing.Point(16, 8);
			this.lblPage.Name = "lblPage";
			this.lblPage.Size = new System.Drawing.Size(40, 23);
			this.lblPage.TabIndex = 0;
			this.lblPage.Text = "Page";
			this.lblPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udPage
			// 
			this.udPage.Location = new System.Drawing.Point(56, 8);
			this.udPage.Minimum = new decimal(new int[] {
																												1,
																												0,
																												0,
																												0});
			this.udPage.Name = "udPage";
			this.udPage.Size = new System.Drawing.Size(48, 20);
			this.udPage.TabIndex = 1;
			this.udPage.Value = new decimal(new int[] {
																									1,
																									0,
																									0,
																									0});
			this.udPage.ValueChanged += new System.EventHandler(this.udPage_ValueChanged);
			// 
			// lblCols
			// 
			this.lblCols.Location = new System.Drawing.Point(176, 8);
			this.lblCols.Name = "lblCols";
			this.lblCols.Size = new System.Drawing.Size(32, 24);
			this.lblCols.TabIndex = 2;
			this.lblCols.Text = "Cols";
			this.lblCols.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udCols
			// 
			this.udCols.Location = new System.Drawing.Point(216, 8);
			this.udCols.Minimum = new decimal(new int[] {
																												1,
																												0,
																												0,
																												0});
			this.udCols.Name = "udCols";
			this.udCols.Size = new System.Drawing.Size(48, 20);
			this.udCols.TabIndex = 3;
			this.udCols.Value = new decimal(new int[] {
																									1,
																									0,
																									0,
																									0});
			this.udCols.ValueChanged += new System.EventHandler(this.udCols_ValueChanged);
			// 
			// lblRows
			// 
			this.lblRows.Location = new System.Drawing.Point(272, 8);
			this.lblRows.Name = "lblRows";
			this.lblRows.Size = new System.Drawing.Size(32, 24);
			this.lblRows.TabIndex = 4;
			this.lblRows.Text = "Rows";
			this.lblRows.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udRows
			// 
			this.udRows.Location = new System.Drawing.Point(312, 8);
			this.udRows.Minimum = new decimal(new int[] {
																												1,
																												0,
																												0,
																												0});
			this.udRows.Name = "udRows";
			this.udRows.Size = new System.Drawing.Size(48, 20);
			this.udRows.TabIndex = 5;
			this.udRows.Value = new decimal(new int[] {
																									1,
																									0,
																									0,
																									0});
			this.udRows.ValueChanged += new System.EventHandler(this.udRows_ValueChanged);
			// 
			// lblZoom
			// 
			this.lblZoom.Location = new System.Drawing.Point(392, 8);
			this.lblZoom.Name = "lblZoom";
			this.lblZoom.Size = new System.Drawing.Size(40, 23);
			this.lblZoom.TabIndex = 6;
			this.lblZoom.Text = "Zoom";
			this.lblZoom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udZoom
			// 
			this.udZoom.Location = new System.Drawing.Point(488, 8);
			this.udZoom.Maximum = new decimal(new int[] {
																												500,
																												0,
																												0,
																												0});
			this.udZoom.Minimum = new decimal(new int[] {
																												1,
																												0,
																												0,
																												0});
			this.udZoom.Name = "udZoom";
			this.udZoom.Size = new System.Drawing.Size(48, 20);
			this.udZoom.TabIndex = 8;
			this.udZoom.Value = new decimal(new int[] {
																									100,
																									0,
																									0,
																									0});
			this.udZoom.ValueChanged += new System.EventHandler(this.udZoom_ValueChanged);
			// 
			// lblPercent
			// 
			this.lblPercent.Location = new System.Drawing.Point(536, 8);
			this.lblPercent.Name = "lblPercent";
			this.lblPercent.Size = new System.Drawing.Size(16, 23);
			this.lblPercent.TabIndex = 9;
			this.lblPercent.Text = "%";
			this.lblPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// printPreviewControl
			// 
			this.printPreviewControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
			this.printPreviewControl.AutoZoom = false;
			this.printPreviewControl.Location = new System.Drawing.Point(16, 48);
			this.printPreviewControl.Name = "printPreviewControl";
			this.printPreviewControl.Size = new System.Drawing.Size(608, 256);
			this.printPreviewControl.TabIndex = 9;
			this.printPreviewControl.Zoom = 0.30000001192092896;
			this.printPreviewControl.Paint += new System.Windows.Forms.PaintEventHandler(this.printPreviewControl_Paint);
			// 
			// lblOf
			// 
			this.lblOf.Location = new System.Drawing.Point(104, 8);
			this.lblOf.Name = "lblOf";
			this.lblOf.Size = new System.Drawing.Size(16, 24);
			this.lblOf.TabIndex = 2;
			this.lblOf.Text = "of";
			this.lblOf.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMaxPage
			// 
			this.lblMaxPage.Location = new System.Drawing.Point(128, 8);
			this.lblMaxPage.Name = "lblMaxPage";
			this.lblMaxPage.Size = new System.Drawing.Size(40, 24);
			this.lblMaxPage.TabIndex = 2;
			this.lblMaxPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbZoomAuto
			// 
			this.cbZoomAuto.Location = new System.Drawing.Point(432, 8);
			this.cbZoomAuto.Name = "cbZoomAuto";
			this.cbZoomAuto.Size = new System.Drawing.Size(56, 24);
			this.cbZoomAuto.TabIndex = 7;
			this.cbZoomAuto.Text = "Auto";
			this.cbZoomAuto.CheckedChanged += new System.EventHandler(this.cbZoomAuto_CheckedChanged);
			// 
			// CPreviewControl
			// 
			this.Controls.Add(this.cbZoomAuto);
			this.Controls.Add(this.lblZoom);
			this.Controls.Add(this.udPage);
			this.Controls.Add(this.lblPage);
			this.Controls.Add(this.printPreviewControl);
			this.Controls.Add(this.lblCols);
			this.Controls.Add(this.udCols);
			this.Controls.Add(this.lblRows);
			this.Controls.Add(this.udRows);
			this.Controls.Add(this.udZoom);
			this.Controls.Add(this.lblPercent);
			this.Controls.Add(this.lblOf);
			this.Controls.Add(this.lblMaxPage);
			this.Name = "CPreviewControl";
			this.Size = new System.Drawing.Size(640, 320);
			((System.ComponentModel.ISupportInitialize)(this.udPage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udCols)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udZoom)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Overridden methods
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			// Forces a repaint so the 3D border from OnPaint is redrawn to the new Width and
			// Height.
			Invalidate();
		}

		protected override void OnPaint( PaintEventArgs pe )
		{
            base.OnPaint(pe);
			ControlPaint.DrawBorder3D( pe.Graphics, 0, 0, Width, Height );
		}
		#endregion
		private void udPage_ValueChanged(object sender, System.EventArgs e)
		{
			// udPage is 1-based (minimum 1), while StartPage is 0-based, so page 3 sets StartPage
			// 2.
			printPreviewControl.StartPage = (int)udPage.Value - 1;
		}

		private void udCols_ValueChanged(object sender, System.EventArgs e)
		{
			printPreviewControl.Columns = (int)udCols.Value;		
		}

		private void udRows_ValueChanged(object sender, System.EventArgs e)
		{
			printPreviewControl.Rows = (int)udRows.Value;
		}

		private void cbZoomAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = cbZoomAuto.Checked;
			// Turning Auto off restores the spinner's zoom, so 150 becomes a zoom of 1.5.
			if ( !cbZoomAuto.Checked )
				printPreviewControl.Zoom = (double)udZoom.Value / 100.0;
		}

		private void udZoom_ValueChanged(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			// If the box was checked, clearing it fires cbZoomAuto_CheckedChanged, which applies
			// the same zoom as the next line.
			cbZoomAuto.Checked = false;
			printPreviewControl.Zoom = (double)udZoom.Value / 100.0;		
		}

		private void printPreviewControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if ( m_bFirst && m_printDocument.bMaxPageSet )
			{
				udPage.Maximum = m_printDocument.iMaxPage;
				lblMaxPage.Text = m_printDocument.iMaxPage.ToString();
				m_bFirst = false;
			}
		}
	}
}
