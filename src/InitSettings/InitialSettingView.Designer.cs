namespace daldenia.PSXDTV.InitSettings {
	partial class InitialSettingView {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.titleLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.backButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.nextButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.settingPagePanel = new daldenia.PSResourceLib.Controls.PSPanel();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.titleLabel.ForeColor = System.Drawing.Color.White;
			this.titleLabel.Location = new System.Drawing.Point(64, 72);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.NotifyEvent = false;
			this.titleLabel.Selectable = false;
			this.titleLabel.Size = new System.Drawing.Size(844, 37);
			this.titleLabel.TabIndex = 1;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// backButton
			// 
			this.backButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.backButton.Icon = null;
			this.backButton.Location = new System.Drawing.Point(64, 460);
			this.backButton.Name = "backButton";
			this.backButton.ResourceName = "ButtonView2";
			this.backButton.Selectable = true;
			this.backButton.Size = new System.Drawing.Size(192, 52);
			this.backButton.TabIndex = 1;
			this.backButton.Text = "戻る";
			this.backButton.Click += new System.EventHandler(this.backButton_Click);
			// 
			// nextButton
			// 
			this.nextButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.nextButton.Icon = null;
			this.nextButton.Location = new System.Drawing.Point(704, 460);
			this.nextButton.Name = "nextButton";
			this.nextButton.ResourceName = "ButtonView2";
			this.nextButton.Selectable = true;
			this.nextButton.Size = new System.Drawing.Size(192, 52);
			this.nextButton.TabIndex = 0;
			this.nextButton.Text = "次へ";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// settingPagePanel
			// 
			this.settingPagePanel.BackgroundImage = null;
			this.settingPagePanel.Location = new System.Drawing.Point(64, 136);
			this.settingPagePanel.Margin = new System.Windows.Forms.Padding(0);
			this.settingPagePanel.Name = "settingPagePanel";
			this.settingPagePanel.Size = new System.Drawing.Size(832, 320);
			this.settingPagePanel.TabIndex = 1;
			this.settingPagePanel.TabStop = true;
			// 
			// InitialSettingView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.settingPagePanel);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.backButton);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "InitialSettingView";
			this.Size = new System.Drawing.Size(960, 540);
			this.ResumeLayout(false);
		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSLabel titleLabel;
		private daldenia.PSResourceLib.Controls.PSButton backButton;
		private daldenia.PSResourceLib.Controls.PSButton nextButton;
		private daldenia.PSResourceLib.Controls.PSPanel settingPagePanel;
	}
}
