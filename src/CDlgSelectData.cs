/*
 * Lets the user choose a table, a field and one distinct stored value of that field, and writes
 * all three into a CSelectData on OK. The table and field lists come from the report metadata. The
 * values are read through the report's OLE DB connection in FillComboData. Changing the table
 * refills the fields and values, and changing the field reloads the values.
 */
namespace EasiReports
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;

	internal class CDlgSelectData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTable;
		private System.Windows.Forms.ComboBox comboTable;
		private System.Windows.Forms.Label labelField;
		private System.Windows.Forms.ComboBox comboField;
		private System.Windows.Forms.Label labelData;
		private System.Windows.Forms.ComboBox comboData;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CReport m_report = null;
		private CSelectData m_data = null;
		/// <summary>
		/// Set to the .NET type of the queried column each time the values are reloaded.
		/// </summary>
		private System.Type m_type = null;
		
		internal CDlgSelectData(CReport report, CSelectData data)
		{
			InitializeComponent();

			m_report = report;
			m_data = data;

			FillCombo.FillTables(m_report.metadata, comboTable);
			// Each selection change here raises the SelectedIndexChanged handlers, so the fields
			// and values may load more than once before the explicit calls below.
			comboTable.SelectedItem = m_data.sTable;
			if(comboTable.SelectedIndex < 0)
			{
				comboTable.SelectedIndex = 0;
			}
			FillCombo.FillFields(m_report.metadata, comboTable.SelectedItem.ToString(), comboField);
			comboField.SelectedItem = m_data.sField;
			if(comboField.SelectedIndex < 0)
			{
				comboField.SelectedIndex = 0;
			}

			FillComboData();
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
			this.labelTable = new System.Windows.Forms.Label();
			this.comboTable = new System.Windows.Forms.ComboBox();
			this.labelField = new System.Windows.Forms.Label();
			this.comboField = new System.Windows.Forms.ComboBox();
			this.labelData = new System.Windows.Forms.Label();
			this.comboData = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTable
			// 
			this.labelTable.Location = new System.Drawing.Point(8, 8);
			this.labelTable.Name = "labelTable";
			this.labelTable.TabIndex = 0;
			this.labelTable.Text = "Table";
			// 
			// comboTable
			// 
			this.comboTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboTable.Location = new System.Drawing.Point(8, 32);
			this.comboTable.Name = "comboTable";
			this.comboTable.Size = new System.Drawing.Size(121, 21);
			this.comboTable.TabIndex = 1;
			this.comboTable.SelectedIndexChanged += new System.EventHandler(this.comboTable_SelectedIndexChanged);
			// 
			// labelField
			// 
			this.labelField.Location = new System.Drawing.Point(160, 8);
			this.labelField.Name = "labelField";
			this.labelField.TabIndex = 2;
			this.labelField.Text = "Field";
			// 
			// comboField
			// 
			this.comboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboField.Location = new System.Drawing.Point(152, 32);
			this.comboField.Name = "comboField";
			this.comboField.Size = new System.Drawing.Size(121, 21);
			this.comboField.TabIndex = 3;
			this.comboField.SelectedIndexChanged += new System.EventHandler(this.comboField_SelectedIndexChanged);
			// 
			// labelData
			// 
			this.labelData.Location = new System.Drawing.Point(8, 64);
			this.labelData.Name = "labelData";
			this.labelData.TabIndex = 4;
			this.labelData.Text = "Data";
			// 
			// comboData
			// 
			this.comboData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboData.Location = new System.Drawing.Point(8, 88);
			this.comboData.Name = "comboData";
			this.comboData.Size = new System.Drawing.Size(264, 21);
			this.comboData.Sorted = true;
			this.comboData.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(51, 128);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(155, 128);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			// 
			// CDlgSelectData
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(280, 166);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.comboData);
			this.Controls.Add(this.labelData);
			this.Controls.Add(this.comboField);
			this.Controls.Add(this.labelField);
			this.Controls.Add(this.comboTable);
			this.Controls.Add(this.labelTable);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgSelectData";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Data";
			this.ResumeLayout(false);

		}
		#endregion

		private void FillComboData()
		{
			System.Data.DataTable schemaTable;
			System.Data.DataRow schema;

			this.Cursor = Cursors.WaitCursor;
			System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(m_report.sConnection);
			System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand();
			// Names are bracket-quoted with any ] doubled, so a field named a]b becomes [a]]b].
			// DISTINCT lists each value once.
			cmd.CommandText = "SELECT DISTINCT [" + comboField.SelectedItem.ToString().Replace("]", "]]")
				+ "] FROM [" + comboTable.SelectedItem.ToString().Replace("]", "]]")	+ "];";
			conn.Open();			
			System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader();
			schemaTable = reader.GetSchemaTable();
			// The schema table has one row per result column, so row 0 describes the single
			// selected field.
			schema = schemaTable.Rows[0];
			m_type = schema["DataType"] as Type;
			comboData.BeginUpdate();
			comboData.Items.Clear();
			while(reader.Read())
			{
				comboData.Items.Add(new CListData(reader.GetValue(0)));
			}
			if(comboData.Items.Count > 0)
			{
				comboData.SelectedIndex = 0;
			}
			comboData.EndUpdate();
			reader.Close();
			conn.Close();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Wraps a value so the combo shows and sorts its text while OK still gets the original
		/// object. Because comboData sorts by that text, numbers order as strings, so 10 comes
		/// before 9.
		/// </summary>
		private class CListData
		{
			public object oData = null;

			public CListData(object o)
			{
				oData = o;
			}

			public override string ToString()
			{
				return oData.ToString();
			}
		}

		private void comboTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillCombo.FillFields(m_report.metadata, comboTable.SelectedItem.ToString(), comboField);
			// When this changes the index, it raises comboField_SelectedIndexChanged, which loads
			// the values as well.
			comboField.SelectedIndex = 0;
			FillComboData();
		}

		private void comboField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillComboData();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			m_data.sTable = comboTable.SelectedItem.ToString();
			m_data.sField = comboField.SelectedItem.ToString();
			// Stores the value object rather than its text, so its database type is kept. A field
			// with no values leaves the value that the dialog was given.
			if(comboData.SelectedItem != null)
				m_data.oData = (comboData.SelectedItem as CDlgSelectData.CListData).oData;
		}
	}

	/// <summary>
	/// Holds a chosen table name, field name and value. A new instance made with no arguments
	/// starts with empty names and a null value.
	/// </summary>
	internal class CSelectData
	{
		public string sTable = "";
		public string sField = "";
		public object oData = null;

		public CSelectData() : base()
		{
		}

		public CSelectData(string table, string field, object o)
		{
			sTable = table;
			sField = field;
			oData = o;
		}
	}
}
