/*
 * Wraps one SqlConnection for schema changes and queries against SQL Server, and shows errors in
 * message boxes. OpenConnection must run before any instance method, since each one builds its
 * command on the shared conn field, and CloseConnection disposes it. CreateDatabase is static and
 * opens its own connection from a separate connection string. Table, field, index and type names
 * go straight into the statement text, so they must already be valid SQL. The Quiet flag hides the
 * message box for the schema methods, while the connection and query methods always show it.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace WinJalridorLib
{
  public class SQL
  {
    /// <summary>
    /// Set only by OpenConnection and null until then, so an instance method called earlier throws
    /// inside its try, reports the error and returns false or null.
    /// </summary>
    SqlConnection conn;

    public SQL()
    {
    }

    public static bool CreateDatabase(string DatabaseName, string MasterConnectionString, bool Quiet)
    {
      // Created outside the try so the catch can close and dispose it on failure as well.
      SqlConnection conn = new SqlConnection();
      try
      {
        conn.ConnectionString = MasterConnectionString;
        // The name is not bracketed, so DatabaseName "Vendas" gives "Create Database Vendas".
        string SQL = string.Format("Create Database {0}", DatabaseName);
        SqlCommand Command = new SqlCommand(SQL, conn);
        conn.Open();
        Command.ExecuteNonQuery();
        conn.Close();
        conn.Dispose();
        return true;
      }
      catch (Exception ex)
      {
        conn.Close();
        conn.Dispose();
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Create Database SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool CreateTable(string TableName, bool Quiet)
    {
      try
      {
        // Two statements run in order: first the table with an identity column starting at 1 and
        // stepping 1, then a primary key on that column named after the table, so "Clientes" gets
        // PK_Clientes. If the second statement fails, the table remains without the key and the
        // method returns false.
        SqlCommand cmd =
        new SqlCommand(
          string.Format(
            " create table {0} ( NumRegisto bigint identity (1,1) not null )",
            TableName
          ), conn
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
          MessageBox.Show(ex.Message, "Create Table SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool DropTable(string TableName, bool Quiet)
    {
      try
      {
        SqlCommand cmd =
        new SqlCommand(
          string.Format(
            " drop table {0}",
            TableName
          ), conn
          );
        cmd.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Drop Table SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool AddField(string TableName, string Field, string Types, bool Quiet)
    {
      try
      {
        // An empty Types falls back to varchar(10), while a null Types throws and the method
        // returns false.
        if (Types.Length == 0)
        {
          Types = " varchar(10) ";
        }

        SqlCommand cmd = new SqlCommand(
          string.Format(" Alter Table {0} ADD {1} {2}", TableName, Field, Types), conn
          );
        cmd.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Add Field SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool ChangeField(string TableName, string Field, string Types, bool Quiet)
    {
      try
      {
        // Uses the same fallback as AddField; the given type replaces the column's current
        // definition.
        if (Types.Length == 0)
        {
          Types = " varchar(10) ";
        }

        SqlCommand cmd = new SqlCommand(
          string.Format(" Alter Table {0} ALTER COLUMN {1} {2}", TableName, Field, Types), conn
          );
        cmd.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Change Field SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool CreateIndex(string IndexName, string TableName, string Fields, bool Unique, bool Quiet)
    {
      try
      {
        string SQL;
        // The index always goes on the dbo schema and the PRIMARY filegroup, and Fields is
        // inserted as given, e.g. "Nome, Data" for a two-column index.
        if (Unique)
          SQL = string.Format("CREATE UNIQUE INDEX [{0}] on [dbo].[{1}] ( {2} ) ON [PRIMARY]",
            IndexName, TableName, Fields);
        else
          SQL = string.Format("CREATE INDEX [{0}] on [dbo].[{1}] ( {2} ) ON [PRIMARY]",
            IndexName, TableName, Fields);

        SqlCommand cmd = new SqlCommand(SQL, conn);
        cmd.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Create Index SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool DropIndex(string IndexName, string TableName, bool Quiet)
    {
      try
      {
        // Uses the table.index form, so the table comes first even though the parameters list the
        // index first.
        string SQL = string.Format("DROP INDEX [{0}].[{1}]", TableName, IndexName);
        SqlCommand cmd = new SqlCommand(SQL, conn);
        cmd.ExecuteNonQuery();
        return true;
      }
      catch (Exception ex)
      {
        if (!Quiet)
        {
          MessageBox.Show(ex.Message, "Drop Index SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
    }

    public bool OpenConnection(string ConnectionString)
    {
      // Each call replaces conn, so later methods use the most recently opened connection; a
      // failure here is always shown.
      conn = new SqlConnection(ConnectionString);

      try
      {
        conn.Open();
        return true;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "OpenConnection", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    public bool CloseConnection()
    {
      try
      {
        // Called before OpenConnection, this throws on the null field, shows a message and returns
        // false.
        conn.Close();
        conn.Dispose();
        return true;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Close Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    public DataTable Query(string SQLStatement)
    {
      try
      {
        DataSet dataset = new DataSet();
        SqlDataAdapter adapter = new SqlDataAdapter(SQLStatement, conn);
        adapter.Fill(dataset);
        // Only the first result set is returned; a statement that yields none makes Tables[0]
        // throw, which is reported and returns null.
        return dataset.Tables[0];

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Query", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
    }

    public DataTable Query(SqlCommand cmd)
    {
      try
      {
        // Binds the caller's command, with any parameters already set on it, to the shared
        // connection before filling.
        cmd.Connection = conn;
        DataSet dataset = new DataSet();
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dataset);
        return dataset.Tables[0];

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Query", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
    }

    public object ExecuteScalar(SqlCommand cmd)
    {
      try
      {
        cmd.Connection = conn;
        // Returns null on error, which is also what ExecuteScalar gives when the query returns no
        // rows, so callers cannot tell the two apart by the value alone.
        return cmd.ExecuteScalar();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Query", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
    }


  }
}
