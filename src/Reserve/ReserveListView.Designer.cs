namespace daldenia.PSXDTV.Reserve
{
	partial class ReserveListView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		private void InitializeComponent()
		{
			this.reserveList = new daldenia.PSResourceLib.Controls.PSListBox();
			this.reserveHeader = new daldenia.PSResourceLib.Controls.PSHeader();
			this.inputInfoBar = new daldenia.PSResourceLib.Controls.PSInputInfoBar();
			this.baseLayout = new daldenia.PSResourceLib.Controls.PSMappedLayoutPanel();
			this.sideTVPlayer = new daldenia.PSXDTV.Controls.SideTVPlayer();
			this.toggleViewAreaButton = new daldenia.PSResourceLib.Controls.PSImageCheckButton();
			this.hddRemainTimeLabel = new daldenia.PSXDTV.Controls.HddRemainTimeLabel();
			this.hddSpaceBar = new daldenia.PSResourceLib.Controls.PSHddSpaceBar();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psClockLabel1 = new daldenia.PSResourceLib.Controls.PSClockLabel();
			this.reserveList.SuspendLayout();
			this.baseLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// reserveList
			// 
			this.reserveList.Controls.Add(this.reserveHeader);
			this.reserveList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.reserveList.HasViewMode = false;
			this.reserveList.Location = new System.Drawing.Point(0, 0);
			this.reserveList.Name = "reserveList";
			this.reserveList.ResourceName = "ListBoxView";
			this.reserveList.Selectable = true;
			this.reserveList.Size = new System.Drawing.Size(680, 346);
			this.reserveList.TabIndex = 11;
			this.baseLayout.SetTablePosition(this.reserveList, daldenia.PSResourceLib.Controls.ControlAlignment.Fill);
			this.reserveList.Visible = false;
			this.reserveList.SelectionChanged += new System.EventHandler(this.reserveList_SelectionChanged);
			this.reserveList.SelectionDetected += new System.EventHandler(this.reserveList_SelectionDetected);
			// 
			// reserveHeader
			// 
			this.reserveHeader.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.reserveHeader.Location = new System.Drawing.Point(0, 0);
			this.reserveHeader.Name = "reserveHeader";
			this.reserveHeader.ResourceName = "HeaderView";
			this.reserveHeader.Selectable = false;
			this.reserveHeader.Size = new System.Drawing.Size(661, 29);
			this.reserveHeader.TabIndex = 26;
			this.reserveHeader.Text = "psHeader1";
			// 
			// inputInfoBar
			// 
			this.inputInfoBar.Infos = new daldenia.PSResourceLib.Controls.InputInfoData[0];
			this.inputInfoBar.Location = new System.Drawing.Point(16, 497);
			this.inputInfoBar.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.inputInfoBar.Name = "inputInfoBar";
			this.inputInfoBar.Selectable = false;
			this.inputInfoBar.Size = new System.Drawing.Size(928, 36);
			this.inputInfoBar.TabIndex = 9;
			this.inputInfoBar.InputInfoDataClicked += new daldenia.PSResourceLib.Controls.InputInfoBarEventHandler(this.inputInfoBar_InputInfoDataClicked);
			// 
			// baseLayout
			// 
			this.baseLayout.Controls.Add(this.sideTVPlayer);
			this.baseLayout.Controls.Add(this.reserveList);
			this.baseLayout.InnerMapOffset = new System.Windows.Forms.Padding(0, 0, 200, 0);
			this.baseLayout.Location = new System.Drawing.Point(40, 122);
			this.baseLayout.Name = "baseLayout";
			this.baseLayout.Size = new System.Drawing.Size(880, 346);
			this.baseLayout.TabIndex = 17;
			this.baseLayout.TabStop = true;
			// 
			// sideTVPlayer
			// 
			this.baseLayout.SetAlignmentMargin(this.sideTVPlayer, new System.Windows.Forms.Padding(12, 0, 0, 0));
			this.sideTVPlayer.BaseBounds = new System.Drawing.Rectangle(692, 0, 188, 346);
			this.sideTVPlayer.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.sideTVPlayer.Location = new System.Drawing.Point(692, 0);
			this.sideTVPlayer.Margin = new System.Windows.Forms.Padding(0);
			this.sideTVPlayer.Name = "sideTVPlayer";
			this.sideTVPlayer.Size = new System.Drawing.Size(188, 346);
			this.sideTVPlayer.SizeRatio = 1F;
			this.sideTVPlayer.TabIndex = 0;
			this.baseLayout.SetTablePosition(this.sideTVPlayer, daldenia.PSResourceLib.Controls.ControlAlignment.Right);
			this.sideTVPlayer.TabStop = false;
			// 
			// toggleViewAreaButton
			// 
			this.toggleViewAreaButton.Checked = true;
			this.toggleViewAreaButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.toggleViewAreaButton.Location = new System.Drawing.Point(862, 85);
			this.toggleViewAreaButton.Name = "toggleViewAreaButton";
			this.toggleViewAreaButton.ResourceName = "toggleViewAreaButton";
			this.toggleViewAreaButton.Selectable = false;
			this.toggleViewAreaButton.Size = new System.Drawing.Size(60, 24);
			this.toggleViewAreaButton.TabIndex = 18;
			this.toggleViewAreaButton.TabStop = false;
			this.toggleViewAreaButton.Click += new System.EventHandler(this.toggleViewAreaButton_Click);
			// 
			// hddRemainTimeLabel
			// 
			this.hddRemainTimeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.hddRemainTimeLabel.ForeColor = System.Drawing.Color.White;
			this.hddRemainTimeLabel.Location = new System.Drawing.Point(423, 85);
			this.hddRemainTimeLabel.Name = "hddRemainTimeLabel";
			this.hddRemainTimeLabel.Selectable = false;
			this.hddRemainTimeLabel.Size = new System.Drawing.Size(61, 24);
			this.hddRemainTimeLabel.TabIndex = 30;
			this.hddRemainTimeLabel.Text = " 0:00";
			this.hddRemainTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hddSpaceBar
			// 
			this.hddSpaceBar.Drives = null;
			this.hddSpaceBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.hddSpaceBar.Location = new System.Drawing.Point(522, 90);
			this.hddSpaceBar.Name = "hddSpaceBar";
			this.hddSpaceBar.ResourceName = "HddBar";
			this.hddSpaceBar.SafeFreeSpace = 0L;
			this.hddSpaceBar.Selectable = false;
			this.hddSpaceBar.Size = new System.Drawing.Size(278, 14);
			this.hddSpaceBar.TabIndex = 29;
			this.hddSpaceBar.Text = "hddSpaceBar1";
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel3.ForeColor = System.Drawing.Color.White;
			this.psLabel3.Location = new System.Drawing.Point(342, 85);
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new System.Drawing.Size(76, 24);
			this.psLabel3.TabIndex = 27;
			this.psLabel3.Text = "録画残量";
			this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// psClockLabel1
			// 
			this.psClockLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psClockLabel1.ForeColor = System.Drawing.Color.White;
			this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
			this.psClockLabel1.Name = "psClockLabel1";
			this.psClockLabel1.Selectable = false;
			this.psClockLabel1.Size = new System.Drawing.Size(162, 20);
			this.psClockLabel1.TabIndex = 31;
			// 
			// ReserveListView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.psClockLabel1);
			this.Controls.Add(this.hddRemainTimeLabel);
			this.Controls.Add(this.hddSpaceBar);
			this.Controls.Add(this.psLabel3);
			this.Controls.Add(this.toggleViewAreaButton);
			this.Controls.Add(this.baseLayout);
			this.Controls.Add(this.inputInfoBar);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "ReserveListView";
			this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
			this.Size = new System.Drawing.Size(960, 540);
			this.reserveList.ResumeLayout(false);
			this.baseLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSListBox reserveList;
		private daldenia.PSResourceLib.Controls.PSInputInfoBar inputInfoBar;
		private daldenia.PSResourceLib.Controls.PSMappedLayoutPanel baseLayout;
		private daldenia.PSXDTV.Controls.SideTVPlayer sideTVPlayer;
		private daldenia.PSResourceLib.Controls.PSImageCheckButton toggleViewAreaButton;
		private daldenia.PSXDTV.Controls.HddRemainTimeLabel hddRemainTimeLabel;
		private daldenia.PSResourceLib.Controls.PSHddSpaceBar hddSpaceBar;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel3;
		private daldenia.PSResourceLib.Controls.PSClockLabel psClockLabel1;
		private daldenia.PSResourceLib.Controls.PSHeader reserveHeader;
	}
}
