/*
 * Shows a tabbed dialog for editing a report's sections, sort order, extra tables and
 * where-criteria. All edits go to a second CReport built from the caller's report, and the
 * caller's report is written back only in the OK click handler. On each list tab a ListBox is kept
 * in step with an array on the working copy: the add, delete and move handlers change the ListBox
 * first, reading texts from the unchanged array, and then call the matching CReport method. The
 * Sections list shows its array in reverse order, while the Order and Tables lists share their
 * arrays' indexes. The Where tab hands all editing to a CWhereTreeView bound to the working copy's
 * tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Dialog for editing the properties of a report.
	/// </summary>
	class CDlgReport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpSections;
		private System.Windows.Forms.Button btnUpSection;
		private System.Windows.Forms.Button btnDeleteSection;
		private System.Windows.Forms.Button btnDownSection;
		private System.Windows.Forms.ListBox lbSections;
		private System.Windows.Forms.Button btnNewSection;
		private System.Windows.Forms.Button btnEditSection;
		private System.Windows.Forms.TabPage tpOrder;
		private System.Windows.Forms.ListBox lbOrder;
		private System.Windows.Forms.Button btnNewOrder;
		private System.Windows.Forms.Button btnEditOrder;
		private System.Windows.Forms.Button btnDeleteOrder;
		private System.Windows.Forms.Button btnUpOrder;
		private System.Windows.Forms.Button btnDownOrder;
		private System.Windows.Forms.TabPage tpWhere;
		private EasiReports.CWhereTreeView whereTreeView;
		private System.Windows.Forms.TabPage tpTables;
		private System.Windows.Forms.Button btnWhereUp;
		private System.Windows.Forms.Button btnWhereDelete;
		private System.Windows.Forms.Button btnWhereDown;
		private System.Windows.Forms.Button btnWhereNew;
		private System.Windows.Forms.Button btnWhereEdit;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button btnWhereLeft;
		private System.Windows.Forms.Button btnWhereRight;
		private System.Windows.Forms.Button btnUpTable;
		private System.Windows.Forms.Button btnDeleteTable;
		private System.Windows.Forms.Button btnDownTable;
		private System.Windows.Forms.ListBox lbTables;
		private System.Windows.Forms.Button btnNewTable;
		private System.Windows.Forms.Button btnEditTable;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Written only by buttonOK_Click, which copies m_workReport into it; every other handler
		/// and child dialog works on m_workReport.
		/// </summary>
		private CReport m_realReport=null;		// original caller's report
		private CReport m_workReport=null;		// edited version of report

		public CDlgReport(CReport r)
		{

			InitializeComponent();
			m_realReport=r;
			m_workReport=new CReport(m_realReport);	// copy the report
			// The Init calls fill controls created by InitializeComponent and read m_workReport,
			// so they must run after both.
			InitSection();
			InitOrder();
			InitTables();
			InitWhere();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the four tab pages and wires each button and list double-click to the handlers
		/// below. buttonOK carries DialogResult.OK, so the form closes after buttonOK_Click runs;
		/// buttonCancel has no Click handler and only closes the form with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpSections = new System.Windows.Forms.TabPage();
			this.btnUpSection = new System.Windows.Forms.Button();
			this.btnDeleteSection = new System.Windows.Forms.Button();
			this.btnDownSection = new System.Windows.Forms.Button();
			this.lbSections = new System.Windows.Forms.ListBox();
			this.btnNewSection = new System.Windows.Forms.Button();
			this.btnEditSection = new System.Windows.Forms.Button();
			this.tpOrder = new System.Windows.Forms.TabPage();
			this.btnDownOrder = new System.Windows.Forms.Button();
			this.btnUpOrder = new System.Windows.Forms.Button();
			this.btnDeleteOrder = new System.Windows.Forms.Button();
			this.btnEditOrder = new System.Windows.Forms.Button();
			this.btnNewOrder = new System.Windows.Forms.Button();
			this.lbOrder = new System.Windows.Forms.ListBox();
			this.tpTables = new System.Windows.Forms.TabPage();
			this.btnUpTable = new System.Windows.Forms.Button();
			this.btnDeleteTable = new System.Windows.Forms.Button();
			this.btnDownTable = new System.Windows.Forms.Button();
			this.lbTables = new System.Windows.Forms.ListBox();
			this.btnNewTable = new System.Windows.Forms.Button();
			this.btnEditTable = new System.Windows.Forms.Button();
			this.tpWhere = new System.Windows.Forms.TabPage();
			this.whereTreeView = new EasiReports.CWhereTreeView();
			this.btnWhereUp = new System.Windows.Forms.Button();
			this.btnWhereDelete = new System.Windows.Forms.Button();
			this.btnWhereDown = new System.Windows.Forms.Button();
			this.btnWhereNew = new System.Windows.Forms.Button();
			this.btnWhereEdit = new System.Windows.Forms.Button();
			this.btnWhereLeft = new System.Windows.Forms.Button();
			this.btnWhereRight = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tpSections.SuspendLayout();
			this.tpOrder.SuspendLayout();
			this.tpTables.SuspendLayout();
			this.tpWhere.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tpSections);
			this.tabControl.Controls.Add(this.tpOrder);
			this.tabControl.Controls.Add(this.tpTables);
			this.tabControl.Controls.Add(this.tpWhere);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(390, 310);
			this.tabControl.TabIndex = 8;
			// 
			// tpSections
			// 
			this.tpSections.Controls.Add(this.btnUpSection);
			this.tpSections.Controls.Add(this.btnDeleteSection);
			this.tpSections.Controls.Add(this.btnDownSection);
			this.tpSections.Controls.Add(this.lbSections);
			this.tpSections.Controls.Add(this.btnNewSection);
			this.tpSections.Controls.Add(this.btnEditSection);
			this.tpSections.Location = new System.Drawing.Point(4, 22);
			this.tpSections.Name = "tpSections";
			this.tpSections.Size = new System.Drawing.Size(382, 284);
			this.tpSections.TabIndex = 0;
			this.tpSections.Text = "Sections";
			this.tpSections.ToolTipText = "Group your report data with headers and footers";
			// 
			// btnUpSection
			// 
			this.btnUpSection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUpSection.Location = new System.Drawing.Point(296, 128);
			this.btnUpSection.Name = "btnUpSection";
			this.btnUpSection.TabIndex = 4;
			this.btnUpSection.Text = "Move up";
			this.btnUpSection.Click += new System.EventHandler(this.btnUpSection_Click);
			// 
			// btnDeleteSection
			// 
			this.btnDeleteSection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeleteSection.Location = new System.Drawing.Point(296, 88);
			this.btnDeleteSection.Name = "btnDeleteSection";
			this.btnDeleteSection.TabIndex = 3;
			this.btnDeleteSection.Text = "Delete";
			this.btnDeleteSection.Click += new System.EventHandler(this.btnDeleteSection_Click);
			// 
			// btnDownSection
			// 
			this.btnDownSection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDownSection.Location = new System.Drawing.Point(296, 168);
			this.btnDownSection.Name = "btnDownSection";
			this.btnDownSection.TabIndex = 5;
			this.btnDownSection.Text = "Move down";
			this.btnDownSection.Click += new System.EventHandler(this.btnDownSection_Click);
			// 
			// lbSections
			// 
			this.lbSections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbSections.Location = new System.Drawing.Point(8, 8);
			this.lbSections.Name = "lbSections";
			this.lbSections.Size = new System.Drawing.Size(280, 264);
			this.lbSections.TabIndex = 0;
			this.lbSections.DoubleClick += new System.EventHandler(this.lbSections_DoubleClick);
			// 
			// btnNewSection
			// 
			this.btnNewSection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnNewSection.Location = new System.Drawing.Point(296, 8);
			this.btnNewSection.Name = "btnNewSection";
			this.btnNewSection.TabIndex = 1;
			this.btnNewSection.Text = "New";
			this.btnNewSection.Click += new System.EventHandler(this.btnNewSection_Click);
			// 
			// btnEditSection
			// 
			this.btnEditSection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnEditSection.Location = new System.Drawing.Point(296, 48);
			this.btnEditSection.Name = "btnEditSection";
			this.btnEditSection.TabIndex = 2;
			this.btnEditSection.Text = "Edit";
			this.btnEditSection.Click += new System.EventHandler(this.btnEditSection_Click);
			// 
			// tpOrder
			// 
			this.tpOrder.Controls.Add(this.btnDownOrder);
			this.tpOrder.Controls.Add(this.btnUpOrder);
			this.tpOrder.Controls.Add(this.btnDeleteOrder);
			this.tpOrder.Controls.Add(this.btnEditOrder);
			this.tpOrder.Controls.Add(this.btnNewOrder);
			this.tpOrder.Controls.Add(this.lbOrder);
			this.tpOrder.Location = new System.Drawing.Point(4, 22);
			this.tpOrder.Name = "tpOrder";
			this.tpOrder.Size = new System.Drawing.Size(382, 284);
			this.tpOrder.TabIndex = 1;
			this.tpOrder.Text = "Order";
			this.tpOrder.ToolTipText = "Set the ordering of your data";
			// 
			// btnDownOrder
			// 
			this.btnDownOrder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDownOrder.Location = new System.Drawing.Point(296, 168);
			this.btnDownOrder.Name = "btnDownOrder";
			this.btnDownOrder.TabIndex = 6;
			this.btnDownOrder.Text = "Move down";
			this.btnDownOrder.Click += new System.EventHandler(this.btnDownOrder_Click);
			// 
			// btnUpOrder
			// 
			this.btnUpOrder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUpOrder.Location = new System.Drawing.Point(296, 128);
			this.btnUpOrder.Name = "btnUpOrder";
			this.btnUpOrder.TabIndex = 5;
			this.btnUpOrder.Text = "Move up";
			this.btnUpOrder.Click += new System.EventHandler(this.btnUpOrder_Click);
			// 
			// btnDeleteOrder
			// 
			this.btnDeleteOrder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeleteOrder.Location = new System.Drawing.Point(296, 88);
			this.btnDeleteOrder.Name = "btnDeleteOrder";
			this.btnDeleteOrder.TabIndex = 4;
			this.btnDeleteOrder.Text = "Delete";
			this.btnDeleteOrder.Click += new System.EventHandler(this.btnDeleteOrder_Click);
			// 
			// btnEditOrder
			// 
			this.btnEditOrder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnEditOrder.Location = new System.Drawing.Point(296, 48);
			this.btnEditOrder.Name = "btnEditOrder";
			this.btnEditOrder.TabIndex = 2;
			this.btnEditOrder.Text = "Edit";
			this.btnEditOrder.Click += new System.EventHandler(this.btnEditOrder_Click);
			// 
			// btnNewOrder
			// 
			this.btnNewOrder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnNewOrder.Location = new System.Drawing.Point(296, 8);
			this.btnNewOrder.Name = "btnNewOrder";
			this.btnNewOrder.TabIndex = 1;
			this.btnNewOrder.Text = "New";
			this.btnNewOrder.Click += new System.EventHandler(this.btnNewOrder_Click);
			// 
			// lbOrder
			// 
			this.lbOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbOrder.Location = new System.Drawing.Point(8, 8);
			this.lbOrder.Name = "lbOrder";
			this.lbOrder.Size = new System.Drawing.Size(280, 264);
			this.lbOrder.TabIndex = 0;
			this.lbOrder.DoubleClick += new System.EventHandler(this.lbOrder_DoubleClick);
			// 
			// tpTables
			// 
			this.tpTables.Controls.Add(this.btnUpTable);
			this.tpTables.Controls.Add(this.btnDeleteTable);
			this.tpTables.Controls.Add(this.btnDownTable);
			this.tpTables.Controls.Add(this.lbTables);
			this.tpTables.Controls.Add(this.btnNewTable);
			this.tpTables.Controls.Add(this.btnEditTable);
			this.tpTables.Location = new System.Drawing.Point(4, 22);
			this.tpTables.Name = "tpTables";
			this.tpTables.Size = new System.Drawing.Size(382, 284);
			this.tpTables.TabIndex = 3;
			this.tpTables.Text = "Tables";
			this.tpTables.ToolTipText = "Specify additional tables as links";
			// 
			// btnUpTable
			// 
			this.btnUpTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUpTable.Location = new System.Drawing.Point(298, 130);
			this.btnUpTable.Name = "btnUpTable";
			this.btnUpTable.TabIndex = 10;
			this.btnUpTable.Text = "Move up";
			this.btnUpTable.Click += new System.EventHandler(this.btnUpTable_Click);
			// 
			// btnDeleteTable
			// 
			this.btnDeleteTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeleteTable.Location = new System.Drawing.Point(298, 90);
			this.btnDeleteTable.Name = "btnDeleteTable";
			this.btnDeleteTable.TabIndex = 9;
			this.btnDeleteTable.Text = "Delete";
			this.btnDeleteTable.Click += new System.EventHandler(this.btnDeleteTable_Click);
			// 
			// btnDownTable
			// 
			this.btnDownTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDownTable.Location = new System.Drawing.Point(298, 170);
			this.btnDownTable.Name = "btnDownTable";
			this.btnDownTable.TabIndex = 11;
			this.btnDownTable.Text = "Move down";
			this.btnDownTable.Click += new System.EventHandler(this.btnDownTable_Click);
			// 
			// lbTables
			// 
			this.lbTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbTables.Location = new System.Drawing.Point(10, 10);
			this.lbTables.Name = "lbTables";
			this.lbTables.Size = new System.Drawing.Size(280, 264);
			this.lbTables.TabIndex = 6;
			this.lbTables.DoubleClick += new System.EventHandler(this.lbTables_DoubleClick);
			// 
			// btnNewTable
			// 
			this.btnNewTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnNewTable.Location = new System.Drawing.Point(298, 10);
			this.btnNewTable.Name = "btnNewTable";
			this.btnNewTable.TabIndex = 7;
			this.btnNewTable.Text = "New";
			this.btnNewTable.Click += new System.EventHandler(this.btnNewTable_Click);
			// 
			// btnEditTable
			// 
			this.btnEditTable.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnEditTable.Location = new System.Drawing.Point(298, 50);
			this.btnEditTable.Name = "btnEditTable";
			this.btnEditTable.TabIndex = 8;
			this.btnEditTable.Text = "Edit";
			this.btnEditTable.Click += new System.EventHandler(this.btnEditTable_Click);
			// 
			// tpWhere
			// 
			this.tpWhere.Controls.Add(this.whereTreeView);
			this.tpWhere.Controls.Add(this.btnWhereUp);
			this.tpWhere.Controls.Add(this.btnWhereDelete);
			this.tpWhere.Controls.Add(this.btnWhereDown);
			this.tpWhere.Controls.Add(this.btnWhereNew);
			this.tpWhere.Controls.Add(this.btnWhereEdit);
			this.tpWhere.Controls.Add(this.btnWhereLeft);
			this.tpWhere.Controls.Add(this.btnWhereRight);
			this.tpWhere.Location = new System.Drawing.Point(4, 22);
			this.tpWhere.Name = "tpWhere";
			this.tpWhere.Size = new System.Drawing.Size(382, 284);
			this.tpWhere.TabIndex = 2;
			this.tpWhere.Text = "Where";
			this.tpWhere.ToolTipText = "Search criteria to narrow the query";
			// 
			// whereTreeView
			// 
			this.whereTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.whereTreeView.FullRowSelect = true;
			this.whereTreeView.HideSelection = false;
			this.whereTreeView.ImageIndex = -1;
			this.whereTreeView.Location = new System.Drawing.Point(8, 8);
			this.whereTreeView.Name = "whereTreeView";
			this.whereTreeView.SelectedImageIndex = -1;
			this.whereTreeView.Size = new System.Drawing.Size(280, 264);
			this.whereTreeView.TabIndex = 0;
			this.whereTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.whereTreeView_KeyDown);
			this.whereTreeView.DoubleClick += new System.EventHandler(this.whereTreeView_DoubleClick);
			// 
			// btnWhereUp
			// 
			this.btnWhereUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereUp.Location = new System.Drawing.Point(296, 128);
			this.btnWhereUp.Name = "btnWhereUp";
			this.btnWhereUp.TabIndex = 4;
			this.btnWhereUp.Text = "Move up";
			this.btnWhereUp.Click += new System.EventHandler(this.btnWhereUp_Click);
			// 
			// btnWhereDelete
			// 
			this.btnWhereDelete.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereDelete.Location = new System.Drawing.Point(296, 88);
			this.btnWhereDelete.Name = "btnWhereDelete";
			this.btnWhereDelete.TabIndex = 3;
			this.btnWhereDelete.Text = "Delete";
			this.btnWhereDelete.Click += new System.EventHandler(this.btnWhereDelete_Click);
			// 
			// btnWhereDown
			// 
			this.btnWhereDown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereDown.Location = new System.Drawing.Point(296, 168);
			this.btnWhereDown.Name = "btnWhereDown";
			this.btnWhereDown.TabIndex = 5;
			this.btnWhereDown.Text = "Move down";
			this.btnWhereDown.Click += new System.EventHandler(this.btnWhereDown_Click);
			// 
			// btnWhereNew
			// 
			this.btnWhereNew.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereNew.Location = new System.Drawing.Point(296, 8);
			this.btnWhereNew.Name = "btnWhereNew";
			this.btnWhereNew.TabIndex = 1;
			this.btnWhereNew.Text = "New";
			this.btnWhereNew.Click += new System.EventHandler(this.btnWhereNew_Click);
			// 
			// btnWhereEdit
			// 
			this.btnWhereEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereEdit.Location = new System.Drawing.Point(296, 48);
			this.btnWhereEdit.Name = "btnWhereEdit";
			this.btnWhereEdit.TabIndex = 2;
			this.btnWhereEdit.Text = "Edit";
			this.btnWhereEdit.Click += new System.EventHandler(this.btnWhereEdit_Click);
			// 
			// btnWhereLeft
			// 
			this.btnWhereLeft.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereLeft.Location = new System.Drawing.Point(296, 208);
			this.btnWhereLeft.Name = "btnWhereLeft";
			this.btnWhereLeft.TabIndex = 6;
			this.btnWhereLeft.Text = "Move left";
			this.btnWhereLeft.Click += new System.EventHandler(this.btnWhereLeft_Click);
			// 
			// btnWhereRight
			// 
			this.btnWhereRight.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnWhereRight.Location = new System.Drawing.Point(296, 248);
			this.btnWhereRight.Name = "btnWhereRight";
			this.btnWhereRight.TabIndex = 7;
			this.btnWhereRight.Text = "Move right";
			this.btnWhereRight.Click += new System.EventHandler(this.btnWhereRight_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(88, 336);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(184, 336);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "Cancel";
			// 
			// CDlgReport
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(408, 366);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.MinimumSize = new System.Drawing.Size(416, 400);
			this.Name = "CDlgReport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report Properties";
			this.tabControl.ResumeLayout(false);
			this.tpSections.ResumeLayout(false);
			this.tpOrder.ResumeLayout(false);
			this.tpTables.ResumeLayout(false);
			this.tpWhere.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Sections
		////////////////////////////////////////////////////////////////////////////////
		private void InitSection()
		{
			// Inserting every entry at index 0 reverses the array in the list: pairs A, B, C read
			// C, B, A, so list row i maps to alSectionPairs[Count-1-i], a rule every section
			// handler below relies on.
			foreach(CSectionPair sp in m_workReport.alSectionPairs)
				lbSections.Items.Insert(0,sp.sText);
		}

		private void btnNewSection_Click(object sender, System.EventArgs e)
		{
			CSectionPair sp=new CSectionPair(m_workReport);
			CDlgSectionPair d=new CDlgSectionPair(sp,m_workReport.metadata);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			// Count is read before InsertSectionPair grows the array, so the new text goes on the
			// bottom row and is selected there, and that row maps to array index 0 where the pair
			// is inserted. With 2 pairs, row 2 is used, and after insertion Count-1-2 is 0.
			lbSections.Items.Insert(m_workReport.alSectionPairs.Count,sp.sText);
			lbSections.SelectedIndex=m_workReport.alSectionPairs.Count;
			m_workReport.InsertSectionPair(0,sp);
		}

		private void btnEditSection_Click(object sender, System.EventArgs e)
		{
			int i=lbSections.SelectedIndex;					// get selected entry (reverse order)
			if(i==-1) return;									// return if none selected 
			// With 3 pairs, row 0 gives array index 2, the last pair.
			CSectionPair sp=m_workReport.alSectionPairs[
				m_workReport.alSectionPairs.Count-1-i] as CSectionPair;
			CDlgSectionPair d=new CDlgSectionPair(sp,m_workReport.metadata);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			// The row text is re-read from sp, the same object the dialog was given, and only when
			// the dialog returns OK.
			lbSections.Items[i]=sp.sText;						// replace its text line
		}

		private void lbSections_DoubleClick(object sender, System.EventArgs e)
		{
			btnEditSection_Click(sender,e);
		}

		private void btnDeleteSection_Click(object sender, System.EventArgs e)
		{
			int i=lbSections.SelectedIndex;					// get selected entry (reverse order)
			if(i==-1) return;									// return if none selected
			// The row goes first, but Count-1-i is taken from the array that still holds the pair,
			// so it still names the selected entry.
			lbSections.Items.RemoveAt(i);
			m_workReport.RemoveSectionPair(
				m_workReport.alSectionPairs.Count-1-i);
		}

		private void btnUpSection_Click(object sender, System.EventArgs e)
		{
			int i=lbSections.SelectedIndex;					// get selected entry (reverse order)
			if(i<=0) return;									// return if none selected or at top
			lbSections.Items.RemoveAt(i);
			// The text is read before MoveSectionPairOut runs, so it is still the selected pair's
			// text. A row moving up in this reversed list must end one place toward the end of the
			// array: with 3 pairs, row 1 is index 1 and must become index 2, under row 0.
			lbSections.Items.Insert(i-1,
				(m_workReport.alSectionPairs[
				m_workReport.alSectionPairs.Count-1-i] as CSectionPair).sText);
			lbSections.SelectedIndex=i-1;
			m_workReport.MoveSectionPairOut(
				m_workReport.alSectionPairs.Count-1-i);
		}

		private void btnDownSection_Click(object sender, System.EventArgs e)
		{
			int i=lbSections.SelectedIndex;					// get selected entry (reverse order)
			if(i==-1) return;									// return if none selected
			if(i==lbSections.Items.Count-1) return;			// return if at bottom
			lbSections.Items.RemoveAt(i);
			// As in the up case, the text is read before the array changes; a row moving down must
			// end one place toward array index 0. The -1 and bottom checks keep i+1 inside the
			// list.
			lbSections.Items.Insert(i+1,(m_workReport.alSectionPairs[
				m_workReport.alSectionPairs.Count-1-i] as CSectionPair).sText);
			lbSections.SelectedIndex=i+1;
			m_workReport.MoveSectionPairIn(
				m_workReport.alSectionPairs.Count-1-i);
		}
		#endregion

		#region Order
		////////////////////////////////////////////////////////////////////////////////
		private void InitOrder()
		{
			// Unlike sections, list row i is alOrder[i].
			foreach(CSql.COrderItem oi in m_workReport.alOrder)
				lbOrder.Items.Add(oi.sText);
		}

		private void btnNewOrder_Click(object sender, System.EventArgs e)
		{
			CSql.COrderItem oi=new CSql.COrderItem();
			CDlgOrder d=new CDlgOrder(m_workReport.metadata,oi);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			// Inserting at the current Count in both the list and InsertOrder appends the new item
			// to the end of each.
			lbOrder.Items.Insert(m_workReport.alOrder.Count,oi.sText);
			lbOrder.SelectedIndex=m_workReport.alOrder.Count;
			m_workReport.InsertOrder(m_workReport.alOrder.Count,oi);
		}

		private void btnEditOrder_Click(object sender, System.EventArgs e)
		{
			int i=lbOrder.SelectedIndex;					// get selected entry
			if(i==-1) return;									// return if none selected
			// The dialog gets the same object held in alOrder, and the row text is refreshed from
			// it after OK.
			CSql.COrderItem oi=m_workReport.alOrder[i] as CSql.COrderItem;
			CDlgOrder d=new CDlgOrder(m_workReport.metadata,oi);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			lbOrder.Items[i]=oi.sText;						// refresh
		}

		private void lbOrder_DoubleClick(object sender, System.EventArgs e)
		{
			btnEditOrder_Click(sender,e);
		}

		private void btnDeleteOrder_Click(object sender, System.EventArgs e)
		{
			int i=lbOrder.SelectedIndex;					// get selected entry
			if(i==-1) return;									// return if none selected
			lbOrder.Items.RemoveAt(i);
			m_workReport.RemoveOrder(i);
		}

		private void btnUpOrder_Click(object sender, System.EventArgs e)
		{
			int i=lbOrder.SelectedIndex;					// get selected entry
			// i<=0 covers both no selection (-1) and the top row.
			if(i<=0) return;									// return if none selected or at top
			lbOrder.Items.RemoveAt(i);
			// The text comes from alOrder[i] before MoveOrderUp(i), while the array still holds
			// the selected item at i.
			lbOrder.Items.Insert(i-1,(m_workReport.alOrder[i] as CSql.COrderItem).sText);
			lbOrder.SelectedIndex=i-1;
			m_workReport.MoveOrderUp(i);
		}

		private void btnDownOrder_Click(object sender, System.EventArgs e)
		{
			int i=lbOrder.SelectedIndex;					// get selected entry
			if(i==-1) return;									// return if none selected
			if(i==lbOrder.Items.Count-1) return;			// return if at bottom
			lbOrder.Items.RemoveAt(i);
			lbOrder.Items.Insert(i+1,(m_workReport.alOrder[i] as CSql.COrderItem).sText);
			lbOrder.SelectedIndex=i+1;
			m_workReport.MoveOrderDown(i);
		}
		#endregion

		#region Tables
		///////////////////////////////////////////////////////////////////////////
		private void InitTables()
		{
			foreach(string s in m_workReport.alTables)
				lbTables.Items.Add(s);
		}

		private void btnNewTable_Click(object sender, System.EventArgs e)
		{
			// A new table starts as null; since a string argument cannot be changed by the callee,
			// the chosen name is read back from d.sTable after OK.
			string sTable=null;
			CDlgTable d=new CDlgTable(m_workReport.metadata,sTable);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			sTable=d.sTable;
			lbTables.Items.Insert(m_workReport.alTables.Count,sTable);
			lbTables.SelectedIndex=m_workReport.alTables.Count;
			m_workReport.InsertTable(m_workReport.alTables.Count,sTable);
		}

		private void btnEditTable_Click(object sender, System.EventArgs e)
		{
			int i=lbTables.SelectedIndex;					// get selected entry
			if(i==-1) return;
			string sTable=m_workReport.alTables[i] as string;
			CDlgTable d=new CDlgTable(m_workReport.metadata,sTable);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			sTable=d.sTable;
			lbTables.Items[i]=sTable;
			// The array slot is assigned directly, as the edited name is a new string rather than
			// a change to the old one.
			m_workReport.alTables[i]=sTable;
		}

		private void lbTables_DoubleClick(object sender, System.EventArgs e)
		{
			btnEditTable_Click(sender,e);
		}

		private void btnDeleteTable_Click(object sender, System.EventArgs e)
		{
			int i=lbTables.SelectedIndex;					// get selected entry
			if(i==-1) return;
			lbTables.Items.RemoveAt(i);
			m_workReport.RemoveTable(i);
		}

		private void btnUpTable_Click(object sender, System.EventArgs e)
		{
			int i=lbTables.SelectedIndex;					// get selected entry
			if(i<=0) return;
			lbTables.Items.RemoveAt(i);
			// The text is read from alTables[i] before MoveTableUp(i) changes the array, as on the
			// Order tab.
			lbTables.Items.Insert(i-1,m_workReport.alTables[i] as string);
			lbTables.SelectedIndex=i-1;
			m_workReport.MoveTableUp(i);
		}

		private void btnDownTable_Click(object sender, System.EventArgs e)
		{
			int i=lbTables.SelectedIndex;					// get selected entry
			if(i==-1) return;									// return if none selected
			if(i==lbTables.Items.Count-1) return;			// return if at bottom
			lbTables.Items.RemoveAt(i);
			lbTables.Items.Insert(i+1,m_workReport.alTables[i] as string);
			lbTables.SelectedIndex=i+1;
			m_workReport.MoveTableDown(i);
		}
		#endregion

		#region Where

		private void InitWhere()
		{
			// The tree view is bound to the working copy's where tree, and every where edit below
			// goes through it.
			whereTreeView.SetWhereTree(m_workReport.treeWhere);
		}

		private void whereTreeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F5 redraws the tree from its data.
			if(e.KeyCode==Keys.F5)
				whereTreeView.DisplayTree();
		}

		private void btnWhereNew_Click(object sender, System.EventArgs e)
		{
			CSql.CWhereItem wi=new CSql.CWhereItem();
			// CDlgWhere receives the whole working report; the new item reaches the tree only when
			// the dialog returns OK.
			CDlgWhere d=new CDlgWhere(m_workReport,wi);
			if(d.ShowDialog(this)!=DialogResult.OK) return;
			whereTreeView.AddNew(wi);
		}

		private void btnWhereEdit_Click(object sender, System.EventArgs e)
		{
			whereTreeView.OnEdit(m_workReport);
		}

		private void whereTreeView_DoubleClick(object sender, System.EventArgs e)
		{
			btnWhereEdit_Click(sender,e);
		}

		private void btnWhereDelete_Click(object sender, System.EventArgs e)
		{
			// Delete and the four move buttons act on the tree view's own selection, and this
			// dialog keeps no where state of its own.
			whereTreeView.Delete();
		}

		private void btnWhereUp_Click(object sender, System.EventArgs e)
		{
			whereTreeView.MoveToPrevious();
		}

		private void btnWhereDown_Click(object sender, System.EventArgs e)
		{
			whereTreeView.MoveToNext();
		}

		private void btnWhereLeft_Click(object sender, System.EventArgs e)
		{
			whereTreeView.MoveToParent();
		}

		private void btnWhereRight_Click(object sender, System.EventArgs e)
		{
			whereTreeView.MoveToChild();
		}
		#endregion
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// This runs before the form closes with DialogResult.OK and is the only place the
			// caller's report is changed.
			m_realReport.Copy(m_workReport);
		}
	}

}
