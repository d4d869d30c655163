namespace daldenia.PSXDTV.LiveView {
    partial class TVLiveControlBoxNoTimeshift {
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
            this.muteButton = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.recButton = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.chDownButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
            this.ch12Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.chUpButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
            this.ch6Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch11Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch5Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch10Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch4Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch9Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch3Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch8Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch2Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch7Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.ch1Button = new daldenia.PSXDTV.Controls.PSCommandImageCheckButton();
            this.timeLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.volumeBar = new daldenia.PSResourceLib.Controls.PSSliderBar();
            this.showRCButton = new daldenia.PSResourceLib.Controls.PSImageButton();
            this.SuspendLayout();
            // 
            // muteButton
            // 
            this.muteButton.Command = daldenia.PSResourceLib.PSCommands.Mute;
            this.muteButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.muteButton.Location = new System.Drawing.Point(282, 30);
            this.muteButton.Name = "muteButton";
            this.muteButton.NoResize = true;
            this.muteButton.ResourceName = "LiveCtrlBox/muteButton";
            this.muteButton.Selectable = false;
            this.muteButton.Size = new System.Drawing.Size(40, 24);
            this.muteButton.TabIndex = 0;
            this.muteButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // recButton
            // 
            this.recButton.Command = daldenia.PSResourceLib.PSCommands.RecStart;
            this.recButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.recButton.Location = new System.Drawing.Point(282, 54);
            this.recButton.Name = "recButton";
            this.recButton.NoResize = true;
            this.recButton.ResourceName = "LiveCtrlBox/recButton";
            this.recButton.Selectable = false;
            this.recButton.Size = new System.Drawing.Size(40, 24);
            this.recButton.TabIndex = 0;
            this.recButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // chDownButton
            // 
            this.chDownButton.Command = daldenia.PSResourceLib.PSCommands.ChDown;
            this.chDownButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chDownButton.Location = new System.Drawing.Point(8, 42);
            this.chDownButton.Name = "chDownButton";
            this.chDownButton.NoResize = true;
            this.chDownButton.ResourceName = "LiveCtrlBox/chDownButton";
            this.chDownButton.Selectable = false;
            this.chDownButton.Size = new System.Drawing.Size(34, 36);
            this.chDownButton.TabIndex = 0;
            this.chDownButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch12Button
            // 
            this.ch12Button.Command = daldenia.PSResourceLib.PSCommands.Ch12;
            this.ch12Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch12Button.Location = new System.Drawing.Point(158, 54);
            this.ch12Button.Name = "ch12Button";
            this.ch12Button.NoResize = true;
            this.ch12Button.ResourceName = "LiveCtrlBox/ch12Button";
            this.ch12Button.Selectable = false;
            this.ch12Button.Size = new System.Drawing.Size(38, 24);
            this.ch12Button.TabIndex = 0;
            this.ch12Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // chUpButton
            // 
            this.chUpButton.Command = daldenia.PSResourceLib.PSCommands.ChUp;
            this.chUpButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chUpButton.Location = new System.Drawing.Point(8, 6);
            this.chUpButton.Name = "chUpButton";
            this.chUpButton.NoResize = true;
            this.chUpButton.ResourceName = "LiveCtrlBox/chUpButton";
            this.chUpButton.Selectable = false;
            this.chUpButton.Size = new System.Drawing.Size(34, 36);
            this.chUpButton.TabIndex = 0;
            this.chUpButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch6Button
            // 
            this.ch6Button.Command = daldenia.PSResourceLib.PSCommands.Ch6;
            this.ch6Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch6Button.Location = new System.Drawing.Point(82, 30);
            this.ch6Button.Name = "ch6Button";
            this.ch6Button.NoResize = true;
            this.ch6Button.ResourceName = "LiveCtrlBox/ch6Button";
            this.ch6Button.Selectable = false;
            this.ch6Button.Size = new System.Drawing.Size(38, 24);
            this.ch6Button.TabIndex = 0;
            this.ch6Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch11Button
            // 
            this.ch11Button.Command = daldenia.PSResourceLib.PSCommands.Ch11;
            this.ch11Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch11Button.Location = new System.Drawing.Point(120, 54);
            this.ch11Button.Name = "ch11Button";
            this.ch11Button.NoResize = true;
            this.ch11Button.ResourceName = "LiveCtrlBox/ch11Button";
            this.ch11Button.Selectable = false;
            this.ch11Button.Size = new System.Drawing.Size(38, 24);
            this.ch11Button.TabIndex = 0;
            this.ch11Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch5Button
            // 
            this.ch5Button.Command = daldenia.PSResourceLib.PSCommands.Ch5;
            this.ch5Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch5Button.Location = new System.Drawing.Point(44, 30);
            this.ch5Button.Name = "ch5Button";
            this.ch5Button.NoResize = true;
            this.ch5Button.ResourceName = "LiveCtrlBox/ch5Button";
            this.ch5Button.Selectable = false;
            this.ch5Button.Size = new System.Drawing.Size(38, 24);
            this.ch5Button.TabIndex = 0;
            this.ch5Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch10Button
            // 
            this.ch10Button.Command = daldenia.PSResourceLib.PSCommands.Ch10;
            this.ch10Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch10Button.Location = new System.Drawing.Point(82, 54);
            this.ch10Button.Name = "ch10Button";
            this.ch10Button.NoResize = true;
            this.ch10Button.ResourceName = "LiveCtrlBox/ch10Button";
            this.ch10Button.Selectable = false;
            this.ch10Button.Size = new System.Drawing.Size(38, 24);
            this.ch10Button.TabIndex = 0;
            this.ch10Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch4Button
            // 
            this.ch4Button.Command = daldenia.PSResourceLib.PSCommands.Ch4;
            this.ch4Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch4Button.Location = new System.Drawing.Point(158, 6);
            this.ch4Button.Name = "ch4Button";
            this.ch4Button.NoResize = true;
            this.ch4Button.ResourceName = "LiveCtrlBox/ch4Button";
            this.ch4Button.Selectable = false;
            this.ch4Button.Size = new System.Drawing.Size(38, 24);
            this.ch4Button.TabIndex = 0;
            this.ch4Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch9Button
            // 
            this.ch9Button.Command = daldenia.PSResourceLib.PSCommands.Ch9;
            this.ch9Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch9Button.Location = new System.Drawing.Point(44, 54);
            this.ch9Button.Name = "ch9Button";
            this.ch9Button.NoResize = true;
            this.ch9Button.ResourceName = "LiveCtrlBox/ch9Button";
            this.ch9Button.Selectable = false;
            this.ch9Button.Size = new System.Drawing.Size(38, 24);
            this.ch9Button.TabIndex = 0;
            this.ch9Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch3Button
            // 
            this.ch3Button.Command = daldenia.PSResourceLib.PSCommands.Ch3;
            this.ch3Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch3Button.Location = new System.Drawing.Point(120, 6);
            this.ch3Button.Name = "ch3Button";
            this.ch3Button.NoResize = true;
            this.ch3Button.ResourceName = "LiveCtrlBox/ch3Button";
            this.ch3Button.Selectable = false;
            this.ch3Button.Size = new System.Drawing.Size(38, 24);
            this.ch3Button.TabIndex = 0;
            this.ch3Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch8Button
            // 
            this.ch8Button.Command = daldenia.PSResourceLib.PSCommands.Ch8;
            this.ch8Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch8Button.Location = new System.Drawing.Point(158, 30);
            this.ch8Button.Name = "ch8Button";
            this.ch8Button.NoResize = true;
            this.ch8Button.ResourceName = "LiveCtrlBox/ch8Button";
            this.ch8Button.Selectable = false;
            this.ch8Button.Size = new System.Drawing.Size(38, 24);
            this.ch8Button.TabIndex = 0;
            this.ch8Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch2Button
            // 
            this.ch2Button.Command = daldenia.PSResourceLib.PSCommands.Ch2;
            this.ch2Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch2Button.Location = new System.Drawing.Point(82, 6);
            this.ch2Button.Name = "ch2Button";
            this.ch2Button.NoResize = true;
            this.ch2Button.ResourceName = "LiveCtrlBox/ch2Button";
            this.ch2Button.Selectable = false;
            this.ch2Button.Size = new System.Drawing.Size(38, 24);
            this.ch2Button.TabIndex = 0;
            this.ch2Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch7Button
            // 
            this.ch7Button.Command = daldenia.PSResourceLib.PSCommands.Ch7;
            this.ch7Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch7Button.Location = new System.Drawing.Point(120, 30);
            this.ch7Button.Name = "ch7Button";
            this.ch7Button.NoResize = true;
            this.ch7Button.ResourceName = "LiveCtrlBox/ch7Button";
            this.ch7Button.Selectable = false;
            this.ch7Button.Size = new System.Drawing.Size(38, 24);
            this.ch7Button.TabIndex = 0;
            this.ch7Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // ch1Button
            // 
            this.ch1Button.Command = daldenia.PSResourceLib.PSCommands.Ch1;
            this.ch1Button.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ch1Button.Location = new System.Drawing.Point(44, 6);
            this.ch1Button.Name = "ch1Button";
            this.ch1Button.NoResize = true;
            this.ch1Button.ResourceName = "LiveCtrlBox/ch1Button";
            this.ch1Button.Selectable = false;
            this.ch1Button.Size = new System.Drawing.Size(38, 24);
            this.ch1Button.TabIndex = 0;
            this.ch1Button.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEventRaised);
            // 
            // timeLabel
            // 
            this.timeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.timeLabel.ForeColor = System.Drawing.Color.White;
            this.timeLabel.Location = new System.Drawing.Point(203, 54);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Selectable = false;
            this.timeLabel.Size = new System.Drawing.Size(73, 24);
            this.timeLabel.TabIndex = 6;
            this.timeLabel.Text = "00:00:00";
            this.timeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.timeLabel.Visible = false;
            // 
            // volumeBar
            // 
            this.volumeBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Inherit, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.volumeBar.Location = new System.Drawing.Point(203, 36);
            this.volumeBar.Name = "volumeBar";
            this.volumeBar.ResourceName = "VolumeBar";
            this.volumeBar.Selectable = true;
            this.volumeBar.Size = new System.Drawing.Size(74, 12);
            this.volumeBar.SmallChange = 0;
            this.volumeBar.TabIndex = 5;
            this.volumeBar.Text = "psSliderBar1";
            this.volumeBar.ValueChanged += new System.EventHandler(this.volumeBar_ValueChanged);
            // 
            // showRCButton
            // 
            this.showRCButton.Location = new System.Drawing.Point(282, 6);
            this.showRCButton.Name = "showRCButton";
            this.showRCButton.ResourceName = "LiveCtrlBox/showRCButton";
            this.showRCButton.Selectable = true;
            this.showRCButton.Size = new System.Drawing.Size(40, 24);
            this.showRCButton.TabIndex = 7;
            this.showRCButton.Text = "psImageButton1";
            this.showRCButton.Click += new System.EventHandler(this.showRCButton_Click);
            // 
            // TVLiveControlBoxNoTimeshift
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.showRCButton);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.volumeBar);
            this.Controls.Add(this.muteButton);
            this.Controls.Add(this.recButton);
            this.Controls.Add(this.chDownButton);
            this.Controls.Add(this.ch12Button);
            this.Controls.Add(this.chUpButton);
            this.Controls.Add(this.ch6Button);
            this.Controls.Add(this.ch11Button);
            this.Controls.Add(this.ch5Button);
            this.Controls.Add(this.ch10Button);
            this.Controls.Add(this.ch4Button);
            this.Controls.Add(this.ch9Button);
            this.Controls.Add(this.ch3Button);
            this.Controls.Add(this.ch8Button);
            this.Controls.Add(this.ch2Button);
            this.Controls.Add(this.ch7Button);
            this.Controls.Add(this.ch1Button);
            this.Name = "TVLiveControlBoxNoTimeshift";
            this.Size = new System.Drawing.Size(330, 84);
            this.ResumeLayout(false);
        }

        #endregion

        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch1Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch2Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch3Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch4Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch5Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch6Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch7Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch8Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch9Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch10Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch11Button;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton ch12Button;
        private daldenia.PSXDTV.Controls.PSCommandImageButton chUpButton;
        private daldenia.PSXDTV.Controls.PSCommandImageButton chDownButton;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton recButton;
        private daldenia.PSXDTV.Controls.PSCommandImageCheckButton muteButton;
        private daldenia.PSResourceLib.Controls.PSSliderBar volumeBar;
        private daldenia.PSResourceLib.Controls.PSLabel timeLabel;
        private daldenia.PSResourceLib.Controls.PSImageButton showRCButton;
    }
}
