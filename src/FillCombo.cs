/*
 * Fills Windows Forms combo boxes from a CMetadata: FillTables lists every table name in the
 * hashtable's own order, and FillFields lists one table's column names, leaving the box empty when
 * that table is unknown.
 */
using System.Windows.Forms;

namespace EasiReports {
	/// <summary>
	/// Summary description for FillCombo.
	/// </summary>
	internal class FillCombo
	{
		public static void FillTables(CMetadata metadata,ComboBox comboTables)
		{
			comboTables.Items.Clear();
			System.Collections.Hashtable htTables = metadata.GetTables();
			foreach (CMetadata.TableItem Table in htTables.Values) {
				comboTables.Items.Add(Table.Name);
				}
		}
		public static void FillFields(CMetadata metadata,string sTable,ComboBox comboFields)
		{

			comboFields.Items.Clear();
			System.Collections.ArrayList Columns = metadata.GetColumns(sTable);
			if (Columns == null) return;
			foreach (CMetadata.ColumnInfo Column in Columns) {
				comboFields.Items.Add(Column.ColumnName);
				}
		}
	}
}
