/*
 * Edits one sort key of a query. The table and field come from combo boxes filled from the
 * database metadata, and the direction comes from two radio buttons. Selecting a table refills the
 * field list through cbTable_SelectedIndexChanged, so a table has to be chosen before the field.
 * btnOK_Click copies the combo texts and the chosen direction to the order item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Edits one order item: table, field and direction. Only OK writes them back.
	/// </summary>
	internal class CDlgOrder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.ComboBox cbTable;
		private System.Windows.Forms.Label lblField;
		private System.Windows.Forms.ComboBox cbField;
		private System.Windows.Forms.RadioButton rbAscending;
		private System.Windows.Forms.RadioButton rbDescending;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CMetadata m_metadata = null;
		/// <summary>
		/// The caller's item, which btnOK_Click changes in place.
		/// </summary>
		private CSql.COrderItem m_orderItem = null;

		public CDlgOrder(CMetadata m, CSql.COrderItem oi)
		{
			InitializeComponent();
			m_metadata = m;
			m_orderItem = oi;

			FillCombo.FillTables(m_metadata, cbTable);
			// The table must be selected first: the resulting SelectedIndexChanged refills
			// cbField, and only then can the stored field be found in it.
			cbTable.SelectedItem = m_orderItem.sTable;
			// A new item, or a table no longer in the list, starts on the first table and field.
			if (cbTable.SelectedIndex < 0 && cbTable.Items.Count > 0)
				cbTable.SelectedIndex = 0;
			cbField.SelectedItem = m_orderItem.sField;
			if (cbField.SelectedIndex < 0 && cbField.Items.Count > 0)
				cbField.SelectedIndex = 0;
			// Both buttons share one container, so checking one clears the other; if eOrderType is
			// neither value, both start unchecked.
			rbAscending.Checked = m_orderItem.eOrderType == CSql.eOrderType.Ascending;
			rbDescending.Checked = m_orderItem.eOrderType == CSql.eOrderType.Descending;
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
			this.lblTable = new System.Windows.Forms.Label();
			this.cbTable = new System.Windows.Forms.ComboBox();
			this.lblField = new System.Windows.Forms.Label();
			this.cbField = new System.Windows.Forms.ComboBox();
			this.rbAscending = new System.Windows.Forms.RadioButton();
			this.rbDescending = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTable
			// 
			this.lblTable.Location = new System.Drawing.Point(16, 16);
			this.lblTable.Name = "lblTable";
			this.lblTable.Size = new System.Drawing.Size(80, 23);
			this.lblTable.TabIndex = 0;
			this.lblTable.Text = "Table";
			// 
			// cbTable
			// 
			this.cbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTable.Location = new System.Drawing.Point(16, 40);
			this.cbTable.Name = "cbTable";
			this.cbTable.Size = new System.Drawing.Size(184, 21);
			this.cbTable.TabIndex = 1;
			this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
			// 
			// lblField
			// 
			this.lblField.Location = new System.Drawing.Point(208, 16);
			this.lblField.Name = "lblField";
			this.lblField.Size = new System.Drawing.Size(80, 23);
			this.lblField.TabIndex = 2;
			this.lblField.Text = "Field";
			// 
			// cbField
			// 
			this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbField.Location = new System.Drawing.Point(208, 40);
			this.cbField.Name = "cbField";
			this.cbField.Size = new System.Drawing.Size(184, 21);
			this.cbField.TabIndex = 3;
			// 
			// rbAscending
			// 
			this.rbAscending.Location = new System.Drawing.Point(16, 72);
			this.rbAscending.Name = "rbAscending";
			this.rbAscending.Size = new System.Drawing.Size(104, 24);
			this.rbAscending.TabIndex = 4;
			this.rbAscending.Text = "Ascending";
			// 
			// rbDescending
			// 
			this.rbDescending.Location = new System.Drawing.Point(128, 72);
			this.rbDescending.Name = "rbDescending";
			this.rbDescending.Size = new System.Drawing.Size(104, 24);
			this.rbDescending.TabIndex = 5;
			this.rbDescending.Text = "Descending";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(115, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(219, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// CDlgOrder
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(408, 152);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rbDescending);
			this.Controls.Add(this.rbAscending);
			this.Controls.Add(this.cbField);
			this.Controls.Add(this.lblField);
			this.Controls.Add(this.cbTable);
			this.Controls.Add(this.lblTable);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgOrder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Order";
			this.ResumeLayout(false);

		}
		#endregion

		private void cbTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Replaces the field list with the chosen table's fields and selects the first, so no
			// field of another table stays selected.
			FillCombo.FillFields(m_metadata, cbTable.SelectedItem.ToString(), cbField);
			if (cbField.Items.Count > 0)
				cbField.SelectedIndex = 0;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// In these DropDownList boxes, Text is the selected item's text.
			m_orderItem.sTable = cbTable.Text;
			m_orderItem.sField = cbField.Text;
			// Any state but a checked Descending saves Ascending, including the case where neither
			// button is checked.
			m_orderItem.eOrderType = rbDescending.Checked ? CSql.eOrderType.Descending : CSql.eOrderType.Ascending;
		}
	}
}
