/*
 * Lets the user pick or type a .NET format string for one column and previews it on a sample
 * value. The constructor turns the OLE DB type code into a boxed sample and a list of suggested
 * formats. Choosing a list entry copies it into the text box, and every text change re-renders the
 * sample into lblExample. The caller sets sFormat after construction and reads it back once the
 * dialog has closed.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace EasiReports
{
	/// <summary>
	/// Edits the format string that CPrintDocument.Evaluate passes to ToString(format). The list
	/// offers formats that fit the column's OLE DB type, and the example shows a sample value of
	/// that type in the format typed. Only OK changes sFormat.
	/// </summary>
	internal class CDlgFormat : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFormat;
		private System.Windows.Forms.TextBox tbFormat;
		private System.Windows.Forms.ListBox lbFormats;
		private System.Windows.Forms.Label lblExample;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Value that sFormat returns; the text box holds the edit in progress until OK copies it
		/// here.
		/// </summary>
		private string m_sFormat = "";
		/// <summary>
		/// Sample used for the preview; it stays null for types that no case matches, and the
		/// preview then stays blank.
		/// </summary>
		private IFormattable m_sample = null;

		/// <summary>
		/// Reading it returns the last value set by the caller or accepted by OK, never the
		/// unconfirmed text in the box.
		/// </summary>
		public string sFormat
		{
			get { return m_sFormat; }
			set
			{
				m_sFormat = value;
				// Writing the box fires tbFormat_TextChanged when the text differs, so the preview
				// follows the value set.
				tbFormat.Text = value;
			}
		}

		public CDlgFormat(ushort dataType)
		{
			InitializeComponent();
			switch ((OleDbType)dataType)
			{
				case OleDbType.SmallInt: case OleDbType.Integer: case OleDbType.TinyInt: case OleDbType.UnsignedTinyInt:
				case OleDbType.UnsignedSmallInt: case OleDbType.UnsignedInt: case OleDbType.BigInt: case OleDbType.UnsignedBigInt:
					// Boxed as an int, so "D6" shows 001234 and "X" shows 4D2.
					m_sample = 1234;
					lbFormats.Items.AddRange(new object[] { "D", "D6", "N0", "X" });
					break;
				case OleDbType.Single: case OleDbType.Double: case OleDbType.Currency: case OleDbType.Decimal:
				case OleDbType.Numeric: case OleDbType.VarNumeric:
					// Every non-integer type previews through a decimal, e.g. "F2" shows 1234.57
					// and "E3" shows 1.235E+003.
					m_sample = 1234.5678m;
					lbFormats.Items.AddRange(new object[] { "N2", "F2", "C", "0.00", "#,##0.00", "E3" });
					break;
				case OleDbType.Date: case OleDbType.Filetime: case OleDbType.DBDate: case OleDbType.DBTime: case OleDbType.DBTimeStamp:
					m_sample = new DateTime(2004, 12, 31, 13, 45, 0);
					// With this sample, "yyyy-MM-dd" shows 2004-12-31 and "HH:mm" shows 13:45.
					lbFormats.Items.AddRange(new object[] { "d", "D", "t", "g", "dd/MM/yyyy", "yyyy-MM-dd", "HH:mm" });
					break;
				case OleDbType.Guid:
					m_sample = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
					lbFormats.Items.AddRange(new object[] { "D", "N", "B" });
					break;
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
			this.lblFormat = new System.Windows.Forms.Label();
			this.tbFormat = new System.Windows.Forms.TextBox();
			this.lbFormats = new System.Windows.Forms.ListBox();
			this.lblExample = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFormat
			// 
			this.lblFormat.Location = new System.Drawing.Point(16, 16);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(48, 23);
			this.lblFormat.TabIndex = 0;
			this.lblFormat.Text = "Format";
			// 
			// tbFormat
			// 
			this.tbFormat.Location = new System.Drawing.Point(64, 16);
			this.tbFormat.Name = "tbFormat";
			this.tbFormat.Size = new System.Drawing.Size(160, 20);
			this.tbFormat.TabIndex = 1;
			this.tbFormat.TextChanged += new System.EventHandler(this.tbFormat_TextChanged);
			// 
			// lbFormats
			// 
			this.lbFormats.Location = new System.Drawing.Point(64, 48);
			this.lbFormats.Name = "lbFormats";
			this.lbFormats.Size = new System.Drawing.Size(160, 95);
			this.lbFormats.TabIndex = 2;
			this.lbFormats.SelectedIndexChanged += new System.EventHandler(this.lbFormats_SelectedIndexChanged);
			// 
			// lblExample
			// 
			this.lblExample.Location = new System.Drawing.Point(64, 152);
			this.lblExample.Name = "lblExample";
			this.lblExample.Size = new System.Drawing.Size(160, 23);
			this.lblExample.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(40, 184);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(136, 184);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// CDlgFormat
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(248, 224);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblExample);
			this.Controls.Add(this.lbFormats);
			this.Controls.Add(this.tbFormat);
			this.Controls.Add(this.lblFormat);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDlgFormat";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Format";
			this.ResumeLayout(false);

		}
		#endregion

		private void lbFormats_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbFormats.SelectedItem != null)
				tbFormat.Text = lbFormats.SelectedItem.ToString();
		}

		private void tbFormat_TextChanged(object sender, System.EventArgs e)
		{
			// A format the type does not accept is printed unformatted, as Evaluate does.
			if (m_sample == null)
				return;
			try
			{
				// A null provider means the current culture, so group separators and the currency
				// symbol follow the machine's settings.
				lblExample.Text = m_sample.ToString(tbFormat.Text, null);
			}
			catch (FormatException)
			{
				lblExample.Text = m_sample.ToString();
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Runs before btnOK's DialogResult closes the form, so the caller sees the new value
			// once ShowDialog returns.
			m_sFormat = tbFormat.Text;
		}
	}
}
