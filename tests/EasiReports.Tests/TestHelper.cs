using System;
using System.Reflection;
using System.Windows.Forms;
using EasiReports;
using Xunit;

// CLicense keeps its state in statics, and the forms share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test inside the product's own 30-day evaluation, as a new user's first run does,
/// and drives dialogs the way a user does: shown modally, edited, then closed by a button.
/// </summary>
public abstract class TestHelper
{
	protected TestHelper()
	{
		new CLicense().Set("EasiReporter", "");
	}

	internal static CData Data(string sTable, string sField)
	{
		CData data = new CData();
		data.sTable = sTable;
		data.sField = sField;
		data.SetAlias();
		return data;
	}

	/// <summary>
	/// A new report over the database, with the metadata read from it.
	/// </summary>
	internal static CReport SampleReport(string sConnection)
	{
		CMetadata metadata = new CMetadata();
		Assert.True(metadata.Interrogate(sConnection));
		return new CReport(sConnection, metadata);
	}

	internal static CReport SampleReport()
	{
		return SampleReport(SampleDb.Create());
	}

	internal static object Field(object o, string sName)
	{
		return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	internal static object Call(object o, string sMethod, params object[] args)
	{
		return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
	}

	/// <summary>
	/// Shows the dialog, lets edit change its controls, then presses the named button.
	/// </summary>
	internal static DialogResult Run(Form dialog, string sButton, Action edit)
	{
		dialog.Shown += (s, e) =>
		{
			if (edit != null) edit();
			((Button)Field(dialog, sButton)).PerformClick();
		};
		return dialog.ShowDialog();
	}

	/// <summary>
	/// Lets edit change the next modal dialog that the code under test opens over the others,
	/// then presses its button for the result.
	/// </summary>
	internal static void AnswerNextDialog(DialogResult result, Action<Form> edit)
	{
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += (s, e) =>
		{
			Form f = Application.OpenForms[Application.OpenForms.Count - 1];
			if (!f.Modal) return;
			timer.Stop();
			if (edit != null) edit(f);
			foreach (Control c in f.Controls)
			{
				Button button = c as Button;
				if (button != null && button.DialogResult == result) button.PerformClick();
			}
		};
		timer.Start();
	}
}
