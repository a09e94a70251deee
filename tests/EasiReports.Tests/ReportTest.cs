using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EasiReports;
using Xunit;

public class ReportTest : TestHelper
{
	/// <summary>
	/// A report on customers grouped on country, with a detail field, an order and a where item.
	/// </summary>
	private static CReport GroupedReport()
	{
		CReport report = new CReport("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=x.db", new CMetadata());
		CSectionPair group = new CSectionPair(report);
		group.SetTableField("Customers", "Country");
		report.InsertSectionPair(0, group);
		report.sectionDetail.Add(Data("Customers", "Name"));
		report.InsertOrder(0, new CSql.COrderItem("Customers", "Name", CSql.eOrderType.Descending));
		CSql.CWhereItem where = new CSql.CWhereItem();
		where.lhs.sTable = "Customers";
		where.lhs.sField = "Country";
		where.rhs.eWhereItemItemMode = CSql.EWhereItemItemMode.data;
		where.rhs.oData = "O'Neill";
		CSql.CWhereTreeNode andOr, item;
		CSql.CWhereTreeNode.InsertRootChild(report.treeWhere.root, where, out andOr, out item);
		return report;
	}

	/// <summary>
	/// Puts the report on a CReportControl on a shown form, as a host does.
	/// </summary>
	private static Form Host(CReport report, out CReportControl control)
	{
		Form form = new Form();
		control = new CReportControl();
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		control.SetReport(report);
		form.Show();
		return form;
	}

	/// <summary>
	/// Adds a data field to the report's detail, hosts the report and returns the section controls
	/// of the design view, top to bottom.
	/// </summary>
	private static CSectionControl[] DesignWithData(CReport report, out Form form)
	{
		report.sectionDetail.Add(Data("Orders", "Amount"));
		CReportControl control;
		form = Host(report, out control);
		return control.Controls[control.Controls.Count - 1].Controls.Cast<CSectionControl>().ToArray();
	}

