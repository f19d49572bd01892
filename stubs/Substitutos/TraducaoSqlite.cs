// Stand-in helper (not the real engines): runs the T-SQL that the program and WinJalridorLib send to
// SQL Server Compact and SQL Server on SQLite. Shared by the SQL Server Compact stand-in and the
// SQL Server stand-in (stubs/SqlServerStub).
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace Substitutos
{
    public static class TraducaoSqlite
    {
        const RegexOptions Opcoes = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>
        /// Rewrites one statement into SQLite's dialect, as SQL Server runs it.
        /// </summary>
        public static string Traduz(string sql)
        {
            // "[dbo]." and "ON [PRIMARY]" name a schema and a filegroup that SQLite has not.
            sql = Regex.Replace(sql, @"\[dbo\]\.", "", Opcoes);
            sql = Regex.Replace(sql, @"\)\s*ON\s+\[PRIMARY\]", ")", Opcoes);
            // "x bigint identity (1,1)" numbers new rows by itself.
            sql = Regex.Replace(sql, @"(\S+)\s+(big)?int\s+identity\s*\(\s*1\s*,\s*1\s*\)", "$1 integer primary key autoincrement", Opcoes);

            Match m = Regex.Match(sql, @"^\s*alter\s+table\s+(\S+)\s+add\s+constraint\s+(\S+)\s+primary\s+key\s*(\(.*\))\s*$", Opcoes);
            if (m.Success)
            {
                // The identity column is already the rowid; the constraint is kept as a unique index
                // under its own name, so that adding it twice fails as on SQL Server.
                return string.Format("create unique index {0} on {1} {2}", m.Groups[2].Value, m.Groups[1].Value, m.Groups[3].Value);
            }
            m = Regex.Match(sql, @"^\s*alter\s+table\s+(\S+)\s+alter\s+column\s+(\S+)\s+(.*)$", Opcoes);
            if (m.Success)
            {
                string tabela = m.Groups[1].Value, campo = m.Groups[2].Value.Trim('[', ']'), antigo = campo + "_antigo";
                return string.Format("alter table {0} rename column [{1}] to [{2}]; alter table {0} add column [{1}] {3}; update {0} set [{1}] = [{2}]; alter table {0} drop column [{2}]",
                    tabela, campo, antigo, m.Groups[3].Value);
            }
            // "DROP INDEX table.index": SQLite names the index alone.
            return Regex.Replace(sql, @"^\s*drop\s+index\s+\S+?\.(\S+)\s*$", "drop index $1", Opcoes);
        }

        /// <summary>
        /// A column's value as SQL Server gives it: an integer expression with no declared type
        /// (COUNT, for example) comes back as int.
        /// </summary>
        public static object Valor(IDataRecord registo, int coluna)
        {
            object valor = registo.GetValue(coluna);
            if (valor is long && registo.GetDataTypeName(coluna) == "" && (long)valor >= int.MinValue && (long)valor <= int.MaxValue)
            {
                return (int)(long)valor;
            }
            return valor;
        }
    }
}
