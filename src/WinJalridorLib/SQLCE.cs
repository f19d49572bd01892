/*
 * Mirrors the SQL Server wrapper for SQL Server Compact database files. Static methods create or
 * upgrade a file through SqlCeEngine, while instance methods run DDL over one SqlCeConnection that
 * OpenConnection must set first and CloseConnection disposes. Names and types go straight into the
 * statement text. Errors become a false return and are shown in a message box unless Quiet is set;
 * connection errors are always shown, and Upgrade never shows one.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace WinJalridorLib
{
	public class SQLCE
	{
		/// <summary>
		/// Null until OpenConnection runs, so an instance method called earlier fails inside its
		/// try and returns false.
		/// </summary>
		SqlCeConnection connSQLCE;

		public static bool Upgrade(string DatabaseFileName)
		{
			try
			{

				// The file name is wrapped in single quotes inside Data Source, so "app.sdf" gives
				// Data Source='app.sdf'; and a path containing spaces still parses.
				using (SqlCeEngine engine = new SqlCeEngine(
					string.Format(
						"Data Source='{0}';",
						DatabaseFileName
						)
					))
				{
					// Upgrades the file in place to the engine version in use; any failure returns
					// false with no message.
					engine.Upgrade();
				}

			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		public static bool CreateDatabase(string DatabaseFileName, bool Quiet)
		{
			try
			{
				using (SqlCeEngine engine = new SqlCeEngine(
					string.Format(
						"Data Source='{0}';",
						DatabaseFileName
						)
					))
				{
					// Creates the database file, which fails if a file already exists at that
					// path.
					engine.CreateDatabase();
				}

				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Create Database SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		public bool CreateTable(string TableName, bool Quiet)
		{
			try
			{
				// Uses the same two-step build as the server version: the identity column
				// NumRegisto, then a PK_<table> primary key. A failure in the second step leaves
				// the table without the key.
				SqlCeCommand cmd =
				new SqlCeCommand(
					string.Format(
						" create table {0} ( NumRegisto bigint identity (1,1) not null )",
						TableName
					), connSQLCE
				  );
				cmd.ExecuteNonQuery();

				cmd.CommandText = string.Format("ALTER TABLE [{0}]  ADD  CONSTRAINT [PK_{0}] PRIMARY KEY  ( [NumRegisto] )  ",
					TableName);
				cmd.ExecuteNonQuery();

				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Create Table SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		public bool DropTable(string TableName, bool Quiet)
		{
			try
			{
				SqlCeCommand cmd =
				new SqlCeCommand(
					string.Format(
						" DROP TABLE {0}",
						TableName
					), connSQLCE
				  );
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "DROP Table SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		public bool CreateIndex(string IndexName, string TableName, string Fields, bool Unique, bool Quiet)
		{
			try
			{
				string SQL;
				if (Unique)
					SQL = string.Format("CREATE UNIQUE INDEX {0} on {1} ({2})", IndexName, TableName, Fields);
				else
					SQL = string.Format("CREATE INDEX {0} on {1} ({2})", IndexName, TableName, Fields);

				SqlCeCommand cmd = new SqlCeCommand(SQL, connSQLCE);
				cmd.ExecuteNonQuery();

				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Create Index SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}

		}

		public bool DropIndex(string IndexName, string TableName, bool Quiet)
		{
			try
			{
				// Table comes before index here too, but without brackets.
				string SQL = string.Format("DROP INDEX {0}.{1}", TableName, IndexName);
				SqlCeCommand cmd = new SqlCeCommand(SQL, connSQLCE);
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Drop Index SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		public bool AddField(string TableName, string Field, string Types, bool Quiet)
		{
			try
			{
				SqlCeCommand cmd = new SqlCeCommand();

				// An empty Types defaults to nchar(10) here, where the server version uses
				// varchar(10).
				if (Types.Length == 0)
				{
					Types = " nchar(10) ";
				}

				cmd.Connection = connSQLCE;

				cmd.CommandText = " ALTER TABLE " + TableName + " ADD " + Field + " " + Types;
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Add Field SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		public bool ChangeField(string TableName, string Field, string Types, bool Quiet)
		{
			try
			{
				SqlCeCommand cmd = new SqlCeCommand();

				if (Types.Length == 0)
				{
					Types = " nchar(10) ";
				}

				cmd.Connection = connSQLCE;

				// Built by concatenation, so ("Clientes", "Nome", "nvarchar(50)") gives " ALTER
				// TABLE Clientes ALTER COLUMN Nome nvarchar(50)".
				cmd.CommandText = " ALTER TABLE " + TableName + " ALTER COLUMN " + Field + " " + Types;
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				if (!Quiet)
				{
					MessageBox.Show(ex.Message, "Change Field SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}


		//METODOS DE CONEXÃO
		public bool OpenConnection(string ConnectionStringSQLCE)
		{
			// Each call replaces connSQLCE, and failures always show a message whatever Quiet
			// would be elsewhere.
			connSQLCE = new SqlCeConnection(ConnectionStringSQLCE);

			try
			{
				connSQLCE.Open();
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "OpenConnectionSQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		public bool CloseConnection()
		{
			try
			{
				// Called before OpenConnection, this throws on the null field, shows a message and
				// returns false.
				connSQLCE.Close();
				connSQLCE.Dispose();
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Create Table SQLCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}


	}
}
