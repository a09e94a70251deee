// Stand-in for System.Data.OleDb's command and data reader, built into EasiReports only off
// Windows: they run the given SQL unchanged on SQLite through Mono.Data.Sqlite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal class OleDbCommand
	{
		private SqliteCommand m_command;

		internal OleDbCommand(SqliteCommand command)
		{
			m_command = command;
		}

		public string CommandText
		{
			get { return m_command.CommandText; }
			set { m_command.CommandText = value; }
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(m_command.ExecuteReader());
		}
	}

	internal class OleDbDataReader
	{
		private SqliteDataReader m_reader;
		private bool m_bRow = false;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			m_reader = reader;
		}

		public int FieldCount
		{
			get { return m_reader.FieldCount; }
		}

		public object this[string sName]
		{
			get { CheckRow(); return m_reader[sName]; }
		}

		public bool Read()
		{
			return m_bRow = m_reader.Read();
		}

		public string GetName(int i)
		{
			return m_reader.GetName(i);
		}

		public object GetValue(int i)
		{
			CheckRow();
			return m_reader.GetValue(i);
		}

		/// <summary>
		/// As with OLE DB, a value can only be read on a row: not before the first Read, nor
		/// after the Read that found no more rows. SQLite's reader gives no error there.
		/// </summary>
		private void CheckRow()
		{
			if (!m_bRow) throw new InvalidOperationException("There is no current row to read.");
		}

		public DataTable GetSchemaTable()
		{
			return m_reader.GetSchemaTable();
		}

		public void Close()
		{
			m_reader.Close();
		}
	}
}
