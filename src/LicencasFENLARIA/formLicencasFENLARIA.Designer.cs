namespace LicencasFENLARIA
{
    partial class formLicencasFENLARIA
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formLicencasFENLARIA));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuOpcoes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConfiguracoes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInstalarLic = new System.Windows.Forms.ToolStripMenuItem();
            this.actualizarListaAplicaçõesInternetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFechar = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labelObservacoes = new System.Windows.Forms.ToolStripStatusLabel();
            this.treeLicenca = new System.Windows.Forms.TreeView();
            this.imageListAplicacoes = new System.Windows.Forms.ImageList(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.butStartStop = new System.Windows.Forms.Button();
            this.butRefresh = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.iniciarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pararToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this.timerServico = new System.Windows.Forms.Timer(this.components);
            this.timerContagem = new System.Windows.Forms.Timer(this.components);
            this.timerFicha = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshLic = new System.Windows.Forms.Timer(this.components);
            this.picHasp = new System.Windows.Forms.PictureBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHasp)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpcoes});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(334, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuOpcoes
            // 
            this.mnuOpcoes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuConfiguracoes,
            this.mnuInstalarLic,
            this.actualizarListaAplicaçõesInternetToolStripMenuItem,
            this.mnuFechar});
            this.mnuOpcoes.Name = "mnuOpcoes";
            this.mnuOpcoes.Size = new System.Drawing.Size(59, 20);
            this.mnuOpcoes.Text = "Opções";
            // 
            // mnuConfiguracoes
            // 
            this.mnuConfiguracoes.Name = "mnuConfiguracoes";
            this.mnuConfiguracoes.Size = new System.Drawing.Size(213, 22);
            this.mnuConfiguracoes.Text = "&Configurações";
            this.mnuConfiguracoes.Click += new System.EventHandler(this.mnuConfiguracoes_Click);
            // 
            // mnuInstalarLic
            // 
            this.mnuInstalarLic.Name = "mnuInstalarLic";
            this.mnuInstalarLic.Size = new System.Drawing.Size(213, 22);
            this.mnuInstalarLic.Text = "&Instalar Licença";
            this.mnuInstalarLic.Click += new System.EventHandler(this.mnuInstalarLic_Click);
            // 
            // actualizarListaAplicaçõesInternetToolStripMenuItem
            // 
            this.actualizarListaAplicaçõesInternetToolStripMenuItem.Name = "actualizarListaAplicaçõesInternetToolStripMenuItem";
            this.actualizarListaAplicaçõesInternetToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.actualizarListaAplicaçõesInternetToolStripMenuItem.Text = "Actualizar Lista Aplicações";
            this.actualizarListaAplicaçõesInternetToolStripMenuItem.Click += new System.EventHandler(this.actualizarListaAplicaçõesInternetToolStripMenuItem_Click);
            // 
            // mnuFechar
            // 
            this.mnuFechar.Name = "mnuFechar";
            this.mnuFechar.Size = new System.Drawing.Size(213, 22);
            this.mnuFechar.Text = "&Fechar";
            this.mnuFechar.Click += new System.EventHandler(this.mnuFechar_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelObservacoes});
            this.statusStrip1.Location = new System.Drawing.Point(0, 378);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(334, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // labelObservacoes
            // 
            this.labelObservacoes.Name = "labelObservacoes";
            this.labelObservacoes.Size = new System.Drawing.Size(0, 17);
            // 
            // treeLicenca
            // 
            this.treeLicenca.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeLicenca.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeLicenca.ImageIndex = 0;
            this.treeLicenca.ImageList = this.imageListAplicacoes;
            this.treeLicenca.Location = new System.Drawing.Point(0, 63);
            this.treeLicenca.Name = "treeLicenca";
            this.treeLicenca.SelectedImageIndex = 0;
            this.treeLicenca.ShowRootLines = false;
            this.treeLicenca.Size = new System.Drawing.Size(334, 312);
            this.treeLicenca.TabIndex = 2;
            this.treeLicenca.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeLicenca_BeforeSelect);
            // 
            // imageListAplicacoes
            // 
            this.imageListAplicacoes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListAplicacoes.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListAplicacoes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Refresh.ico");
            this.imageList1.Images.SetKeyName(1, "start service.ICO");
            this.imageList1.Images.SetKeyName(2, "stop service.ICO");
            // 
            // butStartStop
            // 
            this.butStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butStartStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butStartStop.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butStartStop.ImageIndex = 2;
            this.butStartStop.ImageList = this.imageList1;
            this.butStartStop.Location = new System.Drawing.Point(191, 31);
            this.butStartStop.Name = "butStartStop";
            this.butStartStop.Size = new System.Drawing.Size(68, 26);
            this.butStartStop.TabIndex = 3;
            this.butStartStop.Text = "&Iniciar";
            this.butStartStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butStartStop.UseVisualStyleBackColor = true;
            this.butStartStop.Click += new System.EventHandler(this.butStartStop_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butRefresh.ImageIndex = 0;
            this.butRefresh.ImageList = this.imageList1;
            this.butRefresh.Location = new System.Drawing.Point(265, 31);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(69, 26);
            this.butRefresh.TabIndex = 4;
            this.butRefresh.Text = "&Refresh";
            this.butRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butRefresh.UseVisualStyleBackColor = true;
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Hasp Service 3";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iniciarToolStripMenuItem,
            this.pararToolStripMenuItem,
            this.sairToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(107, 70);
            // 
            // iniciarToolStripMenuItem
            // 
            this.iniciarToolStripMenuItem.Name = "iniciarToolStripMenuItem";
            this.iniciarToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.iniciarToolStripMenuItem.Text = "Iniciar";
            this.iniciarToolStripMenuItem.Click += new System.EventHandler(this.iniciarToolStripMenuItem_Click);
            // 
            // pararToolStripMenuItem
            // 
            this.pararToolStripMenuItem.Name = "pararToolStripMenuItem";
            this.pararToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.pararToolStripMenuItem.Text = "Parar";
            this.pararToolStripMenuItem.Click += new System.EventHandler(this.pararToolStripMenuItem_Click);
            // 
            // sairToolStripMenuItem
            // 
            this.sairToolStripMenuItem.Name = "sairToolStripMenuItem";
            this.sairToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.sairToolStripMenuItem.Text = "Sair";
            this.sairToolStripMenuItem.Click += new System.EventHandler(this.sairToolStripMenuItem_Click);
            // 
            // serviceController1
            // 
            this.serviceController1.ServiceName = "JALRIDORLicencas";
            // 
            // timerServico
            // 
            this.timerServico.Enabled = true;
            this.timerServico.Interval = 3000;
            this.timerServico.Tick += new System.EventHandler(this.timerServico_Tick);
            // 
            // timerContagem
            // 
            this.timerContagem.Enabled = true;
            this.timerContagem.Interval = 60000;
            this.timerContagem.Tick += new System.EventHandler(this.timerContagem_Tick);
            // 
            // timerFicha
            // 
            this.timerFicha.Enabled = true;
            this.timerFicha.Interval = 3000;
            this.timerFicha.Tick += new System.EventHandler(this.timerFicha_Tick);
            // 
            // timerRefreshLic
            // 
            this.timerRefreshLic.Enabled = true;
            this.timerRefreshLic.Interval = 50000;
            this.timerRefreshLic.Tick += new System.EventHandler(this.timerRefreshLic_Tick);
            // 
            // picHasp
            // 
            this.picHasp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picHasp.Location = new System.Drawing.Point(0, 27);
            this.picHasp.Name = "picHasp";
            this.picHasp.Size = new System.Drawing.Size(185, 30);
            this.picHasp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picHasp.TabIndex = 5;
            this.picHasp.TabStop = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // formLicencasFENLARIA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 400);
            this.ControlBox = false;
            this.Controls.Add(this.picHasp);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.butRefresh);
            this.Controls.Add(this.butStartStop);
            this.Controls.Add(this.treeLicenca);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(296, 170);
            this.Name = "formLicencasFENLARIA";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Hasp Service 3";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.formLicencasFENLARIA_Load);
            this.Resize += new System.EventHandler(this.formLicencasFENLARIA_Resize);
            this.LocationChanged += new System.EventHandler(this.formLicencasFENLARIA_LocationChanged);
            this.ResizeEnd += new System.EventHandler(this.formLicencasFENLARIA_ResizeEnd);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHasp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuOpcoes;
        private System.Windows.Forms.ToolStripMenuItem mnuConfiguracoes;
        private System.Windows.Forms.ToolStripMenuItem mnuInstalarLic;
        private System.Windows.Forms.ToolStripMenuItem mnuFechar;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TreeView treeLicenca;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button butStartStop;
        private System.Windows.Forms.Button butRefresh;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem sairToolStripMenuItem;
        private System.ServiceProcess.ServiceController serviceController1;
        private System.Windows.Forms.Timer timerServico;
        private System.Windows.Forms.ToolStripMenuItem iniciarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pararToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListAplicacoes;
        private System.Windows.Forms.Timer timerContagem;
        private System.Windows.Forms.ToolStripStatusLabel labelObservacoes;
        private System.Windows.Forms.Timer timerFicha;
        private System.Windows.Forms.ToolStripMenuItem actualizarListaAplicaçõesInternetToolStripMenuItem;
        private System.Windows.Forms.Timer timerRefreshLic;
        private System.Windows.Forms.PictureBox picHasp;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
