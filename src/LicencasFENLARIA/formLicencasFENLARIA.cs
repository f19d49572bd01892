/*
 * Runs a tray window that watches the JALRIDORLicencas Windows service and a HASP key, and shows
 * the installed licence as a tree of applications with their logged-in machines. Timers drive
 * everything after load: one polls the service state every 3 seconds, another checks the key
 * through a background worker every 3 seconds, and two rebuild the licence tree every 60 and 50
 * seconds. LoadLic0 is the shared path that reads the encrypted licence from the local SQL CE
 * database, copies its identity into MainMod's static fields and redraws the tree.
 * ActualizaIconFicha compares the key's ID with the licence's ID, and needs the UI thread because
 * it touches controls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Data.SqlServerCe;
using System.Web;

namespace LicencasFENLARIA
{
    public partial class formLicencasFENLARIA : Form
    {
        public formLicencasFENLARIA()
        {
            InitializeComponent();

            // Restore position
            try
            {
                //  Posição
                int t = Convert.ToInt32(MainMod.GetSetting(this, "top", -1));
                // Each setting defaults to -1 when missing, which the checks below treat as "not
                // saved".
                int l = Convert.ToInt32(MainMod.GetSetting(this, "left", -1));

                int h = Convert.ToInt32(MainMod.GetSetting(this, "height", -1));
                int w = Convert.ToInt32(MainMod.GetSetting(this, "width", -1));
                Rectangle p1 = Screen.PrimaryScreen.Bounds; // Tamanho do ecrã

                // Size is applied only when both values are positive and both fit inside the
                // primary screen; for example a 400x600 window on a 1920x1080 screen is restored,
                // and a missing width of -1 leaves the designer size.
                if (p1.Height > h & p1.Width > w & h > 0 & w > 0)
                {
                    Height = h;
                    Width = w;
                }

                // A saved position needs both coordinates above zero, so a window saved at the
                // very left edge (Left 0) is centred instead.
                if (t > 0 & l > 0)
                {
                    // When the saved point lies off the primary screen, nothing is set and the
                    // designer's Manual start position with default coordinates stays in effect.
                    if (p1.Width > l & p1.Height > t)
                    {
                        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                        Top = t;
                        Left = l;
                    }
                } else
                {
                    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                }
            } catch (Exception)
            {
            }
        }

        private void formLicencasFENLARIA_Load(object sender, EventArgs e)
        {
            // Application.ProductVersion comes from the assembly's version attributes.
            Text = string.Format("Hasp Service 3 JALRIDOR ({0})", Application.ProductVersion);
            imageListAplicacoes.Images.Clear();
            MainMod.currentHasp_VC = MainMod.DefaultVC;
            // The database update and configuration load come before the key login, so HaspLogin
            // and LoadLic run against the current local schema and settings.
            MainMod.ActualizaDB();
            notifyIcon1.Icon = Icons.HaspAzul;
            LicencasFENLARIA.MainMod.LoadConfigura();
            MainMod.InicializaImagensAplicacoes();
            MainMod.CarregaIconsToImageList(imageListAplicacoes);
            // The tree is only filled when the key login succeeds; otherwise it stays empty until
            // the background worker logs in and calls LoadLic.
            if (MainMod.HaspLogin())
            {
                LoadLic();
            }
        }

        private void mnuFechar_Click(object sender, EventArgs e)
        {
            // Only positive coordinates are saved, matching the constructor, which ignores zero or
            // negative ones.
            if (Left > 0)
            {
                MainMod.SaveSetting(this, "left", Left.ToString());
            }
            if (Top > 0)
            {
                MainMod.SaveSetting(this, "top", Top.ToString());
            }
            
            // Minimising triggers the Resize handler, which hides the form, so this closes to the
            // tray instead of exiting.
            WindowState = FormWindowState.Minimized;
        }

        private void mnuConfiguracoes_Click(object sender, EventArgs e)
        {
            LicencasFENLARIA.formConfigura fconfig = new LicencasFENLARIA.formConfigura();
            DialogResult res = fconfig.ShowDialog();
            if (res == DialogResult.OK)
            {
                SqlCeConnection cn = new SqlCeConnection(MainMod.get_connLocal());
                cn.Open();
                SqlCeCommand cmd = new SqlCeCommand("Select count(*) as conta from Configura", cn);
                // The count decides between inserting the first row and updating; the update has
                // no WHERE clause, so it sets every row of Configura.
                int vencontro = (int)cmd.ExecuteScalar();
                if (vencontro == 0)
                {
                    cmd.CommandText = "Insert into Configura (SQLServer,SQLLogin,SQLPassword,SQLWinAuth,ArrancarAuto,ComFichaHASP) values (@SQLServer,@SQLLogin,@SQLPassword,@SQLWinAuth,@ArrancarAuto,@ComFichaHASP)";

                }
                else
                {
                    cmd.CommandText = "Update Configura set ArrancarAuto=@ArrancarAuto,SQLServer=@SQLServer,SQLLogin=@SQLLogin,SQLPassword=@SQLPassword,SQLWinAuth=@SQLWinAuth,ComFichaHASP=@ComFichaHASP ";
                }
                cmd.Parameters.Add("@SQLServer", SqlDbType.NChar, 30);
                cmd.Parameters.Add("@SQLLogin", SqlDbType.NChar, 50);
                cmd.Parameters.Add("@SQLPassword", SqlDbType.NChar, 50);
                cmd.Parameters.Add("@SQLWinAuth", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ArrancarAuto", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ComFichaHASP", SqlDbType.SmallInt);

                cmd.Parameters["@SQLServer"].Value = fconfig.txtSQLServer.Text;
                cmd.Parameters["@SQLLogin"].Value = fconfig.txtSQLLogin.Text;
                cmd.Parameters["@SQLPassword"].Value = fconfig.txtSQLPassword.Text;
                // SQLWinAuth is stored as 0 when the SQL login option is selected and 1 otherwise.
                cmd.Parameters["@SQLWinAuth"].Value = fconfig.radioSQL.Checked ? 0 : 1;
                // ArrancarAuto is stored as 0 when the box is checked and 1 when it is not.
                cmd.Parameters["@ArrancarAuto"].Value = fconfig.chkArrancarAuto.Checked ? 0 : 1;
                cmd.Parameters["@ComFichaHASP"].Value = 1;


                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    // The finally block closes the command and connection even when the insert or
                    // update throws.
                    cmd.Dispose();
                    cn.Close();
                    cn.Dispose();
                }

                // Reloading lets MainMod's cached settings pick up the values just written.
                LicencasFENLARIA.MainMod.LoadConfigura();

            }
            fconfig.Close();
        }

        private void sairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The key session is ended before the form closes; after this the tray menu is the
            // only exit path.
            LicencasFENLARIA.MainMod.hasp.Logout();
            LicencasFENLARIA.MainMod.hasp.Dispose();
            // Mono's NotifyIcon does not join the form's components, so the form would not dispose it.
            notifyIcon1.Dispose();

            Close();
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        private void formLicencasFENLARIA_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
            {
                Hide();
            }
            // Under Mono, Show() in notifyIcon1_DoubleClick still reads the minimized state until the
            // window manager has restored the window, so the form is hidden again; the window
            // manager's restore then resizes it here.
            else if (!Visible)
            {
                Show();
            }
        }



        private void CheckStatus()
        {
            // Refresh is needed because ServiceController caches Status until refreshed.
            serviceController1.Refresh();
            ServiceControllerStatus status = serviceController1.Status;

            if (status == ServiceControllerStatus.Stopped)
            {
                iniciarToolStripMenuItem.Enabled = true;
                pararToolStripMenuItem.Enabled = false;
                notifyIcon1.Icon = Icons.HaspVermelho;
                butStartStop.Image = imageList1.Images[1];
                butStartStop.Text = "&Iniciar";

            }
            else if (status == ServiceControllerStatus.Running)
            {
                iniciarToolStripMenuItem.Enabled = false;
                pararToolStripMenuItem.Enabled = true;
                notifyIcon1.Icon = Icons.HaspVerde;
                butStartStop.Image = imageList1.Images[2];
                butStartStop.Text = "&Parar";
            }
            else
            {
                // Pending states such as StartPending show the blue icon and leave the menu items
                // and button text as they were.
                notifyIcon1.Icon = Icons.HaspAzul;
                butStartStop.Image = imageList1.Images[1];
            }
        }

        private void timerServico_Tick(object sender, EventArgs e)
        {
            CheckStatus();
        }

        private void butStartStop_Click(object sender, EventArgs e)
        {
            serviceController1.Refresh();
            ServiceControllerStatus status = serviceController1.Status;
            // Every status other than Stopped, including pending ones, leads to Stop.
            if (status == ServiceControllerStatus.Stopped)
            {
                try
                {
                    serviceController1.Start();
                }
                catch (Exception ex)
                {
                    WinJalridorLib.Efun.MsgBox(ex.Message, "Service Start", "error");
                }
            }
            else
            {
                try
                {

                    serviceController1.Stop();
                }
                catch (Exception ex)
                {
                    WinJalridorLib.Efun.MsgBox(ex.Message, "Service Stop", "error");
                }
            }

        }

        private void iniciarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                serviceController1.Start();
            }
            catch (Exception ex)
            {
                WinJalridorLib.Efun.MsgBox(ex.Message, "Service Start", "error");
            }

        }

        private void pararToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                serviceController1.Stop();
            }
            catch (Exception ex)
            {
                WinJalridorLib.Efun.MsgBox(ex.Message, "Service Stop", "error");
            }
        }

        private void mnuInstalarLic_Click(object sender, EventArgs e)
        {
            // currentHaspID_Ficha is empty when ActualizaIconFicha last found no key, so
            // installing needs a key plugged in.
            if (MainMod.currentHaspID_Ficha.Length > 0)
            {

                LicencasFENLARIA.formInstalarLicenca fer = new LicencasFENLARIA.formInstalarLicenca();
                DialogResult res = fer.ShowDialog();
                // This overload ignores its argument and always rebuilds the tree, whether the
                // dialog was accepted or cancelled.
                LoadLic(res == DialogResult.OK);
                if (res == DialogResult.OK)
                {
                    MainMod.CarregaIconsToImageList(imageListAplicacoes);
                    // A running service is restarted so it picks up the new licence; the loop
                    // polls Refresh until Stopped, blocking the UI thread meanwhile.
                    if (serviceController1.Status == ServiceControllerStatus.Running)
                    {
                        serviceController1.Stop();
                        while (serviceController1.Status != ServiceControllerStatus.Stopped)
                        {
                            serviceController1.Refresh();
                        }
                        serviceController1.Start();
                    }

                }
            }
            else
            {
                WinJalridorLib.Efun.MsgBox("Não existe nenhum HASP ligado no computador!", "Instalar Licença", "stop");
            }
        }


        private void LoadLic()
        {
            // The incremental path updates existing nodes in place; the bool overload below always
            // clears the tree first.
            LoadLic0(false);
        }

        private void LoadLic(bool refresh)
        {
            LoadLic0(true);
        }

        private void LoadLic0(bool refresh)
        {
            // obter Ficheiro da Licença
            SqlCeConnection cn = new SqlCeConnection(MainMod.get_connLocal());
            cn.Open();
            // ExecuteScalar returns only the first row's Licenca value.
            SqlCeCommand cmd = new SqlCeCommand("Select Licenca from Licencas",cn);
            String vencripted = (String)cmd.ExecuteScalar();
            cmd.Dispose();
            LicencasMan.Licenca_File licfile = new LicencasMan.Licenca_File();
            // Clearing happens before count0 is read, so a refresh always counts as an empty tree
            // and reselects the first node at the end.
            if (refresh)
            {
                treeLicenca.Nodes.Clear();
            }
            int count0 = treeLicenca.Nodes.Count;
            // LoadBuffer uses the temporary database connection to decode the licence; when it
            // fails, the tree and MainMod fields keep their previous contents.
            if (licfile.LoadBuffer(vencripted, MainMod.get_connTempDB()))
            {
                MainMod.currentHaspID_Lic = licfile.Lic.HaspId;
                MainMod.currentHaspCliente_Lic = licfile.Lic.Cliente;
                MainMod.currentHasp_VC = licfile.Lic.VC;
                // The key's ID is read again here, so the match check in ActualizaIconFicha sees
                // the licence just loaded.
                MainMod.currentHaspID_Ficha = MainMod.GetHaspIDFicha();
                MainMod.currentHaspOBS_Lic = licfile.Lic.Observacoes;
                ActualizaIconFicha();
                labelObservacoes.Text = string.Format("{0} | {1}", MainMod.currentHaspID_Ficha, MainMod.currentHaspOBS_Lic);
                licfile.Lic.ActualizaContagem();
                for (int pos = 0; pos <= licfile.Lic.Aplicacoes.Count - 1; pos++)
                {
                    LicencasMan.Aplicacao apl = licfile.Lic.Aplicacoes[pos];

                    // For 3 of 5 seats in use this gives "(3/5) - Description (Version)".
                    string apltext = string.Format("({0}/{1}) - {2} ({3})", apl.PostosOnline, apl.Postos, apl.Descricao, apl.Versao);

                    TreeNode nodebase;
                    // Nodes are keyed by application Id, so an incremental load updates existing
                    // entries instead of duplicating them, and the Id is also the node's image
                    // key.
                    if (!this.treeLicenca.Nodes.ContainsKey(apl.Id))
                    {
                        nodebase = this.treeLicenca.Nodes.Add(apl.Id, apltext, apl.Id);
                    }
                    else
                    {
                        nodebase = this.treeLicenca.Nodes[apl.Id];
                        nodebase.Text = apltext;
                    }
                    // A fully used licence, such as 5/5, is highlighted yellow; 0/0 is not.
                    if (apl.Postos == apl.PostosOnline & apl.PostosOnline > 0)
                    {
                        nodebase.BackColor = Color.Yellow;
                    }
                    else
                    {
                        nodebase.BackColor = Color.Empty;
                    }


                    // Machine children are always rebuilt, so logged-out machines disappear on
                    // every load.
                    nodebase.Nodes.Clear();
                    for (int pos1 = 0; pos1 <= licfile.Lic.Aplicacoes[pos].machines.Count - 1; pos1++)
                    {
                        LicencasMan.MachineLogin mac = licfile.Lic.Aplicacoes[pos].machines[pos1];
                        var maclogintext = string.Format("{0} | {1}", mac.logintime, mac.machinename);
                        // The child key combines the application Id and machine name, keeping it
                        // unique across applications.
                        var macloginNodeName = string.Format("{0}{1}", nodebase.Name, mac.machinename);


                        nodebase.Nodes.Add(macloginNodeName, maclogintext, "POSTO");
                    }

                    nodebase.ExpandAll();
                }
            }

            cn.Close();
            cn.Dispose();

            // Only the first fill of an empty tree selects node 0, so periodic incremental loads
            // keep the user's selection.
            if (count0 == 0 & treeLicenca.Nodes.Count > 0)
            {
                treeLicenca.SelectedNode = treeLicenca.Nodes[0];
                treeLicenca.SelectedNode.EnsureVisible();
            }
        }

        private void treeLicenca_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                // Without this, the selected node would switch to the tree's SelectedImageIndex 0;
                // top-level nodes keep their application icon by using their name, which is the
                // image key given at creation.
                e.Node.SelectedImageKey = e.Node.Name;
            }
            else
            {
                e.Node.SelectedImageKey = "POSTO";
            }
        }

        private void butRefresh_Click(object sender, EventArgs e)
        {
            LoadLic();
        }

        private void timerContagem_Tick(object sender, EventArgs e)
        {
            // Every 60 seconds the seat counts and machine lists are updated in place.
            LoadLic();
        }

        private void formLicencasFENLARIA_LocationChanged(object sender, EventArgs e)
        {
            
        }

        private void formLicencasFENLARIA_ResizeEnd(object sender, EventArgs e)
        {
            // Size is saved only when positive, matching the constructor's check.
            if (Height > 0)
            {
                MainMod.SaveSetting(this, "height", Height.ToString());
            }
            if(Width > 0)
            {
                MainMod.SaveSetting(this, "width", Width.ToString());
            }
            
        }

        private void timerFicha_Tick(object sender, EventArgs e)
        {
            // Ticks that arrive while the previous check is still running are skipped, so checks
            // never overlap.
            if(backgroundWorker1.IsBusy)
            {
                return;
            }
            backgroundWorker1.RunWorkerAsync();
        }

        private void ActualizaIconFicha()
        {
            if (MainMod.IsHasp())
            {
                picHasp.Image = Icons.USB;

                var currentHaspID_Ficha = MainMod.GetHaspIDFicha();
                MainMod.currentHaspID_Ficha = currentHaspID_Ficha;
                // A mismatch also covers the case where no licence is installed, when
                // currentHaspID_Lic is empty.
                if (MainMod.currentHaspID_Lic != currentHaspID_Ficha)
                {
                    if (MainMod.currentHaspID_Lic.Length == 0)
                    {
                        notifyIcon1.ShowBalloonTip(3000, "ERRO", "Ainda não instalou a licença!", ToolTipIcon.Error);
                    }
                    else
                    {
                        notifyIcon1.ShowBalloonTip(3000, "ERRO", "Esta Licença não é deste Hasp!", ToolTipIcon.Error);
                    }
                }
                else
                {
                    // The "found" balloon appears only on the change from absent to present, not
                    // on every 3-second tick.
                    if (!MainMod.LastState_Ficha)
                    {
                        notifyIcon1.ShowBalloonTip(2000, "HASP", "HASP Encontrado!", ToolTipIcon.Info);
                    }
                    MainMod.LastState_Ficha = true;
                }
            }
            else
            {
                MainMod.currentHaspID_Ficha = "";
                MainMod.LastState_Ficha = false;
                // This balloon repeats on every check while the key stays absent.
                notifyIcon1.ShowBalloonTip(3000, "ERRO", "O HASP não se encontra ligado no computador!", ToolTipIcon.Error);
                picHasp.Image = Icons.USBX;


            }
            // The label shows the key's ID, left empty when no key is found, followed by the
            // licence notes.
            labelObservacoes.Text = string.Format("{0} | {1}", MainMod.currentHaspID_Ficha, MainMod.currentHaspOBS_Lic);
        }

        private void actualizarListaAplicaçõesInternetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var fAA = new formActualizarListaAplicacoes();
            var res = fAA.ShowDialog();
            if(res== DialogResult.OK)
            {
                // The image list is emptied before reloading so icons come only from the updated
                // list, then the tree is rebuilt to use them.
                imageListAplicacoes.Images.Clear();
                LicencasFENLARIA.MainMod.CarregaIconsToImageList(imageListAplicacoes);
                LoadLic(true);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            
        }

        private void timerRefreshLic_Tick(object sender, EventArgs e)
        {
            // Every 50 seconds the tree is cleared and rebuilt from the stored licence.
            LoadLic(true);
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread; a lost key session is retried here, and the tree is
            // reloaded only when the login succeeds.
            if (!MainMod.hasp.IsLoggedIn())
            {
                if (MainMod.HaspLogin())
                {
                    // Invoke waits for the UI thread, so the worker stays busy until the reload
                    // finishes and the timer skips ticks meanwhile.
                    Invoke(new MethodInvoker(LoadLic));
                }
            }

            // The tree, the picture, the balloons and the label belong to the window's thread.
            Invoke(new MethodInvoker(ActualizaIconFicha));
        }
    }
}
