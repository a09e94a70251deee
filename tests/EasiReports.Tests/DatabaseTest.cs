/*
 * xUnit tests that check the metadata reader, the dialogs built on it, SQL generation and printing
 * against the sample database TestHelper supplies. Dialog tests reach controls by field name, run
 * the dialog with an action that changes them, and end it through a named button. A nested dialog
 * gets its answer set beforehand through AnswerNextDialog. Most tests then check that the model
 * changed only when OK was pressed.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EasiReports;
using Xunit;

public class DatabaseTest : TestHelper
{
	[Fact]
	public void InterrogateReadsTablesColumnsAndKeysAndTheSqlJoinsOnThem()
	{
		CReport report = SampleReport();
		CMetadata metadata = report.metadata;

		// Tables and the view; SQLite's own sqlite_sequence is a system table and is left out.
		Assert.Equal(new[] { "BIGORDERS", "CUSTOMERS", "ORDERS" }, metadata.GetTables().Keys.Cast<string>().OrderBy(s => s));
		Assert.Equal("VIEW", metadata.GetTable("BigOrders").Type);
		// Amount is the third column of Orders, so its ordinal is 3, and its declared type maps to
		// Currency.
		CMetadata.ColumnInfo amount = metadata.GetColumn("Orders", "Amount");
		Assert.Equal((ushort)OleDbType.Currency, amount.DataType);
		Assert.Equal(3UL, amount.OrdinalPosition);
		Assert.True(amount.IsNullable);
		Assert.False(metadata.GetColumn("Customers", "Name").IsNullable);
		Assert.Equal((ushort)OleDbType.Date, metadata.GetColumn("Orders", "Placed").DataType);
		// Placed has a declared default, so ColumnHasDefault reads true.
		Assert.True(metadata.GetColumn("Orders", "Placed").ColumnHasDefault);
		Assert.Equal((ushort)OleDbType.WChar, metadata.GetColumn("Customers", "Name").DataType);
		Assert.Equal("ID", ((CMetadata.PrimaryKeyInfo)metadata.GetPrimaryKeys("Customers")[0]).ColumnName);
		// This key ties Orders.CustomerID to Customers.ID, and the join in the SQL below is built
		// from it.
		CMetadata.ForeignKeyInfo key = (CMetadata.ForeignKeyInfo)metadata.GetForeignKeys("Customers", "Orders")[0];
		Assert.Equal("ID", key.PKColumnName);
		Assert.Equal("CustomerID", key.FKColumnName);

		// With fields from two tables, the SQL joins them on that key and names each column by its
		// table followed by the column.
		report.sectionDetail.Add(Data("Orders", "Amount"));
		report.sectionDetail.Add(Data("Customers", "Name"));
		Assert.Equal("SELECT Orders.Amount AS OrdersAmount, Customers.Name AS CustomersName"
			+ " FROM Orders INNER JOIN Customers ON Orders.CustomerID=Customers.ID", report.sql);
	}

	[Fact]
	public void PromptForConnectionGivesTheTextOnOkAndNullOnCancel()
	{
		CMetadata metadata = new CMetadata();
		AnswerNextDialog(DialogResult.OK, f => ((TextBox)Field(f, "textBox")).Text = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=a.db");
		// OK hands back exactly the text typed into the box.
		Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=a.db", metadata.PromptForConnection());
		AnswerNextDialog(DialogResult.Cancel, null);
		// Cancel gives null rather than the prefilled text.
		Assert.Null(metadata.PromptForConnection());
	}

	[Fact]
	public void InterrogateIsFalseForADatabaseThatDoesNotExist()
	{
		// A random file name in the temporary folder makes sure the database does not exist.
		string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
		CMetadata metadata = new CMetadata();
		Assert.False(metadata.Interrogate("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sFile));
		// A failed open must not create the file.
		Assert.False(File.Exists(sFile));
		// After the failure no tables are listed.
		Assert.Empty(metadata.GetTables());
	}

	[Fact]
	public void SelectDataListsDistinctValuesAndHandsBackTheChosenOne()
	{
		CReport report = SampleReport();
		CSelectData data = new CSelectData("Customers", "Country", null);
		CDlgSelectData dialog = new CDlgSelectData(report, data);
		ComboBox comboData = (ComboBox)Field(dialog, "comboData");
		// Each country in the data appears once in the list.
		Assert.Equal(new[] { "UK", "US" }, comboData.Items.Cast<object>().Select(o => o.ToString()));

		Run(dialog, "buttonOK", () => comboData.SelectedIndex = 1);
		Assert.Equal("US", data.oData);

		data = new CSelectData("Orders", "Amount", null);
		Run(new CDlgSelectData(report, data), "buttonOK", null);
		// Amount values come back as decimal, not as text.
		Assert.IsType<decimal>(data.oData);

		// A field with no values keeps the value the dialog was given.
		data = new CSelectData("Customers", "Country", "UK");
		Run(new CDlgSelectData(SampleReport(SampleDb.Create("")), data), "buttonOK", null);
		Assert.Equal("UK", data.oData);
	}

	[Fact]
	public void OrderAndTableDialogsListTheTablesAndWriteOnOkOnly()
	{
		CMetadata metadata = SampleReport().metadata;
		CSql.COrderItem order = new CSql.COrderItem("Orders", "Amount", CSql.eOrderType.Ascending);
		CDlgOrder dialog = new CDlgOrder(metadata, order);
		ComboBox cbTable = (ComboBox)Field(dialog, "cbTable");
		// The list holds the two tables and the view.
		Assert.Equal(3, cbTable.Items.Count);
		Assert.Equal("Amount", ((ComboBox)Field(dialog, "cbField")).Text);
		Run(dialog, "btnCancel", () => ((RadioButton)Field(dialog, "rbDescending")).Checked = true);
		// Cancel leaves the order item as it was given.
		Assert.Equal(CSql.eOrderType.Ascending, order.eOrderType);

		dialog = new CDlgOrder(metadata, order);
		Run(dialog, "btnOK", () =>
		{
			((ComboBox)Field(dialog, "cbTable")).SelectedItem = "Customers";
			((ComboBox)Field(dialog, "cbField")).SelectedItem = "Country";
			((RadioButton)Field(dialog, "rbDescending")).Checked = true;
		});
		// OK writes the table, the field and the direction into the item's text.
		Assert.Equal("Customers.Country DESC", order.sText);

		CDlgTable table = new CDlgTable(metadata, "Orders");
		Run(table, "btnCancel", () => ((ComboBox)Field(table, "cbTable")).SelectedItem = "Customers");
		// Cancel keeps the table the dialog was given, even after a different one was selected.
		Assert.Equal("Orders", table.sTable);
		// Starting from null, the dialog selects the first table; OK then writes the table chosen
		// in its place.
		table = new CDlgTable(metadata, null);
		Run(table, "btnOK", () => ((ComboBox)Field(table, "cbTable")).SelectedItem = "Customers");
		Assert.Equal("Customers", table.sTable);
	}

	[Fact]
	public void ReportDialogAddsGroupOrderTableAndWhereOnOkOnly()
	{
		CReport report = SampleReport();
		CDlgReport dialog = new CDlgReport(report);
		Run(dialog, "buttonCancel", () =>
		{
			AnswerNextDialog(DialogResult.OK, null);
			Call(dialog, "btnNewOrder_Click", null, EventArgs.Empty);
		});
		// Cancelling the report dialog drops an order that a nested OK added.
		Assert.Empty(report.alOrder);

		dialog = new CDlgReport(report);
		Run(dialog, "buttonOK", () =>
		{
			// On OK each of the four buttons adds exactly one item, which the asserts below count.
			foreach (string sClick in new[] { "btnNewSection_Click", "btnNewOrder_Click", "btnNewTable_Click", "btnWhereNew_Click" })
			{
				AnswerNextDialog(DialogResult.OK, null);
				Call(dialog, sClick, null, EventArgs.Empty);
			}
		});
		Assert.Single(report.alSectionPairs);
		Assert.Single(report.alOrder);
		Assert.Single(report.alTables);
		Assert.Equal(1, report.treeWhere.Count);
		// The added filter and order both appear in the generated SQL.
		Assert.Contains(" WHERE ", report.sql);
		Assert.Contains(" ORDER BY ", report.sql);
	}

	[Fact]
	public void PrintDocumentReadsTheReportRows()
	{
		CReport report = SampleReport();
		report.sectionDetail.Add(Data("Orders", "Amount"));
		CPrintDocument document = new CPrintDocument(report);
		// Two rows fit on a page: five orders make three pages.
		report.sectionDetail.iHeight = document.DefaultPageSettings.Bounds.Height / 3;
		// PreviewPrintController renders the pages without sending them to a printer.
		document.PrintController = new PreviewPrintController();
		document.Print();
		Assert.True(document.bMaxPageSet);
		// Five detail rows at two per page give three pages.
		Assert.Equal(3, document.iMaxPage);
	}
}
