/*
 * Edits one CSection in a modal dialog. The constructor copies the section's height, back colour,
 * grid settings, page-break flags and the two don't-print flags into the controls, and btnOK_Click
 * copies them back. Nothing is written to the section until OK is clicked, so Cancel leaves it
 * unchanged. Between the colour picker and OK, the chosen colour is held only in the panel's
 * BackColor.
 */
namespace EasiReports
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal class CDlgSection : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.NumericUpDown udHeight;
		private System.Windows.Forms.Label lblBackColour;
		private System.Windows.Forms.Button btnBackColour;
		private System.Windows.Forms.Panel pnlBackColour;
		private System.Windows.Forms.CheckBox cbGrid;
		private System.Windows.Forms.Label lblGridX;
		private System.Windows.Forms.NumericUpDown udGridX;
		private System.Windows.Forms.Label lblGridY;
		private System.Windows.Forms.NumericUpDown udGridY;
		private System.Windows.Forms.CheckBox cbPageBreakBefore;
		private System.Windows.Forms.CheckBox cbPageBreakAfter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox cbDontPrintFirstRecord;
		private System.Windows.Forms.CheckBox cbDontPrintLastRecord;
		/// <summary>
		/// Section being edited; the constructor reads it, and only btnOK_Click writes to it.
		/// </summary>
		private CSection m_section = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CDlgSection(CSection s)
		{
			InitializeComponent();

			m_section = s;
			// NumericUpDown throws ArgumentOutOfRangeException for a value outside its range. The
			// section's height must therefore lie in 0 to 100000, and grid X and Y in the default
			// 0 to 100, or construction fails.
			udHeight.Value      = m_section.iHeight;
			pnlBackColour.BackColor = m_section.backColor;
			cbGrid.Checked      = m_section.grid.bShowGrid;
			udGridX.Value       = m_section.grid.X;
			udGridY.Value       = m_section.grid.Y;
			cbPageBreakBefore.Checked =  m_section.bPageBreakBefore;
			cbPageBreakAfter.Checked =  m_section.bPageBreakAfter;
			cbDontPrintFirstRecord.Checked =  m_section.bDontPrintFirstRecord;
			cbDontPrintLastRecord.Checked =  m_section.bDontPrintLastRecord;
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
			this.cbGrid = new System.Windows.Forms.CheckBox();
			this.lblGridX = new System.Windows.Forms.Label();
			this.lblGridY = new System.Windows.Forms.Label();
			this.udGridX = new System.Windows.Forms.NumericUpDown();
			this.udGridY = new System.Windows.Forms.NumericUpDown();
			this.cbPageBreakBefore = new System.Windows.Forms.CheckBox();
			this.cbPageBreakAfter = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblHeight = new System.Windows.Forms.Label();
			this.udHeight = new System.Windows.Forms.NumericUpDown();
			this.lblBackColour = new System.Windows.Forms.Label();
			this.btnBackColour = new System.Windows.Forms.Button();
			this.pnlBackColour = new System.Windows.Forms.Panel();
			this.cbDontPrintFirstRecord = new System.Windows.Forms.CheckBox();
			this.cbDontPrintLastRecord = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.udGridX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udGridY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// cbGrid
			// 
			this.cbGrid.Location = new System.Drawing.Point(16, 88);
			this.cbGrid.Name = "cbGrid";
			this.cbGrid.Size = new System.Drawing.Size(56, 24);
			this.cbGrid.TabIndex = 0;
			this.cbGrid.Text = "Grid";
			// 
			// lblGridX
			// 
			this.lblGridX.Location = new System.Drawing.Point(72, 88);
			this.lblGridX.Name = "lblGridX";
			this.lblGridX.Size = new System.Drawing.Size(32, 23);
			this.lblGridX.TabIndex = 1;
			this.lblGridX.Text = "X";
			this.lblGridX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblGridY
			// 
			this.lblGridY.Location = new System.Drawing.Point(176, 88);
			this.lblGridY.Name = "lblGridY";
			this.lblGridY.Size = new System.Drawing.Size(24, 23);
			this.lblGridY.TabIndex = 1;
			this.lblGridY.Text = "Y";
			this.lblGridY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udGridX
			// 
			this.udGridX.Location = new System.Drawing.Point(104, 88);
			this.udGridX.Name = "udGridX";
			this.udGridX.Size = new System.Drawing.Size(56, 20);
			this.udGridX.TabIndex = 2;
			// 
			// udGridY
			// 
			this.udGridY.Location = new System.Drawing.Point(200, 88);
			this.udGridY.Name = "udGridY";
			this.udGridY.Size = new System.Drawing.Size(56, 20);
			this.udGridY.TabIndex = 3;
			// 
			// cbPageBreakBefore
			// 
			this.cbPageBreakBefore.Location = new System.Drawing.Point(16, 128);
			this.cbPageBreakBefore.Name = "cbPageBreakBefore";
			this.cbPageBreakBefore.Size = new System.Drawing.Size(152, 24);
			this.cbPageBreakBefore.TabIndex = 4;
			this.cbPageBreakBefore.Text = "Page break before";
			// 
			// cbPageBreakAfter
			// 
			this.cbPageBreakAfter.Location = new System.Drawing.Point(16, 160);
			this.cbPageBreakAfter.Name = "cbPageBreakAfter";
			this.cbPageBreakAfter.Size = new System.Drawing.Size(152, 24);
			this.cbPageBreakAfter.TabIndex = 5;
			this.cbPageBreakAfter.Text = "Page break after";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(48, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(160, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(32, 16);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(48, 23);
			this.lblHeight.TabIndex = 8;
			this.lblHeight.Text = "Height";
			// 
			// udHeight
			// 
			this.udHeight.Location = new System.Drawing.Point(80, 16);
			this.udHeight.Maximum = new System.Decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.udHeight.Name = "udHeight";
			this.udHeight.Size = new System.Drawing.Size(80, 20);
			this.udHeight.TabIndex = 9;
			// 
			// lblBackColour
			// 
			this.lblBackColour.Location = new System.Drawing.Point(32, 48);
			this.lblBackColour.Name = "lblBackColour";
			this.lblBackColour.Size = new System.Drawing.Size(80, 16);
			this.lblBackColour.TabIndex = 12;
			this.lblBackColour.Text = "Back Colour";
			// 
			// btnBackColour
			// 
			this.btnBackColour.Location = new System.Drawing.Point(224, 48);
			this.btnBackColour.Name = "btnBackColour";
			this.btnBackColour.Size = new System.Drawing.Size(32, 23);
			this.btnBackColour.TabIndex = 11;
			this.btnBackColour.Text = "...";
			this.btnBackColour.Click += new System.EventHandler(this.btnBackColour_Click);
			// 
			// pnlBackColour
			// 
			this.pnlBackColour.Location = new System.Drawing.Point(112, 48);
			this.pnlBackColour.Name = "pnlBackColour";
			this.pnlBackColour.Size = new System.Drawing.Size(112, 24);
			this.pnlBackColour.TabIndex = 10;
			// 
			// cbDontPrintFirstRecord
			// 
			this.cbDontPrintFirstRecord.Location = new System.Drawing.Point(16, 192);
			this.cbDontPrintFirstRecord.Name = "cbDontPrintFirstRecord";
			this.cbDontPrintFirstRecord.Size = new System.Drawing.Size(152, 24);
			this.cbDontPrintFirstRecord.TabIndex = 5;
			this.cbDontPrintFirstRecord.Text = "Don\'t print first time";
			// 
			// cbDontPrintLastRecord
			// 
			this.cbDontPrintLastRecord.Location = new System.Drawing.Point(16, 224);
			this.cbDontPrintLastRecord.Name = "cbDontPrintLastRecord";
			this.cbDontPrintLastRecord.Size = new System.Drawing.Size(152, 24);
			this.cbDontPrintLastRecord.TabIndex = 5;
			this.cbDontPrintLastRecord.Text = "Don\'t print last time";
			// 
			// CDlgSection
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(274, 312);
			this.Controls.Add(this.lblBackColour);
			this.Controls.Add(this.btnBackColour);
			this.Controls.Add(this.pnlBackColour);
			this.Controls.Add(this.udHeight);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cbPageBreakAfter);
			this.Controls.Add(this.cbPageBreakBefore);
			this.Controls.Add(this.udGridX);
			this.Controls.Add(this.lblGridX);
			this.Controls.Add(this.cbGrid);
			this.Controls.Add(this.lblGridY);
			this.Controls.Add(this.udGridY);
			this.Controls.Add(this.cbDontPrintFirstRecord);
			this.Controls.Add(this.cbDontPrintLastRecord);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgSection";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Section Properties";
			((System.ComponentModel.ISupportInitialize)(this.udGridX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udGridY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udHeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnBackColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog  d;

			d       = new ColorDialog();
			d.Color = pnlBackColour.BackColor;
			// If the picker is cancelled, the panel keeps its colour, so the pending value is
			// unchanged.
			if(d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				pnlBackColour.BackColor = d.Color;				
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Runs before the form closes with DialogResult.OK. Each decimal value is cast to int,
			// which drops any fraction.
			m_section.iHeight   = (int)udHeight.Value;
			m_section.backColor = pnlBackColour.BackColor;
			m_section.grid.bShowGrid = cbGrid.Checked;
			m_section.grid.X    = (int)udGridX.Value;
			m_section.grid.Y    = (int)udGridY.Value;
			m_section.bPageBreakBefore =  cbPageBreakBefore.Checked;
			m_section.bPageBreakAfter =  cbPageBreakAfter.Checked;
			m_section.bDontPrintFirstRecord =  cbDontPrintFirstRecord.Checked;
			m_section.bDontPrintLastRecord =  cbDontPrintLastRecord.Checked;
		}
	}
}
