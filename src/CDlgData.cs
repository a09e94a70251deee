/*
 * Implements a dialog for editing one CData item: its table and field, format string, alignment,
 * text direction, font and colours. The constructor fills the table list from CMetadata before
 * SetFromData copies the item's values into the controls, since SetFromData selects entries in
 * that list. Changing the table or field refreshes the field list and the description boxes. Font
 * and colour choices are held in m_font and in the colour panels, and btnOK_Click alone writes the
 * control values back into m_data, so cancelling leaves the item as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	internal class CDlgData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.ComboBox cbTable;
		private System.Windows.Forms.Label lblField;
		private System.Windows.Forms.ComboBox cbField;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.TextBox tbFont;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.Label lblBackColour;
		private System.Windows.Forms.Button btnBackColour;
		private System.Windows.Forms.Panel pnlBackColour;
		private System.Windows.Forms.Label lblForeColour;
		private System.Windows.Forms.Button btnForeColour;
		private System.Windows.Forms.Panel pnlForeColour;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox textTableDescription;
		private System.Windows.Forms.TextBox textFieldDescription;
		private System.Windows.Forms.ComboBox comboBoxHorizontalAlignment;
		private System.Windows.Forms.Label labelHorizontalAlignment;
		private System.Windows.Forms.ComboBox comboBoxVerticalAlignment;
		private System.Windows.Forms.CheckBox checkBoxVerticalText;
		private System.Windows.Forms.Label labelVerticalAlignment;
		private System.Windows.Forms.CheckBox checkBoxRightToLeft;
		private System.Windows.Forms.Label labelFormat;
		private System.Windows.Forms.TextBox textBoxFormat;
		private System.Windows.Forms.Button buttonFormat;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Source of the table and field lists, the descriptions and the column data types.
		/// </summary>
		private CMetadata m_metadata = null;
		/// <summary>
		/// Item being edited; it is only written in btnOK_Click.
		/// </summary>
		private CData m_data = null;
		/// <summary>
		/// Working copy of the font, kept apart from m_data until OK is pressed.
		/// </summary>
		private Font m_font = null;
		
		public CDlgData(CMetadata m, CData d)
		{
			InitializeComponent();
			m_metadata = m;
			m_data = d;
			m_font = m_data.font;
			// Must come before SetFromData, which selects an entry in this list.
			FillCombo.FillTables(m_metadata, this.cbTable);
			SetFromData();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDlgData));
			this.lblTable = new System.Windows.Forms.Label();
			this.cbTable = new System.Windows.Forms.ComboBox();
			this.lblField = new System.Windows.Forms.Label();
			this.cbField = new System.Windows.Forms.ComboBox();
			this.lblFont = new System.Windows.Forms.Label();
			this.tbFont = new System.Windows.Forms.TextBox();
			this.btnFont = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblBackColour = new System.Windows.Forms.Label();
			this.btnBackColour = new System.Windows.Forms.Button();
			this.pnlBackColour = new System.Windows.Forms.Panel();
			this.lblForeColour = new System.Windows.Forms.Label();
			this.btnForeColour = new System.Windows.Forms.Button();
			this.pnlForeColour = new System.Windows.Forms.Panel();
			this.textTableDescription = new System.Windows.Forms.TextBox();
			this.textFieldDescription = new System.Windows.Forms.TextBox();
			this.comboBoxHorizontalAlignment = new System.Windows.Forms.ComboBox();
			this.labelHorizontalAlignment = new System.Windows.Forms.Label();
			this.labelVerticalAlignment = new System.Windows.Forms.Label();
			this.comboBoxVerticalAlignment = new System.Windows.Forms.ComboBox();
			this.checkBoxVerticalText = new System.Windows.Forms.CheckBox();
			this.checkBoxRightToLeft = new System.Windows.Forms.CheckBox();
			this.labelFormat = new System.Windows.Forms.Label();
			this.textBoxFormat = new System.Windows.Forms.TextBox();
			this.buttonFormat = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTable
			// 
			this.lblTable.Location = new System.Drawing.Point(24, 8);
			this.lblTable.Name = "lblTable";
			this.lblTable.Size = new System.Drawing.Size(80, 23);
			this.lblTable.TabIndex = 0;
			this.lblTable.Text = "Table";
			// 
			// cbTable
			// 
			this.cbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTable.Location = new System.Drawing.Point(24, 32);
			this.cbTable.Name = "cbTable";
			this.cbTable.Size = new System.Drawing.Size(192, 21);
			this.cbTable.TabIndex = 1;
			this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
			// 
			// lblField
			// 
			this.lblField.Location = new System.Drawing.Point(224, 8);
			this.lblField.Name = "lblField";
			this.lblField.TabIndex = 2;
			this.lblField.Text = "Field";
			// 
			// cbField
			// 
			this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbField.Location = new System.Drawing.Point(224, 32);
			this.cbField.Name = "cbField";
			this.cbField.Size = new System.Drawing.Size(192, 21);
			this.cbField.TabIndex = 3;
			this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
			// 
			// lblFont
			// 
			this.lblFont.Location = new System.Drawing.Point(24, 232);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(40, 23);
			this.lblFont.TabIndex = 15;
			this.lblFont.Text = "Font";
			// 
			// tbFont
			// 
			this.tbFont.Location = new System.Drawing.Point(64, 232);
			this.tbFont.Name = "tbFont";
			this.tbFont.ReadOnly = true;
			this.tbFont.Size = new System.Drawing.Size(320, 20);
			this.tbFont.TabIndex = 16;
			this.tbFont.Text = "tbFont";
			// 
			// btnFont
			// 
			this.btnFont.Image = ((System.Drawing.Image)(resources.GetObject("btnFont.Image")));
			this.btnFont.Location = new System.Drawing.Point(384, 232);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(32, 23);
			this.btnFont.TabIndex = 17;
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 24;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 25;
			this.btnCancel.Text = "Cancel";
			// 
			// lblBackColour
			// 
			this.lblBackColour.Location = new System.Drawing.Point(24, 272);
			this.lblBackColour.Name = "lblBackColour";
			this.lblBackColour.Size = new System.Drawing.Size(80, 16);
			this.lblBackColour.TabIndex = 18;
			this.lblBackColour.Text = "Back Colour";
			// 
			// btnBackColour
			// 
			this.btnBackColour.Image = ((System.Drawing.Image)(resources.GetObject("btnBackColour.Image")));
			this.btnBackColour.Location = new System.Drawing.Point(176, 272);
			this.btnBackColour.Name = "btnBackColour";
			this.btnBackColour.Size = new System.Drawing.Size(32, 23);
			this.btnBackColour.TabIndex = 20;
			this.btnBackColour.Click += new System.EventHandler(this.btnBackColour_Click);
			// 
			// pnlBackColour
			// 
			this.pnlBackColour.Location = new System.Drawing.Point(104, 272);
			this.pnlBackColour.Name = "pnlBackColour";
			this.pnlBackColour.Size = new System.Drawing.Size(72, 24);
			this.pnlBackColour.TabIndex = 19;
			// 
			// lblForeColour
			// 
			this.lblForeColour.Location = new System.Drawing.Point(232, 272);
			this.lblForeColour.Name = "lblForeColour";
			this.lblForeColour.Size = new System.Drawing.Size(80, 16);
			this.lblForeColour.TabIndex = 21;
			this.lblForeColour.Text = "Fore Colour";
			// 
			// btnForeColour
			// 
			this.btnForeColour.Image = ((System.Drawing.Image)(resources.GetObject("btnForeColour.Image")));
			this.btnForeColour.Location = new System.Drawing.Point(384, 272);
			this.btnForeColour.Name = "btnForeColour";
			this.btnForeColour.Size = new System.Drawing.Size(32, 23);
			this.btnForeColour.TabIndex = 23;
			this.btnForeColour.Click += new System.EventHandler(this.btnForeColour_Click);
			// 
			// pnlForeColour
			// 
			this.pnlForeColour.Location = new System.Drawing.Point(312, 272);
			this.pnlForeColour.Name = "pnlForeColour";
			this.pnlForeColour.Size = new System.Drawing.Size(72, 24);
			this.pnlForeColour.TabIndex = 22;
			// 
			// textTableDescription
			// 
			this.textTableDescription.Location = new System.Drawing.Point(24, 64);
			this.textTableDescription.Multiline = true;
			this.textTableDescription.Name = "textTableDescription";
			this.textTableDescription.ReadOnly = true;
			this.textTableDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textTableDescription.Size = new System.Drawing.Size(192, 40);
			this.textTableDescription.TabIndex = 4;
			this.textTableDescription.TabStop = false;
			this.textTableDescription.Text = "textTableDescription";
			// 
			// textFieldDescription
			// 
			this.textFieldDescription.Location = new System.Drawing.Point(224, 64);
			this.textFieldDescription.Multiline = true;
			this.textFieldDescription.Name = "textFieldDescription";
			this.textFieldDescription.ReadOnly = true;
			this.textFieldDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textFieldDescription.Size = new System.Drawing.Size(192, 40);
			this.textFieldDescription.TabIndex = 5;
			this.textFieldDescription.TabStop = false;
			this.textFieldDescription.Text = "textFieldDescription";
			// 
			// comboBoxHorizontalAlignment
			// 
			this.comboBoxHorizontalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHorizontalAlignment.Items.AddRange(new object[] {
																			 "Left",
																			 "Centre",
																			 "Right"});
			this.comboBoxHorizontalAlignment.Location = new System.Drawing.Point(136, 128);
			this.comboBoxHorizontalAlignment.Name = "comboBoxHorizontalAlignment";
			this.comboBoxHorizontalAlignment.Size = new System.Drawing.Size(80, 21);
			this.comboBoxHorizontalAlignment.TabIndex = 7;
			// 
			// labelHorizontalAlignment
			// 
			this.labelHorizontalAlignment.Location = new System.Drawing.Point(24, 128);
			this.labelHorizontalAlignment.Name = "labelHorizontalAlignment";
			this.labelHorizontalAlignment.Size = new System.Drawing.Size(112, 16);
			this.labelHorizontalAlignment.TabIndex = 6;
			this.labelHorizontalAlignment.Text = "Horizontal Alignment";
			// 
			// labelVerticalAlignment
			// 
			this.labelVerticalAlignment.Location = new System.Drawing.Point(24, 160);
			this.labelVerticalAlignment.Name = "labelVerticalAlignment";
			this.labelVerticalAlignment.Size = new System.Drawing.Size(96, 16);
			this.labelVerticalAlignment.TabIndex = 8;
			this.labelVerticalAlignment.Text = "Vertical Alignment";
			// 
			// comboBoxVerticalAlignment
			// 
			this.comboBoxVerticalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVerticalAlignment.Items.AddRange(new object[] {
																		   "Top",
																		   "Centre",
																		   "Bottom"});
			this.comboBoxVerticalAlignment.Location = new System.Drawing.Point(136, 160);
			this.comboBoxVerticalAlignment.Name = "comboBoxVerticalAlignment";
			this.comboBoxVerticalAlignment.Size = new System.Drawing.Size(80, 21);
			this.comboBoxVerticalAlignment.TabIndex = 9;
			// 
			// checkBoxVerticalText
			// 
			this.checkBoxVerticalText.Location = new System.Drawing.Point(256, 160);
			this.checkBoxVerticalText.Name = "checkBoxVerticalText";
			this.checkBoxVerticalText.TabIndex = 11;
			this.checkBoxVerticalText.Text = "Vertical Text";
			// 
			// checkBoxRightToLeft
			// 
			this.checkBoxRightToLeft.Location = new System.Drawing.Point(256, 128);
			this.checkBoxRightToLeft.Name = "checkBoxRightToLeft";
			this.checkBoxRightToLeft.TabIndex = 10;
			this.checkBoxRightToLeft.Text = "Right To Left";
			// 
			// labelFormat
			// 
			this.labelFormat.Location = new System.Drawing.Point(24, 200);
			this.labelFormat.Name = "labelFormat";
			this.labelFormat.Size = new System.Drawing.Size(40, 23);
			this.labelFormat.TabIndex = 12;
			this.labelFormat.Text = "Format";
			// 
			// textBoxFormat
			// 
			this.textBoxFormat.Location = new System.Drawing.Point(64, 200);
			this.textBoxFormat.Name = "textBoxFormat";
			this.textBoxFormat.Size = new System.Drawing.Size(320, 20);
			this.textBoxFormat.TabIndex = 13;
			this.textBoxFormat.Text = "textBoxFormat";
			// 
			// buttonFormat
			// 
			this.buttonFormat.Image = ((System.Drawing.Image)(resources.GetObject("buttonFormat.Image")));
			this.buttonFormat.Location = new System.Drawing.Point(384, 200);
			this.buttonFormat.Name = "buttonFormat";
			this.buttonFormat.Size = new System.Drawing.Size(32, 23);
			this.buttonFormat.TabIndex = 14;
			this.buttonFormat.Click += new System.EventHandler(this.buttonFormat_Click);
			// 
			// CDlgData
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(442, 360);
			this.Controls.Add(this.checkBoxVerticalText);
			this.Controls.Add(this.labelHorizontalAlignment);
			this.Controls.Add(this.comboBoxHorizontalAlignment);
			this.Controls.Add(this.textFieldDescription);
			this.Controls.Add(this.textTableDescription);
			this.Controls.Add(this.lblForeColour);
			this.Controls.Add(this.btnForeColour);
			this.Controls.Add(this.pnlForeColour);
			this.Controls.Add(this.lblBackColour);
			this.Controls.Add(this.btnBackColour);
			this.Controls.Add(this.pnlBackColour);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnFont);
			this.Controls.Add(this.tbFont);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.cbField);
			this.Controls.Add(this.lblField);
			this.Controls.Add(this.cbTable);
			this.Controls.Add(this.lblTable);
			this.Controls.Add(this.labelVerticalAlignment);
			this.Controls.Add(this.comboBoxVerticalAlignment);
			this.Controls.Add(this.checkBoxRightToLeft);
			this.Controls.Add(this.labelFormat);
			this.Controls.Add(this.textBoxFormat);
			this.Controls.Add(this.buttonFormat);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgData";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data Properties";
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Copies m_data into the controls. A null table or field selects the first entry in its
		/// list.
		/// </summary>
		private void SetFromData()
		{
			if (m_data.sTable == null)
				this.cbTable.SelectedIndex = 0;
			else
				this.cbTable.SelectedItem = m_data.sTable;
			// Reloads the fields for whatever table ended up selected, so the field can be matched
			// against that table's list.
			FillCombo.FillFields(m_metadata, this.cbTable.SelectedItem.ToString(), this.cbField);
			if (m_data.sField == null)
				this.cbField.SelectedIndex = 0;
			else
				this.cbField.SelectedItem = m_data.sField;
			this.textBoxFormat.Text = m_data.sFormat;
			// Maps Near, Center and Far to indexes 0, 1 and 2. These are Left, Centre and Right
			// here, and Top, Centre and Bottom in the vertical list.
			if (m_data.horizontalAlignment == StringAlignment.Near)
				this.comboBoxHorizontalAlignment.SelectedIndex = 0;
			if (m_data.horizontalAlignment == StringAlignment.Center)
				this.comboBoxHorizontalAlignment.SelectedIndex = 1;
			if (m_data.horizontalAlignment == StringAlignment.Far)
				this.comboBoxHorizontalAlignment.SelectedIndex = 2;
			if (m_data.verticalAlignment == StringAlignment.Near)
				this.comboBoxVerticalAlignment.SelectedIndex = 0;
			if (m_data.verticalAlignment == StringAlignment.Center)
				this.comboBoxVerticalAlignment.SelectedIndex = 1;
			if (m_data.verticalAlignment == StringAlignment.Far)
				this.comboBoxVerticalAlignment.SelectedIndex = 2;
			this.checkBoxRightToLeft.Checked = m_data.bRightToLeft;
			this.checkBoxVerticalText.Checked = m_data.bVerticalText;
			SetTextBoxFont(this.tbFont, m_font);
			// The colour panels hold the current colours, and btnOK_Click reads them back from
			// there.
			this.pnlBackColour.BackColor = m_data.backColour;
			this.pnlForeColour.BackColor = m_data.foreColour;
		}
		/// <summary>
		/// Builds a summary such as "Arial, Bold, 10pt", or "Arial, Bold, Italic, 10pt" when both
		/// flags are set, and shows it in that font as a preview.
		/// </summary>
		internal static void SetTextBoxFont(TextBox tbFont, Font f)
		{
			tbFont.Text = f.Name + ", ";
			if (f.Bold)
				tbFont.Text += "Bold, ";
			if (f.Italic)
				tbFont.Text += "Italic, ";
			tbFont.Text += f.Size.ToString() + "pt";
			tbFont.Font = f;
		}
		/// <summary>
		/// Index 0 is selected after the refill, so the new table's field list must hold at least
		/// one entry. A table unknown to the metadata keeps the old description.
		/// </summary>
		private void cbTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fill the Fields combo for the new table
			FillCombo.FillFields(m_metadata, this.cbTable.SelectedItem.ToString(), this.cbField);
			// Set Field to first in list
			this.cbField.SelectedIndex = 0;

			CMetadata.TableInfo ti = m_metadata.GetTable(this.cbTable.Text);
			if (ti == null)
				return;
			this.textTableDescription.Text = ti.Description;
		}

		private void cbField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CMetadata.ColumnInfo ci = m_metadata.GetColumn(this.cbTable.Text, this.cbField.Text);
			if (ci == null)
				return;
			this.textFieldDescription.Text = ci.Description;
		}
		/// <summary>
		/// Opens the format dialog for the column's data type, seeded with the current format text.
		/// The text changes only on OK, and nothing happens if the column is not found.
		/// </summary>
		private void buttonFormat_Click(object sender, System.EventArgs e)
		{
			CMetadata.ColumnInfo ci = m_metadata.GetColumn(this.cbTable.Text, this.cbField.Text);
			if (ci == null)
				return;
			using (CDlgFormat dlg = new CDlgFormat(ci.DataType))
			{
				dlg.sFormat = this.textBoxFormat.Text;
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				this.textBoxFormat.Text = dlg.sFormat;
			}
		}
		/// <summary>
		/// The chosen font goes into m_font only; m_data.font is set in btnOK_Click.
		/// </summary>
		private void btnFont_Click(object sender, System.EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.Font = m_font;
			if (fd.ShowDialog() != DialogResult.OK)
				return;
			m_font = fd.Font;
			SetTextBoxFont(this.tbFont, m_font);
		}

		/// <summary>
		/// The chosen colour stays in the panel until OK copies it to m_data.
		/// </summary>
		private void btnBackColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = this.pnlBackColour.BackColor;
			if (cd.ShowDialog() != DialogResult.OK)
				return;
			this.pnlBackColour.BackColor = cd.Color;
		}

		private void btnForeColour_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = this.pnlForeColour.BackColor;
			if (cd.ShowDialog() != DialogResult.OK)
				return;
			this.pnlForeColour.BackColor = cd.Color;
		}

		/// <summary>
		/// Runs when OK is clicked, and the button's DialogResult then closes the dialog. SetAlias
		/// is called only after both the table and field names have been written.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_data.sTable = this.cbTable.Text;
			m_data.sField = this.cbField.Text;
			m_data.SetAlias();
			m_data.sFormat = this.textBoxFormat.Text;
			switch (this.comboBoxHorizontalAlignment.SelectedIndex)
			{
				case 0:
					m_data.horizontalAlignment = StringAlignment.Near;
					break;
				case 1:
					m_data.horizontalAlignment = StringAlignment.Center;
					break;
				case 2:
					m_data.horizontalAlignment = StringAlignment.Far;
					break;
			}
			switch (this.comboBoxVerticalAlignment.SelectedIndex)
			{
				case 0:
					m_data.verticalAlignment = StringAlignment.Near;
					break;
				case 1:
					m_data.verticalAlignment = StringAlignment.Center;
					break;
				case 2:
					m_data.verticalAlignment = StringAlignment.Far;
					break;
			}
			m_data.bRightToLeft = this.checkBoxRightToLeft.Checked;
			m_data.bVerticalText = this.checkBoxVerticalText.Checked;
			m_data.font = m_font;
			m_data.backColour = this.pnlBackColour.BackColor;
			m_data.foreColour = this.pnlForeColour.BackColor;
		}
	}
}
