namespace daldenia.PSXDTV.Settings {
    partial class SignalCheckPage {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.signalLevelBar = new SignalLevelBar();
            this.signalLevelValueLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.svcCombo = new daldenia.PSResourceLib.Controls.PSComboBox();
            this.attnCheck = new daldenia.PSResourceLib.Controls.PSCheckBox();
            this.lnaCheck = new daldenia.PSResourceLib.Controls.PSCheckBox();
            this.SuspendLayout();
            // 
            // signalLevelBar
            // 
            this.signalLevelBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.signalLevelBar.Location = new System.Drawing.Point(0, 256);
            this.signalLevelBar.Name = "signalLevelBar";
            this.signalLevelBar.Selectable = false;
            this.signalLevelBar.Size = new System.Drawing.Size(768, 48);
            this.signalLevelBar.TabIndex = 1;
            this.signalLevelBar.TabStop = false;
            this.signalLevelBar.Value = 0;
            // 
            // signalLevelValueLabel
            // 
            this.signalLevelValueLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.signalLevelValueLabel.ForeColor = System.Drawing.Color.White;
            this.signalLevelValueLabel.Location = new System.Drawing.Point(0, 224);
            this.signalLevelValueLabel.Name = "signalLevelValueLabel";
            this.signalLevelValueLabel.Selectable = false;
            this.signalLevelValueLabel.Size = new System.Drawing.Size(768, 32);
            this.signalLevelValueLabel.TabIndex = 0;
            this.signalLevelValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel2.Location = new System.Drawing.Point(0, 32);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(160, 32);
            this.psLabel2.TabIndex = 2;
            this.psLabel2.Text = "放送局";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // svcCombo
            // 
            this.svcCombo.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.svcCombo.Location = new System.Drawing.Point(192, 32);
            this.svcCombo.Name = "svcCombo";
            this.svcCombo.Selectable = true;
            this.svcCombo.SelectedItem = null;
            this.svcCombo.SelectedItemIndex = -1;
            this.svcCombo.Size = new System.Drawing.Size(336, 32);
            this.svcCombo.TabIndex = 0;
            this.svcCombo.SelectedItemChanged += new System.EventHandler(this.svcCombo_SelectedItemChanged);
            // 
            // attnCheck
            // 
            this.attnCheck.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.attnCheck.ForeColor = System.Drawing.Color.White;
            this.attnCheck.Location = new System.Drawing.Point(192, 96);
            this.attnCheck.Name = "attnCheck";
            this.attnCheck.ResourceName = "CheckBoxView";
            this.attnCheck.Selectable = true;
            this.attnCheck.Size = new System.Drawing.Size(480, 32);
            this.attnCheck.TabIndex = 1;
            this.attnCheck.Text = "アッテネータをオンにする";
            this.attnCheck.Visible = false;
            this.attnCheck.CheckStateChanged += new System.EventHandler(this.attnCheck_CheckStateChanged);
            // 
            // lnaCheck
            // 
            this.lnaCheck.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lnaCheck.ForeColor = System.Drawing.Color.White;
            this.lnaCheck.Location = new System.Drawing.Point(192, 160);
            this.lnaCheck.Name = "lnaCheck";
            this.lnaCheck.ResourceName = "CheckBoxView";
            this.lnaCheck.Selectable = true;
            this.lnaCheck.Size = new System.Drawing.Size(480, 32);
            this.lnaCheck.TabIndex = 2;
            this.lnaCheck.Text = "LNAをオンにする";
            this.lnaCheck.Visible = false;
            this.lnaCheck.CheckStateChanged += new System.EventHandler(this.lnaCheck_CheckStateChanged);
            // 
            // SignalCheckPage
            // 
            this.Controls.Add(this.lnaCheck);
            this.Controls.Add(this.attnCheck);
            this.Controls.Add(this.svcCombo);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.signalLevelBar);
            this.Controls.Add(this.signalLevelValueLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SignalCheckPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = global::daldenia.PSXDTV.Properties.Resources.HdrRecordList_Genre;
            this.ResumeLayout(false);

        }

        #endregion

        private SignalLevelBar signalLevelBar;
        private daldenia.PSResourceLib.Controls.PSLabel signalLevelValueLabel;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel2;
        private daldenia.PSResourceLib.Controls.PSComboBox svcCombo;
        private daldenia.PSResourceLib.Controls.PSCheckBox attnCheck;
        private daldenia.PSResourceLib.Controls.PSCheckBox lnaCheck;
    }
}
