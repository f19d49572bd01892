/*
 * Runs the SQL Server code paths, Licenca.ActualizaContagem and the SQL schema helpers, against
 * SqlServerStub.Servidor instances on fixed local ports. Online machines are registered with
 * Ajuda.PostoOnline before counting. The SQL helpers follow the same rule as the local SQLCE ones:
 * true when something changed, false when it was already so.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LicencasMan;
using WinJalridorLib;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class SqlServerTests
    {
        [Fact]
        public void ActualizaContagem_ContaPostosPorAplicacao_EGuardaComServidorParado()
        {
            SqlServerStub.Servidor servidor = Ajuda.ServidorSql(11436);
            DateTime entrada = new DateTime(2026, 12, 14, 9, 30, 5);
            Ajuda.PostoOnline("#APL001", entrada, "PC1");
            Ajuda.PostoOnline("#APL001", entrada, "PC2");
            Ajuda.PostoOnline("#APL002", entrada, "PC3");
            // The four rows give APL001 two machines and APL002 one; the ##APL001 row is not
            // counted towards APL001.
            Ajuda.PostoOnline("##APL001", entrada, "PC4");
            Licenca lic = new Licenca(Ajuda.LicencaXml("ABC123", true), MainMod.get_connTempDB());
            lic.ActualizaContagem();
            // Stopping the server and clearing the connection pools means the second
            // ActualizaContagem cannot reuse an open connection, so it runs with no server.
            servidor.Para();
            SqlConnection.ClearAllPools();

            Assert.Equal(2, lic.Aplicacoes[0].PostosOnline);
            Assert.Equal(1, lic.Aplicacoes[1].PostosOnline);
            Assert.Equal("PC2", lic.Aplicacoes[0].machines[1].machinename);
            // logintime joins the long date and the long time with 'às', both in the current
            // culture.
            Assert.Equal(string.Format("{0} às {1}", entrada.ToLongDateString(), entrada.ToLongTimeString()), lic.Aplicacoes[0].machines[0].logintime);

            // With the server gone, the counts and machine lists from the first call stay as they
            // were.
            lic.ActualizaContagem();
            Assert.Equal(2, lic.Aplicacoes[0].PostosOnline);
            Assert.Equal(1, lic.Aplicacoes[1].machines.Count);
        }

        [Fact]
        public void SQL_CriaBaseDeDadosEsquemaEConsultas()
        {
            SqlServerStub.Servidor servidor = Ajuda.ServidorSql(11437);
            try
            {
                string master = "Data Source=127.0.0.1,11437;User ID=sa;Password=x;";
                // The master connection string has no Initial Catalog; the new database is named
                // in the connection string used below.
                Assert.True(SQL.CreateDatabase("Testes", master, true));
                Assert.False(SQL.CreateDatabase("Testes", master, true));

                SQL sql = new SQL();
                Assert.True(sql.OpenConnection(master + "Initial Catalog=Testes;"));
                Assert.True(sql.CreateTable("Clientes", true));
                Assert.False(sql.CreateTable("Clientes", true));
                Assert.True(sql.AddField("Clientes", "Nome", "", true));
                Assert.True(sql.ChangeField("Clientes", "Nome", "nvarchar(40) null", true));
                Assert.True(sql.CreateIndex("IX_Nome", "Clientes", "Nome", true, true));
                Assert.True(sql.DropIndex("IX_Nome", "Clientes", true));
                Assert.False(sql.DropIndex("IX_Nome", "Clientes", true));

                SqlCommand insere = new SqlCommand("insert into Clientes (Nome) values (@nome)");
                insere.Parameters.AddWithValue("@nome", "Ana");
                sql.ExecuteScalar(insere);
                DataTable tabela = sql.Query("select NumRegisto, Nome from Clientes");
                // CreateTable adds a NumRegisto column that reads back as a long, 1 for the first
                // insert.
                Assert.Equal(1L, tabela.Rows[0]["NumRegisto"]);
                Assert.Equal("Ana", tabela.Rows[0]["Nome"]);
                // ExecuteScalar returns the count as an int.
                Assert.Equal(1, sql.ExecuteScalar(new SqlCommand("select count(*) from Clientes")));

                Assert.True(sql.DropTable("Clientes", true));
                Assert.False(sql.DropTable("Clientes", true));
                Assert.True(sql.CloseConnection());
            }
            finally
            {
                servidor.Para();
            }
        }
    }
}
