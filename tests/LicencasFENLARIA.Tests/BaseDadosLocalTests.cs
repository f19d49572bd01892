/*
 * Checks the local database layer against real files: the SQLCE schema helpers, the per-form
 * settings store, and the configuration dialog that writes the Configura row. Each test starts
 * with Ajuda.NovaPasta and reads results back through Ajuda.Escalar queries. The schema helpers
 * return true when they change something and false when the change is already in place or the
 * target is absent, and the paired calls below rely on that.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WinJalridorLib;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class BaseDadosLocalTests
    {
        [Fact]
        public void SQLCE_AlteraEsquemaNumFicheiroReal()
        {
            Ajuda.NovaPasta();
            string ficheiro = Path.Combine(MainMod.PathLocalFiles, "Esquema.sdf");
            // Creating a database that already exists returns false, and Upgrade returns false for
            // a file that does not exist.
            Assert.True(SQLCE.CreateDatabase(ficheiro, true));
            Assert.False(SQLCE.CreateDatabase(ficheiro, true));
            Assert.True(SQLCE.Upgrade(ficheiro));
            Assert.False(SQLCE.Upgrade(ficheiro + ".nada"));

            SQLCE sql = new SQLCE();
            Assert.True(sql.OpenConnection("Data Source='" + ficheiro + "';"));
            Assert.True(sql.CreateTable("Clientes", true));
            Assert.False(sql.CreateTable("Clientes", true));
            Assert.True(sql.AddField("Clientes", "Nome", "nchar(20) null", true));
            Assert.False(sql.AddField("Clientes", "Nome", "nchar(20) null", true));
            // A field can be added with an empty type and given its type later through
            // ChangeField.
            Assert.True(sql.AddField("Clientes", "Codigo", "", true));
            Assert.True(sql.ChangeField("Clientes", "Codigo", "int null", true));
            Assert.True(sql.CreateIndex("IX_Nome", "Clientes", "Nome", true, true));
            // Indexes follow the same rule: dropping an index that is already gone returns false.
            Assert.True(sql.DropIndex("IX_Nome", "Clientes", true));
            Assert.False(sql.DropIndex("IX_Nome", "Clientes", true));
            Assert.True(sql.DropTable("Clientes", true));
            Assert.False(sql.DropTable("Clientes", true));
            Assert.True(sql.CloseConnection());
        }

        [Fact]
        public void Definicoes_SegundaGravacaoActualizaAMesmaLinha_ChaveDesconhecidaDaOmissao()
        {
            Ajuda.NovaPasta();
            using (Form f = new Form())
            {
                f.Name = "formTeste";
                // Saving the same key twice updates in place, leaving one row in Settings that
                // holds the second value.
                MainMod.SaveSetting(f, "cor", "azul");
                MainMod.SaveSetting(f, "cor", "verde");
                Assert.Equal(1, Ajuda.Escalar("select count(*) from Settings"));
                Assert.Equal("verde", MainMod.GetSetting(f, "cor", "x").Trim());
                // An unknown key returns the default exactly as given, with no Trim needed, unlike
                // a stored value.
                Assert.Equal("omissao", MainMod.GetSetting(f, "outra", "omissao"));
            }
        }

        [Fact]
        public void Configuracoes_GravaConfiguraELoadConfiguraLeOsValores()
        {
            Ajuda.NovaPasta();
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                // Two rounds with different server strings, ending in 1431 and then 1432, show
                // that the second save replaces the first instead of adding a row.
                for (int vez = 1; vez <= 2; vez++)
                {
                    string servidor = "127.0.0.1,143" + vez;
                    // Once formConfigura opens, the callback fills it and presses OK;
                    // mnuConfiguracoes_Click then returns with MainMod updated.
                    Ajuda.AoAbrir("formConfigura", c =>
                    {
                        Ajuda.Campo<TextBox>(c, "txtSQLServer").Text = servidor;
                        Ajuda.Campo<TextBox>(c, "txtSQLLogin").Text = "sa";
                        Ajuda.Campo<TextBox>(c, "txtSQLPassword").Text = "segredo";
                        Ajuda.Campo<CheckBox>(c, "chkArrancarAuto").Checked = true;
                        Ajuda.Carrega(c, "butOK");
                    });
                    Ajuda.Chama(f, "mnuConfiguracoes_Click");
                    Assert.Equal(servidor, MainMod.SQLServer);
                }
            }
            Assert.Equal(1, Ajuda.Escalar("select count(*) from Configura"));
            Assert.Equal("sa", MainMod.SQLLogin);
            Assert.Equal("segredo", MainMod.SQLPassword);
            // The sum of the two columns is 0 only when both hold 0.
            Assert.Equal(0, Ajuda.Escalar("select SQLWinAuth + ArrancarAuto from Configura"));
        }
    }
}
