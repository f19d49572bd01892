using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WinJalridorLib
{
	public class formAlert : Form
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
		private Label lblMensagem;
		private FlowLayoutPanel panelOpcoes;

		private void InitializeComponent()
		{
			this.lblMensagem = new System.Windows.Forms.Label();
			this.panelOpcoes = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// lblMensagem
			// 
			this.lblMensagem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMensagem.Location = new System.Drawing.Point(0, 0);
			this.lblMensagem.Name = "lblMensagem";
			this.lblMensagem.Padding = new System.Windows.Forms.Padding(6);
			this.lblMensagem.Size = new System.Drawing.Size(200, 52);
			this.lblMensagem.TabIndex = 0;
			// 
			// panelOpcoes
			// 
			this.panelOpcoes.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelOpcoes.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.panelOpcoes.Location = new System.Drawing.Point(0, 52);
			this.panelOpcoes.Name = "panelOpcoes";
			this.panelOpcoes.Size = new System.Drawing.Size(200, 33);
			this.panelOpcoes.TabIndex = 1;
			// 
			// formAlert
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(200, 85);
			this.Controls.Add(this.lblMensagem);
			this.Controls.Add(this.panelOpcoes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formAlert";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion

		int opcaoEscolhida = 0;

		public formAlert()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the message with one button per option, in order, and returns the 1-based
		/// position of the button pressed, or 0 when the dialog is closed without one. "&lt;b&gt;"
		/// shows the message bold and "&lt;center&gt;" centred.
		/// </summary>
		public int Alert(string mensagem, string titulo, int width, string[] opcoes)
		{
			Text = titulo;
			Width = width;
			if (mensagem.Contains("<b>"))
			{
				lblMensagem.Font = new Font(lblMensagem.Font, FontStyle.Bold);
			}
			lblMensagem.TextAlign = mensagem.Contains("<center>") ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
			lblMensagem.Text = Regex.Replace(mensagem, "<[^>]*>", "");

			// The panel flows right to left, so the buttons are added from the last option.
			for (int i = opcoes.Length - 1; i >= 0; i--)
			{
				Button butOpcao = new Button();
				butOpcao.FlatStyle = FlatStyle.Flat;
				butOpcao.Text = opcoes[i];
				butOpcao.Tag = i + 1;
				butOpcao.Click += new EventHandler(butOpcao_Click);
				panelOpcoes.Controls.Add(butOpcao);
			}
			// Options that don't fit in one row wrap onto more: the panel and the form grow to show them all.
			int alturaOpcoes = panelOpcoes.GetPreferredSize(new Size(panelOpcoes.Width, 0)).Height;
			if (alturaOpcoes > panelOpcoes.Height)
			{
				Height += alturaOpcoes - panelOpcoes.Height;
				panelOpcoes.Height = alturaOpcoes;
			}

			ShowDialog();
			return opcaoEscolhida;
		}

		private void butOpcao_Click(object sender, EventArgs e)
		{
			opcaoEscolhida = (int)((Button)sender).Tag;
			Close();
		}
	}
}
