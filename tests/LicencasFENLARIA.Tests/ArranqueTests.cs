/*
 * Exercises the main form's start-up and lifecycle: creating and seeding the local database,
 * saving the window position and hiding it in the tray, the check with no key present, and
 * starting and stopping the service. The tests call handlers by name through Ajuda.Chama and reach
 * private controls through Ajuda.Campo, so renaming a handler or control breaks them. MainMod
 * keeps static state (PathLocalFiles, currentHaspID_Ficha, LastState_Ficha) shared by every test,
 * which is why each test first sets up its own folder. Modal message boxes are handled by
 * registering an Ajuda.AoAbrir callback before the action that opens them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class ArranqueTests
    {
        [Fact]
        public void Arranque_CriaBaseDeDadosESemeiaIcones_UmaVez()
        {
            // A GUID-named folder under the temp path means Licencas.sdf cannot already exist, so
            // the Load handler below has to create it rather than open an earlier one.
            MainMod.PathLocalFiles = Path.Combine(Path.GetTempPath(), "LicencasTestes", Guid.NewGuid().ToString("N"));
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                Ajuda.Chama(f, "formLicencasFENLARIA_Load");
                Assert.StartsWith("Hasp Service 3 JALRIDOR (", f.Text);
                Assert.NotNull(Ajuda.Campo<NotifyIcon>(f, "notifyIcon1").Icon);
                Assert.True(Ajuda.Campo<ImageList>(f, "imageListAplicacoes").Images.ContainsKey("APL001"));
            }
            Assert.True(File.Exists(Path.Combine(MainMod.PathLocalFiles, "Licencas.sdf")));
            // The three working tables are created empty, while AplicacoesIcons is seeded with
            // exactly one row.
            foreach (string tabela in new[] { "Configura", "Licencas", "Settings" })
            {
                Assert.Equal(0, Ajuda.Escalar("select count(*) from " + tabela));
            }
            Assert.Equal(1, Ajuda.Escalar("select count(*) from AplicacoesIcons"));

            // A second Load on the same folder finds the existing database; the icon count stays
            // at 1, so the seed is not added again.
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                Ajuda.Chama(f, "formLicencasFENLARIA_Load");
            }
            Assert.Equal(1, Ajuda.Escalar("select count(*) from AplicacoesIcons"));
        }
    
        [Fact]
        public void Fechar_GuardaPosicaoEEscondeNoTray_DuploCliqueRestaura_ETamanhoVoltaNoArranque()
        {
            Ajuda.NovaPasta();
            string esquerda, cima;
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                f.WindowState = FormWindowState.Normal;
                f.SetBounds(120, 90, 350, 300);
                // ResizeEnd is raised by hand because SetBounds in code does not raise it; this
                // call is what stores the 350x300 size that the next form is checked against.
                Ajuda.Chama(f, "formLicencasFENLARIA_ResizeEnd");
                f.Show();
                // Kept as text because GetSetting returns text and the saved left value is
                // compared as a string.
                esquerda = f.Left.ToString();
                cima = f.Top.ToString();
                // Closing from the menu only hides the form; Espera polls until Visible is false,
                // and the tray double-click must then show it again in Normal state.
                Ajuda.Chama(f, "mnuFechar_Click");
                Ajuda.Espera(() => !f.Visible);

                Ajuda.Chama(f, "notifyIcon1_DoubleClick");
                Ajuda.Espera(() => f.Visible && f.WindowState == FormWindowState.Normal);
            }
            // This form is never loaded, so the saved size and position are already applied by
            // construction; StartPosition Manual is what lets the stored Top and Left take effect.
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                Assert.Equal(esquerda, MainMod.GetSetting(f, "left", -1).Trim());
                Assert.Equal(new System.Drawing.Size(350, 300), f.Size);
                Assert.Equal(FormStartPosition.Manual, f.StartPosition);
                Assert.Equal(cima, f.Top.ToString());
            }
        }

        [Fact]
        public void SemHasp_ChaveFicaVaziaEInstalarLicencaRecusa()
        {
            Ajuda.NovaPasta();
            // A non-empty previous id lets the test see the tick clear it to an empty string.
            MainMod.currentHaspID_Ficha = "ANTERIOR";
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                f.Show();
                // The tick hands the check to backgroundWorker1, so the assertions wait until
                // IsBusy is false.
                Ajuda.Chama(f, "timerFicha_Tick");
                System.ComponentModel.BackgroundWorker worker = Ajuda.Campo<System.ComponentModel.BackgroundWorker>(f, "backgroundWorker1");
                Ajuda.Espera(() => !worker.IsBusy);
                Assert.Equal("", MainMod.currentHaspID_Ficha);
                Assert.False(MainMod.LastState_Ficha);
                Assert.NotNull(Ajuda.Campo<PictureBox>(f, "picHasp").Image);
                // The balloon belongs to the window's thread, whose message loop paints and closes it.
                Assert.Contains(Application.OpenForms.Cast<Form>(), j => j.GetType().Name == "BalloonWindow" && !j.InvokeRequired);

                string titulo = null;
                // Registered before the click because the message box is modal; the callback
                // records its title and closes it so that PerformClick can return.
                Ajuda.AoAbrir("MessageBoxForm", m => { titulo = m.Text; m.Close(); });
                Ajuda.Campo<ToolStripMenuItem>(f, "mnuInstalarLic").PerformClick();
                Assert.Equal("Instalar Licença", titulo);

                Ajuda.Chama(f, "sairToolStripMenuItem_Click");
                // After the exit handler the tray icon is null, so no icon is left in the
                // notification area.
                Assert.Null(Ajuda.Campo<NotifyIcon>(f, "notifyIcon1").Icon);
            }
        }

        [Fact]
        public void Servico_IniciarEPararPeloBotaoEPeloMenu()
        {
            Ajuda.NovaPasta();
            using (formLicencasFENLARIA f = new formLicencasFENLARIA())
            {
                Ajuda.Chama(f, "formLicencasFENLARIA_Load");
                Button botao = Ajuda.Campo<Button>(f, "butStartStop");
                ToolStripMenuItem iniciar = Ajuda.Campo<ToolStripMenuItem>(f, "iniciarToolStripMenuItem");
                ToolStripMenuItem parar = Ajuda.Campo<ToolStripMenuItem>(f, "pararToolStripMenuItem");

                // Each click is followed by timerServico_Tick, because the caption and menu state
                // are checked only after a tick. The button switches between &Iniciar and &Parar,
                // and exactly one of the two menu items is enabled.
                Ajuda.Chama(f, "butStartStop_Click");
                Ajuda.Chama(f, "timerServico_Tick");
                Assert.Equal("&Parar", botao.Text);
                Assert.False(iniciar.Enabled);
                Assert.True(parar.Enabled);

                Ajuda.Chama(f, "butStartStop_Click");
                Ajuda.Chama(f, "timerServico_Tick");
                Assert.Equal("&Iniciar", botao.Text);
                Assert.True(iniciar.Enabled);
                Assert.False(parar.Enabled);

                // The menu item starts the service the same way the button does.
                iniciar.PerformClick();
                Ajuda.Chama(f, "timerServico_Tick");
                Assert.Equal("&Parar", botao.Text);

                // Starting a running service fails, and the message says so.
                string titulo = null;
                Ajuda.AoAbrir("MessageBoxForm", m => { titulo = m.Text; m.Close(); });
                Ajuda.Chama(f, "iniciarToolStripMenuItem_Click");
                Assert.Equal("Service Start", titulo);

                parar.PerformClick();
                Ajuda.Chama(f, "timerServico_Tick");
                Assert.Equal("&Iniciar", botao.Text);
            }
        }
    }
}
