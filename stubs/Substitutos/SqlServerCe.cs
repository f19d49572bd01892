// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which no registry serves and whose
// engine is Windows-native: the members the program calls, handing the work on to SQLite
// (Mono.Data.Sqlite). The T-SQL is translated in Substitutos.TraducaoSqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Substitutos;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        readonly string ficheiro;

        public SqlCeEngine(string connectionString)
        {
            ficheiro = SqlCeConnection.Ficheiro(connectionString);
        }

        /// <summary>
        /// An existing file makes this throw IOException, where SQL Server Compact throws
        /// SqlCeException.
        /// </summary>
        public void CreateDatabase()
        {
            if (File.Exists(ficheiro))
            {
                throw new IOException("The database file already exists: " + ficheiro);
            }
            SqliteConnection.CreateFile(ficheiro);
        }

        /// <summary>
        /// SQL Server Compact rewrites a database of an older format into the current one; this
        /// only opens the file, failing if it is missing, reads its schema version and leaves the
        /// file as it is.
        /// </summary>
        public void Upgrade()
        {
            using (SqliteConnection conn = SqlCeConnection.Abre(ficheiro))
            using (SqliteCommand cmd = new SqliteCommand("pragma schema_version", conn))
            {
                cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeConnection : IDisposable
    {
        readonly string ficheiro;
        internal SqliteConnection Ligacao;

        public SqlCeConnection(string connectionString)
        {
            ficheiro = Ficheiro(connectionString);
        }

        // "Data Source=" names the file, with or without quotes; a "\" in it is a folder separator.
        internal static string Ficheiro(string connectionString)
        {
            Match m = Regex.Match(connectionString, @"Data Source\s*=\s*'?([^';]*)'?", RegexOptions.IgnoreCase);
            return m.Groups[1].Value.Trim().Replace('\\', Path.DirectorySeparatorChar);
        }

        internal static SqliteConnection Abre(string ficheiro)
        {
            SqliteConnection conn = new SqliteConnection(string.Format("Data Source={0};FailIfMissing=True", ficheiro));
            conn.Open();
            return conn;
        }

        public void Open()
        {
            Ligacao = Abre(ficheiro);
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Ligacao.BeginTransaction());
        }

        public void Close()
        {
            if (Ligacao != null)
            {
                Ligacao.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class SqlCeTransaction
    {
        internal readonly SqliteTransaction Transacao;

        internal SqlCeTransaction(SqliteTransaction transacao)
        {
            Transacao = transacao;
        }

        public void Commit()
        {
            Transacao.Commit();
        }

        public void Rollback()
        {
            Transacao.Rollback();
        }
    }

    public sealed class SqlCeParameter
    {
        public string ParameterName;
        public object Value;
    }

    public sealed class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Lista = new List<SqlCeParameter>();

        /// <summary>
        /// The type is ignored, unlike SQL Server Compact, which sets it as the parameter's
        /// SqlDbType; the value reaches SQLite with only the type its .NET value gives it.
        /// </summary>
        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            SqlCeParameter p = new SqlCeParameter();
            p.ParameterName = parameterName;
            Lista.Add(p);
            return p;
        }

        /// <summary>
        /// The size is ignored as well; it is not kept on the parameter.
        /// </summary>
        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            return Add(parameterName, type);
        }

        public SqlCeParameter this[string parameterName]
        {
            get { return Lista.Find(p => p.ParameterName == parameterName); }
        }

        public void Clear()
        {
            Lista.Clear();
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        readonly SqlCeParameterCollection parametros = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqlCeConnection Connection { get; set; }
        public string CommandText { get; set; }
        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parametros; }
        }

        SqliteCommand Prepara()
        {
            SqliteCommand cmd = new SqliteCommand(TraducaoSqlite.Traduz(CommandText), Connection.Ligacao);
            if (Transaction != null)
            {
                cmd.Transaction = Transaction.Transacao;
            }
            foreach (SqlCeParameter p in parametros.Lista)
            {
                cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
            }
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepara())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Prepara())
            using (SqliteDataReader leitor = cmd.ExecuteReader())
            {
                return leitor.Read() ? TraducaoSqlite.Valor(leitor, 0) : null;
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Prepara().ExecuteReader());
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeDataReader : IDisposable
    {
        readonly SqliteDataReader leitor;

        internal SqlCeDataReader(SqliteDataReader leitor)
        {
            this.leitor = leitor;
        }

        public bool Read()
        {
            return leitor.Read();
        }

        public object this[string name]
        {
            get { return TraducaoSqlite.Valor(leitor, leitor.GetOrdinal(name)); }
        }

        public void Close()
        {
            leitor.Close();
        }

        public void Dispose()
        {
            leitor.Dispose();
        }
    }
}
