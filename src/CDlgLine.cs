/*
 * Loads a line into four coordinate spinners, a width spinner and a colour panel. The colour
 * picker changes only the panel. On OK, btnOK_Click turns the spinners' decimal values back into
 * ints and writes them to the line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Edits one CLine: its two end points, its width and its colour. The controls hold the
	/// working values and only btnOK_Click writes them back, so Cancel leaves the line unchanged.
	/// </summary>
	internal class CDlgLine : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.NumericUpDown udStartX;
		private System.Windows.Forms.NumericUpDown udStartY;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.NumericUpDown udEndX;
		private System.Windows.Forms.NumericUpDown udEndY;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.NumericUpDown udWidth;
		private System.Windows.Forms.Label lblColour;
		private System.Windows.Forms.Panel pnlColour;
		private System.Windows.Forms.Button btnColour;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The caller's line, which btnOK_Click changes in place.
		/// </summary>
		private CLine m_line = null;

		public CDlgLine(CLine l)
		{
			InitializeComponent();
			m_line = l;
			// Each coordinate must lie in 0 to 10000, the spinners' range, or assigning Value
			// throws; a start X of -5 fails here.
			udStartX.Value = m_line.ptStart.X;
			udStartY.Value = m_line.ptStart.Y;
			udEndX.Value = m_line.ptEnd.X;
			udEndY.Value = m_line.ptEnd.Y;
			// udWidth accepts 1 to 100, its Minimum and default Maximum, so a width of 0 or 150
			// throws here.
			udWidth.Value = m_line.iWidth;
			pnlColour.BackColor = m_line.foreColour;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStart = new System.Windows.Forms.Label();
			this.udStartX = new System.Windows.Forms.NumericUpDown();
			this.udStartY = new System.Windows.Forms.NumericUpDown();
			this.lblEnd = new System.Windows.Forms.Label();
			this.udEndX = new System.Windows.Forms.NumericUpDown();
			this.udEndY = new System.Windows.Forms.NumericUpDown();
			this.lblWidth = new System.Windows.Forms.Label();
			this.udWidth = new System.Windows.Forms.NumericUpDown();
			this.lblColour = new System.Windows.Forms.Label();
			this.pnlColour = new System.Windows.Forms.Panel();
			this.btnColour = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.udStartX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udStartY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udEndX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udEndY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(16, 16);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(64, 23);
			this.lblStart.TabIndex = 0;
			this.lblStart.Text = "Start X, Y";
			// 
			// udStartX
			// 
			this.udStartX.Location = new System.Drawing.Point(88, 16);
			this.udStartX.Maximum = new System.Decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.udStartX.Name = "udStartX";
			this.udStartX.Size = new System.Drawing.Size(72, 20);
			this.udStartX.TabIndex = 1;
			// 
			// udStartY
			// 
			this.udStartY.Location = new System.Drawing.Point(168, 16);
			this.udStartY.Maximum = new System.Decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.udStartY.Name = "udStartY";
			this.udStartY.Size = new System.Drawing.Size(72, 20);
			this.udStartY.TabIndex = 2;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(16, 48);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(64, 23);
			this.lblEnd.TabIndex = 3;
			this.lblEnd.Text = "End X, Y";
			// 
			// udEndX
			// 
			this.udEndX.Location = new System.Drawing.Point(88, 48);
			this.udEndX.Maximum = new System.Decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.udEndX.Name = "udEndX";
			this.udEndX.Size = new System.Drawing.Size(72, 20);
			this.udEndX.TabIndex = 4;
			// 
			// udEndY
			// 
			this.udEndY.Location = new System.Drawing.Point(168, 48);
			this.udEndY.Maximum = new System.Decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.udEndY.Name = "udEndY";
			this.udEndY.Size = new System.Drawing.Size(72, 20);
			this.udEndY.TabIndex = 5;
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(16, 80);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(64, 23);
			this.lblWidth.TabIndex = 6;
			this.lblWidth.Text = "Width";
			// 
			// udWidth
			// 
			this.udWidth.Location = new System.Drawing.Point(88, 80);
			this.udWidth.Minimum = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udWidth.Name = "udWidth";
			this.udWidth.Size = new System.Drawing.Size(72, 20);
			this.udWidth.TabIndex = 7;
			this.udWidth.Value = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lblColour
			// 
			this.lblColour.Location = new System.Drawing.Point(16, 112);
			this.lblColour.Name = "lblColour";
			this.lblColour.Size = new System.Drawing.Size(64, 23);
			this.lblColour.TabIndex = 8;
			this.lblColour.Text = "Colour";
			// 
			// pnlColour
			// 
			this.pnlColour.Location = new System.Drawing.Point(88, 112);
			this.pnlColour.Name = "pnlColour";
			this.pnlColour.Size = new System.Drawing.Size(120, 24);
			this.pnlColour.TabIndex = 9;
			// 
			// btnColour
			// 
			this.btnColour.Location = new System.Drawing.Point(208, 112);
			this.btnColour.Name = "btnColour";
			this.btnColour.Size = new System.Drawing.Size(32, 23);
			this.btnColour.TabIndex = 10;
			this.btnColour.Text = "...";
			this.btnColour.Click += new System.EventHandler(this.btnColour_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(40, 152);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(144, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// CDlgLine
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(258, 192);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnColour);
			this.Controls.Add(this.pnlColour);
			this.Controls.Add(this.lblColour);
			this.Controls.Add(this.udWidth);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.udEndY);
			this.Controls.Add(this.udEndX);
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.udStartY);
			this.Controls.Add(this.udStartX);
			this.Controls.Add(this.lblStart);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgLine";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Line Properties";
			((System.ComponentModel.ISupportInitialize)(this.udStartX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udStartY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udEndX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udEndY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			// Starts the picker on the panel's colour, so repeated edits build on the last choice.
			cd.Color = pnlColour.BackColor;
			if (cd.ShowDialog() != DialogResult.OK)
				return;
			pnlColour.BackColor = cd.Color;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The casts turn the spinners' decimal values into the ints that SetStart and SetEnd
			// take.
			m_line.SetStart((int)udStartX.Value, (int)udStartY.Value);
			m_line.SetEnd((int)udEndX.Value, (int)udEndY.Value);
			m_line.iWidth = (int)udWidth.Value;
			// The panel's colour is the edited value; an unchanged panel writes back the line's
			// original colour.
			m_line.foreColour = pnlColour.BackColor;
		}
	}
}
