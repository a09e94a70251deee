/*
 * xUnit tests for the line, label and format dialogs and for the layout of the report dialog. Each
 * element dialog is run once with Cancel and once with OK after its controls are changed. The
 * tests check that the element changes only on OK and that the dependent values follow.
 */
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using EasiReports;
using Xunit;

public class DialogTest : TestHelper
{
	[Fact]
	public void LineDialogWritesOnOkOnly()
	{
		CLine line = new CLine();
		Point ptStart = line.ptStart;
		CDlgLine dialog = new CDlgLine(line);
		// Run returns the dialog result, which here must be Cancel.
		Assert.Equal(DialogResult.Cancel, Run(dialog, "btnCancel", () => ((NumericUpDown)Field(dialog, "udStartX")).Value = 40));
		Assert.Equal(ptStart, line.ptStart);

		dialog = new CDlgLine(line);
		Run(dialog, "btnOK", () =>
		{
			((NumericUpDown)Field(dialog, "udStartX")).Value = 40;
			((NumericUpDown)Field(dialog, "udEndY")).Value = 30;
			((NumericUpDown)Field(dialog, "udWidth")).Value = 5;
		});
		// Only the X of the start point was changed, so its Y keeps its earlier value.
		Assert.Equal(new Point(40, ptStart.Y), line.ptStart);
		Assert.Equal(30, line.ptEnd.Y);
		// With a pen width of 5, each side of the bounds below grows by 3. The start X of 40
		// becomes 37, and the width and height each gain 6.
		Assert.Equal(5, line.iWidth);
		// The bounds follow the end points, widened by half the pen.
		Assert.Equal(new Rectangle(37, ptStart.Y - 3, line.ptEnd.X - 40 + 6, 30 - ptStart.Y + 6), new Rectangle(line.ptLocation, line.size));
	}

	[Fact]
	public void LabelDialogWritesOnOkOnly()
	{
		CLabel label = new CLabel();
		CDlgLabel dialog = new CDlgLabel(label);
		Run(dialog, "btnCancel", () => ((TextBox)Field(dialog, "tbText")).Text = "Changed");
		// The new label still holds its default text after Cancel.
		Assert.Equal("Label", label.sText);

		dialog = new CDlgLabel(label);
		Run(dialog, "btnOK", () =>
		{
			((TextBox)Field(dialog, "tbText")).Text = "Changed";
			((ComboBox)Field(dialog, "comboBoxHorizontalAlignment")).SelectedIndex = 2;
			((CheckBox)Field(dialog, "checkBoxVerticalText")).Checked = true;
		});
		Assert.Equal("Changed", label.sText);
		// Index 2 of the alignment combo gives StringAlignment.Far, while the vertical alignment
		// stays Near.
		Assert.Equal(StringAlignment.Far, label.horizontalAlignment);
		Assert.Equal(StringAlignment.Near, label.verticalAlignment);
		Assert.True(label.bVerticalText);
	}

	[Fact]
	public void FormatDialogOffersFormatsOfTheTypeAndWritesOnOkOnly()
	{
		CDlgFormat dialog = new CDlgFormat((ushort)OleDbType.Date);
		// The starting format must survive the Cancel run that follows.
		dialog.sFormat = "d";
		Run(dialog, "btnCancel", () => ((ListBox)Field(dialog, "lbFormats")).SelectedItem = "yyyy-MM-dd");
		Assert.Equal("d", dialog.sFormat);

		dialog = new CDlgFormat((ushort)OleDbType.Date);
		Run(dialog, "btnOK", () => ((ListBox)Field(dialog, "lbFormats")).SelectedItem = "yyyy-MM-dd");
		Assert.Equal("yyyy-MM-dd", dialog.sFormat);
		// The example label shows the chosen format applied to the dialog's sample date.
		Assert.Equal("2004-12-31", ((Label)Field(dialog, "lblExample")).Text);
	}

	[Fact]
	public void ReportDialogShowsEveryButtonOfEachTabInsideItsPage()
	{
		// A report with empty metadata is enough to lay out the dialog.
		CDlgReport dialog = new CDlgReport(new CReport(null, new CMetadata()));
		TabControl tabControl = (TabControl)Field(dialog, "tabControl");
		Run(dialog, "buttonCancel", () =>
		{
			foreach (TabPage page in tabControl.TabPages)
			{
				tabControl.SelectedTab = page;
				foreach (Control c in page.Controls)
					if (c is Button)
						Assert.True(page.ClientRectangle.Contains(c.Bounds), page.Text + ": " + c.Name + " at " + c.Bounds + " outside " + page.ClientRectangle);
			}
		});
	}
}
