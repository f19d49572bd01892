/*
 * Covers licence text from parsing through to storage and display: Licenca_File loading,
 * MainMod.InstalaLicenca keeping a single row in Licencas, the internet install dialog, the
 * Efun.Alert dialog, and the main form's licence tree. Licence text is built by Ajuda.Licenca from
 * an id and the XML from Ajuda.LicencaXml, and Ajuda.LicencaFicheiro turns that text into a file
 * to load. The Refresh test also starts a SQL server on its own port so that online machines can
 * be counted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LicencasMan;
using WinJalridorLib;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class LicencaTests
    {
        [Fact]
        public void LerLicenca_FicheiroBomPreencheLic_DanificadoOuDeOutraVersaoOuChaveDaFalse()
        {
            Ajuda.NovaPasta();
            string conteudo = Ajuda.Licenca("ABC123", Ajuda.LicencaXml("ABC123", true));
            Licenca_File ficheiro = new Licenca_File();
            Assert.True(ficheiro.LoadFile(Ajuda.LicencaFicheiro(conteudo), ""));
            Assert.Equal("Cliente Teste", ficheiro.Lic.Cliente);
            Assert.Equal("ABC123", ficheiro.Lic.HaspId);
            Assert.Equal("VC123", ficheiro.Lic.VC);
            Assert.Equal("Obs teste", ficheiro.Lic.Observacoes);
            Assert.Equal(2, ficheiro.Lic.Aplicacoes.Count);
            Aplicacao apl = ficheiro.Lic.Aplicacoes[0];
            // The first application must come back with its id, description, seat count and
            // version, compared in that order.
            Assert.Equal(new object[] { "APL001", "Gestao", 5, "3.1" }, new object[] { apl.Id, apl.Descricao, apl.Postos, apl.Versao });
            // strLic returns exactly the text that was loaded, and LoadBuffer accepts the same
            // text without a file.
            Assert.Equal(conteudo, ficheiro.strLic());
            Assert.True(new Licenca_File().LoadBuffer(conteudo, ""));

            // Each of these gives false rather than an exception: text cut to 60 characters, text
            // built with the extra argument 9, and text whose id tag no longer matches the id it
            // was built with.
            Assert.False(new Licenca_File().LoadFile(Ajuda.LicencaFicheiro(conteudo.Substring(0, 60)), ""));
            Assert.False(new Licenca_File().LoadFile(Ajuda.LicencaFicheiro(Ajuda.Licenca("ABC123", Ajuda.LicencaXml("ABC123", true), 9)), ""));
            Assert.False(new Licenca_File().LoadBuffer(conteudo.Replace("<id>ABC123</id>", "<id>OUTRA1</id>"), ""));
        }

        [Fact]
        public void InstalaLicenca_GuardaUmaLinhaESubstitui_SemVCNaoInstala()
        {
            Ajuda.NovaPasta();
            // With false the argument is a file path; the Refresh test below passes the licence
            // text itself with true.
            Assert.True(MainMod.InstalaLicenca(Ajuda.LicencaFicheiro(Ajuda.Licenca("ABC123", Ajuda.LicencaXml("ABC123", true))), false));
            string segunda = Ajuda.Licenca("DEF456", Ajuda.LicencaXml("DEF456", true));
            Assert.True(MainMod.InstalaLicenca(Ajuda.LicencaFicheiro(segunda), false));
            // The licence built with false is refused and leaves the stored one alone, so Licencas
            // holds one row equal to the second licence; each accepted install replaces the
            // previous one.
            Assert.False(MainMod.InstalaLicenca(Ajuda.LicencaFicheiro(Ajuda.Licenca("GHI789", Ajuda.LicencaXml("GHI789", false))), false));
            Assert.Equal(1, Ajuda.Escalar("select count(*) from Licencas"));
            Assert.Equal(segunda, Ajuda.Escalar("select Licenca from Licencas"));
        }

        [Fact]
        public void InstalarLicencaInternet_MostraEInstala()
        {
            Ajuda.NovaPasta();
            string licenca = Ajuda.Licenca("ABC123", Ajuda.LicencaXml("ABC123", true));
            using (formInstalarLicencaInternet f = new formInstalarLicencaInternet(licenca))
            {
                Assert.Equal(2, Ajuda.Campo<ListBox>(f, "lstAplicacoes").Items.Count);
                // When the dialog opens, the callback presses Instalar, which closes it with OK
                // and stores the licence.
                Ajuda.AoAbrir("formInstalarLicencaInternet", x => Ajuda.Carrega(x, "butInstalar"));
                Assert.Equal(DialogResult.OK, f.ShowDialog());
            }
            Assert.Equal(licenca, Ajuda.Escalar("select Licenca from Licencas"));
        }

        [Fact]
        public void Alert_DevolveONumeroDoBotao_OuZeroSemBotao()
        {
            string texto = null;
            Ajuda.AoAbrir("formAlert", f =>
            {
                texto = Ajuda.Campo<Label>(f, "lblMensagem").Text;
                // Answering with button 2 makes Alert return 2, the number of the second option
                // label.
                Ajuda.RespondeAlert(2);
            });
            // The leading <b><center> markup is removed from the label text.
            Assert.Equal(2, Efun.Alert("<b><center>Confirma?", "Teste", 230, "Não", "Sim"));
            Assert.Equal("Confirma?", texto);

            // Closing the dialog without pressing a button makes Alert return 0.
            Ajuda.AoAbrir("formAlert", f => f.Close());
            Assert.Equal(0, Efun.Alert("Sair?", "Teste", "Não", "Sim"));

            // Three options at the default width: the message and every button are shown whole.
            string cortados = "";
            Ajuda.AoAbrir("formAlert", f =>
            {
                FlowLayoutPanel painel = Ajuda.Campo<FlowLayoutPanel>(f, "panelOpcoes");
                // A message label shorter than 40 pixels counts as cut off. A button counts as cut
                // when it is hidden, not wholly inside the panel, or when the panel itself does
                // not fit in the form.
                cortados = Ajuda.Campo<Label>(f, "lblMensagem").Height < 40 ? "mensagem; " : "";
                foreach (Button b in painel.Controls)
                {
                    if (!b.Visible || !painel.ClientRectangle.Contains(b.Bounds) || !f.ClientRectangle.Contains(painel.Bounds))
                    {
                        cortados += b.Text + "; ";
                    }
                }
                Ajuda.RespondeAlert(1);
            });
            Assert.Equal(1, Efun.Alert("<b><center>Guardar as alterações?", "Documento", "Cancelar", "Não", "Sim"));
            Assert.Equal("", cortados);
        }

        [Fact]
        public void Refresh_MostraAplicacoesPostosEObservacoes()
        {
            Ajuda.NovaPasta();
            // Each test that needs SQL Server uses its own port, and the finally block stops the
            // server even when an assertion fails.
            SqlServerStub.Servidor servidor = Ajuda.ServidorSql(11435);
            try
            {
                Ajuda.PostoOnline("#APL002", DateTime.Now, "PC1");
                Ajuda.PostoOnline("#APL002", DateTime.Now, "PC2");
                MainMod.InstalaLicenca(Ajuda.Licenca("ABC123", Ajuda.LicencaXml("ABC123", true)), true);
                using (formLicencasFENLARIA f = new formLicencasFENLARIA())
                {
                    Ajuda.Chama(f, "formLicencasFENLARIA_Load");
                    Ajuda.Chama(f, "butRefresh_Click");
                    TreeView tree = Ajuda.Campo<TreeView>(f, "treeLicenca");
                    // Node text is (online/seats) - description (version): APL001 has 0 of its 5
                    // seats in use, while APL002 has both seats taken. A full application is
                    // painted yellow, with one child node per machine keyed by the application id
                    // followed by the machine name.
                    Assert.Equal("(0/5) - Gestao (3.1)", tree.Nodes["APL001"].Text);
                    Assert.NotEqual(Color.Yellow, tree.Nodes["APL001"].BackColor);
                    TreeNode cheia = tree.Nodes["APL002"];
                    Assert.Equal("(2/2) - Stocks (1.0)", cheia.Text);
                    Assert.Equal(Color.Yellow, cheia.BackColor);
                    Assert.Equal(2, cheia.Nodes.Count);
                    Assert.EndsWith(" | PC1", cheia.Nodes["APL002PC1"].Text);
                    Assert.Equal(" | Obs teste", Ajuda.Campo<ToolStripStatusLabel>(f, "labelObservacoes").Text);
                }
            }
            finally
            {
                servidor.Para();
            }
        }
    }
}
