/*
 * Holds shared static settings for a licensing tool (the HASP key handle, the local SQL Server CE
 * database location, SQL Server credentials and fields for the current key) plus helpers for the
 * AplicacoesIcons table. Every helper opens its own connection from get_connLocal and closes it
 * before returning. InicializaImagensAplicacoes seeds the table from embedded XML, ActLista
 * inserts or updates icons from a supplied DataSet, and CarregaIconsToImageList loads the stored
 * icons into an ImageList keyed by appid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Drawing;
using Aladdin.HASP;

using WinJalridorLib;

namespace LicencasFENLARIA
{
	internal static partial class MainMod
	{
		internal static Hasp hasp = new Hasp(HaspFeature.ProgNumDefault);
		internal static string PathLocalFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JALRIDOR\Licencas";
		internal static string DatabaseName = "Licencas.sdf";
		internal static bool LastState_Ficha = false;
		internal static Int32 validacao_com_ficha = 1;
		internal static string SQLServer = "";
		internal static string SQLLogin = "";
		internal static string SQLPassword = "";
		internal static string currentHaspOBS_Lic = "";
		internal static string currentHaspID_Lic = "";
		internal static string currentHaspID_Ficha = "";
		internal static string currentHaspCliente_Lic = "";
		internal static string currentHasp_VC = "";
		internal static string DefaultVC = "YOUR_HASP_VENDOR_CODE";

		internal static void InicializaImagensAplicacoes()
		{
			try {
				SqlCeConnection conn = new SqlCeConnection(get_connLocal());
				conn.Open();
				SqlCeCommand qCmd = new SqlCeCommand("Select count(*) as conta from AplicacoesIcons", conn);
				int conta = (int)qCmd.ExecuteScalar();
				// Seeding runs only when the table is completely empty, so a table holding even
				// one row skips the whole XML and rerunning never duplicates entries.
				if (conta == 0) {
					byte[] b = Efun.StringToByteArray(ImagensAplicacoesXML());
					MemoryStream stream = new MemoryStream(b);
					DataSet Xdt = new DataSet();
					Xdt.ReadXml(stream);
					foreach (DataRow row in Xdt.Tables[0].Rows) {
						// The same command object is reused for every row, so the previous row's
						// parameters must be removed before new ones are added.
						qCmd.Parameters.Clear();
						qCmd.CommandText = "insert into AplicacoesIcons (appid,icon) values (@appid,@icon)";
						qCmd.Parameters.Add("@appid", SqlDbType.NChar, 6).Value = row["appid"];
						qCmd.Parameters.Add("@icon", SqlDbType.Image).Value = row["icon"];
						qCmd.ExecuteNonQuery();
					}
					Xdt.Dispose();
					stream.Close();
					stream.Dispose();
				}
				conn.Close();
				qCmd.Dispose();
				conn.Dispose();
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "InicializaImagensAplicacoes", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		internal static void CarregaIconsToImageList(ImageList list)
		{
			SqlCeConnection conn = new SqlCeConnection(get_connLocal());
			conn.Open();
			// The two fixed keys are added before the table rows, so they exist even when
			// AplicacoesIcons is empty.
			list.Images.Add("", Icons.Vazio);
			list.Images.Add("POSTO", Icons.Posto);
			SqlCeCommand qCmd = new SqlCeCommand("Select * from AplicacoesIcons", conn);
			SqlCeDataReader qRow = qCmd.ExecuteReader();
			while (qRow.Read()) {
				// A row whose appid is not a string or whose blob cannot be turned into an image
				// is skipped silently, so one bad row does not stop the rest from loading.
				try {
					list.Images.Add((string)qRow["appid"], Efun.BlobToImage(qRow["icon"]));
				} catch (Exception) {
				}
			}
			qRow.Close();
			conn.Close();
			qRow.Dispose();
			conn.Dispose();
		}
		internal static void ActLista(DataSet lista)
		{
			SqlCeConnection conn = new SqlCeConnection(get_connLocal());
			conn.Open();
			SqlCeCommand qCmd = new SqlCeCommand();
			qCmd.Connection = conn;
			try {
				foreach (DataRow row in lista.Tables[0].Rows) {
					qCmd.Parameters.Clear();
					qCmd.CommandText = "Select count(numregisto) from aplicacoesIcons Where appid=@appid";
					// The @appid parameter added here serves both the count query and the insert
					// or update that follows; only @icon is added afterwards.
					qCmd.Parameters.Add("@appid", SqlDbType.NChar, 6).Value = row["appid"];
					int conta = (int)qCmd.ExecuteScalar();
					if (conta == 0) {
						qCmd.CommandText = "insert into AplicacoesIcons (appid,icon) values (@appid,@icon)";
						qCmd.Parameters.Add("@icon", SqlDbType.Image).Value = row["icon"];
					} else {
						qCmd.CommandText = "Update AplicacoesIcons set icon=@icon Where appid=@appid ";
						qCmd.Parameters.Add("@icon", SqlDbType.Image).Value = row["icon"];
					}
					qCmd.ExecuteNonQuery();
				}
			} finally {
				conn.Close();
				qCmd.Dispose();
				conn.Dispose();
			}
		}
		/// <summary>
		/// Returns 0 on any failure: null value (the ToString call throws inside the try), an empty
		/// string, a non-numeric string or a value outside the int range. For example, "42" gives
		/// 42 and "4.5" gives 0.
		/// </summary>
		internal static int drint(object value)
		{
			int i = 0;
			try {
				i = int.Parse(value.ToString());
			} catch (Exception) {
				i = 0;
			}
			return i;
		}
	}
}