	/// <summary>
	/// Presses and releases the left button on the middle of the item.
	/// </summary>
	private static void Click(CSectionControl section, CControlBase item)
	{
		MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, item.ptLocation.X + item.size.Width / 2, item.ptLocation.Y + item.size.Height / 2, 0);
		Call(section, "OnMouseDown", e);
		Call(section, "OnMouseUp", e);
	}

	private static void Menu(CSectionControl section, string sItem)
	{
		((MenuItem)Field(section, sItem)).PerformClick();
	}

	[Fact]
	public void CutAndPasteMoveAnItemToAnotherSectionAndCopyAndPasteLeaveItInBoth()
	{
		CReport report = SampleReport();
		Form form;
		CSectionControl[] alSections = DesignWithData(report, out form);
		CSectionControl header = alSections[1], detail = alSections[2];

		// With nothing on the clipboard, Paste adds nothing.
		Clipboard.Clear();
		Menu(header, "menuItemPaste");
		Assert.Empty(report.spPage.sectionHeader.alControls);

		Click(detail, (CControlBase)report.sectionDetail.alControls[0]);
		Menu(detail, "menuItemCut");
		Assert.Empty(report.sectionDetail.alControls);
		Menu(header, "menuItemPaste");
		Assert.Equal("OrdersAmount", Assert.IsType<CData>(Assert.Single(report.spPage.sectionHeader.alControls)).sAlias);

		Click(header, (CControlBase)report.spPage.sectionHeader.alControls[0]);
		Menu(header, "menuItemCopy");
		Menu(detail, "menuItemPaste");
		Assert.Single(report.spPage.sectionHeader.alControls);
		Assert.Equal("OrdersAmount", Assert.IsType<CData>(Assert.Single(report.sectionDetail.alControls)).sAlias);
		form.Close();
	}

	[Fact]
	public void APressOnAnItemFocusesItsSectionSoTheDeleteKeyRemovesIt()
	{
		CReport report = SampleReport();
		Form form;
		CSectionControl detail = DesignWithData(report, out form)[2];

		Click(detail, (CControlBase)report.sectionDetail.alControls[0]);
		Assert.True(detail.Focused);
		// A key goes to the focused control.
		Call(detail, "OnKeyDown", new KeyEventArgs(Keys.Delete));
		Assert.Empty(report.sectionDetail.alControls);
		form.Close();
	}

	[Fact]
	public void SettingsKeepTheMarginsOnOk()
	{
		CReport report = SampleReport();
		CReportControl control;
		Form form = Host(report, out control);
		Assert.Equal(100, report.pageSettings.Margins.Left);

		// The OK of Mono's page setup dialog sets no DialogResult; it is the dialog's accept button.
		AnswerNextDialog(DialogResult.OK, f => ((Button)f.AcceptButton).PerformClick());
		((Button)Field(control, "btnPrintSettings")).PerformClick();
		Assert.InRange(report.pageSettings.Margins.Left, 98, 100);
		Assert.InRange(report.pageSettings.Margins.Right, 98, 100);
		Assert.True(report.iWidth > 0);
		form.Close();
	}

	[Fact]
	public void SqlHoldsGroupDetailWhereAndOrder()
	{
		Assert.Equal("SELECT Customers.Country AS CustomersCountry, Customers.Name AS CustomersName FROM Customers"
			+ " WHERE Customers.Country = 'O''Neill' ORDER BY Customers.Name DESC", GroupedReport().sql);

		// With no where tree there is no WHERE.
		CSql sql = new CSql(null, new CMetadata());
		sql.AddSelect("Customers", "Name", "CustomersName");
		Assert.Equal("SELECT Customers.Name AS CustomersName FROM Customers", sql.sStatement);

		// A copied report has where items of its own.
		CReport report = GroupedReport();
		CSql.CWhereItem where = (CSql.CWhereItem)report.treeWhere.root.child.data;
		CReport copy = new CReport(report);
		where.rhs.oData = "UK";
		Assert.Contains("Customers.Country = 'UK'", report.sql);
		Assert.Contains("Customers.Country = 'O''Neill'", copy.sql);

		// A child put first in a group is joined to the children already there.
		report = new CReport(null, new CMetadata());
		report.sectionDetail.Add(Data("Customers", "Name"));
		CSql.CWhereTreeNode group = (CSql.CWhereTreeNode)report.treeWhere.root.InsertChild(new CSql.CWhereClause());
		CSql.CWhereTreeNode andOr, item;
		group.InsertChild(new CSql.CWhereItem("Customers.ID > 1"), out andOr, out item);
		group.InsertChild(new CSql.CWhereItem("Customers.ID < 9"), out andOr, out item);
		Assert.Equal("SELECT Customers.Name AS CustomersName FROM Customers WHERE  ( Customers.ID < 9 AND Customers.ID > 1 ) ", report.sql);
	}

	[Fact]
	public void SavedReportLoadsWithItsLineLabelAndData()
	{
		CReport report = GroupedReport();
		CLine line = new CLine();
		line.SetStart(4, 5);
		line.SetEnd(60, 20);
		line.iWidth = 3;
		CLabel label = new CLabel();
		label.sText = "Total";
		label.foreColour = Color.Red;
		report.spPage.sectionHeader.Add(line);
		report.spPage.sectionHeader.Add(label);
		report.sectionDetail.Add(Data("Orders", "Amount"));
		string sFile = Path.GetTempFileName();

		Assert.True(report.SaveToFile(sFile));
		CReport loaded = new CReport();
		Assert.True(loaded.LoadFromFile(sFile));
		File.Delete(sFile);

		Assert.Equal(report.sConnection, loaded.sConnection);
		Assert.Equal(report.sql, loaded.sql);
		CLine l = (CLine)loaded.spPage.sectionHeader.alControls[0];
		Assert.Equal(new Point(4, 5), l.ptStart);
		Assert.Equal(new Point(60, 20), l.ptEnd);
		Assert.Equal(3, l.iWidth);
		CLabel lb = (CLabel)loaded.spPage.sectionHeader.alControls[1];
		Assert.Equal("Total", lb.sText);
		Assert.Equal(Color.Red.ToArgb(), lb.foreColour.ToArgb());
		Assert.Equal("OrdersAmount", ((CData)loaded.sectionDetail.alControls[1]).sAlias);
		Assert.Same(loaded, loaded.sectionDetail.report);

		// A file that names a type a report does not hold is refused before that type is made.
		using (Stream stream = File.Create(sFile))
			new BinaryFormatter().Serialize(stream, new NotAReport());
		AnswerNextDialog(DialogResult.OK, f => ((Button)f.AcceptButton).PerformClick());
		Assert.False(loaded.LoadFromFile(sFile));
		File.Delete(sFile);
		Assert.Equal(0, NotAReport.iMade);
		Assert.Equal(report.sql, loaded.sql);
	}

	[Serializable]
	private class NotAReport
	{
		public static int iMade = 0;

		[OnDeserializing]
		private void Made(StreamingContext context)
		{
			iMade++;
		}
	}

	[Fact]
	public void ControlShowsDesignViewAndANewLabelDrawsOnIt()
	{
		// Before a CReport is set there is no view, and Preview, Print and Settings do nothing.
		CReportControl empty;
		Form formEmpty = Host(null, out empty);
		foreach (string sButton in new[] { "btnPreview", "btnPrint", "btnPrintSettings" })
			((Button)Field(empty, sButton)).PerformClick();
		Assert.Equal(5, empty.Controls.Count);
		formEmpty.Close();

		CReport report = new CReport(null, new CMetadata());
		CReportControl control;
		Form form = Host(report, out control);

		CDesignControl design = Assert.IsType<CDesignControl>(control.Controls[control.Controls.Count - 1]);
		// Report, page header, detail, page footer, report footer.
		Assert.Equal(5, design.Controls.Count);
		CSectionControl detail = (CSectionControl)design.Controls[2];
		Assert.Same(report.sectionDetail, detail.section);

		AnswerNextDialog(DialogResult.OK, null);
		Call(detail, "NewLabel");
		CLabel label = Assert.IsType<CLabel>(report.sectionDetail.alControls[0]);
		report.sectionDetail.grid.bShowGrid = false;
		using (Bitmap bitmap = new Bitmap(detail.Width, detail.Height))
		{
			detail.DrawToBitmap(bitmap, new Rectangle(0, 0, detail.Width, detail.Height));
			int iInk = 0;
			for (int x = 1; x < label.size.Width - 1; x++)
				for (int y = 1; y < label.size.Height - 1; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5) iInk++;
			Assert.True(iInk > 10, "the new label's text is drawn");
		}
		form.Close();
	}
}
