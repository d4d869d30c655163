using System;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.EPG
{
	partial class EPGView
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.psClockLabel1 = new PSClockLabel();
			this.prevDayButton = new PSImageButton();
			this.nextDayButton = new PSImageButton();
			this.dateSelectButton = new PSButton();
			this.zoomOutButton = new PSImageButton();
			this.zoomButton = new PSImageButton();
			this.zoomInButton = new PSImageButton();
			this.psLabel2 = new PSLabel();
			this.sideTVPlayer = new SideTVPlayer();
			this.epgViewControl = new EPGViewControl();
			this.epgServiceHeader = new EPGServiceHeader();
			this.epgTimeHeader = new EPGTimeHeader();
			this.psMappedLayoutPanel1 = new PSMappedLayoutPanel();
			this.baseLayout = new PSMappedLayoutPanel();
			this.timeScrollBar = new PSVScrollBar();
			this.serviceScrollBar = new PSHScrollBar();
			this.inputInfoBar = new PSInputInfoBar();
			this.toggleViewAreaButton = new PSImageCheckButton();
			this.hddSpaceBar = new PSHddSpaceBar();
			this.hddRemainTimeLabel = new HddRemainTimeLabel();
			this.psMappedLayoutPanel1.SuspendLayout();
			this.baseLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// timeScrollBar
			// 
			this.psMappedLayoutPanel1.SetAlignmentMargin(this.timeScrollBar, new System.Windows.Forms.Padding(4, 0, 0, 0));
			this.timeScrollBar.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.timeScrollBar.LargeChange = 0;
			this.timeScrollBar.Location = new System.Drawing.Point(672, 40);
			this.timeScrollBar.Margin = new System.Windows.Forms.Padding(0);
			this.timeScrollBar.Maximum = 0;
			this.timeScrollBar.Minimum = 0;
			this.timeScrollBar.Name = "timeScrollBar";
			this.timeScrollBar.ResourceName = "VScrollBarView";
			this.timeScrollBar.Selectable = false;
			this.timeScrollBar.Size = new System.Drawing.Size(8, 294);
			this.timeScrollBar.SmallChange = 0;
			this.timeScrollBar.TabIndex = 10;
			this.psMappedLayoutPanel1.SetTablePosition(this.timeScrollBar, daldenia.PSResourceLib.Controls.ControlAlignment.Right);
			this.timeScrollBar.TabStop = false;
			this.timeScrollBar.Value = 0;
			this.timeScrollBar.ValueChanged += new System.EventHandler(this.timeScrollBar_ValueChanged);
			// 
			// serviceScrollBar
			// 
			this.psMappedLayoutPanel1.SetAlignmentMargin(this.serviceScrollBar, new System.Windows.Forms.Padding(0, 4, 0, 0));
			this.serviceScrollBar.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.serviceScrollBar.LargeChange = 0;
			this.serviceScrollBar.Location = new System.Drawing.Point(28, 338);
			this.serviceScrollBar.Margin = new System.Windows.Forms.Padding(0);
			this.serviceScrollBar.Maximum = 0;
			this.serviceScrollBar.Minimum = 0;
			this.serviceScrollBar.Name = "serviceScrollBar";
			this.serviceScrollBar.ResourceName = "HScrollBarView";
			this.serviceScrollBar.Selectable = false;
			this.serviceScrollBar.Size = new System.Drawing.Size(640, 8);
			this.serviceScrollBar.SmallChange = 0;
			this.serviceScrollBar.TabIndex = 9;
			this.psMappedLayoutPanel1.SetTablePosition(this.serviceScrollBar, daldenia.PSResourceLib.Controls.ControlAlignment.Bottom);
			this.serviceScrollBar.TabStop = false;
			this.serviceScrollBar.Value = 0;
			this.serviceScrollBar.ValueChanged += new System.EventHandler(this.serviceScrollBar_ValueChanged);
			// 
			// inputInfoBar
			// 
			this.inputInfoBar.Infos = new InputInfoData[] {};
			this.inputInfoBar.Location = new System.Drawing.Point(16, 497);
			this.inputInfoBar.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.inputInfoBar.Name = "inputInfoBar";
			this.inputInfoBar.Selectable = false;
			this.inputInfoBar.Size = new System.Drawing.Size(928, 36);
			this.inputInfoBar.TabIndex = 0;
			this.inputInfoBar.TabStop = false;
			this.inputInfoBar.InputInfoDataClicked += new InputInfoBarEventHandler(this.inputInfoBar_InputInfoDataClicked);
			// 
			// psClockLabel1
			// 
			this.psClockLabel1.Font = new PSFont(SpecialFontType.PSDefaultFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
			this.psClockLabel1.ForeColor = System.Drawing.Color.White;
			this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
			this.psClockLabel1.Name = "psClockLabel1";
			this.psClockLabel1.Selectable = false;
			this.psClockLabel1.Size = new System.Drawing.Size(162, 20);
			this.psClockLabel1.TabIndex = 11;
			this.psClockLabel1.TabStop = false;
			// 
			// prevDayButton
			// 
			this.prevDayButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.prevDayButton.Location = new System.Drawing.Point(38, 85);
			this.prevDayButton.Name = "prevDayButton";
			this.prevDayButton.ResourceName = "epgPrevDayButton";
			this.prevDayButton.Selectable = false;
			this.prevDayButton.Size = new System.Drawing.Size(24, 24);
			this.prevDayButton.TabIndex = 12;
			this.prevDayButton.TabStop = false;
			this.prevDayButton.Click += new System.EventHandler(this.prevDayButton_Click);
			// 
			// nextDayButton
			// 
			this.nextDayButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.nextDayButton.Location = new System.Drawing.Point(166, 85);
			this.nextDayButton.Name = "nextDayButton";
			this.nextDayButton.ResourceName = "epgNextDayButton";
			this.nextDayButton.Selectable = false;
			this.nextDayButton.Size = new System.Drawing.Size(24, 24);
			this.nextDayButton.TabIndex = 12;
			this.nextDayButton.TabStop = false;
			this.nextDayButton.Click += new System.EventHandler(this.nextDayButton_Click);
			// 
			// dateSelectButton
			// 
			this.dateSelectButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
			this.dateSelectButton.Icon = null;
			this.dateSelectButton.Location = new System.Drawing.Point(62, 85);
			this.dateSelectButton.Name = "dateSelectButton";
			this.dateSelectButton.ResourceName = "epgDateSelectButton";
			this.dateSelectButton.Selectable = false;
			this.dateSelectButton.Size = new System.Drawing.Size(104, 24);
			this.dateSelectButton.TabIndex = 13;
			this.dateSelectButton.TabStop = false;
			this.dateSelectButton.Click += new System.EventHandler(this.dateSelectButton_Click);
			// 
			// zoomOutButton
			// 
			this.zoomOutButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.zoomOutButton.Location = new System.Drawing.Point(210, 85);
			this.zoomOutButton.Name = "zoomOutButton";
			this.zoomOutButton.ResourceName = "epgZoomOut";
			this.zoomOutButton.Selectable = false;
			this.zoomOutButton.Size = new System.Drawing.Size(24, 24);
			this.zoomOutButton.TabIndex = 12;
			this.zoomOutButton.TabStop = false;
			this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
			// 
			// zoomButton
			// 
			this.zoomButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.zoomButton.Location = new System.Drawing.Point(234, 85);
			this.zoomButton.Name = "zoomButton";
			this.zoomButton.ResourceName = "zoomButton";
			this.zoomButton.Selectable = false;
			this.zoomButton.Size = new System.Drawing.Size(48, 24);
			this.zoomButton.TabIndex = 12;
			this.zoomButton.TabStop = false;
			this.zoomButton.Click += new System.EventHandler(this.zoomButton_Click);
			// 
			// zoomInButton
			// 
			this.zoomInButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.zoomInButton.Location = new System.Drawing.Point(282, 85);
			this.zoomInButton.Name = "zoomInButton";
			this.zoomInButton.ResourceName = "epgZoomIn";
			this.zoomInButton.Selectable = false;
			this.zoomInButton.Size = new System.Drawing.Size(24, 24);
			this.zoomInButton.TabIndex = 12;
			this.zoomInButton.TabStop = false;
			this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
			// 
			// psLabel2
			// 
			this.psLabel2.Font = new PSFont(SpecialFontType.PSDefaultFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
			this.psLabel2.ForeColor = System.Drawing.Color.White;
			this.psLabel2.Location = new System.Drawing.Point(342, 85);
			this.psLabel2.Name = "psLabel2";
			this.psLabel2.Selectable = false;
			this.psLabel2.Size = new System.Drawing.Size(76, 24);
			this.psLabel2.TabIndex = 14;
			this.psLabel2.TabStop = false;
			this.psLabel2.Text = "録画残量";
			this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sideTVPlayer
			// 
			this.baseLayout.SetAlignmentMargin(this.sideTVPlayer, new System.Windows.Forms.Padding(12, 0, 0, 0));
			this.sideTVPlayer.BaseBounds = new System.Drawing.Rectangle(692, 0, 188, 346);
			this.sideTVPlayer.Font = new PSFont(SpecialFontType.PSDefaultFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
			this.sideTVPlayer.Location = new System.Drawing.Point(692, 0);
			this.sideTVPlayer.Margin = new System.Windows.Forms.Padding(0);
			this.sideTVPlayer.Name = "sideTVPlayer";
			this.sideTVPlayer.Size = new System.Drawing.Size(188, 346);
			this.sideTVPlayer.SizeRatio = 1F;
			this.sideTVPlayer.TabIndex = 0;
			this.baseLayout.SetTablePosition(this.sideTVPlayer, daldenia.PSResourceLib.Controls.ControlAlignment.Right);
			this.sideTVPlayer.TabStop = false;
			// 
			// epgViewControl
			// 
			this.epgViewControl.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.epgViewControl.Location = new System.Drawing.Point(28, 40);
			this.epgViewControl.Margin = new System.Windows.Forms.Padding(0);
			this.epgViewControl.Name = "epgViewControl";
			this.epgViewControl.Selectable = false;
			this.epgViewControl.Size = new System.Drawing.Size(640, 294);
			this.epgViewControl.TabIndex = 5;
			this.psMappedLayoutPanel1.SetTablePosition(this.epgViewControl, daldenia.PSResourceLib.Controls.ControlAlignment.Fill);
			this.epgViewControl.ViewPositionChanged += new System.EventHandler<EpgPositionChangeEventArgs>(this.epgViewControl_ViewPositionChanged);
			this.epgViewControl.SelectedEventDetected += new System.EventHandler(this.epgViewControl_SelectedEventDetected);
			this.epgViewControl.SelectedEventChanged += new System.EventHandler(this.epgViewControl_SelectedEventChanged);
			// 
			// epgServiceHeader
			// 
			this.epgServiceHeader.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.epgServiceHeader.Location = new System.Drawing.Point(28, 0);
			this.epgServiceHeader.Margin = new System.Windows.Forms.Padding(0);
			this.epgServiceHeader.Name = "epgServiceHeader";
			this.epgServiceHeader.Selectable = false;
			this.epgServiceHeader.Size = new System.Drawing.Size(640, 40);
			this.epgServiceHeader.TabIndex = 8;
			this.psMappedLayoutPanel1.SetTablePosition(this.epgServiceHeader, daldenia.PSResourceLib.Controls.ControlAlignment.Top);
			this.epgServiceHeader.TabStop = false;
			this.epgServiceHeader.HeaderPositionChanging += new System.EventHandler<EpgPositionChangeEventArgs>(this.epgServiceHeader_HeaderPositionChanging);
			// 
			// epgTimeHeader
			// 
			this.epgTimeHeader.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.epgTimeHeader.Location = new System.Drawing.Point(0, 40);
			this.epgTimeHeader.Margin = new System.Windows.Forms.Padding(0);
			this.epgTimeHeader.Name = "epgTimeHeader";
			this.epgTimeHeader.Selectable = false;
			this.epgTimeHeader.Size = new System.Drawing.Size(28, 294);
			this.epgTimeHeader.TabIndex = 9;
			this.psMappedLayoutPanel1.SetTablePosition(this.epgTimeHeader, daldenia.PSResourceLib.Controls.ControlAlignment.Left);
			this.epgTimeHeader.TabStop = false;
			this.epgTimeHeader.HeaderPositionChanging += new System.EventHandler<EpgPositionChangeEventArgs>(this.epgTimeHeader_HeaderPositionChanging);
			// 
			// psMappedLayoutPanel1
			// 
			this.psMappedLayoutPanel1.Controls.Add(this.epgServiceHeader);
			this.psMappedLayoutPanel1.Controls.Add(this.epgTimeHeader);
			this.psMappedLayoutPanel1.Controls.Add(this.serviceScrollBar);
			this.psMappedLayoutPanel1.Controls.Add(this.timeScrollBar);
			this.psMappedLayoutPanel1.Controls.Add(this.epgViewControl);
			this.psMappedLayoutPanel1.InnerMapOffset = new System.Windows.Forms.Padding(28, 40, 12, 12);
			this.psMappedLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.psMappedLayoutPanel1.Name = "psMappedLayoutPanel1";
			this.psMappedLayoutPanel1.Size = new System.Drawing.Size(680, 346);
			this.psMappedLayoutPanel1.TabIndex = 15;
			this.baseLayout.SetTablePosition(this.psMappedLayoutPanel1, daldenia.PSResourceLib.Controls.ControlAlignment.Fill);
			this.psMappedLayoutPanel1.TabStop = true;
			// 
			// baseLayout
			// 
			this.baseLayout.Controls.Add(this.sideTVPlayer);
			this.baseLayout.Controls.Add(this.psMappedLayoutPanel1);
			this.baseLayout.InnerMapOffset = new System.Windows.Forms.Padding(0, 0, 200, 0);
			this.baseLayout.Location = new System.Drawing.Point(40, 122);
			this.baseLayout.Name = "baseLayout";
			this.baseLayout.Size = new System.Drawing.Size(880, 346);
			this.baseLayout.TabIndex = 16;
			this.baseLayout.TabStop = true;
			// 
			// toggleViewAreaButton
			// 
			this.toggleViewAreaButton.Checked = true;
			this.toggleViewAreaButton.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.toggleViewAreaButton.Location = new System.Drawing.Point(862, 85);
			this.toggleViewAreaButton.Name = "toggleViewAreaButton";
			this.toggleViewAreaButton.ResourceName = "toggleViewAreaButton";
			this.toggleViewAreaButton.Selectable = false;
			this.toggleViewAreaButton.Size = new System.Drawing.Size(60, 24);
			this.toggleViewAreaButton.TabIndex = 18;
			this.toggleViewAreaButton.TabStop = false;
			this.toggleViewAreaButton.Click += new System.EventHandler(this.toggleViewAreaButton_Click);
			// 
			// hddSpaceBar
			// 
			this.hddSpaceBar.Drives = null;
			this.hddSpaceBar.Font = new PSFont(SpecialFontType.PSDefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.hddSpaceBar.Location = new System.Drawing.Point(522, 90);
			this.hddSpaceBar.Name = "hddSpaceBar";
			this.hddSpaceBar.ResourceName = "HddBar";
			this.hddSpaceBar.SafeFreeSpace = 0L;
			this.hddSpaceBar.Selectable = false;
			this.hddSpaceBar.Size = new System.Drawing.Size(278, 14);
			this.hddSpaceBar.TabIndex = 19;
			this.hddSpaceBar.TabStop = false;
			this.hddSpaceBar.Text = "hddSpaceBar1";
			// 
			// hddRemainTimeLabel
			// 
			this.hddRemainTimeLabel.Font = new PSFont(SpecialFontType.PSDefaultFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
			this.hddRemainTimeLabel.ForeColor = System.Drawing.Color.White;
			this.hddRemainTimeLabel.Location = new System.Drawing.Point(423, 85);
			this.hddRemainTimeLabel.Name = "hddRemainTimeLabel";
			this.hddRemainTimeLabel.Selectable = false;
			this.hddRemainTimeLabel.Size = new System.Drawing.Size(61, 24);
			this.hddRemainTimeLabel.TabIndex = 20;
			this.hddRemainTimeLabel.TabStop = false;
			this.hddRemainTimeLabel.Text = " 0:00";
			this.hddRemainTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EPGView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.hddRemainTimeLabel);
			this.Controls.Add(this.hddSpaceBar);
			this.Controls.Add(this.toggleViewAreaButton);
			this.Controls.Add(this.baseLayout);
			this.Controls.Add(this.psLabel2);
			this.Controls.Add(this.dateSelectButton);
			this.Controls.Add(this.nextDayButton);
			this.Controls.Add(this.zoomInButton);
			this.Controls.Add(this.zoomButton);
			this.Controls.Add(this.zoomOutButton);
			this.Controls.Add(this.prevDayButton);
			this.Controls.Add(this.psClockLabel1);
			this.Controls.Add(this.inputInfoBar);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "EPGView";
			this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
			this.Size = new System.Drawing.Size(960, 540);
			this.Resize += new System.EventHandler(this.EPGView_Resize);
			this.psMappedLayoutPanel1.ResumeLayout(false);
			this.baseLayout.ResumeLayout(false);
			this.ResumeLayout(false);


		}
		#endregion


		#region フィールド

		private EPGViewControl epgViewControl;
		private EPGServiceHeader epgServiceHeader;
		private EPGTimeHeader epgTimeHeader;
		private PSInputInfoBar inputInfoBar;
		private PSClockLabel psClockLabel1;
		private PSHScrollBar serviceScrollBar;
		private PSVScrollBar timeScrollBar;
		private PSImageButton prevDayButton;
		private PSImageButton nextDayButton;
		private PSButton dateSelectButton;
		private PSImageButton zoomOutButton;
		private PSImageButton zoomButton;
		private PSImageButton zoomInButton;
		private PSLabel psLabel2;
		private SideTVPlayer sideTVPlayer;
		private PSMappedLayoutPanel psMappedLayoutPanel1;
		private PSMappedLayoutPanel baseLayout;
		private PSImageCheckButton toggleViewAreaButton;
		private PSHddSpaceBar hddSpaceBar;
		private HddRemainTimeLabel hddRemainTimeLabel;

		#endregion

	}
}
