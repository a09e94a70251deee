/*
 * Edits the text, alignments, direction flags, font and colours of one report label in a modal
 * dialog. The constructor copies each label property into its control, the font into m_font and
 * the two colours into panels that serve as both swatch and storage. The font and colour buttons
 * open the standard pickers seeded with the current working value and change only that working
 * copy. btnOK_Click maps every control back onto the label in one pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Edits one CLabel. Changes stay in the controls and m_font and are written back only in
	/// btnOK_Click, so Cancel leaves the label untouched.
	/// </summary>
	internal class CDlgLabel : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.Label labelHorizontalAlignment;
		private System.Windows.Forms.ComboBox comboBoxHorizontalAlignment;
		private System.Windows.Forms.Label labelVerticalAlignment;
		private System.Windows.Forms.ComboBox comboBoxVerticalAlignment;
		private System.Windows.Forms.CheckBox checkBoxRightToLeft;
		private System.Windows.Forms.CheckBox checkBoxVerticalText;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.TextBox tbFont;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.Label lblBackColour;
		private System.Windows.Forms.Panel pnlBackColour;
		private System.Windows.Forms.Button btnBackColour;
		private System.Windows.Forms.Label lblForeColour;
		private System.Windows.Forms.Panel pnlForeColour;
		private System.Windows.Forms.Button btnForeColour;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Held by reference, so OK changes the caller's own label object.
		/// </summary>
		private CLabel m_label = null;
		/// <summary>
		/// Font chosen so far; it starts as the label's font object and btnFont_Click replaces it
		/// rather than changing it.
		/// </summary>
		private Font m_font = null;

		public CDlgLabel(CLabel l)
		{
			InitializeComponent();
			m_label = l;
			m_font = m_label.font;
			tbText.Text = m_label.sText;
			// Indices 0, 1 and 2 stand for Near, Center and Far, as in CDlgData.
			comboBoxHorizontalAlignment.SelectedIndex = (int)m_label.horizontalAlignment;
			comboBoxVerticalAlignment.SelectedIndex = (int)m_label.verticalAlignment;
			checkBoxRightToLeft.Checked = m_label.bRightToLeft;
			checkBoxVerticalText.Checked = m_label.bVerticalText;
			// The same call follows a font change in btnFont_Click, so tbFont keeps matching
			// m_font.
			CDlgData.SetTextBoxFont(tbFont, m_font);
			// The panels' BackColor is the only place the edited colours are kept until OK.
			pnlBackColour.BackColor = m_label.backColour;
			pnlForeColour.BackColor = m_label.foreColour;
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
			this.lblText = new System.Windows.Forms.Label();
			this.tbText = new System.Windows.Forms.TextBox();
			this.labelHorizontalAlignment = new System.Windows.Forms.Label();
			this.comboBoxHorizontalAlignment = new System.Windows.Forms.ComboBox();
			this.labelVerticalAlignment = new System.Windows.Forms.Label();
			this.comboBoxVerticalAlignment = new System.Windows.Forms.ComboBox();
			this.checkBoxRightToLeft = new System.Windows.Forms.CheckBox();
			this.checkBoxVerticalText = new System.Windows.Forms.CheckBox();
			this.lblFont = new System.Windows.Forms.Label();
			this.tbFont = new System.Windows.Forms.TextBox();
			this.btnFont = new System.Windows.Forms.Button();
			this.lblBackColour = new System.Windows.Forms.Label();
			this.pnlBackColour = new System.Windows.Forms.Panel();
			this.btnBackColour = new System.Windows.Forms.Button();
			this.lblForeColour = new System.Windows.Forms.Label();
			this.pnlForeColour = new System.Windows.Forms.Panel();
			this.btnForeColour = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(24, 8);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(80, 23);
			this.lblText.TabIndex = 0;
			this.lblText.Text = "Text";
			// 
			// tbText
			// 
			this.tbText.AcceptsReturn = true;
			this.tbText.Location = new System.Drawing.Point(24, 32);
			this.tbText.Multiline = true;
			this.tbText.Name = "tbText";
			this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbText.Size = new System.Drawing.Size(392, 56);
			this.tbText.TabIndex = 1;
			// 
			// labelHorizontalAlignment
			// 
			this.labelHorizontalAlignment.Location = new System.Drawing.Point(24, 104);
			this.labelHorizontalAlignment.Name = "labelHorizontalAlignment";
			this.labelHorizontalAlignment.Size = new System.Drawing.Size(112, 16);
			this.labelHorizontalAlignment.TabIndex = 2;
			this.labelHorizontalAlignment.Text = "Horizontal Alignment";
			// 
			// comboBoxHorizontalAlignment
			// 
			this.comboBoxHorizontalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHorizontalAlignment.Items.AddRange(new object[] {
																			 "Left",
																			 "Centre",
																			 "Right"});
			this.comboBoxHorizontalAlignment.Location = new System.Drawing.Point(136, 104);
			this.comboBoxHorizontalAlignment.Name = "comboBoxHorizontalAlignment";
			this.comboBoxHorizontalAlignment.Size = new System.Drawing.Size(80, 21);
			this.comboBoxHorizontalAlignment.TabIndex = 3;
			// 
			// labelVerticalAlignment
			// 
			this.labelVerticalAlignment.Location = new System.Drawing.Point(24, 136);
			this.labelVerticalAlignment.Name = "labelVerticalAlignment";
			this.labelVerticalAlignment.Size = new System.Drawing.Size(96, 16);
			this.labelVerticalAlignment.TabIndex = 4;
			this.labelVerticalAlignment.Text = "Vertical Alignment";
			// 
			// comboBoxVerticalAlignment
			// 
			this.comboBoxVerticalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVerticalAlignment.Items.AddRange(new object[] {
																		   "Top",
																		   "Centre",
																		   "Bottom"});
			this.comboBoxVerticalAlignment.Location = new System.Drawing.Point(136, 136);
			this.comboBoxVerticalAlignment.Name = "comboBoxVerticalAlignment";
			this.comboBoxVerticalAlignment.Size = new System.Drawing.Size(80, 21);
			this.comboBoxVerticalAlignment.TabIndex = 5;
			// 
			// checkBoxRightToLeft
			// 
			this.checkBoxRightToLeft.Location = new System.Drawing.Point(256, 104);
			this.checkBoxRightToLeft.Name = "checkBoxRightToLeft";
			this.checkBoxRightToLeft.TabIndex = 6;
			this.checkBoxRightToLeft.Text = "Right To Left";
			// 
			// checkBoxVerticalText
			// 
			this.checkBoxVerticalText.Location = new System.Drawing.Point(256, 136);
			this.checkBoxVerticalText.Name = "checkBoxVerticalText";
			this.checkBoxVerticalText.TabIndex = 7;
			this.checkBoxVerticalText.Text = "Vertical Text";
			// 
			// lblFont
			// 
			this.lblFont.Location = new System.Drawing.Point(24, 176);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(40, 23);
			this.lblFont.TabIndex = 8;
			this.lblFont.Text = "Font";
			// 
			// tbFont
			// 
			this.tbFont.Location = new System.Drawing.Point(64, 176);
			this.tbFont.Name = "tbFont";
			this.tbFont.ReadOnly = true;
			this.tbFont.Size = new System.Drawing.Size(320, 20);
			this.tbFont.TabIndex = 9;
			// 
			// btnFont
			// 
			this.btnFont.Location = new System.Drawing.Point(384, 176);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(32, 23);
			this.btnFont.TabIndex = 10;
			this.btnFont.Text = "...";
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// lblBackColour
			// 
			this.lblBackColour.Location = new System.Drawing.Point(24, 216);
			this.lblBackColour.Name = "lblBackColour";
			this.lblBackColour.Size = new System.Drawing.Size(80, 16);
			this.lblBackColour.TabIndex = 11;
			this.lblBackColour.Text = "Back Colour";
			// 
			// pnlBackColour
			// 
			this.pnlBackColour.Location = new System.Drawing.Point(104, 216);
			this.pnlBackColour.Name = "pnlBackColour";
			this.pnlBackColour.Size = new System.Drawing.Size(72, 24);
			this.pnlBackColour.TabIndex = 12;
			// 
			// btnBackColour
			// 
			this.btnBackColour.Location = new System.Drawing.Point(176, 216);
			this.btnBackColour.Name = "btnBackColour";
			this.btnBackColour.Size = new System.Drawing.Size(32, 23);
			this.btnBackColour.TabIndex = 13;
			this.btnBackColour.Text = "...";
			this.btnBackColour.Click += new System.EventHandler(this.btnBackColour_Click);
			// 
			// lblForeColour
			// 
			this.lblForeColour.Location = new System.Drawing.Point(232, 216);
			this.lblForeColour.Name = "lblForeColour";
			this.lblForeColour.Size = new System.Drawing.Size(80, 16);
			this.lblForeColour.TabIndex = 14;
			this.lblForeColour.Text = "Fore Colour";
			// 
			// pnlForeColour
			// 
			this.pnlForeColour.Location = new System.Drawing.Point(312, 216);
			this.pnlForeColour.Name = "pnlForeColour";
			this.pnlForeColour.Size = new System.Drawing.Size(72, 24);
			this.pnlForeColour.TabIndex = 15;
			// 
			// btnForeColour
			// 
			this.btnForeColour.Location = new System.Drawing.Point(384, 216);
			this.btnForeColour.Name = "btnForeColour";
			this.btnForeColour.Size = new System.Drawing.Size(32, 23);
			this.btnForeColour.TabIndex = 16;
			this.btnForeColour.Text = "...";
			this.btnForeColour.Click += new System.EventHandler(this.btnForeColour_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 17;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 18;
			this.btnCancel.Text = "Cancel";
			// 
			// CDlgLabel
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(442, 296);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnForeColour);
			this.Controls.Add(this.pnlForeColour);
			this.Controls.Add(this.lblForeColour);
			this.Controls.Add(this.btnBackColour);
			this.Controls.Add(this.pnlBackColour);
			this.Controls.Add(this.lblBackColour);
			this.Controls.Add(this.btnFont);
			this.Controls.Add(this.tbFont);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.checkBoxVerticalText);
			this.Controls.Add(this.checkBoxRightToLeft);
			this.Controls.Add(this.comboBoxVerticalAlignment);
			this.Controls.Add(this.labelVerticalAlignment);
			this.Controls.Add(this.comboBoxHorizontalAlignment);
			this.Controls.Add(this.labelHorizontalAlignment);
			this.Controls.Add(this.tbText);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgLabel";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Label Properties";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnFont_Click(object sender, System.EventArgs e)
		{
			FontDialog fd = new FontDialog();
			// The picker opens on the current working font, and Cancel returns before anything
			// changes.
			fd.Font = m_font;
			if (fd.ShowDialog() != DialogResult.OK)
				return;
			m_font = fd.Font;
			CDlgData.SetTextBoxFont(tbFont, m_font);
		}

		private void btnBackColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			// Seeded from the panel, so a second visit starts from the colour last picked, not the
			// label's saved one.
			cd.Color = pnlBackColour.BackColor;
			if (cd.ShowDialog() != DialogResult.OK)
				return;
			pnlBackColour.BackColor = cd.Color;
		}

		private void btnForeColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			// Same pattern as the back colour, on its own panel.
			cd.Color = pnlForeColour.BackColor;
			if (cd.ShowDialog() != DialogResult.OK)
				return;
			pnlForeColour.BackColor = cd.Color;
		}

		/// <summary>
		/// Runs before btnOK's DialogResult closes the dialog, so the label is already updated when
		/// ShowDialog returns.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_label.sText = tbText.Text;
			// Inverse of the constructor's cast: index 2, "Right", becomes StringAlignment.Far.
			m_label.horizontalAlignment = (StringAlignment)comboBoxHorizontalAlignment.SelectedIndex;
			m_label.verticalAlignment = (StringAlignment)comboBoxVerticalAlignment.SelectedIndex;
			m_label.bRightToLeft = checkBoxRightToLeft.Checked;
			m_label.bVerticalText = checkBoxVerticalText.Checked;
			// Assigns the font object from the picker, or the label's original one if no font was
			// picked.
			m_label.font = m_font;
			m_label.backColour = pnlBackColour.BackColor;
			m_label.foreColour = pnlForeColour.BackColor;
		}
	}
}
