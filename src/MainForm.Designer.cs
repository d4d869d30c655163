namespace daldenia.PSXDTV {
    partial class MainForm {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyIconMenu;
        private System.Windows.Forms.ToolStripMenuItem exitMenu;
        private daldenia.PSXDTV.DTV.TVPlayView tvLiveView;
        private System.Windows.Forms.ToolStripMenuItem topMenuMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tvLiveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem epgMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reserveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private daldenia.PSXDTV.DTV.TVPlayView tvRecordView;
        private System.Windows.Forms.ContextMenuStrip initialIconMenu;
        private System.Windows.Forms.ToolStripMenuItem initialWizardMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitMenu2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem topMostMenuItem;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.topMenuMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tvLiveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.epgMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reserveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.topMostMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.initialIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.initialWizardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenu2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tvRecordView = new daldenia.PSXDTV.DTV.TVPlayView();
            this.tvLiveView = new daldenia.PSXDTV.DTV.TVPlayView();
            this.notifyIconMenu.SuspendLayout();
            this.initialIconMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewParentPanel
            // 
            this.viewParentPanel.Size = new System.Drawing.Size(733, 475);
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "PureSpace";
            this.notifyIcon.Visible = true;
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // notifyIconMenu
            // 
            this.notifyIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topMenuMenuItem,
            this.tvLiveMenuItem,
            this.epgMenuItem,
            this.recordMenuItem,
            this.reserveMenuItem,
            this.toolStripMenuItem3,
            this.topMostMenuItem,
            this.toolStripMenuItem1,
            this.exitMenu});
            this.notifyIconMenu.Name = "notifyIconMenu";
            this.notifyIconMenu.Size = new System.Drawing.Size(161, 170);
            this.notifyIconMenu.Opening += new System.ComponentModel.CancelEventHandler(this.notifyIconMenu_Opening);
            // 
            // topMenuMenuItem
            // 
            this.topMenuMenuItem.Name = "topMenuMenuItem";
            this.topMenuMenuItem.Size = new System.Drawing.Size(160, 22);
            this.topMenuMenuItem.Text = "トップメニュー";
            this.topMenuMenuItem.Click += new System.EventHandler(this.topMenuMenuItem_Click);
            // 
            // tvLiveMenuItem
            // 
            this.tvLiveMenuItem.Name = "tvLiveMenuItem";
            this.tvLiveMenuItem.Size = new System.Drawing.Size(160, 22);
            this.tvLiveMenuItem.Text = "テレビ視聴";
            this.tvLiveMenuItem.Click += new System.EventHandler(this.tvLiveMenuItem_Click);
            // 
            // epgMenuItem
            // 
            this.epgMenuItem.Name = "epgMenuItem";
            this.epgMenuItem.Size = new System.Drawing.Size(160, 22);
            this.epgMenuItem.Text = "番組表";
            this.epgMenuItem.Click += new System.EventHandler(this.epgMenuItem_Click);
            // 
            // recordMenuItem
            // 
            this.recordMenuItem.Name = "recordMenuItem";
            this.recordMenuItem.Size = new System.Drawing.Size(160, 22);
            this.recordMenuItem.Text = "録画番組";
            this.recordMenuItem.Click += new System.EventHandler(this.recordMenuItem_Click);
            // 
            // reserveMenuItem
            // 
            this.reserveMenuItem.Name = "reserveMenuItem";
            this.reserveMenuItem.Size = new System.Drawing.Size(160, 22);
            this.reserveMenuItem.Text = "予約確認";
            this.reserveMenuItem.Click += new System.EventHandler(this.reserveMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(157, 6);
            // 
            // topMostMenuItem
            // 
            this.topMostMenuItem.Name = "topMostMenuItem";
            this.topMostMenuItem.Size = new System.Drawing.Size(160, 22);
            this.topMostMenuItem.Text = "最前面に表示";
            this.topMostMenuItem.Click += new System.EventHandler(this.topMostMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(157, 6);
            // 
            // exitMenu
            // 
            this.exitMenu.Name = "exitMenu";
            this.exitMenu.Size = new System.Drawing.Size(160, 22);
            this.exitMenu.Text = "終了";
            this.exitMenu.Click += new System.EventHandler(this.exitMenu_Click);
            // 
            // initialIconMenu
            // 
            this.initialIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.initialWizardMenuItem,
            this.toolStripMenuItem2,
            this.exitMenu2});
            this.initialIconMenu.Name = "initialIconMenu";
            this.initialIconMenu.Size = new System.Drawing.Size(237, 54);
            // 
            // initialWizardMenuItem
            // 
            this.initialWizardMenuItem.Name = "initialWizardMenuItem";
            this.initialWizardMenuItem.Size = new System.Drawing.Size(236, 22);
            this.initialWizardMenuItem.Text = "TV初期設定ウィザードを開始";
            this.initialWizardMenuItem.Click += new System.EventHandler(this.initialWizardMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(233, 6);
            // 
            // exitMenu2
            // 
            this.exitMenu2.Name = "exitMenu2";
            this.exitMenu2.Size = new System.Drawing.Size(236, 22);
            this.exitMenu2.Text = "終了";
            this.exitMenu2.Click += new System.EventHandler(this.exitMenu_Click);
            // 
            // tvRecordView
            // 
            this.tvRecordView.BaseBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.tvRecordView.Location = new System.Drawing.Point(246, 120);
            this.tvRecordView.Name = "tvRecordView";
            this.tvRecordView.Size = new System.Drawing.Size(139, 103);
            this.tvRecordView.SizeRatio = 0F;
            this.tvRecordView.TabIndex = 0;
            this.tvRecordView.TabStop = false;
            this.tvRecordView.Tag = "lower";
            this.tvRecordView.Visible = false;
            // 
            // tvLiveView
            // 
            this.tvLiveView.BaseBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.tvLiveView.Location = new System.Drawing.Point(52, 120);
            this.tvLiveView.Name = "tvLiveView";
            this.tvLiveView.Size = new System.Drawing.Size(139, 103);
            this.tvLiveView.SizeRatio = 0F;
            this.tvLiveView.TabIndex = 0;
            this.tvLiveView.TabStop = false;
            this.tvLiveView.Tag = "lower";
            this.tvLiveView.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(733, 475);
            this.Controls.Add(this.tvRecordView);
            this.Controls.Add(this.tvLiveView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "PureSpace TV";
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TVViewForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TVViewForm_FormClosing);
            this.Controls.SetChildIndex(this.viewParentPanel, 0);
            this.Controls.SetChildIndex(this.tvLiveView, 0);
            this.Controls.SetChildIndex(this.tvRecordView, 0);
            this.notifyIconMenu.ResumeLayout(false);
            this.initialIconMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
