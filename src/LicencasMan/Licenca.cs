/*
 * Parses an ELSIFLIC licence XML document into client fields, flags and a list of Aplicacao
 * entries. On request, it then counts the live sessions for each application from temporary-table
 * names in a SQL Server database. The constructor fills everything once and keeps the connection
 * string. ActualizaContagem can then be called repeatedly, and each call rebuilds PostosOnline and
 * machines on each Aplicacao from scratch. Errors in either step are swallowed, and constructor
 * errors are written to the Windows event log.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Diagnostics;

namespace LicencasMan
{
	public class Licenca
	{
		string strObservacoes;
		string strCliente;
		string strDataCriacao;
		string strTipoHasp;
		string strHaspID;
		int intBloqueado;
		int intBloqueadoDownload;

		/// <summary>
		/// Stays an empty string unless the optional haspp3 element is present, and is read back
		/// only through VC.
		/// </summary>
		string h_vc = "";
		public List<Aplicacao> Aplicacoes = new List<Aplicacao>();

		string connstrTempDB = "";

		public Licenca(string xml, string connectionTempDB)
		{
			connstrTempDB = connectionTempDB;

			XmlDocument xmlDoc = new XmlDocument();
			// NUL characters are turned into spaces before parsing, because XML does not allow
			// them and LoadXml would throw on them.
			string xmlcheio = xml.Replace((char)0, ' ');
			try
			{
				xmlDoc.LoadXml(xmlcheio);

				XmlNode node;
				// Every element read here except haspp3 is required: a missing one leaves node
				// null, the InnerText access throws, and the outer catch logs it, so later fields
				// and Aplicacoes stay unset.
				node = xmlDoc.SelectSingleNode("ELSIFLIC/cliente");
				this.strCliente = node.InnerText;
				node = xmlDoc.SelectSingleNode("ELSIFLIC/observacoes");
				this.strObservacoes = node.InnerText;
				node = xmlDoc.SelectSingleNode("ELSIFLIC/datacriacao");
				this.strDataCriacao = node.InnerText;
				node = xmlDoc.SelectSingleNode("ELSIFLIC/tipohasp");
				this.strTipoHasp = node.InnerText;
				node = xmlDoc.SelectSingleNode("ELSIFLIC/haspid");
				this.strHaspID = node.InnerText;

				// This inner catch lets a missing haspp3 leave h_vc empty without abandoning the
				// rest of the parse.
				try
				{
					node = xmlDoc.SelectSingleNode("ELSIFLIC/haspp3");
					this.h_vc = node.InnerText;
				}
				catch
				{

				}

				node = xmlDoc.SelectSingleNode("ELSIFLIC/bloqueado");
				this.intBloqueado = Convert.ToInt32(node.InnerText);
				node = xmlDoc.SelectSingleNode("ELSIFLIC/bloqueadodownload");
				this.intBloqueadoDownload = Convert.ToInt32(node.InnerText);

				// Each aplicacoes element becomes one Aplicacao, and all six attributes must exist
				// with postos an integer; otherwise parsing stops at that element, and the entries
				// added before it are kept.
				foreach (XmlNode aplicacoes in xmlDoc.SelectNodes("ELSIFLIC/aplicacoes"))
				{
					Aplicacao app = new Aplicacao();
					app.Id = aplicacoes.Attributes["id"].Value.ToString();
					app.Descricao = aplicacoes.Attributes["descricao"].Value.ToString();
					app.Postos = Convert.ToInt32(aplicacoes.Attributes["postos"].Value.ToString());
					// Starts at zero, and only ActualizaContagem changes it.
					app.PostosOnline = 0;
					app.Versao = aplicacoes.Attributes["versao"].Value.ToString();
					app.Expiracao = aplicacoes.Attributes["expiracao"].Value.ToString();
					app.Contrato = aplicacoes.Attributes["contrato"].Value.ToString();

					this.Aplicacoes.Add(app);
				}


			}
			catch (Exception ex)
			{
				this.LogEvent("Licenca - " + ex.Message, EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// Writes under a fixed event source, and any failure while writing is ignored, so logging
		/// never throws back into the constructor.
		/// </summary>
		private void LogEvent(string sEvent, System.Diagnostics.EventLogEntryType tipo)
		{
			try
			{
				string sSource = "Licenças JALRIDOR";
				System.Diagnostics.EventLog.WriteEntry(sSource, sEvent, tipo);
			}
			catch
			{
			}
		}

		public void ActualizaContagem()
		{
			try
			{
				SqlConnection conn = new SqlConnection(connstrTempDB);
				conn.Open();

				StringBuilder sqlbuilder = new StringBuilder();
				// Reads local temporary tables (one leading '#', not '##') and slices each name by
				// position: characters 2–7 give the application id, 8–21 a 14-digit login stamp,
				// and 22–71 the machine name.
				sqlbuilder.Append("Select substring(Name,2,6) as name,");
				sqlbuilder.Append("substring(name,8,14) as LoginTime,");
				sqlbuilder.Append("substring(name,22,50) as machinename from sysobjects ");
				sqlbuilder.Append("Where Substring(name,1,1)='#' and Substring(name,2,1)<>'#'");

				SqlCommand cmd = new SqlCommand(sqlbuilder.ToString(), conn);
				SqlDataReader rs = cmd.ExecuteReader();

				// Counts and machine lists are cleared first, so each call reflects only the
				// sessions present now.
				for (int i = 0; i <= this.Aplicacoes.Count - 1; i++)
				{
					this.Aplicacoes[i].PostosOnline = 0;
					this.Aplicacoes[i].machines.Clear();
				}

				while (rs.Read())
				{
					string appname;
					string logininfo;
					string machinename;
					appname = rs["name"].ToString();
					logininfo = rs["logintime"].ToString();
					machinename = rs["machinename"].ToString();

					for (int z = 0; z <= this.Aplicacoes.Count - 1; z++)
					{
						// Ids compare case-insensitively, and the break sends each row only to the
						// first matching Aplicacao; rows that match none are skipped.
						if (this.Aplicacoes[z].Id.ToUpper() == appname.ToUpper())
						{
							this.Aplicacoes[z].PostosOnline = this.Aplicacoes[z].PostosOnline + 1;
							MachineLogin ml = new MachineLogin();
							// Underscores become spaces and Trim removes them from the ends, which
							// strips the underscore padding SQL Server adds to temporary table
							// names.
							ml.machinename = machinename.Replace('_', ' ').Trim();
							int yy, mo, dd;
							int hh, mm, ss;
							// The stamp is cut as a 4-digit year, then two digits each for month,
							// day, hour, minute and second. A non-numeric or out-of-range part
							// throws and ends the whole refresh, keeping the counts made so far.
							yy = Convert.ToInt32(logininfo.Substring(0, 4));
							mo = Convert.ToInt32(logininfo.Substring(4, 2));
							dd = Convert.ToInt32(logininfo.Substring(6, 2));
							hh = Convert.ToInt32(logininfo.Substring(8, 2));
							mm = Convert.ToInt32(logininfo.Substring(10, 2));
							ss = Convert.ToInt32(logininfo.Substring(12, 2));
							DateTime loginactual = new DateTime(yy, mo, dd, hh, mm, ss);

							ml.logintime = string.Format("{0} às {1}", loginactual.ToLongDateString(), loginactual.ToLongTimeString());

							this.Aplicacoes[z].machines.Add(ml);

							break;
						}
					}
				}

				rs.Close();
				rs.Dispose();
				conn.Close();
				conn.Dispose();
			}
			catch
			{

			}
		}

		public string Observacoes
		{
			get { return strObservacoes; }
			set { strObservacoes = value; }
		}

		public string Cliente
		{
			get { return strCliente; }
			set { strCliente = value; }
		}

		public string DataCriacao
		{
			get { return strDataCriacao; }
			set { strDataCriacao = value; }
		}

		public string TipoHasp
		{
			get { return strTipoHasp; }
			set { strTipoHasp = value; }
		}

		public string HaspId
		{
			get { return strHaspID; }
			set { strHaspID = value; }
		}

		public int Bloqueado
		{
			get { return intBloqueado; }
			set { intBloqueado = value; }
		}

		public int BloqueadoDownload
		{
			get { return intBloqueadoDownload; }
			set { intBloqueadoDownload = value; }
		}

		public string VC
		{
			get
			{
				return this.h_vc;
			}
		}
	}
}
