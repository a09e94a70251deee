using System.IO;
using Mono.Data.Sqlite;

/// <summary>
/// A small SQLite database for a test: customers, and their orders with a foreign key.
/// </summary>
internal static class SampleDb
{
	public const string sSchema =
		"CREATE TABLE Customers (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL, Country TEXT);"
		+ "CREATE TABLE Orders (ID INTEGER PRIMARY KEY AUTOINCREMENT, CustomerID INTEGER REFERENCES Customers,"
		+ " Amount CURRENCY, Placed DATETIME DEFAULT CURRENT_TIMESTAMP);"
		+ "CREATE VIEW BigOrders AS SELECT * FROM Orders WHERE Amount > 100;";

	/// <summary>
	/// Makes the database with the rows given as SQL, and returns its OLE DB connection string.
	/// </summary>
	public static string Create(string sRows)
	{
		string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + sFile))
		{
			connection.Open();
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = sSchema + sRows;
			command.ExecuteNonQuery();
		}
		return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sFile;
	}

	public static string Create()
	{
		return Create("INSERT INTO Customers VALUES (1, 'Ann', 'UK'), (2, 'Bob', 'UK'), (3, 'Cy', 'US');"
			+ "INSERT INTO Orders (CustomerID, Amount, Placed) VALUES (1, 20.5, '2024-01-02'), (1, 150, '2024-02-03'),"
			+ " (2, 99.99, '2024-03-04'), (3, 300, '2024-04-05'), (3, 5, '2024-05-06');");
	}
}
