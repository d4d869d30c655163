/*
 * Shows the details of one recording in a dialog and lets the user change its delete protection.
 * The constructor copies the title, service name, start time, description, genre, watched flag and
 * copy count from a RecordData and DTVDataAccess into read-only controls, then hides or disables
 * controls according to build options and its flags. Toggling the protect box writes the new value
 * to the record straight away. The play and close buttons only set DialogResult, so the caller
 * decides whether to start playback.
 */
namespace daldenia.PSXDTV.Record
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using daldenia.PSResourceLib;
    using daldenia.PSResourceLib.Controls;
    using daldenia.PSResourceLib.Drawing;
    using daldenia.PSXDTV.DTV;
    using daldenia.PSXDTV.Properties;
    using daldenia.Util;
    
    
    class RecordDetailDialog : PSDialog
    {
        private System.ComponentModel.IContainer components;
        private PSLabel psLabel1;
        private PSLabel svcNameLabel;
        private PSLabel psLabel3;
        private PSLabel startTimeLabel;
        private PSLabel psLabel2;
        private PSTextView titleView;
        private PSLabel psLabel4;
        private PSLabel genreLabel;
        private PSLabel isPlayedTextLabel;
        private PSLabel isPlayedLabel;
        private PSLabel copyRemainTextLabel;
        private PSLabel copyRemainCountLabel;
        private PSCheckBox protectCheck;
        private PSButton closeButton;
        private PSButton playButton;
        private PSLabel psLabel7;
        private PSTextView detailView;

        /// <summary>
        /// Kept so the protect handler can compare against and write back to the record that is
        /// being shown.
        /// </summary>
        RecordData recordData_;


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
            this.psLabel1 = new PSLabel();
            this.svcNameLabel = new PSLabel();
            this.psLabel3 = new PSLabel();
            this.startTimeLabel = new PSLabel();
            this.psLabel2 = new PSLabel();
            this.titleView = new PSTextView();
            this.psLabel4 = new PSLabel();
            this.genreLabel = new PSLabel();
            this.isPlayedTextLabel = new PSLabel();
            this.isPlayedLabel = new PSLabel();
            this.copyRemainTextLabel = new PSLabel();
            this.copyRemainCountLabel = new PSLabel();
            this.protectCheck = new PSCheckBox();
            this.closeButton = new PSButton();
            this.playButton = new PSButton();
            this.psLabel7 = new PSLabel();
            this.detailView = new PSTextView();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(396, 0);
            this.dlgCloseButton.Size = new System.Drawing.Size(24, 24);


            // psLabel1
            // 
            this.psLabel1.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel1.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel1.Location = new System.Drawing.Point(24, 108);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(96, 24);
            this.psLabel1.TabIndex = 7;
            this.psLabel1.Text = "放送局";
            this.psLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            // 
            // svcNameLabel
            // 
            this.svcNameLabel.BackgroundFrame = true;
            this.svcNameLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.svcNameLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.svcNameLabel.Location = new System.Drawing.Point(132, 108);
            this.svcNameLabel.Name = "svcNameLabel";
            this.svcNameLabel.Selectable = false;
            this.svcNameLabel.Size = new System.Drawing.Size(264, 24);
            this.svcNameLabel.TabIndex = 7;
            this.svcNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel3.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel3.Location = new System.Drawing.Point(12, 144);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new System.Drawing.Size(108, 24);
            this.psLabel3.TabIndex = 8;
            this.psLabel3.Text = "録画開始時間";
            this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // startTimeLabel
            // 
            this.startTimeLabel.BackgroundFrame = true;
            this.startTimeLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.startTimeLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.startTimeLabel.Location = new System.Drawing.Point(132, 144);
            this.startTimeLabel.Name = "startTimeLabel";
            this.startTimeLabel.Selectable = false;
            this.startTimeLabel.Size = new System.Drawing.Size(264, 24);
            this.startTimeLabel.TabIndex = 7;
            this.startTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel2.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel2.Location = new System.Drawing.Point(24, 60);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(96, 24);
            this.psLabel2.TabIndex = 11;
            this.psLabel2.Text = "タイトル";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // titleView
            // 
            this.titleView.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.titleView.ForeColor = Color.FromArgb(0, 27, 113);
            this.titleView.Location = new System.Drawing.Point(132, 60);
            this.titleView.Name = "titleView";
            this.titleView.Selectable = true;
            this.titleView.Size = new System.Drawing.Size(264, 36);
            this.titleView.TabIndex = 1;
            // 
            // psLabel4
            // 
            this.psLabel4.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel4.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel4.Location = new System.Drawing.Point(24, 240);
            this.psLabel4.Name = "psLabel4";
            this.psLabel4.Selectable = false;
            this.psLabel4.Size = new System.Drawing.Size(96, 24);
            this.psLabel4.TabIndex = 11;
            this.psLabel4.Text = "ジャンル";
            this.psLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // genreLabel
            // 
            this.genreLabel.BackgroundFrame = true;
            this.genreLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.genreLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.genreLabel.Location = new System.Drawing.Point(132, 240);
            this.genreLabel.Name = "genreLabel";
            this.genreLabel.Selectable = false;
            this.genreLabel.Size = new System.Drawing.Size(264, 24);
            this.genreLabel.TabIndex = 7;
            this.genreLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // isPlayedTextLabel
            // 
            this.isPlayedTextLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.isPlayedTextLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.isPlayedTextLabel.Location = new System.Drawing.Point(24, 276);
            this.isPlayedTextLabel.Name = "isPlayedTextLabel";
            this.isPlayedTextLabel.Selectable = false;
            this.isPlayedTextLabel.Size = new System.Drawing.Size(96, 24);
            this.isPlayedTextLabel.TabIndex = 11;
            this.isPlayedTextLabel.Text = "視聴済み";
            this.isPlayedTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // isPlayedLabel
            // 
            this.isPlayedLabel.BackgroundFrame = true;
            this.isPlayedLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.isPlayedLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.isPlayedLabel.Location = new System.Drawing.Point(132, 276);
            this.isPlayedLabel.Name = "isPlayedLabel";
            this.isPlayedLabel.Selectable = false;
            this.isPlayedLabel.Size = new System.Drawing.Size(60, 24);
            this.isPlayedLabel.TabIndex = 7;
            this.isPlayedLabel.Text = "いいえ";
            this.isPlayedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyRemainTextLabel
            // 
            this.copyRemainTextLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.copyRemainTextLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.copyRemainTextLabel.Location = new System.Drawing.Point(216, 276);
            this.copyRemainTextLabel.Name = "copyRemainTextLabel";
            this.copyRemainTextLabel.Selectable = false;
            this.copyRemainTextLabel.Size = new System.Drawing.Size(120, 24);
            this.copyRemainTextLabel.TabIndex = 11;
            this.copyRemainTextLabel.Text = "コピー可能残数";
            this.copyRemainTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // copyRemainCountLabel
            // 
            this.copyRemainCountLabel.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.copyRemainCountLabel.ForeColor = Color.FromArgb(0, 27, 113);
            this.copyRemainCountLabel.Location = new System.Drawing.Point(336, 276);
            this.copyRemainCountLabel.Name = "copyRemainCountLabel";
            this.copyRemainCountLabel.Selectable = false;
            this.copyRemainCountLabel.Size = new System.Drawing.Size(60, 24);
            this.copyRemainCountLabel.TabIndex = 11;
            this.copyRemainCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // protectCheck
            // 
            this.protectCheck.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.protectCheck.ForeColor = Color.FromArgb(0, 27, 113);
            this.protectCheck.Location = new System.Drawing.Point(84, 312);
            this.protectCheck.Name = "protectCheck";
            this.protectCheck.Selectable = true;
            this.protectCheck.Size = new System.Drawing.Size(96, 36);
            this.protectCheck.TabIndex = 3;
            this.protectCheck.Text = "削除保護";
            this.protectCheck.CheckStateChanged += new EventHandler(protectCheck_CheckStateChanged);
            // 
            // closeButton
            // 
            this.closeButton.Font = new PSFont(SpecialFontType.Medium, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.closeButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(300, 312);
            this.closeButton.Name = "closeButton";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(96, 36);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "閉じる";
            this.closeButton.Click += new EventHandler(closeButton_Click);
            // 
            // playButton
            // 
            this.playButton.Font = new PSFont(SpecialFontType.Medium, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.playButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.playButton.Icon = null;
            this.playButton.Location = new System.Drawing.Point(192, 312);
            this.playButton.Name = "playButton";
            this.playButton.Selectable = true;
            this.playButton.Size = new System.Drawing.Size(96, 36);
            this.playButton.TabIndex = 4;
            this.playButton.Text = "再生";
            this.playButton.Click += new EventHandler(playButton_Click);
            // 
            // psLabel7
            // 
            this.psLabel7.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel7.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel7.Location = new System.Drawing.Point(24, 180);
            this.psLabel7.Name = "psLabel7";
            this.psLabel7.Selectable = false;
            this.psLabel7.Size = new System.Drawing.Size(96, 24);
            this.psLabel7.TabIndex = 11;
            this.psLabel7.Text = "番組詳細";
            this.psLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // detailView
            // 
            this.detailView.Font = new PSFont(SpecialFontType.Medium, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.detailView.ForeColor = Color.FromArgb(0, 27, 113);
            this.detailView.Location = new System.Drawing.Point(132, 180);
            this.detailView.Name = "detailView";
            this.detailView.Selectable = true;
            this.detailView.Size = new System.Drawing.Size(264, 50);
            this.detailView.TabIndex = 2;
            // 
            // RecordDetailDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 372);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.titleView);
            this.Controls.Add(this.detailView);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.protectCheck);
            this.Controls.Add(this.svcNameLabel);
            this.Controls.Add(this.genreLabel);
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.isPlayedLabel);
            this.Controls.Add(this.startTimeLabel);
            this.Controls.Add(this.psLabel4);
            this.Controls.Add(this.copyRemainCountLabel);
            this.Controls.Add(this.psLabel7);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.isPlayedTextLabel);
            this.Controls.Add(this.copyRemainTextLabel);
            this.Controls.Add(this.closeButton);
            this.DesignTimeLayoutRatio = 0.5F;
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Name = "RecordDetailDialog";
            this.Text = "録画番組情報";
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.copyRemainTextLabel, 0);
            this.Controls.SetChildIndex(this.isPlayedTextLabel, 0);
            this.Controls.SetChildIndex(this.playButton, 0);
            this.Controls.SetChildIndex(this.psLabel7, 0);
            this.Controls.SetChildIndex(this.copyRemainCountLabel, 0);
            this.Controls.SetChildIndex(this.psLabel4, 0);
            this.Controls.SetChildIndex(this.startTimeLabel, 0);
            this.Controls.SetChildIndex(this.isPlayedLabel, 0);
            this.Controls.SetChildIndex(this.psLabel3, 0);
            this.Controls.SetChildIndex(this.genreLabel, 0);
            this.Controls.SetChildIndex(this.svcNameLabel, 0);
            this.Controls.SetChildIndex(this.protectCheck, 0);
            this.Controls.SetChildIndex(this.psLabel1, 0);
            this.Controls.SetChildIndex(this.detailView, 0);
            this.Controls.SetChildIndex(this.titleView, 0);
            this.Controls.SetChildIndex(this.psLabel2, 0);
            this.ResumeLayout(false);

        }

        public RecordDetailDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dataAccess, rd and rd.Service are dereferenced without checks, so none may be null;
        /// showPlay controls the play button, and isRecordingContent hides every status control.
        /// </summary>
        public RecordDetailDialog(DTVDataAccess dataAccess, RecordData rd, bool showPlay, bool isRecordingContent)
        {
            this.InitializeComponent();

            this.recordData_ = rd;
            this.titleView.Text = rd.Title;
            this.svcNameLabel.Text = rd.Service.ServiceName;
            // Only the start time is shown, followed by a tilde, and an in-progress recording gets
            // a marker after it.
            if (dataAccess.IsRecording(rd))
            {
                this.startTimeLabel.Text = rd.StartTime.ToDateTimeString() + " ～ " + Resources.RecordDlg_Recording;
            }
            else
            {
                this.startTimeLabel.Text = rd.StartTime.ToDateTimeString() + " ～ ";
            }
            this.detailView.Text = rd.Description;
            this.genreLabel.Text = dataAccess.GetGenreName(rd.Broadcast, rd.EventGenre);
            this.isPlayedLabel.Text = (rd.IsWatched) ? Resources.Yes : Resources.No;
            // Without disc-writing support, both the caption and the count are hidden rather than
            // left blank.
            if (BuildOptions.SupportDiscWritting)
            {
                this.copyRemainCountLabel.Text = TVLib.GetRecordCopyRemainCountString(rd);
            }
            else
            {
                this.copyRemainTextLabel.Visible = false;
                this.copyRemainCountLabel.Visible = false;
            }

            this.playButton.Visible = showPlay;
            // An unplayable record keeps the box at its default state and disables it, so its
            // protection can't be changed from here.
            if (rd.Playable)
            {
                this.protectCheck.Checked = rd.IsProtected;
            }
            else
            {
                this.protectCheck.Enabled = false;
            }

            // This runs last, so it overrides the copy-count visibility set above.
            if (isRecordingContent)
            {
                this.protectCheck.Visible = false;
                this.isPlayedTextLabel.Visible = false;
                this.isPlayedLabel.Visible = false;
                this.copyRemainTextLabel.Visible = false;
                this.copyRemainCountLabel.Visible = false;
            }
        }

        // 削除保護チェックの変更
        private void protectCheck_CheckStateChanged(object sender, EventArgs e)
        {
            // Setting Checked in the constructor, or reverting it after a failure, raises this
            // event again, and this guard stops those changes from being written back.
            if (this.protectCheck.Checked != recordData_.IsProtected)
            {
                try
                {
                    this.recordData_.SetProtect(this.protectCheck.Checked);
                }
                catch (Exception ex)
                {
                    ErrorTrap.LogException(ex);
                    // On failure the box returns to the record's stored value, and the guard above
                    // stops this from calling SetProtect a second time.
                    this.protectCheck.Checked = this.recordData_.IsProtected;
                }
            }
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            // OK signals that the caller should play the record.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
