using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EasiReports;

namespace EasiReports
{
	internal class CSqlControl : UserControl
	{
		private TextBox tbSql;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private CReport m_report = null;

		public CSqlControl( CReport report )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_report = report;
			if (m_report != null)
			{
				// The SQL text is copied once, at construction. Later changes to the report's sql
				// are not shown.
				tbSql.Text = m_report.sql;
			}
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbSql = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tbSql
			// 
			this.tbSql.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.tbSql.Location = new System.Drawing.Point(16, 16);
			this.tbSql.Multiline = true;
			this.tbSql.Name = "tbSql";
			this.tbSql.ReadOnly = true;
			this.tbSql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbSql.Size = new System.Drawing.Size(208, 184);
			this.tbSql.TabIndex = 0;
			this.tbSql.Text = "tbSql";
			// 
			// CSqlControl
			// 
			this.Controls.Add(this.tbSql);
			this.Name = "CSqlControl";
			this.Size = new System.Drawing.Size(240, 216);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			// The 3D border is drawn across the whole client area, so the control must repaint
			// fully whenever its size changes.
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint( pe );
			// The border is drawn after the base paint so it sits on top of the background.
			ControlPaint.DrawBorder3D( pe.Graphics, 0, 0, Width, Height );
		}
	}
}
