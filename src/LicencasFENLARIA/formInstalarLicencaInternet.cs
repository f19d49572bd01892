/*
 * Dialog that shows a licence text's client, HASP id and applications, and installs the licence
 * when Instalar is pressed; a licence that can't be read disables the button.
 */
using System;
using System.Windows.Forms;

namespace LicencasFENLARIA
{
	public class formInstalarLicencaInternet : Form
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private Label lblLicenca;
		private ListBox lstAplicacoes;
		private Button butInstalar;
		private Button butFechar;

		private void InitializeComponent()
		{
			this.lblLicenca = new System.Windows.Forms.Label();
			this.lstAplicacoes = new System.Windows.Forms.ListBox();
			this.butInstalar = new System.Windows.Forms.Button();
			this.butFechar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblLicenca
			// 
			this.lblLicenca.Location = new System.Drawing.Point(12, 9);
			this.lblLicenca.Name = "lblLicenca";
			this.lblLicenca.Size = new System.Drawing.Size(268, 30);
			this.lblLicenca.TabIndex = 0;
			// 
			// lstAplicacoes
			// 
			this.lstAplicacoes.Location = new System.Drawing.Point(12, 42);
			this.lstAplicacoes.Name = "lstAplicacoes";
			this.lstAplicacoes.Size = new System.Drawing.Size(268, 108);
			this.lstAplicacoes.TabIndex = 1;
			// 
			// butInstalar
			// 
			this.butInstalar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butInstalar.Location = new System.Drawing.Point(124, 160);
			this.butInstalar.Name = "butInstalar";
			this.butInstalar.Size = new System.Drawing.Size(75, 23);
			this.butInstalar.TabIndex = 2;
			this.butInstalar.Text = "&Instalar";
			this.butInstalar.Click += new System.EventHandler(this.butInstalar_Click);
			// 
			// butFechar
			// 
			this.butFechar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butFechar.Location = new System.Drawing.Point(205, 160);
			this.butFechar.Name = "butFechar";
			this.butFechar.Size = new System.Drawing.Size(75, 23);
			this.butFechar.TabIndex = 3;
			this.butFechar.Text = "&Fechar";
			// 
			// formInstalarLicencaInternet
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butFechar;
			this.ClientSize = new System.Drawing.Size(292, 195);
			this.Controls.Add(this.lblLicenca);
			this.Controls.Add(this.lstAplicacoes);
			this.Controls.Add(this.butInstalar);
			this.Controls.Add(this.butFechar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formInstalarLicencaInternet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Instalar Licença";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Kept as given so that the click installs the same text that was shown.
		/// </summary>
		string licenca;

		public formInstalarLicencaInternet(string licenca)
		{
			InitializeComponent();
			this.licenca = licenca;

			LicencasMan.Licenca_File ficheiro = new LicencasMan.Licenca_File();
			// LoadBuffer parses the text using the connection from get_connTempDB; when it returns
			// false, nothing is listed.
			if (ficheiro.LoadBuffer(licenca, MainMod.get_connTempDB()))
			{
				lblLicenca.Text = string.Format("{0}\nHASP: {1}", ficheiro.Lic.Cliente, ficheiro.Lic.HaspId);
				foreach (LicencasMan.Aplicacao apl in ficheiro.Lic.Aplicacoes)
				{
					lstAplicacoes.Items.Add(string.Format("{0} ({1}) - {2} postos", apl.Descricao, apl.Versao, apl.Postos));
				}
			}
			else
			{
				lblLicenca.Text = "Licença inválida!";
				butInstalar.Enabled = false;
			}
		}

		private void butInstalar_Click(object sender, EventArgs e)
		{
			// On a false result the dialog stays open; setting DialogResult closes the modal form
			// and returns OK to the caller.
			if (MainMod.InstalaLicenca(licenca, true))
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
	}
}
