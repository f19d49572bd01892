/*
 * Refreshes the stored application list from a web service or from a chosen XML file, and hands
 * the resulting DataSet to MainMod.ActLista. The chosen source is saved on each click and restored
 * on load. The internet path finishes in an asynchronous completion handler, while the file path
 * runs inline after a confirmation prompt. DialogResult is set to OK only after an update.
 */
namespace LicencasFENLARIA {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using WinJalridorLib;
    using LicencasFENLARIA.JALRIDORWebService;

    public class formActualizarListaAplicacoes : System.Windows.Forms.Form {
        private OpenFileDialog openFileDialog1;
        private RadioButton optFicheiro;
        private RadioButton optInternet;
        private Button butInstalar;
        private Button butFechar;
        private ToolStripProgressBar pgBar;
        private StatusStrip statusStrip1;
        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public formActualizarListaAplicacoes() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.pgBar = new System.Windows.Forms.ToolStripProgressBar();
            this.optFicheiro = new System.Windows.Forms.RadioButton();
            this.optInternet = new System.Windows.Forms.RadioButton();
            this.butInstalar = new System.Windows.Forms.Button();
            this.butFechar = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pgBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 127);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(204, 22);
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // pgBar
            // 
            this.pgBar.Name = "pgBar";
            this.pgBar.Size = new System.Drawing.Size(100, 16);
            this.pgBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pgBar.Value = 1;
            this.pgBar.Visible = false;
            // 
            // optFicheiro
            // 
            this.optFicheiro.AutoSize = true;
            this.optFicheiro.Checked = true;
            this.optFicheiro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optFicheiro.Location = new System.Drawing.Point(58, 57);
            this.optFicheiro.Name = "optFicheiro";
            this.optFicheiro.Size = new System.Drawing.Size(80, 17);
            this.optFicheiro.TabIndex = 10;
            this.optFicheiro.TabStop = true;
            this.optFicheiro.Text = "Por Ficheiro";
            this.optFicheiro.UseVisualStyleBackColor = true;
            // 
            // optInternet
            // 
            this.optInternet.AutoSize = true;
            this.optInternet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optInternet.Location = new System.Drawing.Point(59, 34);
            this.optInternet.Name = "optInternet";
            this.optInternet.Size = new System.Drawing.Size(79, 17);
            this.optInternet.TabIndex = 9;
            this.optInternet.Text = "Por Internet";
            this.optInternet.UseVisualStyleBackColor = true;
            // 
            // butInstalar
            // 
            this.butInstalar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butInstalar.Location = new System.Drawing.Point(12, 5);
            this.butInstalar.Name = "butInstalar";
            this.butInstalar.Size = new System.Drawing.Size(178, 23);
            this.butInstalar.TabIndex = 7;
            this.butInstalar.Text = "Actualizar Lista Aplicações";
            this.butInstalar.UseVisualStyleBackColor = true;
            this.butInstalar.Click += new System.EventHandler(this.butInstalar_Click);
            // 
            // butFechar
            // 
            this.butFechar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFechar.Location = new System.Drawing.Point(115, 95);
            this.butFechar.Name = "butFechar";
            this.butFechar.Size = new System.Drawing.Size(75, 23);
            this.butFechar.TabIndex = 8;
            this.butFechar.Text = "&Fechar";
            this.butFechar.UseVisualStyleBackColor = true;
            this.butFechar.Click += new System.EventHandler(this.butFechar_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // formActualizarListaAplicacoes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(204, 149);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.optFicheiro);
            this.Controls.Add(this.optInternet);
            this.Controls.Add(this.butInstalar);
            this.Controls.Add(this.butFechar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "formActualizarListaAplicacoes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Actualizar Lista Aplicações";
            this.Load += new System.EventHandler(this.formActualizarListaAplicacoes_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void butFechar_Click(object sender, System.EventArgs e) {
            Close();
        }

        private void butInstalar_Click(object sender, System.EventArgs e) {
            // Both flags are stored as "True"/"False" strings, which the Load handler turns back
            // into booleans with Convert.ToBoolean.
            MainMod.SaveSetting(this, "optInternet", optInternet.Checked.ToString());
            MainMod.SaveSetting(this, "optFicheiro", optFicheiro.Checked.ToString());

            if (optInternet.Checked) {
                // The form is repainted at once so the marquee shows, because the call below
                // returns before the download ends and only the completion handler hides the bar.
                pgBar.Visible = true;
                Refresh();
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                wsLicencas ws = new wsLicencas();
                ws.AplicacoesImagensAsync(0);
                ws.AplicacoesImagensCompleted += new AplicacoesImagensCompletedEventHandler(w_AplicacoesImagensCompleted);
            } else {
                if (optFicheiro.Checked) {
                    openFileDialog1.DefaultExt = ".xml";
                    openFileDialog1.FileName = "HaspServiceAplic.xml";
                    openFileDialog1.Filter = "Aplicações|HaspServiceAplic.xml";
                    DialogResult escolha = openFileDialog1.ShowDialog();
                    if (escolha == DialogResult.OK) {
                        int t = Efun.Alert("<b><center>Confirma a Actualização?", "Actualizar Lista", 230, new string[] { "Não", "Sim" });
                        // The list is replaced only when the alert returns 2; any other answer
                        // leaves the form open with nothing changed.
                        if (t == 2) {
                            System.Data.DataSet DS = new System.Data.DataSet();
                            DS.ReadXml(openFileDialog1.FileName);
                            MainMod.ActLista(DS);
                            DialogResult = DialogResult.OK;
                        }
                    }
                }
            }
        }

        private void w_AplicacoesImagensCompleted(object sender, AplicacoesImagensCompletedEventArgs e) {
            // On failure the bar is hidden and the message shown, but DialogResult stays unset, so
            // the user can try again.
            if (e.Error != null) {
                pgBar.Visible = false;
                Efun.MsgBox(e.Error.Message, "Actualizar Lista Aplicações", "error");
                return;
            }
            MainMod.ActLista(e.Result);
            pgBar.Visible = false;
            DialogResult = DialogResult.OK;
        }

        private void formActualizarListaAplicacoes_Load(object sender, System.EventArgs e) {
            // The defaults of false and true select the file option when no setting has been saved
            // yet.
            optInternet.Checked = Convert.ToBoolean(MainMod.GetSetting(this, "optInternet", false));
            optFicheiro.Checked = Convert.ToBoolean(MainMod.GetSetting(this, "optFicheiro", true));
        }
    }
}
