namespace daldenia.PSXDTV.TopMenu
{
	partial class TopMenuView
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.tvLiveBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.epgBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.tvReserveBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.settingBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.backPSBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.liveOwnerPanel = new daldenia.PSResourceLib.Controls.PSPanel();
			this.tvRecordBut = new daldenia.PSResourceLib.Controls.PSButton();
			this.pushInfoTab = new daldenia.PSResourceLib.Controls.PSTabHeader();
			this.pushInfoView = new daldenia.PSResourceLib.Controls.PSListBox();
			this.SuspendLayout();
			// 
			// tvLiveBut
			// 
			this.tvLiveBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.tvLiveBut.Icon = null;
			this.tvLiveBut.Location = new System.Drawing.Point(0, 89);
			this.tvLiveBut.Name = "tvLiveBut";
			this.tvLiveBut.ResourceName = "TopMenu/live";
			this.tvLiveBut.Selectable = true;
			this.tvLiveBut.Size = new System.Drawing.Size(458, 60);
			this.tvLiveBut.TabIndex = 0;
			this.tvLiveBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tvLiveBut.Click += new System.EventHandler(this.tvLiveBut_Click);
			this.tvLiveBut.Enter += new System.EventHandler(this.tvLiveBut_Enter);
			// 
			// epgBut
			// 
			this.epgBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.epgBut.Icon = null;
			this.epgBut.Location = new System.Drawing.Point(0, 149);
			this.epgBut.Name = "epgBut";
			this.epgBut.ResourceName = "TopMenu/epg";
			this.epgBut.Selectable = true;
			this.epgBut.Size = new System.Drawing.Size(458, 60);
			this.epgBut.TabIndex = 1;
			this.epgBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.epgBut.Click += new System.EventHandler(this.epgBut_Click);
			this.epgBut.Enter += new System.EventHandler(this.epgBut_Enter);
			// 
			// tvReserveBut
			// 
			this.tvReserveBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.tvReserveBut.Icon = null;
			this.tvReserveBut.Location = new System.Drawing.Point(0, 269);
			this.tvReserveBut.Name = "tvReserveBut";
			this.tvReserveBut.ResourceName = "TopMenu/reserve";
			this.tvReserveBut.Selectable = true;
			this.tvReserveBut.Size = new System.Drawing.Size(458, 60);
			this.tvReserveBut.TabIndex = 3;
			this.tvReserveBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tvReserveBut.Click += new System.EventHandler(this.tvReserveBut_Click);
			this.tvReserveBut.Enter += new System.EventHandler(this.tvReserveBut_Enter);
			// 
			// settingBut
			// 
			this.settingBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.settingBut.Icon = null;
			this.settingBut.Location = new System.Drawing.Point(0, 329);
			this.settingBut.Name = "settingBut";
			this.settingBut.ResourceName = "TopMenu/setting";
			this.settingBut.Selectable = true;
			this.settingBut.Size = new System.Drawing.Size(458, 60);
			this.settingBut.TabIndex = 4;
			this.settingBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.settingBut.Click += new System.EventHandler(this.settingBut_Click);
			// 
			// backPSBut
			// 
			this.backPSBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.backPSBut.Icon = null;
			this.backPSBut.Location = new System.Drawing.Point(0, 389);
			this.backPSBut.Name = "backPSBut";
			this.backPSBut.ResourceName = "TopMenu/backPS";
			this.backPSBut.Selectable = true;
			this.backPSBut.Size = new System.Drawing.Size(458, 60);
			this.backPSBut.TabIndex = 5;
			this.backPSBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.backPSBut.Click += new System.EventHandler(this.backPSBut_Click);
			this.backPSBut.Enter += new System.EventHandler(this.backPSBut_Enter);
			// 
			// liveOwnerPanel
			// 
			this.liveOwnerPanel.BackgroundImage = null;
			this.liveOwnerPanel.Location = new System.Drawing.Point(595, 48);
			this.liveOwnerPanel.Margin = new System.Windows.Forms.Padding(0);
			this.liveOwnerPanel.Name = "liveOwnerPanel";
			this.liveOwnerPanel.NoResizeUpdateLock = true;
			this.liveOwnerPanel.Size = new System.Drawing.Size(176, 99);
			this.liveOwnerPanel.TabIndex = 6;
			this.liveOwnerPanel.TabStop = true;
			// 
			// tvRecordBut
			// 
			this.tvRecordBut.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.tvRecordBut.Icon = null;
			this.tvRecordBut.Location = new System.Drawing.Point(0, 209);
			this.tvRecordBut.Name = "tvRecordBut";
			this.tvRecordBut.ResourceName = "TopMenu/record";
			this.tvRecordBut.Selectable = true;
			this.tvRecordBut.Size = new System.Drawing.Size(458, 60);
			this.tvRecordBut.TabIndex = 2;
			this.tvRecordBut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tvRecordBut.Click += new System.EventHandler(this.tvRecordBut_Click);
			this.tvRecordBut.Enter += new System.EventHandler(this.tvRecordBut_Enter);
			// 
			// pushInfoTab
			// 
			this.pushInfoTab.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.pushInfoTab.Location = new System.Drawing.Point(460, 186);
			this.pushInfoTab.Name = "pushInfoTab";
			this.pushInfoTab.Selectable = false;
			this.pushInfoTab.Size = new System.Drawing.Size(447, 30);
			this.pushInfoTab.TabIndex = 7;
			this.pushInfoTab.SelectedIndexChanged += new System.EventHandler(this.pushInfoTab_SelectedIndexChanged);
			// 
			// pushInfoView
			// 
			this.pushInfoView.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.pushInfoView.HasViewMode = false;
			this.pushInfoView.Location = new System.Drawing.Point(468, 227);
			this.pushInfoView.Name = "pushInfoView";
			this.pushInfoView.Selectable = true;
			this.pushInfoView.Size = new System.Drawing.Size(430, 260);
			this.pushInfoView.TabIndex = 6;
			this.pushInfoView.SelectionDetected += new System.EventHandler(this.pushInfoView_SelectionDetected);
			this.pushInfoView.Leave += new System.EventHandler(this.pushInfoView_Leave);
			// 
			// TopMenuView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.pushInfoTab);
			this.Controls.Add(this.liveOwnerPanel);
			this.Controls.Add(this.pushInfoView);
			this.Controls.Add(this.settingBut);
			this.Controls.Add(this.backPSBut);
			this.Controls.Add(this.tvLiveBut);
			this.Controls.Add(this.tvRecordBut);
			this.Controls.Add(this.epgBut);
			this.Controls.Add(this.tvReserveBut);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "TopMenuView";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.Size = new System.Drawing.Size(960, 540);
			this.ResumeLayout(false);
		}

		private daldenia.PSResourceLib.Controls.PSButton tvLiveBut;
		private daldenia.PSResourceLib.Controls.PSButton epgBut;
		private daldenia.PSResourceLib.Controls.PSButton tvReserveBut;
		private daldenia.PSResourceLib.Controls.PSButton settingBut;
		private daldenia.PSResourceLib.Controls.PSButton backPSBut;
		private daldenia.PSResourceLib.Controls.PSListBox pushInfoView;
		private daldenia.PSResourceLib.Controls.PSPanel liveOwnerPanel;
		private daldenia.PSResourceLib.Controls.PSButton tvRecordBut;
		private daldenia.PSResourceLib.Controls.PSTabHeader pushInfoTab;
	}
}
