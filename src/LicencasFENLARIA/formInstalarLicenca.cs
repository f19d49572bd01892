/*
 * Lets the user install or update a licence either from a local .dat file or through a web
 * service. The install button first saves which option is selected. The Internet option starts an
 * async web call, and its completion handler opens formInstalarLicencaInternet with the result.
 * The file option asks for a file and a confirmation, then calls MainMod.InstalaLicenca. On load,
 * the saved option is restored.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LicencasFENLARIA.JALRIDORWebService;

namespace LicencasFENLARIA
{
	public class formInstalarLicenca : Form
	{
		private System.ComponentModel.IContainer components;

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
		private Button butFechar;

		private void InitializeComponent()
		{
			this.butFechar = new System.Windows.Forms.Button();
			this.butInstalar = new System.Windows.Forms.Button();
			this.optInternet = new System.Windows.Forms.RadioButton();
			this.optFicheiro = new System.Windows.Forms.RadioButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.pgBar = new System.Windows.Forms.ToolStripProgressBar();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// butFechar
			// 
			this.butFechar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butFechar.Location = new System.Drawing.Point(115, 102);
			this.butFechar.Name = "butFechar";
			this.butFechar.Size = new System.Drawing.Size(75, 23);
			this.butFechar.TabIndex = 3;
			this.butFechar.Text = "&Fechar";
			this.butFechar.UseVisualStyleBackColor = true;
			this.butFechar.Click += new System.EventHandler(this.butFechar_Click);
			// 
			// butInstalar
			// 
			this.butInstalar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butInstalar.Location = new System.Drawing.Point(12, 12);
			this.butInstalar.Name = "butInstalar";
			this.butInstalar.Size = new System.Drawing.Size(178, 23);
			this.butInstalar.TabIndex = 1;
			this.butInstalar.Text = "Instalar/Actualizar  Licença";
			this.butInstalar.UseVisualStyleBackColor = true;
			this.butInstalar.Click += new System.EventHandler(this.butInstalar_Click);
			// 
			// optInternet
			// 
			this.optInternet.AutoSize = true;
			this.optInternet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.optInternet.Location = new System.Drawing.Point(61, 50);
			this.optInternet.Name = "optInternet";
			this.optInternet.Size = new System.Drawing.Size(79, 17);
			this.optInternet.TabIndex = 4;
			this.optInternet.Text = "Por Internet";
			this.optInternet.UseVisualStyleBackColor = true;
			this.optInternet.CheckedChanged += new System.EventHandler(this.optInternet_CheckedChanged);
			// 
			// optFicheiro
			// 
			this.optFicheiro.AutoSize = true;
			this.optFicheiro.Checked = true;
			this.optFicheiro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.optFicheiro.Location = new System.Drawing.Point(61, 74);
			this.optFicheiro.Name = "optFicheiro";
			this.optFicheiro.Size = new System.Drawing.Size(80, 17);
			this.optFicheiro.TabIndex = 5;
			this.optFicheiro.TabStop = true;
			this.optFicheiro.Text = "Por Ficheiro";
			this.optFicheiro.UseVisualStyleBackColor = true;
			this.optFicheiro.CheckedChanged += new System.EventHandler(this.optFicheiro_CheckedChanged);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pgBar});
			this.statusStrip1.Location = new System.Drawing.Point(0, 134);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(203, 22);
			this.statusStrip1.TabIndex = 6;
			this.statusStrip1.Text = "statusStrip1";
			this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
			// 
			// pgBar
			// 
			this.pgBar.Name = "pgBar";
			this.pgBar.Size = new System.Drawing.Size(100, 16);
			this.pgBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.pgBar.Value = 1;
			this.pgBar.Visible = false;
			// 
			// formInstalarLicenca
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(203, 156);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.optFicheiro);
			this.Controls.Add(this.optInternet);
			this.Controls.Add(this.butInstalar);
			this.Controls.Add(this.butFechar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formInstalarLicenca";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Instalar Licença";
			this.Load += new System.EventHandler(this.formInstalarLicenca_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        private RadioButton optInternet;
		private RadioButton optFicheiro;
		#endregion

		private OpenFileDialog openFileDialog1;
		public formInstalarLicenca()
		{
			InitializeComponent();
		}

		private void butFechar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void butInstalar_Click(object sender, EventArgs e)
		{
			// Both choices are saved before branching, so the selection persists even if the user
			// later cancels the file dialog or confirmation.
			MainMod.SaveSetting(this, "optInternet", optInternet.Checked.ToString());
			MainMod.SaveSetting(this, "optFicheiro", optFicheiro.Checked.ToString());
		   
			
			if (this.optInternet.Checked == true)
			{
				// The marquee bar stays visible until w_LicencasCompleted hides it.
				pgBar.Visible = true;
				this.Refresh();
				Cursor.Current = Cursors.WaitCursor;
				wsLicencas w = new wsLicencas();
                w.LicencasAsync(MainMod.currentHaspID_Ficha, 0);
                w.LicencasCompleted += new LicencasCompletedEventHandler(w_LicencasCompleted);
				
			}
			
			else if (this.optFicheiro.Checked == true)
			{

				openFileDialog1.DefaultExt = ".dat";
				openFileDialog1.FileName = "";
				openFileDialog1.Filter = "Licenças|*.dat";

				DialogResult resultado = openFileDialog1.ShowDialog();
				if (resultado == DialogResult.OK)
				{
                    // The install runs only when Alert returns 2; the short-circuit && means
                    // InstalaLicenca is never called for any other answer.
                    int r = WinJalridorLib.Efun.Alert("<b><center>Confirma a instalação da licença?", "Instalar Licença", 230, "Não","Sim");

                    if (r == 2 && MainMod.InstalaLicenca(this.openFileDialog1.FileName,false) == true)
					{
						this.DialogResult = System.Windows.Forms.DialogResult.OK;
					}
				}

			}
		

		}
    #region "Internet"

		void w_LicencasCompleted(object sender, LicencasCompletedEventArgs e)
		{
			// The bar is hidden first so it also disappears when the call returns an error.
			pgBar.Visible = false;
			// e.Result throws if the web call failed, so the error is shown instead.
			if (e.Error != null)
			{
				WinJalridorLib.Efun.MsgBox(e.Error.Message, "Instalar Licença", "error");
				return;
			}
			formInstalarLicencaInternet frm = new formInstalarLicencaInternet(e.Result);
			DialogResult resultado = frm.ShowDialog();
			if (resultado == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				this.Refresh();
				JALRIDORWebService.wsLicencas w = new JALRIDORWebService.wsLicencas();
                // After the online install, the application image list is fetched synchronously
                // with the same argument 0 and handed to MainMod.ActLista.
                DataSet ds = w.AplicacoesImagens(0);
				MainMod.ActLista(ds);
				Cursor.Current = Cursors.Default;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
		#endregion
		private void formInstalarLicenca_Load(object sender, EventArgs e)
		{
			// The fallbacks false/true match the designer's initial state, where optFicheiro
			// starts checked.
			optInternet.Checked = Convert.ToBoolean(MainMod.GetSetting(this, "optInternet", false));
			optFicheiro.Checked = Convert.ToBoolean(MainMod.GetSetting(this, "optFicheiro", true));
		   
		}

		private void optInternet_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void optFicheiro_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{

		}
        private Button butInstalar;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar pgBar;
    }
}
