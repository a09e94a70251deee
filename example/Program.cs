using System;
using System.IO;
using System.Windows.Forms;
using EasiReports;

namespace Example
{
	/// <summary>
	/// A host's part, and no more: the licence, the connection and its metadata, a report, and a
	/// form that holds the designer. Arguments: a connection string, then a report file that is
	/// loaded when it exists and saved when the form closes.
	/// </summary>
	internal class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			ILicense license = new CLicense();
			license.Set("EasiReporter", "");
			if (!license.bRun)
			{
				MessageBox.Show("The evaluation period of EasiReports is over.");
				return;
			}

			CMetadata metadata = new CMetadata();
			string sConnection = (args.Length > 0) ? args[0] : metadata.PromptForConnection();
			if (sConnection == null) return;
			if (!metadata.Interrogate(sConnection))
			{
				MessageBox.Show("The database cannot be read: " + sConnection);
				return;
			}

			CReport report = new CReport(sConnection, metadata);
			string sFile = (args.Length > 1) ? args[1] : null;
			if (sFile != null && File.Exists(sFile)) report.LoadFromFile(sFile);

			Form form = new Form();
			form.Text = "EasiReports Example";
			form.ClientSize = new System.Drawing.Size(800, 600);
			CReportControl control = new CReportControl();
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			control.SetReport(report);
			if (sFile != null) form.FormClosed += (s, e) => report.SaveToFile(sFile);
			Application.Run(form);
		}
	}
}
