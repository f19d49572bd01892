/*
 * Modal SQL Server settings dialog pre-filled from MainMod; OK and Cancel close it with the
 * matching DialogResult, and the internal controls let the caller read the edits.
 */
using System;
using System.Windows.Forms;

namespace LicencasFENLARIA
{
	public class formConfigura : Form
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
		private Label lblSQLServer;
		private Label lblSQLLogin;
		private Label lblSQLPassword;
		internal TextBox txtSQLServer;
		internal TextBox txtSQLLogin;
		internal TextBox txtSQLPassword;
		internal RadioButton radioSQL;
		internal RadioButton radioWindows;
		internal CheckBox chkArrancarAuto;
		private Button butOK;
		private Button butCancelar;

		private void InitializeComponent()
		{
			this.lblSQLServer = new System.Windows.Forms.Label();
			this.lblSQLLogin = new System.Windows.Forms.Label();
			this.lblSQLPassword = new System.Windows.Forms.Label();
			this.txtSQLServer = new System.Windows.Forms.TextBox();
			this.txtSQLLogin = new System.Windows.Forms.TextBox();
			this.txtSQLPassword = new System.Windows.Forms.TextBox();
			this.radioSQL = new System.Windows.Forms.RadioButton();
			this.radioWindows = new System.Windows.Forms.RadioButton();
			this.chkArrancarAuto = new System.Windows.Forms.CheckBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancelar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSQLServer
			// 
			this.lblSQLServer.AutoSize = true;
			this.lblSQLServer.Location = new System.Drawing.Point(12, 15);
			this.lblSQLServer.Name = "lblSQLServer";
			this.lblSQLServer.Size = new System.Drawing.Size(62, 13);
			this.lblSQLServer.TabIndex = 0;
			this.lblSQLServer.Text = "SQL Server";
			// 
			// txtSQLServer
			// 
			this.txtSQLServer.Location = new System.Drawing.Point(90, 12);
			this.txtSQLServer.MaxLength = 30;
			this.txtSQLServer.Name = "txtSQLServer";
			this.txtSQLServer.Size = new System.Drawing.Size(170, 20);
			this.txtSQLServer.TabIndex = 1;
			// 
			// radioSQL
			// 
			this.radioSQL.AutoSize = true;
			this.radioSQL.Checked = true;
			this.radioSQL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioSQL.Location = new System.Drawing.Point(90, 38);
			this.radioSQL.Name = "radioSQL";
			this.radioSQL.Size = new System.Drawing.Size(120, 17);
			this.radioSQL.TabIndex = 2;
			this.radioSQL.TabStop = true;
			this.radioSQL.Text = "Autenticação SQL";
			// 
			// radioWindows
			// 
			this.radioWindows.AutoSize = true;
			this.radioWindows.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioWindows.Location = new System.Drawing.Point(90, 58);
			this.radioWindows.Name = "radioWindows";
			this.radioWindows.Size = new System.Drawing.Size(140, 17);
			this.radioWindows.TabIndex = 3;
			this.radioWindows.Text = "Autenticação Windows";
			// 
			// lblSQLLogin
			// 
			this.lblSQLLogin.AutoSize = true;
			this.lblSQLLogin.Location = new System.Drawing.Point(12, 84);
			this.lblSQLLogin.Name = "lblSQLLogin";
			this.lblSQLLogin.Size = new System.Drawing.Size(33, 13);
			this.lblSQLLogin.TabIndex = 4;
			this.lblSQLLogin.Text = "Login";
			// 
			// txtSQLLogin
			// 
			this.txtSQLLogin.Location = new System.Drawing.Point(90, 81);
			this.txtSQLLogin.MaxLength = 50;
			this.txtSQLLogin.Name = "txtSQLLogin";
			this.txtSQLLogin.Size = new System.Drawing.Size(170, 20);
			this.txtSQLLogin.TabIndex = 5;
			// 
			// lblSQLPassword
			// 
			this.lblSQLPassword.AutoSize = true;
			this.lblSQLPassword.Location = new System.Drawing.Point(12, 110);
			this.lblSQLPassword.Name = "lblSQLPassword";
			this.lblSQLPassword.Size = new System.Drawing.Size(53, 13);
			this.lblSQLPassword.TabIndex = 6;
			this.lblSQLPassword.Text = "Password";
			// 
			// txtSQLPassword
			// 
			this.txtSQLPassword.Location = new System.Drawing.Point(90, 107);
			this.txtSQLPassword.MaxLength = 50;
			this.txtSQLPassword.Name = "txtSQLPassword";
			this.txtSQLPassword.PasswordChar = '*';
			this.txtSQLPassword.Size = new System.Drawing.Size(170, 20);
			this.txtSQLPassword.TabIndex = 7;
			// 
			// chkArrancarAuto
			// 
			this.chkArrancarAuto.AutoSize = true;
			this.chkArrancarAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkArrancarAuto.Location = new System.Drawing.Point(90, 133);
			this.chkArrancarAuto.Name = "chkArrancarAuto";
			this.chkArrancarAuto.Size = new System.Drawing.Size(150, 17);
			this.chkArrancarAuto.TabIndex = 8;
			this.chkArrancarAuto.Text = "Arrancar automaticamente";
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butOK.Location = new System.Drawing.Point(104, 160);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 9;
			this.butOK.Text = "&OK";
			// 
			// butCancelar
			// 
			this.butCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butCancelar.Location = new System.Drawing.Point(185, 160);
			this.butCancelar.Name = "butCancelar";
			this.butCancelar.Size = new System.Drawing.Size(75, 23);
			this.butCancelar.TabIndex = 10;
			this.butCancelar.Text = "&Cancelar";
			// 
			// formConfigura
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancelar;
			this.ClientSize = new System.Drawing.Size(272, 195);
			this.Controls.Add(this.lblSQLServer);
			this.Controls.Add(this.txtSQLServer);
			this.Controls.Add(this.radioSQL);
			this.Controls.Add(this.radioWindows);
			this.Controls.Add(this.lblSQLLogin);
			this.Controls.Add(this.txtSQLLogin);
			this.Controls.Add(this.lblSQLPassword);
			this.Controls.Add(this.txtSQLPassword);
			this.Controls.Add(this.chkArrancarAuto);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancelar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formConfigura";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configurações";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public formConfigura()
		{
			InitializeComponent();
			// Only the three text boxes are pre-filled, so the authentication choice and the
			// auto-start box keep their designer defaults.
			txtSQLServer.Text = MainMod.SQLServer;
			txtSQLLogin.Text = MainMod.SQLLogin;
			txtSQLPassword.Text = MainMod.SQLPassword;
		}
	}
}
