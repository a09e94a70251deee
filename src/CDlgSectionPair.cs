/*
 * Lets the user pick the table and field of a CSectionPair from lists built from the metadata. The
 * constructor selects the stored table and field, falling back to the first entry when a stored
 * name is not in its list. Changing the table refills the field list. OK passes the chosen names
 * to SetTableField, and Cancel changes nothing.
 */
namespace EasiReports
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal class CDlgSectionPair : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cbField;
		private System.Windows.Forms.Label lblField;
		private System.Windows.Forms.ComboBox cbTable;
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private CSectionPair         m_sectionPair = null;
		private CMetadata            m_metadata = null;

		private System.ComponentModel.Container components = null;

		public CDlgSectionPair(CSectionPair sp, CMetadata m)
		{
			InitializeComponent();

			m_sectionPair = sp;
			m_metadata    = m;

			FillCombo.FillTables(m_metadata, cbTable);
			cbTable.SelectedItem = m_sectionPair.sTable;
			if(cbTable.SelectedItem == null)
			{
				// Selecting index 0 throws if the metadata yields no tables. Any change of
				// selection also raises cbTable_SelectedIndexChanged, which refills the fields.
				cbTable.SelectedIndex = 0;
			}
			if(cbTable.SelectedItem != null)
			{
                FillCombo.FillFields(m_metadata, cbTable.SelectedItem.ToString(), cbField);
                cbField.SelectedItem = m_sectionPair.sField;
                if (cbField.SelectedItem == null)
				{
					cbField.SelectedIndex = 0;
				}
			}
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
            this.cbField = new System.Windows.Forms.ComboBox();
            this.lblField = new System.Windows.Forms.Label();
            this.cbTable = new System.Windows.Forms.ComboBox();
            this.lblTable = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbField
            // 
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.Location = new System.Drawing.Point(208, 40);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(184, 21);
            this.cbField.TabIndex = 7;
            // 
            // lblField
            // 
            this.lblField.Location = new System.Drawing.Point(208, 16);
            this.lblField.Name = "lblField";
            this.lblField.TabIndex = 6;
            this.lblField.Text = "Field";
            // 
            // cbTable
            // 
            this.cbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTable.Location = new System.Drawing.Point(16, 40);
            this.cbTable.Name = "cbTable";
            this.cbTable.Size = new System.Drawing.Size(184, 21);
            this.cbTable.TabIndex = 5;
            this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
            // 
            // lblTable
            // 
            this.lblTable.Location = new System.Drawing.Point(16, 16);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(80, 23);
            this.lblTable.TabIndex = 4;
            this.lblTable.Text = "Table";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(219, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(115, 88);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // CDlgSectionPair
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(408, 128);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnCancel,
                                                                          this.btnOK,
                                                                          this.cbField,
                                                                          this.lblField,
                                                                          this.cbTable,
                                                                          this.lblTable});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CDlgSectionPair";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Section Pair Properties";
            this.ResumeLayout(false);

        }
		#endregion

		private void cbTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            FillCombo.FillFields(m_metadata, cbTable.SelectedItem.ToString(), cbField);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
            // For DropDownList combos, Text is the text of the selected item.
            m_sectionPair.SetTableField(cbTable.Text, cbField.Text);
		}
	}
}
