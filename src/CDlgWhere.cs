/*
 * A modal Windows Forms dialog that edits one WHERE condition of a report query. The constructor
 * copies the caller's CSql.CWhereItem into a working copy and loads its modes, tables, fields and
 * comparison function into the controls. The event handlers write user changes into that copy and
 * refresh the preview text boxes through UpdateValue. Only btnOK_Click copies the working item
 * back onto the caller's object, so closing any other way leaves that object unchanged. The shared
 * flag m_bInternalUpdate stops handlers from reacting to changes made by code, because setting
 * checks, selections or text from code raises the same events a user does.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	internal class CDlgWhere : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the metadata for the table and field lists, and is passed on to the data
		/// selection dialog.
		/// </summary>
		private CReport m_report = null;
		/// <summary>
		/// The caller's item. It is written only in btnOK_Click, through Copy.
		/// </summary>
		private CSql.CWhereItem m_realItem = null;
		/// <summary>
		/// The copy that every handler edits, so the caller's item only changes when the user
		/// confirms.
		/// </summary>
		private CSql.CWhereItem m_workItem = null;
		private System.Windows.Forms.GroupBox groupText;
		private System.Windows.Forms.Button buttonText;
		private System.Windows.Forms.TextBox textText;
		private System.Windows.Forms.RadioButton radioText;
		private System.Windows.Forms.RadioButton radioAuto;
		private System.Windows.Forms.GroupBox groupAuto;
		private System.Windows.Forms.GroupBox groupRight;
		private System.Windows.Forms.TextBox textRightText;
		private System.Windows.Forms.RadioButton radioRightText;
		private System.Windows.Forms.ComboBox comboRightField;
		private System.Windows.Forms.Button buttonRightSelectData;
		private System.Windows.Forms.RadioButton radioRightTableField;
		private System.Windows.Forms.RadioButton radioRightData;
		private System.Windows.Forms.ComboBox comboRightTable;
		private System.Windows.Forms.Button buttonRightText;
		private System.Windows.Forms.Label labelFunction;
		private System.Windows.Forms.ListBox listFunction;
		private System.Windows.Forms.GroupBox groupLeft;
		private System.Windows.Forms.Button buttonLeftText;
		private System.Windows.Forms.TextBox textLeftText;
		private System.Windows.Forms.Button buttonLeftSelectData;
		private System.Windows.Forms.RadioButton radioLeftText;
		private System.Windows.Forms.RadioButton radioLeftData;
		private System.Windows.Forms.ComboBox comboLeftField;
		private System.Windows.Forms.ComboBox comboLeftTable;
		private System.Windows.Forms.RadioButton radioLeftTableField;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null; 

		/// <summary>
		/// True while code is changing controls. Each handler checks it and returns, so a
		/// programmatic change does not start a chain of handlers overwriting the working item.
		/// </summary>
		private bool m_bInternalUpdate = false;

		/// <summary>
		/// InitializeComponent must run first so the controls exist. The flag is then held true for
		/// the rest of the constructor, so the control assignments below do not call back into the
		/// handlers.
		/// </summary>
		public CDlgWhere(CReport report,CSql.CWhereItem item)
		{
			InitializeComponent();

			m_report = report;
			m_realItem = item;
			m_workItem = new CSql.CWhereItem(m_realItem);
			m_bInternalUpdate = true;

			// Auto/Text
			if(m_workItem.eWhereItemMode == CSql.EWhereItemMode.auto)
				radioAuto.Checked = true;
			if(m_workItem.eWhereItemMode == CSql.EWhereItemMode.text)
				radioText.Checked = true;

			// Left-hand side
			if(m_workItem.lhs.eWhereItemItemMode == CSql.EWhereItemItemMode.field)
				radioLeftTableField.Checked = true;
			if(m_workItem.lhs.eWhereItemItemMode == CSql.EWhereItemItemMode.data)
				radioLeftData.Checked = true;
			if(m_workItem.lhs.eWhereItemItemMode == CSql.EWhereItemItemMode.text)
				radioLeftText.Checked = true;

			// Setting SelectedItem to a table name that is not in the list leaves SelectedIndex at
			// -1. The code then falls back to the first table and writes that name back, so the
			// working item always names a listed table. For example, a stored table missing from
			// the metadata is replaced by the first listed table.
			FillCombo.FillTables(m_report.metadata,comboLeftTable);
			comboLeftTable.SelectedItem = m_workItem.lhs.sTable;
			if(comboLeftTable.SelectedIndex < 0)
				comboLeftTable.SelectedIndex = 0;
			m_workItem.lhs.sTable = comboLeftTable.SelectedItem.ToString();

			// The field list is filled for the table chosen just above, so the stored field is
			// only kept if that table has it; otherwise the first field is used.
			FillCombo.FillFields(m_report.metadata,comboLeftTable.SelectedItem.ToString(),comboLeftField);
			comboLeftField.SelectedItem = m_workItem.lhs.sField;
			if(comboLeftField.SelectedIndex < 0)
				comboLeftField.SelectedIndex = 0;
			m_workItem.lhs.sField = comboLeftField.SelectedItem.ToString();
			
			// The side's preview is rendered only after sTable and sField are normalized, so it
			// reflects the names actually shown in the combos.
			textLeftText.Text = m_workItem.lhs.UpdateValue();

			// Function
			listFunction.SelectedIndex = 7;
			if(m_workItem.eFunction == CSql.EFunction.equals)
				listFunction.SelectedIndex = 0;
			if(m_workItem.eFunction == CSql.EFunction.notequals)
				listFunction.SelectedIndex = 1;
			if(m_workItem.eFunction == CSql.EFunction.greaterthan)
				listFunction.SelectedIndex = 2;
			if(m_workItem.eFunction == CSql.EFunction.greaterthanorequals)
				listFunction.SelectedIndex = 3;
			if(m_workItem.eFunction == CSql.EFunction.lessthan)
				listFunction.SelectedIndex = 4;
			if(m_workItem.eFunction == CSql.EFunction.lessthanorequals)
				listFunction.SelectedIndex = 5;
			if(m_workItem.eFunction == CSql.EFunction.like)
				listFunction.SelectedIndex = 6;
			if(m_workItem.eFunction == CSql.EFunction.none)
				listFunction.SelectedIndex = 7;

			// Right-hand side
			if(m_workItem.rhs.eWhereItemItemMode == CSql.EWhereItemItemMode.field)
				radioRightTableField.Checked = true;
			if(m_workItem.rhs.eWhereItemItemMode == CSql.EWhereItemItemMode.data)
				radioRightData.Checked = true;
			if(m_workItem.rhs.eWhereItemItemMode == CSql.EWhereItemItemMode.text)
				radioRightText.Checked = true;

			// The right-hand side is loaded the same way as the left, with the same fallback to
			// the first table and field.
			FillCombo.FillTables(m_report.metadata,comboRightTable);
			comboRightTable.SelectedItem = m_workItem.rhs.sTable;
			if(comboRightTable.SelectedIndex < 0)
				comboRightTable.SelectedIndex = 0;
			m_workItem.rhs.sTable = comboRightTable.SelectedItem.ToString();

			FillCombo.FillFields(m_report.metadata,comboRightTable.SelectedItem.ToString(),comboRightField);
			comboRightField.SelectedItem = m_workItem.rhs.sField;
			if(comboRightField.SelectedIndex < 0)
				comboRightField.SelectedIndex = 0;
			m_workItem.rhs.sField = comboRightField.SelectedItem.ToString();

			textRightText.Text = m_workItem.rhs.UpdateValue();

			// The whole-condition preview is built last, after both sides have been normalized.
			textText.Text = m_workItem.UpdateValue();

			// From here on, control events come from the user and are handled.
			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing is true; the base class always
			// gets the call.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. radioAuto, radioLeftTableField and radioRightData start checked, and
		/// the constructor overrides them from the item. Each initial Checked or Text value is set
		/// before its event handler is attached, so no handler runs here.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDlgWhere));
			this.groupText = new System.Windows.Forms.GroupBox();
			this.buttonText = new System.Windows.Forms.Button();
			this.textText = new System.Windows.Forms.TextBox();
			this.radioText = new System.Windows.Forms.RadioButton();
			this.radioAuto = new System.Windows.Forms.RadioButton();
			this.groupAuto = new System.Windows.Forms.GroupBox();
			this.groupRight = new System.Windows.Forms.GroupBox();
			this.textRightText = new System.Windows.Forms.TextBox();
			this.radioRightText = new System.Windows.Forms.RadioButton();
			this.comboRightField = new System.Windows.Forms.ComboBox();
			this.buttonRightSelectData = new System.Windows.Forms.Button();
			this.radioRightTableField = new System.Windows.Forms.RadioButton();
			this.radioRightData = new System.Windows.Forms.RadioButton();
			this.comboRightTable = new System.Windows.Forms.ComboBox();
			this.buttonRightText = new System.Windows.Forms.Button();
			this.labelFunction = new System.Windows.Forms.Label();
			this.listFunction = new System.Windows.Forms.ListBox();
			this.groupLeft = new System.Windows.Forms.GroupBox();
			this.buttonLeftText = new System.Windows.Forms.Button();
			this.textLeftText = new System.Windows.Forms.TextBox();
			this.buttonLeftSelectData = new System.Windows.Forms.Button();
			this.radioLeftText = new System.Windows.Forms.RadioButton();
			this.radioLeftData = new System.Windows.Forms.RadioButton();
			this.comboLeftField = new System.Windows.Forms.ComboBox();
			this.comboLeftTable = new System.Windows.Forms.ComboBox();
			this.radioLeftTableField = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupText.SuspendLayout();
			this.groupAuto.SuspendLayout();
			this.groupRight.SuspendLayout();
			this.groupLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupText
			// 
			this.groupText.Controls.Add(this.buttonText);
			this.groupText.Controls.Add(this.textText);
			this.groupText.Location = new System.Drawing.Point(64, 240);
			this.groupText.Name = "groupText";
			this.groupText.Size = new System.Drawing.Size(568, 48);
			this.groupText.TabIndex = 7;
			this.groupText.TabStop = false;
			// 
			// buttonText
			// 
			this.buttonText.Image = ((System.Drawing.Image)(resources.GetObject("buttonText.Image")));
			this.buttonText.Location = new System.Drawing.Point(528, 16);
			this.buttonText.Name = "buttonText";
			this.buttonText.Size = new System.Drawing.Size(32, 24);
			this.buttonText.TabIndex = 1;
			this.buttonText.Click += new System.EventHandler(this.buttonText_Click);
			// 
			// textText
			// 
			this.textText.Location = new System.Drawing.Point(16, 16);
			this.textText.Name = "textText";
			this.textText.Size = new System.Drawing.Size(512, 20);
			this.textText.TabIndex = 0;
			this.textText.Text = "textText";
			this.textText.TextChanged += new System.EventHandler(this.textText_TextChanged);
			// 
			// radioText
			// 
			this.radioText.Location = new System.Drawing.Point(16, 248);
			this.radioText.Name = "radioText";
			this.radioText.Size = new System.Drawing.Size(56, 24);
			this.radioText.TabIndex = 5;
			this.radioText.Text = "&Text";
			this.radioText.CheckedChanged += new System.EventHandler(this.radioText_CheckedChanged);
			// 
			// radioAuto
			// 
			this.radioAuto.Checked = true;
			this.radioAuto.Location = new System.Drawing.Point(8, 16);
			this.radioAuto.Name = "radioAuto";
			this.radioAuto.Size = new System.Drawing.Size(56, 24);
			this.radioAuto.TabIndex = 4;
			this.radioAuto.TabStop = true;
			this.radioAuto.Text = "&Auto";
			this.radioAuto.CheckedChanged += new System.EventHandler(this.radioAuto_CheckedChanged);
			// 
			// groupAuto
			// 
			this.groupAuto.Controls.Add(this.groupRight);
			this.groupAuto.Controls.Add(this.labelFunction);
			this.groupAuto.Controls.Add(this.listFunction);
			this.groupAuto.Controls.Add(this.groupLeft);
			this.groupAuto.Location = new System.Drawing.Point(64, 8);
			this.groupAuto.Name = "groupAuto";
			this.groupAuto.Size = new System.Drawing.Size(568, 224);
			this.groupAuto.TabIndex = 6;
			this.groupAuto.TabStop = false;
			// 
			// groupRight
			// 
			this.groupRight.Controls.Add(this.textRightText);
			this.groupRight.Controls.Add(this.radioRightText);
			this.groupRight.Controls.Add(this.comboRightField);
			this.groupRight.Controls.Add(this.buttonRightSelectData);
			this.groupRight.Controls.Add(this.radioRightTableField);
			this.groupRight.Controls.Add(this.radioRightData);
			this.groupRight.Controls.Add(this.comboRightTable);
			this.groupRight.Controls.Add(this.buttonRightText);
			this.groupRight.Location = new System.Drawing.Point(304, 16);
			this.groupRight.Name = "groupRight";
			this.groupRight.Size = new System.Drawing.Size(256, 200);
			this.groupRight.TabIndex = 3;
			this.groupRight.TabStop = false;
			this.groupRight.Text = "Right";
			// 
			// textRightText
			// 
			this.textRightText.Location = new System.Drawing.Point(16, 168);
			this.textRightText.Name = "textRightText";
			this.textRightText.Size = new System.Drawing.Size(200, 20);
			this.textRightText.TabIndex = 6;
			this.textRightText.Text = "tbRightText";
			this.textRightText.TextChanged += new System.EventHandler(this.textRightText_TextChanged);
			// 
			// radioRightText
			// 
			this.radioRightText.Location = new System.Drawing.Point(16, 144);
			this.radioRightText.Name = "radioRightText";
			this.radioRightText.TabIndex = 2;
			this.radioRightText.Text = "Text";
			this.radioRightText.CheckedChanged += new System.EventHandler(this.radioRightText_CheckedChanged);
			// 
			// comboRightField
			// 
			this.comboRightField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboRightField.Location = new System.Drawing.Point(16, 64);
			this.comboRightField.Name = "comboRightField";
			this.comboRightField.Size = new System.Drawing.Size(232, 21);
			this.comboRightField.TabIndex = 4;
			this.comboRightField.SelectedIndexChanged += new System.EventHandler(this.comboRightField_SelectedIndexChanged);
			// 
			// buttonRightSelectData
			// 
			this.buttonRightSelectData.Location = new System.Drawing.Point(16, 112);
			this.buttonRightSelectData.Name = "buttonRightSelectData";
			this.buttonRightSelectData.Size = new System.Drawing.Size(232, 24);
			this.buttonRightSelectData.TabIndex = 5;
			this.buttonRightSelectData.Text = "Select Data...";
			this.buttonRightSelectData.Click += new System.EventHandler(this.buttonRightSelectData_Click);
			// 
			// radioRightTableField
			// 
			this.radioRightTableField.Location = new System.Drawing.Point(16, 16);
			this.radioRightTableField.Name = "radioRightTableField";
			this.radioRightTableField.TabIndex = 0;
			this.radioRightTableField.Text = "Table/Field";
			this.radioRightTableField.CheckedChanged += new System.EventHandler(this.radioRightTableField_CheckedChanged);
			// 
			// radioRightData
			// 
			this.radioRightData.Checked = true;
			this.radioRightData.Location = new System.Drawing.Point(16, 88);
			this.radioRightData.Name = "radioRightData";
			this.radioRightData.Size = new System.Drawing.Size(224, 24);
			this.radioRightData.TabIndex = 1;
			this.radioRightData.TabStop = true;
			this.radioRightData.Text = "Data from the database";
			this.radioRightData.CheckedChanged += new System.EventHandler(this.radioRightData_CheckedChanged);
			// 
			// comboRightTable
			// 
			this.comboRightTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboRightTable.Location = new System.Drawing.Point(16, 40);
			this.comboRightTable.Name = "comboRightTable";
			this.comboRightTable.Size = new System.Drawing.Size(232, 21);
			this.comboRightTable.TabIndex = 3;
			this.comboRightTable.SelectedIndexChanged += new System.EventHandler(this.comboRightTable_SelectedIndexChanged);
			// 
			// buttonRightText
			// 
			this.buttonRightText.Image = ((System.Drawing.Image)(resources.GetObject("buttonRightText.Image")));
			this.buttonRightText.Location = new System.Drawing.Point(216, 168);
			this.buttonRightText.Name = "buttonRightText";
			this.buttonRightText.Size = new System.Drawing.Size(32, 24);
			this.buttonRightText.TabIndex = 7;
			this.buttonRightText.Click += new System.EventHandler(this.buttonRightText_Click);
			// 
			// labelFunction
			// 
			this.labelFunction.Location = new System.Drawing.Point(264, 24);
			this.labelFunction.Name = "labelFunction";
			this.labelFunction.Size = new System.Drawing.Size(32, 23);
			this.labelFunction.TabIndex = 2;
			this.labelFunction.Text = "Fn";
			this.labelFunction.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// listFunction
			// 
			this.listFunction.Items.AddRange(new object[] {
															  "=",
															  "<>",
															  ">",
															  ">=",
															  "<",
															  "<=",
															  "Like",
															  "None"});
			this.listFunction.Location = new System.Drawing.Point(264, 48);
			this.listFunction.Name = "listFunction";
			this.listFunction.Size = new System.Drawing.Size(32, 134);
			this.listFunction.TabIndex = 1;
			this.listFunction.SelectedIndexChanged += new System.EventHandler(this.listFunction_SelectedIndexChanged);
			// 
			// groupLeft
			// 
			this.groupLeft.Controls.Add(this.buttonLeftText);
			this.groupLeft.Controls.Add(this.textLeftText);
			this.groupLeft.Controls.Add(this.buttonLeftSelectData);
			this.groupLeft.Controls.Add(this.radioLeftText);
			this.groupLeft.Controls.Add(this.radioLeftData);
			this.groupLeft.Controls.Add(this.comboLeftField);
			this.groupLeft.Controls.Add(this.comboLeftTable);
			this.groupLeft.Controls.Add(this.radioLeftTableField);
			this.groupLeft.Location = new System.Drawing.Point(8, 16);
			this.groupLeft.Name = "groupLeft";
			this.groupLeft.Size = new System.Drawing.Size(248, 200);
			this.groupLeft.TabIndex = 0;
			this.groupLeft.TabStop = false;
			this.groupLeft.Text = "Left";
			// 
			// buttonLeftText
			// 
			this.buttonLeftText.Image = ((System.Drawing.Image)(resources.GetObject("buttonLeftText.Image")));
			this.buttonLeftText.Location = new System.Drawing.Point(208, 168);
			this.buttonLeftText.Name = "buttonLeftText";
			this.buttonLeftText.Size = new System.Drawing.Size(32, 24);
			this.buttonLeftText.TabIndex = 7;
			this.buttonLeftText.Click += new System.EventHandler(this.buttonLeftText_Click);
			// 
			// textLeftText
			// 
			this.textLeftText.Location = new System.Drawing.Point(16, 168);
			this.textLeftText.Name = "textLeftText";
			this.textLeftText.Size = new System.Drawing.Size(192, 20);
			this.textLeftText.TabIndex = 6;
			this.textLeftText.Text = "tbLeftText";
			this.textLeftText.TextChanged += new System.EventHandler(this.textLeftText_TextChanged);
			// 
			// buttonLeftSelectData
			// 
			this.buttonLeftSelectData.Location = new System.Drawing.Point(16, 112);
			this.buttonLeftSelectData.Name = "buttonLeftSelectData";
			this.buttonLeftSelectData.Size = new System.Drawing.Size(224, 24);
			this.buttonLeftSelectData.TabIndex = 5;
			this.buttonLeftSelectData.Text = "Select Data...";
			this.buttonLeftSelectData.Click += new System.EventHandler(this.buttonLeftSelectData_Click);
			// 
			// radioLeftText
			// 
			this.radioLeftText.Location = new System.Drawing.Point(16, 144);
			this.radioLeftText.Name = "radioLeftText";
			this.radioLeftText.TabIndex = 2;
			this.radioLeftText.Text = "Text";
			this.radioLeftText.CheckedChanged += new System.EventHandler(this.radioLeftText_CheckedChanged);
			// 
			// radioLeftData
			// 
			this.radioLeftData.Location = new System.Drawing.Point(16, 88);
			this.radioLeftData.Name = "radioLeftData";
			this.radioLeftData.Size = new System.Drawing.Size(224, 24);
			this.radioLeftData.TabIndex = 1;
			this.radioLeftData.Text = "Data from the database";
			this.radioLeftData.CheckedChanged += new System.EventHandler(this.radioLeftData_CheckedChanged);
			// 
			// comboLeftField
			// 
			this.comboLeftField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLeftField.Location = new System.Drawing.Point(16, 64);
			this.comboLeftField.Name = "comboLeftField";
			this.comboLeftField.Size = new System.Drawing.Size(224, 21);
			this.comboLeftField.TabIndex = 4;
			this.comboLeftField.SelectedIndexChanged += new System.EventHandler(this.comboLeftField_SelectedIndexChanged);
			// 
			// comboLeftTable
			// 
			this.comboLeftTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLeftTable.Location = new System.Drawing.Point(16, 40);
			this.comboLeftTable.Name = "comboLeftTable";
			this.comboLeftTable.Size = new System.Drawing.Size(224, 21);
			this.comboLeftTable.TabIndex = 3;
			this.comboLeftTable.SelectedIndexChanged += new System.EventHandler(this.comboLeftTable_SelectedIndexChanged);
			// 
			// radioLeftTableField
			// 
			this.radioLeftTableField.Checked = true;
			this.radioLeftTableField.Location = new System.Drawing.Point(16, 16);
			this.radioLeftTableField.Name = "radioLeftTableField";
			this.radioLeftTableField.TabIndex = 0;
			this.radioLeftTableField.TabStop = true;
			this.radioLeftTableField.Text = "Table/Field";
			this.radioLeftTableField.CheckedChanged += new System.EventHandler(this.radioLeftTableField_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(228, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(332, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// CDlgWhere
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(634, 352);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupText);
			this.Controls.Add(this.radioText);
			this.Controls.Add(this.radioAuto);
			this.Controls.Add(this.groupAuto);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgWhere";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Where Item";
			this.groupText.ResumeLayout(false);
			this.groupAuto.ResumeLayout(false);
			this.groupRight.ResumeLayout(false);
			this.groupLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// btnOK's DialogResult is OK, so the form closes after this handler. Copy moves the
		/// working state onto the caller's item; btnCancel has no handler and copies nothing.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_realItem.Copy(m_workItem);
		}


		/// <summary>
		/// CheckedChanged fires on the radio being unchecked as well as the one being checked.
		/// Returning when unchecked means only the newly selected mode is applied. Switching to
		/// auto replaces the text box contents with the text rebuilt by UpdateValue.
		/// </summary>
		private void radioAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioAuto.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.eWhereItemMode = CSql.EWhereItemMode.auto;
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Only the mode changes here. sText is not taken from the box; it changes only when the
		/// box is edited or the edit dialog is confirmed.
		/// </summary>
		private void radioText_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioText.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.eWhereItemMode = CSql.EWhereItemMode.text;

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Any user edit of the condition text switches to text mode. The radio is set while the
		/// flag is true, so radioText_CheckedChanged returns without acting.
		/// </summary>
		private void textText_TextChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;
			
			radioText.Checked = true;
			m_workItem.eWhereItemMode = CSql.EWhereItemMode.text;
			m_workItem.sText = textText.Text;

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// If the editor is not confirmed, nothing changes. The flag is raised before the radio and
		/// box are set, so textText_TextChanged does not copy the rendered text back into sText.
		/// </summary>
		private void buttonText_Click(object sender, System.EventArgs e)
		{
			using(CDlgEditText dlg = new CDlgEditText(m_workItem.sText))
			{
				if(dlg.ShowDialog(this) != DialogResult.OK)
					return;

				m_bInternalUpdate = true;
			
				radioText.Checked = true;
				m_workItem.eWhereItemMode = CSql.EWhereItemMode.text;
				m_workItem.sText = dlg.text;
				textText.Text = m_workItem.UpdateValue();

				m_bInternalUpdate = false;
			}
		}

		/// <summary>
		/// Each left-side radio sets the left mode, then refreshes the side preview and the whole
		/// condition in that order, since the whole condition is built from the left side.
		/// </summary>
		private void radioLeftTableField_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioLeftTableField.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.field;
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		private void radioLeftData_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioLeftData.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.data;
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		private void radioLeftText_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioLeftText.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// The field list is refilled for the new table. The previous field is kept when the new
		/// table has a field of that name, otherwise the first field is chosen. Table and field are
		/// stored together, so the item never pairs a table with a field from another table.
		/// </summary>
		private void comboLeftTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;
			
			FillCombo.FillFields(m_report.metadata,comboLeftTable.SelectedItem.ToString(),comboLeftField);
			comboLeftField.SelectedItem = m_workItem.lhs.sField;
			if(comboLeftField.SelectedIndex < 0)
				comboLeftField.SelectedIndex = 0;
			
			m_workItem.lhs.sTable = comboLeftTable.SelectedItem.ToString();
			m_workItem.lhs.sField = comboLeftField.SelectedItem.ToString();
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Only the field changes; the table stays as selected.
		/// </summary>
		private void comboLeftField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.lhs.sField = comboLeftField.SelectedItem.ToString();
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// The wait cursor is restored on both the cancel path and the confirmed path. seldata is
		/// read after the dialog closes, so the dialog reports the chosen table, field and data
		/// through that object.
		/// </summary>
		private void buttonLeftSelectData_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			CSelectData seldata = new CSelectData(m_workItem.lhs.sTable,m_workItem.lhs.sField,m_workItem.lhs.oData);
			using(CDlgSelectData dlg = new CDlgSelectData(m_report,seldata))
			{
				if(dlg.ShowDialog(this) != DialogResult.OK)
				{
					this.Cursor = Cursors.Default;
					return;
				}
			}
			this.Cursor = Cursors.Default;

			m_bInternalUpdate = true;

			// The radio is checked while the flag is true, so radioLeftData_CheckedChanged does
			// not run. The mode is therefore set here directly.
			radioLeftData.Checked = true;
			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.data;
			comboLeftTable.SelectedItem = seldata.sTable;
			m_workItem.lhs.sTable = comboLeftTable.SelectedItem.ToString();
			// The field list is refilled for the chosen table before the chosen field is selected,
			// because the field must be in the list to be selected.
			FillCombo.FillFields(m_report.metadata,comboLeftTable.SelectedItem.ToString(),comboLeftField);
			comboLeftField.SelectedItem = seldata.sField;
			m_workItem.lhs.sField = comboLeftField.SelectedItem.ToString();
			m_workItem.lhs.oData = seldata.oData;
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Typing in the left box switches the left side to text mode and stores the typed text as
		/// is. The whole-condition preview is then rebuilt.
		/// </summary>
		private void textLeftText_TextChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;
			
			radioLeftText.Checked = true;
			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			m_workItem.lhs.sText = textLeftText.Text;
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// A confirmed edit sets left text mode and shows the value rendered by UpdateValue. The
		/// flag keeps textLeftText_TextChanged from storing that rendered text as sText.
		/// </summary>
		private void buttonLeftText_Click(object sender, System.EventArgs e)
		{
			CDlgEditText dlg = new CDlgEditText(m_workItem.lhs.sText);
			if(dlg.ShowDialog(this) != DialogResult.OK)
				return;

			m_bInternalUpdate = true;
			
			radioLeftText.Checked = true;
			m_workItem.lhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			m_workItem.lhs.sText = dlg.text;
			textLeftText.Text = m_workItem.lhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Reverse of the constructor's mapping. For example, index 6 sets like. An index of -1
		/// (nothing selected) matches no branch and leaves eFunction unchanged.
		/// </summary>
		private void listFunction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			if(listFunction.SelectedIndex == 0)
				m_workItem.eFunction = CSql.EFunction.equals;
			if(listFunction.SelectedIndex == 1)
				m_workItem.eFunction = CSql.EFunction.notequals;
			if(listFunction.SelectedIndex == 2)
				m_workItem.eFunction = CSql.EFunction.greaterthan;
			if(listFunction.SelectedIndex == 3)
				m_workItem.eFunction = CSql.EFunction.greaterthanorequals;
			if(listFunction.SelectedIndex == 4)
				m_workItem.eFunction = CSql.EFunction.lessthan;
			if(listFunction.SelectedIndex == 5)
				m_workItem.eFunction = CSql.EFunction.lessthanorequals;
			if(listFunction.SelectedIndex == 6)
				m_workItem.eFunction = CSql.EFunction.like;
			if(listFunction.SelectedIndex == 7)
				m_workItem.eFunction = CSql.EFunction.none;
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Right-side counterpart of radioLeftTableField_CheckedChanged.
		/// </summary>
		private void radioRightTableField_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioRightTableField.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.field;
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Right-side counterpart of radioLeftData_CheckedChanged.
		/// </summary>
		private void radioRightData_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioRightData.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.data;
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Right-side counterpart of radioLeftText_CheckedChanged.
		/// </summary>
		private void radioRightText_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioRightText.Checked)
				return;
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Same refill rule as comboLeftTable_SelectedIndexChanged: keep the previous right field
		/// if the new table has it, otherwise take the first field.
		/// </summary>
		private void comboRightTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;
			
			FillCombo.FillFields(m_report.metadata,comboRightTable.SelectedItem.ToString(),comboRightField);
			comboRightField.SelectedItem = m_workItem.rhs.sField;
			if(comboRightField.SelectedIndex < 0)
				comboRightField.SelectedIndex = 0;
			
			m_workItem.rhs.sTable = comboRightTable.SelectedItem.ToString();
			m_workItem.rhs.sField = comboRightField.SelectedItem.ToString();
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Only the right field changes; the right table stays as selected.
		/// </summary>
		private void comboRightField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			m_workItem.rhs.sField = comboRightField.SelectedItem.ToString();
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Right-side counterpart of buttonLeftSelectData_Click. The chosen table, field and data
		/// are read back from seldata after the dialog closes.
		/// </summary>
		private void buttonRightSelectData_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			CSelectData seldata = new CSelectData(m_workItem.rhs.sTable,m_workItem.rhs.sField,m_workItem.rhs.oData);
			using(CDlgSelectData dlg = new CDlgSelectData(m_report,seldata))
			{
				if(dlg.ShowDialog(this) != DialogResult.OK)
				{
					this.Cursor = Cursors.Default;
					return;
				}
			}
			this.Cursor = Cursors.Default;

			m_bInternalUpdate = true;

			radioRightData.Checked = true;
			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.data;
			comboRightTable.SelectedItem = seldata.sTable;
			m_workItem.rhs.sTable = comboRightTable.SelectedItem.ToString();
			FillCombo.FillFields(m_report.metadata,comboRightTable.SelectedItem.ToString(),comboRightField);
			comboRightField.SelectedItem = seldata.sField;
			m_workItem.rhs.sField = comboRightField.SelectedItem.ToString();
			m_workItem.rhs.oData = seldata.oData;
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// Typing in the right box switches the right side to text mode and stores the typed text.
		/// </summary>
		private void textRightText_TextChanged(object sender, System.EventArgs e)
		{
			if(m_bInternalUpdate)
				return;
			m_bInternalUpdate = true;

			radioRightText.Checked = true;
			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			m_workItem.rhs.sText = textRightText.Text;
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}

		/// <summary>
		/// A confirmed edit sets right text mode; the flag keeps textRightText_TextChanged from
		/// storing the rendered value as sText.
		/// </summary>
		private void buttonRightText_Click(object sender, System.EventArgs e)
		{
			CDlgEditText dlg = new CDlgEditText(m_workItem.rhs.sText);
			if(dlg.ShowDialog(this) != DialogResult.OK)
				return;

			m_bInternalUpdate = true;

			radioRightText.Checked = true;
			m_workItem.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.text;
			m_workItem.rhs.sText = dlg.text;
			textRightText.Text = m_workItem.rhs.UpdateValue();
			textText.Text = m_workItem.UpdateValue();

			m_bInternalUpdate = false;
		}
	}
}
