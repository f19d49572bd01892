/*
 * Starts the Windows Forms program and holds the shared helpers around a local SQL Server Compact
 * database. Those helpers build connection strings from static members, create and upgrade the
 * local schema, read configuration into static state, store per-form settings, install a licence
 * and identify the machine. ActualizaDB creates the Configura, Licencas, Settings and
 * AplicacoesIcons tables that LoadConfigura, SaveSetting, GetSetting and InstalaLicenca later open
 * through get_connLocal. LoadConfigura fills SQLServer, SQLLogin and SQLPassword, which feed
 * get_connTempDB for licence loading, and validacao_com_ficha, which picks how GetHaspIDFicha
 * identifies the machine. In key mode GetHaspIDFicha reads the static hasp session, so HaspLogin
 * has to succeed first.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace LicencasFENLARIA
{
    static partial class MainMod
    {
        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment, because dialogs and
        /// clipboard access go through COM.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This has to run before the first window is created; false makes controls default to
            // GDI text rendering.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new formLicencasFENLARIA());
        }

        /// <summary>
        /// Uses SQL authentication with whatever SQLServer, SQLLogin and SQLPassword hold, so it
        /// only points at the configured server after LoadConfigura has read a Configura row.
        /// </summary>
        internal static string get_connTempDB()
        {
            return string.Format("Data Source={0};Initial Catalog=tempdb; User ID={1};Password={2};", SQLServer, SQLLogin, SQLPassword);
        }
        /// <summary>
        /// The database file sits directly inside PathLocalFiles. For example, folder Dados and
        /// file base.sdf give "Data Source=Dados\base.sdf;".
        /// </summary>
        internal static string get_connLocal()
        {
            return string.Format("Data Source={0}\\{1};", PathLocalFiles, DatabaseName);
        }

        /// <summary>
        /// The applications' icons that ship with the program (ImagensAplicacoes.xml, a DataSet
        /// written with its schema).
        /// </summary>
        internal static string ImagensAplicacoesXML()
        {
            // The resource name is the default namespace plus the file name. If no resource
            // matches, GetManifestResourceStream returns null and the StreamReader constructor
            // throws.
            using (StreamReader leitor = new StreamReader(typeof(MainMod).Assembly.GetManifestResourceStream("LicencasFENLARIA.ImagensAplicacoes.xml")))
            {
                return leitor.ReadToEnd();
            }
        }

        internal static void LoadConfigura()
        {
            // Any failure, such as a missing file or table, is swallowed, and the static values
            // keep whatever they held before.
            try
            {
                System.Data.SqlServerCe.SqlCeConnection SqlLocalCon = new System.Data.SqlServerCe.SqlCeConnection(get_connLocal());
                SqlLocalCon.Open();
                System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand("Select * from configura", SqlLocalCon);
                System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader();
                // Only the first row is read. With an empty table nothing is assigned.
                if (dr.Read())
                {
                    MainMod.SQLServer = dr["SQLServer"].ToString().Trim();
                    MainMod.SQLLogin = dr["SQLLogin"].ToString().Trim();
                    MainMod.SQLPassword = dr["SQLPassword"].ToString().Trim();
                    // GetHaspIDFicha treats 0 as machine-fingerprint mode and any other value as
                    // key mode.
                    MainMod.validacao_com_ficha = drint(dr["ComFichaHASP"]);
                }
                dr.Close();
                dr.Dispose();
                SqlLocalCon.Close();
                SqlLocalCon.Dispose();
            }
            catch
            {
            }
        }

        internal static void ActualizaDB()
        {
            //Cria pastas locais
            try
            {
                // CreateDirectory does nothing when the folder already exists. Its errors are
                // ignored here, so a bad path surfaces at the database calls below.
                System.IO.Directory.CreateDirectory(PathLocalFiles);
            }
            catch
            {
            }
            // The same path string as get_connLocal is built here, so the connection opened below
            // reaches the file just created or upgraded.
            WinJalridorLib.SQLCE.CreateDatabase(string.Format("{0}\\{1}", PathLocalFiles, DatabaseName), true);
            WinJalridorLib.SQLCE.Upgrade(string.Format("{0}\\{1}", PathLocalFiles, DatabaseName));

            WinJalridorLib.SQLCE sqllocal = new WinJalridorLib.SQLCE();
            sqllocal.OpenConnection(get_connLocal());

            // Columns are added one by one to an existing or new table, so running this again on
            // an older database adds only what it lacks.
            sqllocal.CreateTable("Configura", true);
            sqllocal.AddField("Configura", "SQLServer", "nchar(30) null", true);
            sqllocal.AddField("Configura", "SQLLogin", "nchar(50) null", true);
            sqllocal.AddField("Configura", "SQLPassword", "nchar(50) null", true);
            sqllocal.AddField("Configura", "SQLWinAuth", "smallint null", true);
            sqllocal.AddField("Configura", "ArrancarAuto", "smallint null", true);
            sqllocal.AddField("Configura", "ComFichaHASP", "smallint null", true);

            sqllocal.CreateTable("Licencas", true);
            sqllocal.AddField("Licencas", "Licenca", "ntext null", true);

            sqllocal.CreateTable("Settings", true);
            sqllocal.AddField("Settings", "chave", "nchar(50) null", true);
            sqllocal.AddField("Settings", "value", "nchar(50) null", true);

            sqllocal.CreateTable("AplicacoesIcons", true);
            sqllocal.AddField("AplicacoesIcons", "appid", "nchar(6) null", true);
            sqllocal.AddField("AplicacoesIcons", "Icon", "image null", true);

            sqllocal.CloseConnection();

            System.Data.SqlServerCe.SqlCeConnection SqlLocalCon = new System.Data.SqlServerCe.SqlCeConnection(get_connLocal());
            SqlLocalCon.Open();
            System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand();
            cmd.Connection = SqlLocalCon;
            // Rows that predate the ComFichaHASP column get 1, so LoadConfigura reads them as key
            // mode rather than fingerprint mode.
            cmd.CommandText = "Update configura set ComFichaHASP=1 where ComFichaHASP is null";
            cmd.ExecuteNonQuery();
            SqlLocalCon.Close();
            cmd.Dispose();
            SqlLocalCon.Dispose();
        }

        #region Settings
        /// <summary>
        /// Upserts one value per form and key: it counts matching rows, then inserts when there are
        /// none and updates otherwise.
        /// </summary>
        internal static void SaveSetting(System.Windows.Forms.Form f, string key, string value)
        {
            // Settings are scoped by form name. Form formPrincipal with key Largura is stored
            // under "formPrincipal/Largura", in an nchar(50) column.
            key = string.Format("{0}/{1}", f.Name, key);
            System.Data.SqlServerCe.SqlCeConnection SqlLocalCon = new System.Data.SqlServerCe.SqlCeConnection(get_connLocal());
            SqlLocalCon.Open();
            System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand("Select count(numregisto) as conta from settings where chave=@key ", SqlLocalCon);
            cmd.Parameters.Add("@key", System.Data.SqlDbType.NChar, 50).Value = key;
            // The same command object is reused for the write, so @key is already attached for the
            // insert or update.
            int conta = (int)cmd.ExecuteScalar();
            if (conta == 0)
            {
                cmd.CommandText = "insert into settings (chave,value) values (@key,@value)";
                // @value is added only once a branch is chosen, because the count query has no
                // such parameter.
                cmd.Parameters.Add("@value", System.Data.SqlDbType.NChar, 50).Value = value;
                cmd.ExecuteNonQuery();
            }
            else
            {
                cmd.CommandText = "update settings set value=@value where chave=@key";
                cmd.Parameters.Add("@value", System.Data.SqlDbType.NChar, 50).Value = value;
                cmd.ExecuteNonQuery();
            }
            SqlLocalCon.Close();
            cmd.Dispose();
            SqlLocalCon.Dispose();
        }
        /// <summary>
        /// Uses the same "FormName/key" scheme as SaveSetting. When no row matches, it returns
        /// defaultvalue as a string, and a null default gives an empty string.
        /// </summary>
        internal static string GetSetting(System.Windows.Forms.Form f, string key, object defaultvalue)
        {
            System.Data.SqlServerCe.SqlCeConnection SqlLocalCon = null;
            System.Data.SqlServerCe.SqlCeDataReader dr = null;
            try
            {
                key = string.Format("{0}/{1}", f.Name, key);
                SqlLocalCon = new System.Data.SqlServerCe.SqlCeConnection(get_connLocal());
                SqlLocalCon.Open();
                System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand();
                cmd.CommandText = "select value from settings where chave=@key";
                cmd.Connection = SqlLocalCon;
                cmd.Parameters.Add("@key", System.Data.SqlDbType.NChar, 50).Value = key;
                dr = cmd.ExecuteReader();
                string value = "";
                // The value comes back as stored in an nchar(50) column, untrimmed.
                if (dr.Read())
                    value = dr["value"].ToString();
                else
                    value = Convert.ToString(defaultvalue);
                dr.Close();
                SqlLocalCon.Close();
                dr.Dispose();
                SqlLocalCon.Dispose();
                return value;
            }
            catch
            {
                if (dr != null)
                    dr.Close();
                if (SqlLocalCon != null)
                    SqlLocalCon.Close();
                // Every failure, including an unopenable database, yields "0" rather than
                // defaultvalue.
                return "0";
            }
        }
        #endregion

        /// <summary>
        /// With emvezdefilenameusarbuffer true, filename holds the licence content itself and goes
        /// to LoadBuffer. Both loaders get the tempdb connection from get_connTempDB.
        /// </summary>
        internal static bool InstalaLicenca(string filename, bool emvezdefilenameusarbuffer)
        {
            bool ret = false;
            LicencasMan.Licenca_File ficheiro = new LicencasMan.Licenca_File();
            bool loaded;
            if (!emvezdefilenameusarbuffer)
                loaded = ficheiro.LoadFile(filename, get_connTempDB());
            else
                loaded = ficheiro.LoadBuffer(filename, get_connTempDB());


            // Nothing is written unless the load succeeded and the licence's VC is non-empty;
            // otherwise the method returns false without any message.
            if (loaded && ficheiro.Lic.VC.Length > 0)
            {
                System.Data.SqlServerCe.SqlCeConnection SqlLocalCon = null;
                System.Data.SqlServerCe.SqlCeTransaction transacao = null;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    SqlLocalCon = new System.Data.SqlServerCe.SqlCeConnection(get_connLocal());
                    SqlLocalCon.Open();
                    transacao = SqlLocalCon.BeginTransaction();
                    System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand();
                    cmd.Connection = SqlLocalCon;
                    cmd.Transaction = transacao;

                    // Delete and insert share one transaction, so the table ends with exactly one
                    // licence. If the insert fails, the rollback keeps the previous one.
                    cmd.CommandText = "Delete from Licencas";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "Insert into Licencas (Licenca) Values (@Data)";
                    cmd.Parameters.Add("@Data", System.Data.SqlDbType.NText);
                    cmd.Parameters["@Data"].Value = ficheiro.strLic();
                    cmd.ExecuteNonQuery();
                    transacao.Commit();

                    SqlLocalCon.Close();
                    SqlLocalCon.Dispose();
                    Cursor.Current = Cursors.Default;

                    ret = true;
                }
                catch (Exception ex)
                {
                    if (transacao != null)
                        transacao.Rollback();
                    if (SqlLocalCon != null)
                    {
                        SqlLocalCon.Close();
                        SqlLocalCon.Dispose();
                    }
                    ret = false;
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Instalar Licença", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                }
            }
            return ret;
        }

        /// <summary>
        /// Each call replaces the static hasp session that GetHaspIDFicha uses. The login scope
        /// comes from DefaultVC, encoded with the system's ANSI code page.
        /// </summary>
        internal static bool HaspLogin()
        {
            Aladdin.HASP.HaspFeature haspFeature = Aladdin.HASP.HaspFeature.ProgNumDefault;
            hasp = new Aladdin.HASP.Hasp(haspFeature);
            byte[] scope = System.Text.Encoding.Default.GetBytes(MainMod.DefaultVC);
            Aladdin.HASP.HaspStatus status = hasp.Login(scope);
            return status == Aladdin.HASP.HaspStatus.StatusOk;
        }



        /// <summary>
        /// Returns a machine identity string and shows a message box on errors instead of throwing.
        /// An empty result means no identity could be read.
        /// </summary>
        internal static string GetHaspIDFicha()
        {
            string ficha_id = "";
            try
            {
                #region Sem CHAVE HASP
                if (validacao_com_ficha == 0)
                {
                    // The drive letter is the first character of the system directory, for example
                    // "C", and WMI then reads that volume's serial.
                    string drive = Environment.SystemDirectory.Substring(0, 1);

                    System.Management.ManagementObject disk = new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
                    disk.Get();
                    string strVolumeSerialNumber = disk["VolumeSerialNumber"].ToString();

                    System.Management.ManagementObjectSearcher mos = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_baseboard");
                    System.Management.ManagementObjectCollection moc = mos.Get();
                    string motherBoard = "";
                    // If there are several baseboards, the last one's serial wins. If there are
                    // none, the part stays empty.
                    foreach (System.Management.ManagementObject mo in moc)
                    {
                        motherBoard = mo["SerialNumber"].ToString();
                    }

                    // The board serial comes first, then the volume serial: "ABC123" and
                    // "1A2B3C4D" give "ABC123" followed by "1A2B3C4D".
                    ficha_id = motherBoard + strVolumeSerialNumber;
                }
                #endregion
                else
                {
                    #region Com CHAVE HASP
                    String hasppacket = "";
                    System.Xml.XmlDocument xmlresp = new System.Xml.XmlDocument();
                    // KeyInfo returns an XML description of the logged-in key. Any non-OK status
                    // leaves the result empty.
                    Aladdin.HASP.HaspStatus status = hasp.GetSessionInfo(Aladdin.HASP.Hasp.KeyInfo, ref hasppacket);
                    if (status == Aladdin.HASP.HaspStatus.StatusOk)
                    {
                        xmlresp.LoadXml(hasppacket);
                        try
                        {
                            // A missing node leaves ficha_id empty. A non-numeric value leaves the
                            // raw text in ficha_id after the message.
                            System.Xml.XmlNode elem = xmlresp.SelectSingleNode("hasp_info/keyspec/hasp/haspid");
                            ficha_id = elem.InnerText;
                            long x = Convert.ToInt64(ficha_id);
                            // The decimal key id becomes upper-case hex, for example 123456
                            // becomes "1E240".
                            ficha_id = x.ToString("x").ToUpper();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + DateTime.Now.ToString(), "GetHaspIDFicha", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                        }
                    }
                    #endregion
                } 
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + " " + DateTime.Now.ToString(), "GetHaspIDFicha", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            return ficha_id;
        }
        /// <summary>
        /// True whenever GetHaspIDFicha yields any text, in either mode. Errors there give an empty
        /// string and therefore false.
        /// </summary>
        internal static bool IsHasp()
        {
            string ficha_id = GetHaspIDFicha();
            return ficha_id.Length > 0;
        }


    }
}
