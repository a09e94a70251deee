using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using EasiReports;
using Xunit;

/// <summary>
/// Runs CPrintDocument as the preview does and reads the pages it drew: each section has its own
/// back colour, and the colours read down the page give the order of the sections.
/// </summary>
public class PrintTest : TestHelper
{
	private readonly Dictionary<int, char> m_htBands = new Dictionary<int, char>();

	private void Section(CSection section, char cBand, Color colour, int iHeight)
	{
		section.backColor = colour;
		section.iHeight = iHeight;
		m_htBands[colour.ToArgb()] = cBand;
	}

	/// <summary>
	/// A report on the customers grouped on country, with every section 20 high and a black
	/// line along the top of the detail, so that each row can be told from the next.
	/// </summary>
	private CReport GroupedReport(string sRows)
	{
		CReport report = SampleReport(SampleDb.Create(sRows));
		CSectionPair group = new CSectionPair(report);
		group.SetTableField("Customers", "Country");
		report.InsertSectionPair(0, group);
		report.InsertOrder(0, new CSql.COrderItem("Customers", "Country", CSql.eOrderType.Ascending));
		report.InsertOrder(1, new CSql.COrderItem("Customers", "Name", CSql.eOrderType.Ascending));
		report.sectionDetail.Add(Data("Customers", "Name"));
		CLine line = new CLine();
		line.SetStart(0, 0);
		line.SetEnd(400, 0);
		report.sectionDetail.Add(line);
		Section(report.spReport.sectionHeader, 'R', Color.Red, 20);
		Section(report.spPage.sectionHeader, 'P', Color.Lime, 20);
		Section(group.sectionHeader, 'H', Color.Blue, 20);
		Section(report.sectionDetail, 'D', Color.Yellow, 20);
		Section(group.sectionFooter, 'F', Color.Cyan, 20);
		Section(report.spReport.sectionFooter, 'r', Color.Magenta, 20);
		Section(report.spPage.sectionFooter, 'p', Color.Orange, 20);
		return report;
	}

	private static string Customers(int iCount)
	{
		string s = "";
		for (int i = 1; i <= iCount; i++)
			s += "INSERT INTO Customers (Name, Country) VALUES ('C" + i + "', '" + (i % 2 == 0 ? "UK" : "US") + "');";
		return s;
	}

	/// <summary>
	/// Previews the report and returns the sections of each page, top to bottom, one letter a band.
	/// </summary>
	private List<string> Pages(CReport report, out CPrintDocument document)
	{
		document = new CPrintDocument(report);
		PreviewPrintController controller = new PreviewPrintController();
		document.PrintController = controller;
		document.Print();
		List<string> alPages = new List<string>();
		foreach (PreviewPageInfo page in controller.GetPreviewPageInfo())
		{
			using (Bitmap bitmap = new Bitmap(page.Image))
			{
				// Right of the data field, on the detail's line.
				int x = (document.DefaultPageSettings.Margins.Left + 200) * bitmap.Width / page.PhysicalSize.Width;
				string s = "";
				char cLast = ' ';
				for (int y = 0; y < bitmap.Height; y++)
				{
					char cBand;
					if (!m_htBands.TryGetValue(bitmap.GetPixel(x, y).ToArgb(), out cBand)) cBand = ' ';
					if (cBand != cLast && cBand != ' ') s += cBand;
					cLast = cBand;
				}
				alPages.Add(s);
			}
		}
		return alPages;
	}

	[Fact]
	public void GroupHeadersAndFootersPrintAtEachChangeOfTheGroup()
	{
		CPrintDocument document;
		List<string> alPages = Pages(GroupedReport("INSERT INTO Customers (Name, Country) VALUES ('Bob', 'US'), ('Ann', 'UK'), ('Cy', 'UK');"), out document);
		Assert.Equal(new[] { "RPHDDFHDFrp" }, alPages);

		// With no rows the report prints its headers and footers alone.
		Assert.Equal(new[] { "RPrp" }, Pages(GroupedReport(""), out document));
	}

	[Fact]
	public void ALongReportRunsOnOverPagesWithPageHeaderAndFooterOnEach()
	{
		CReport report = GroupedReport(Customers(100));
		report.spPage.sectionHeader.bDontPrintFirstRecord = true;
		CPrintDocument document;
		List<string> alPages = Pages(report, out document);

		Assert.True(alPages.Count > 2);
		Assert.True(document.bMaxPageSet);
		Assert.Equal(alPages.Count, document.iMaxPage);
		Assert.StartsWith("RH", alPages[0]);
		Assert.EndsWith("p", alPages[0]);
		foreach (string s in alPages.Skip(1))
		{
			Assert.StartsWith("P", s);
			Assert.EndsWith("p", s);
		}
		Assert.EndsWith("Frp", alPages.Last());
		string sAll = string.Concat(alPages);
		Assert.Equal(100, sAll.Count(c => c == 'D'));
		Assert.Equal(2, sAll.Count(c => c == 'H'));
		Assert.Equal(2, sAll.Count(c => c == 'F'));

		// A detail taller than the page is drawn at the top of a page of its own, with the page
		// footer over its end, and the pages do not run on.
		report = GroupedReport("INSERT INTO Customers (Name, Country) VALUES ('A', 'UK'), ('B', 'UK');");
		report.sectionDetail.iHeight = 2000;
		Assert.Equal(new[] { "RPHp", "PDpD", "PDpD", "PFrp" }, Pages(report, out document));
	}

	[Fact]
	public void ASectionWithPageBreakAfterEndsItsPage()
	{
		CReport report = GroupedReport(Customers(4));
		report.alSectionPairs.Cast<CSectionPair>().First().sectionFooter.bPageBreakAfter = true;
		CPrintDocument document;
		// The break that the last footer leaves pending puts the report footer on a page of its own.
		Assert.Equal(new[] { "RPHDDFp", "PHDDFp", "Prp" }, Pages(report, out document));
	}

	[Fact]
	public void PrintingToAFileWritesIt()
	{
		CReport report = GroupedReport(Customers(3));
		string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ps");
		report.printerSettings.PrintToFile = true;
		report.printerSettings.PrintFileName = sFile;
		new CPrintDocument(report).Print();
		Assert.True(new FileInfo(sFile).Length > 0);
		File.Delete(sFile);
	}
}
