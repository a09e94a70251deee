using System.Drawing;
using System.IO;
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

	[Fact]
	public void SqlHoldsGroupDetailWhereAndOrder()
	{
		Assert.Equal("SELECT Customers.Country AS CustomersCountry, Customers.Name AS CustomersName FROM Customers"
			+ " WHERE Customers.Country = 'O''Neill' ORDER BY Customers.Name DESC", GroupedReport().sql);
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
	}

	[Fact]
	public void ControlShowsDesignViewAndANewLabelDrawsOnIt()
	{
		CReport report = new CReport(null, new CMetadata());
		Form form = new Form();
		CReportControl control = new CReportControl();
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		control.SetReport(report);
		form.Show();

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
