-- A small database to run the example on: customers, and their orders with a foreign key.
DROP TABLE IF EXISTS Orders;
DROP TABLE IF EXISTS Customers;
CREATE TABLE Customers (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL, City TEXT, Country TEXT);
CREATE TABLE Orders (ID INTEGER PRIMARY KEY, CustomerID INTEGER NOT NULL REFERENCES Customers(ID),
	Placed DATETIME, Amount CURRENCY);
INSERT INTO Customers VALUES
	(1, 'Alice Brown', 'London', 'UK'),
	(2, 'Bert Cole', 'Leeds', 'UK'),
	(3, 'Carla Diaz', 'Madrid', 'Spain'),
	(4, 'Dan Evans', 'Boston', 'USA');
INSERT INTO Orders VALUES
	(1, 1, '2024-01-05', 120.50),
	(2, 1, '2024-02-11', 75.00),
	(3, 2, '2024-02-14', 310.20),
	(4, 3, '2024-03-02', 42.99),
	(5, 3, '2024-03-19', 18.75),
	(6, 3, '2024-04-07', 260.00),
	(7, 4, '2024-04-21', 99.95),
	(8, 4, '2024-05-30', 15.10);
