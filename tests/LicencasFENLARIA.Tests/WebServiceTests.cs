/*
 * Drives the dialogs that talk to the licence web service: updating the application icon list from
 * the service or from an XML file, and installing a licence over the internet. xUnit builds a new
 * WebServiceTests for every test, so each test gets its own service on port 12141, a fresh local
 * folder and the service URL setting pointed at that port, and Dispose stops the service
 * afterwards. Work started by the dialogs' Instalar buttons can finish after the call returns,
 * hence the Ajuda.Espera waits.
 */
using System;
using System.Data;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class WebServiceTests : IDisposable
    {
        readonly wsLicencasStub.Servidor servidor;

        public WebServiceTests()
        {
            // The service is given the HaspServiceAplic.xml path in the test output folder.
            servidor = new wsLicencasStub.Servidor(12141, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HaspServiceAplic.xml"));
            servidor.Inicia();
            // Points the web service URL setting at the local service on the same port.
            Properties.Settings.Default["LicencasFENLARIA_JALRIDORWebService_Service"] = "http://localhost:12141/wsLicencas/wsLicencas.asmx";
            Ajuda.NovaPasta();
        }

        public void Dispose()
        {
            servidor.Para();
        }

        [Fact]
        public void ActualizarListaPorInternet_PoeAsAplicacoesDoServico_SemServicoMostraOErro()
        {
            using (formActualizarListaAplicacoes f = new formActualizarListaAplicacoes())
            {
                Ajuda.Chama(f, "formActualizarListaAplicacoes_Load");
                Ajuda.Campo<RadioButton>(f, "optInternet").Checked = true;
                Ajuda.Chama(f, "butInstalar_Click");
                // The dialog finishes asynchronously; DialogResult turning OK marks the end, after
                // which APL002 has an icon row.
                Ajuda.Espera(() => f.DialogResult == DialogResult.OK);
            }
            Assert.Equal(1, Ajuda.Escalar("select count(*) from AplicacoesIcons where appid = 'APL002'"));

            // Nothing answers at this address: the error is shown, the marquee hidden and the dialog stays open.
            Properties.Settings.Default["LicencasFENLARIA_JALRIDORWebService_Service"] = "http://localhost:12142/wsLicencas/wsLicencas.asmx";
            using (formActualizarListaAplicacoes f = new formActualizarListaAplicacoes())
            {
                Ajuda.Chama(f, "formActualizarListaAplicacoes_Load");
                string titulo = null;
                Ajuda.AoAbrir("MessageBoxForm", m => { titulo = m.Text; m.Close(); });
                Ajuda.Chama(f, "butInstalar_Click");
                Ajuda.Espera(() => titulo != null);
                Assert.Equal("Actualizar Lista Aplicações", titulo);
                // Available false means the progress bar was hidden again after the failure, and
                // DialogResult None means the dialog was not closed.
                Assert.False(Ajuda.Campo<ToolStripProgressBar>(f, "pgBar").Available);
                Assert.Equal(DialogResult.None, f.DialogResult);
            }
        }

        [Fact]
        public void ActualizarListaPorFicheiro_InsereNovasESubstituiIcones()
        {
            // A DataSet XML with schema: APL001, which already has a row, with new bytes, and
            // APL009, which is not yet known.
            DataSet ds = new DataSet("Aplicacoes");
            DataTable t = ds.Tables.Add("Aplicacao");
            t.Columns.Add("appid", typeof(string));
            t.Columns.Add("icon", typeof(byte[]));
            t.Rows.Add("APL001", new byte[] { 1, 2, 3 });
            t.Rows.Add("APL009", new byte[] { 4 });
            string ficheiro = Path.Combine(MainMod.PathLocalFiles, "HaspServiceAplic.xml");
            ds.WriteXml(ficheiro, XmlWriteMode.WriteSchema);

            using (formActualizarListaAplicacoes f = new formActualizarListaAplicacoes())
            {
                Ajuda.Chama(f, "formActualizarListaAplicacoes_Load");
                // The file dialog is set to the file beforehand, and the Alert raised during the
                // update is answered in advance with button 2, since both would otherwise wait for
                // a user.
                Ajuda.EscolheFicheiro(Ajuda.Campo<OpenFileDialog>(f, "openFileDialog1"), ficheiro);
                Ajuda.RespondeAlert(2);
                Ajuda.Chama(f, "butInstalar_Click");
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
            // APL001's icon is replaced in its existing row rather than duplicated, and APL009 is
            // inserted.
            Assert.Equal(new byte[] { 1, 2, 3 }, Ajuda.Escalar("select icon from AplicacoesIcons where appid = 'APL001'"));
            Assert.Equal(1, Ajuda.Escalar("select count(*) from AplicacoesIcons where appid = 'APL001'"));
            Assert.Equal(1, Ajuda.Escalar("select count(*) from AplicacoesIcons where appid = 'APL009'"));
        }

        [Fact]
        public void InstalarLicencaPorInternet_GuardaAEscolhaERecebeARecusaDoServidor()
        {
            using (formInstalarLicenca f = new formInstalarLicenca())
            {
                Ajuda.Chama(f, "formInstalarLicenca_Load");
                Ajuda.Campo<RadioButton>(f, "optInternet").Checked = true;
                string titulo = null;
                Ajuda.AoAbrir("MessageBoxForm", m => { titulo = m.Text; m.Close(); });
                // The service refuses this request, and the error message box is caught by the
                // callback registered above.
                Ajuda.Chama(f, "butInstalar_Click");
                ToolStripProgressBar progresso = Ajuda.Campo<ToolStripProgressBar>(f, "pgBar");
                Ajuda.Espera(() => titulo != null);
                Assert.Equal("Instalar Licença", titulo);
                Assert.False(progresso.Available);
            }
            // Called directly, the service client reports the refusal as a SoapException.
            Assert.Throws<SoapException>(() => new JALRIDORWebService.wsLicencas().Licencas("ABC123", 0));

            using (formInstalarLicenca f = new formInstalarLicenca())
            {
                Ajuda.Chama(f, "formInstalarLicenca_Load");
                // A new dialog opens with the internet option already selected, so the choice made
                // in the first dialog was saved.
                Assert.True(Ajuda.Campo<RadioButton>(f, "optInternet").Checked);
                Assert.False(Ajuda.Campo<RadioButton>(f, "optFicheiro").Checked);
            }
        }
    }
}
