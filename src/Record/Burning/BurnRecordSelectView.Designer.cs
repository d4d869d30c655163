namespace daldenia.PSXDTV.Record.Burning
{
	partial class BurnRecordSelectView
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

		private void InitializeComponent()
		{
			this.nextButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.dvdWriteRadio = new daldenia.PSResourceLib.Controls.PSRadioBox();
			this.bdWriteRadio = new daldenia.PSResourceLib.Controls.PSRadioBox();
			this.recordList = new daldenia.PSXDTV.Record.RecordList();
			this.inputInfoBar = new daldenia.PSResourceLib.Controls.PSInputInfoBar();
			this.psClockLabel1 = new daldenia.PSResourceLib.Controls.PSClockLabel();
			this.totalTimeLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.discSizeBar = new daldenia.PSXDTV.Record.Burning.DiscSizeBar();
			this.SuspendLayout();
			// 
			// nextButton
			// 
			this.nextButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.nextButton.Icon = null;
			this.nextButton.Location = new System.Drawing.Point(832, 441);
			this.nextButton.Name = "nextButton";
			this.nextButton.ResourceName = "ButtonView1";
			this.nextButton.Selectable = true;
			this.nextButton.Size = new System.Drawing.Size(77, 34);
			this.nextButton.TabIndex = 18;
			this.nextButton.Text = "次へ";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// dvdWriteRadio
			// 
			this.dvdWriteRadio.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.dvdWriteRadio.Location = new System.Drawing.Point(680, 446);
			this.dvdWriteRadio.Name = "dvdWriteRadio";
			this.dvdWriteRadio.ResourceName = "RadioBoxView2";
			this.dvdWriteRadio.Selectable = true;
			this.dvdWriteRadio.Size = new System.Drawing.Size(109, 24);
			this.dvdWriteRadio.TabIndex = 17;
			this.dvdWriteRadio.Text = "DVDに書込";
			this.dvdWriteRadio.CheckStateChanged += new System.EventHandler(this.dvdWriteRadio_CheckStateChanged);
			// 
			// bdWriteRadio
			// 
			this.bdWriteRadio.Checked = true;
			this.bdWriteRadio.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.bdWriteRadio.Location = new System.Drawing.Point(571, 446);
			this.bdWriteRadio.Name = "bdWriteRadio";
			this.bdWriteRadio.ResourceName = "RadioBoxView2";
			this.bdWriteRadio.Selectable = true;
			this.bdWriteRadio.Size = new System.Drawing.Size(109, 24);
			this.bdWriteRadio.TabIndex = 17;
			this.bdWriteRadio.Text = "BDに書込";
			this.bdWriteRadio.CheckStateChanged += new System.EventHandler(this.bdWriteRadio_CheckStateChanged);
			// 
			// recordList
			// 
			this.recordList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.recordList.HasViewMode = false;
			this.recordList.Location = new System.Drawing.Point(40, 91);
			this.recordList.Name = "recordList";
			this.recordList.ResourceName = "ListBoxView";
			this.recordList.Selectable = true;
			this.recordList.Size = new System.Drawing.Size(880, 345);
			this.recordList.TabIndex = 15;
			this.recordList.SelectionDetected += new System.EventHandler(this.recordList_SelectionDetected);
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
			// psClockLabel1
			// 
			this.psClockLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psClockLabel1.ForeColor = System.Drawing.Color.White;
			this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
			this.psClockLabel1.Name = "psClockLabel1";
			this.psClockLabel1.Selectable = false;
			this.psClockLabel1.Size = new System.Drawing.Size(162, 21);
			this.psClockLabel1.TabIndex = 11;
			// 
			// totalTimeLabel
			// 
			this.totalTimeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.totalTimeLabel.ForeColor = System.Drawing.Color.FromArgb(135, 186, 255);
			this.totalTimeLabel.Location = new System.Drawing.Point(142, 446);
			this.totalTimeLabel.Name = "totalTimeLabel";
			this.totalTimeLabel.Selectable = false;
			this.totalTimeLabel.Size = new System.Drawing.Size(83, 20);
			this.totalTimeLabel.TabIndex = 14;
			this.totalTimeLabel.Text = "00:00";
			this.totalTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel3.ForeColor = System.Drawing.Color.FromArgb(135, 186, 255);
			this.psLabel3.Location = new System.Drawing.Point(40, 446);
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new System.Drawing.Size(96, 20);
			this.psLabel3.TabIndex = 14;
			this.psLabel3.Text = "録画時間";
			this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// discSizeBar
			// 
			this.discSizeBar.Location = new System.Drawing.Point(235, 444);
			this.discSizeBar.Name = "discSizeBar";
			this.discSizeBar.Selectable = false;
			this.discSizeBar.Size = new System.Drawing.Size(311, 30);
			this.discSizeBar.TabIndex = 19;
			this.discSizeBar.Text = "discSizeBar1";
			// 
			// BurnRecordSelectView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.discSizeBar);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.dvdWriteRadio);
			this.Controls.Add(this.bdWriteRadio);
			this.Controls.Add(this.recordList);
			this.Controls.Add(this.inputInfoBar);
			this.Controls.Add(this.psClockLabel1);
			this.Controls.Add(this.totalTimeLabel);
			this.Controls.Add(this.psLabel3);
			this.Location = new System.Drawing.Point(771, 48);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "BurnRecordSelectView";
			this.Size = new System.Drawing.Size(960, 540);
			this.ResumeLayout(false);
		}

		private daldenia.PSResourceLib.Controls.PSClockLabel psClockLabel1;
		private daldenia.PSResourceLib.Controls.PSInputInfoBar inputInfoBar;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel3;
		private daldenia.PSResourceLib.Controls.PSLabel totalTimeLabel;
		private daldenia.PSXDTV.Record.RecordList recordList;
		private daldenia.PSResourceLib.Controls.PSRadioBox bdWriteRadio;
		private daldenia.PSResourceLib.Controls.PSRadioBox dvdWriteRadio;
		private daldenia.PSResourceLib.Controls.PSButton nextButton;
		private daldenia.PSXDTV.Record.Burning.DiscSizeBar discSizeBar;
	}
}
