using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LicencasFENLARIA;
using WinJalridorLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicencasFENLARIA.Tests
{
    static class Ajuda
    {
        /// <summary>A new local folder with its database, as the program's start makes it.</summary>
        public static string NovaPasta()
        {
            MainMod.PathLocalFiles = Path.Combine(Path.GetTempPath(), "LicencasTestes", Guid.NewGuid().ToString("N"));
            MainMod.SQLServer = "";
            MainMod.ActualizaDB();
            return MainMod.PathLocalFiles;
        }

        public static object Escalar(string sql)
        {
            using (SqlCeConnection cn = new SqlCeConnection(MainMod.get_connLocal()))
            {
                cn.Open();
                return new SqlCeCommand(sql, cn).ExecuteScalar();
            }
        }

        public static T Campo<T>(object o, string nome)
        {
            Type tipo = o.GetType();
            while (tipo.GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                tipo = tipo.BaseType;
            }
            return (T)tipo.GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Chama(object o, string metodo)
        {
            o.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Once a form whose type is named nomeTipo opens (a modal dialog or message box, which blocks
        /// the test's thread), runs accao on it from a timer of the same thread.
        /// </summary>
        public static void AoAbrir(string nomeTipo, Action<Form> accao)
        {
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == nomeTipo && x.Visible);
                if (f != null)
                {
                    t.Stop();
                    accao(f);
                }
            };
            t.Start();
        }

        public static void Carrega(Form f, string botao)
        {
            Campo<Button>(f, botao).PerformClick();
        }

        /// <summary>Answers the file dialog d, once it opens, with ficheiro.</summary>
        public static void EscolheFicheiro(FileDialog d, string ficheiro)
        {
            AoAbrir("DialogForm", f =>
            {
                Campo<ComboBox>(d, "fileNameComboBox").Text = ficheiro;
                Campo<Button>(d, "openSaveButton").PerformClick();
            });
        }

        /// <summary>Presses the button of the option-th choice (1-based) of the next formAlert.</summary>
        public static void RespondeAlert(int opcao)
        {
            AoAbrir("formAlert", f => Campo<FlowLayoutPanel>(f, "panelOpcoes").Controls.Cast<Button>().First(b => (int)b.Tag == opcao).PerformClick());
        }

        /// <summary>Runs the message loop until feito is true or 20 s have passed.</summary>
        public static void Espera(Func<bool> feito)
        {
            DateTime limite = DateTime.Now.AddSeconds(20);
            while (!feito() && DateTime.Now < limite)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(feito());
        }

        /// <summary>The licence XML for a key id: five seats of APL001, two of APL002.</summary>
        public static string LicencaXml(string haspId, bool comVC)
        {
            return "<ELSIFLIC><cliente>Cliente Teste</cliente><observacoes>Obs teste</observacoes><datacriacao>2026-01-01</datacriacao>" +
                "<tipohasp>HL</tipohasp><haspid>" + haspId + "</haspid>" + (comVC ? "<haspp3>VC123</haspp3>" : "") +
                "<bloqueado>0</bloqueado><bloqueadodownload>0</bloqueadodownload>" +
                "<aplicacoes id=\"APL001\" descricao=\"Gestao\" postos=\"5\" versao=\"3.1\" expiracao=\"2030-01-01\" contrato=\"C1\" />" +
                "<aplicacoes id=\"APL002\" descricao=\"Stocks\" postos=\"2\" versao=\"1.0\" expiracao=\"2030-01-01\" contrato=\"C2\" /></ELSIFLIC>";
        }

        /// <summary>A licence file (.dat) as the licence server writes it, format version 1.</summary>
        public static string Licenca(string haspId, string xml, int versao = 1)
        {
            return string.Format("<Licenca><id>{0}</id><ver>{1}</ver><data>{2}</data></Licenca>", haspId, versao, Efun.EncryptData(xml, haspId + "475869"));
        }

        /// <summary>The SQL Server stand-in on a port of its own, with a new folder of databases.</summary>
        public static SqlServerStub.Servidor ServidorSql(int porta)
        {
            SqlServerStub.Servidor servidor = new SqlServerStub.Servidor(porta, Path.Combine(Path.GetTempPath(), "LicencasTestes", Guid.NewGuid().ToString("N")));
            servidor.Inicia();
            MainMod.SQLServer = "127.0.0.1," + porta;
            MainMod.SQLLogin = "sa";
            MainMod.SQLPassword = "x";
            return servidor;
        }

        /// <summary>A workstation's temporary table in tempdb, named as SQL Server names it.</summary>
        public static void PostoOnline(string aplicacao, DateTime entrada, string maquina)
        {
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(MainMod.get_connTempDB()))
            {
                cn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("insert into sysobjects (name) values (@nome)", cn);
                cmd.Parameters.AddWithValue("@nome", (aplicacao + entrada.ToString("yyyyMMddHHmmss") + maquina).PadRight(116, '_') + "00000000001A");
                cmd.ExecuteNonQuery();
            }
        }

        public static string LicencaFicheiro(string conteudo)
        {
            string ficheiro = Path.Combine(MainMod.PathLocalFiles, Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(ficheiro, conteudo);
            return ficheiro;
        }
    }
}
