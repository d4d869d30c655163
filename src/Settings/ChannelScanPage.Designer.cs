namespace daldenia.PSXDTV.Settings {
	partial class ChannelScanPage {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.tvAreaCombo = new daldenia.PSResourceLib.Controls.PSComboBox();
			this.startScanButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.SuspendLayout();
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point(0, 0);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size(723, 32);
			this.psLabel1.TabIndex = 3;
			this.psLabel1.Text = "地域を選んでチャンネルを取り直します。(この処理には数分かかります)";
			// 
			// tvAreaCombo
			// 
			this.tvAreaCombo.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.tvAreaCombo.Location = new System.Drawing.Point(128, 64);
			this.tvAreaCombo.Name = "tvAreaCombo";
			this.tvAreaCombo.ResourceName = "ComboBoxView";
			this.tvAreaCombo.Selectable = true;
			this.tvAreaCombo.SelectedItem = null;
			this.tvAreaCombo.SelectedItemIndex = -1;
			this.tvAreaCombo.Size = new System.Drawing.Size(384, 32);
			this.tvAreaCombo.TabIndex = 0;
			// 
			// startScanButton
			// 
			this.startScanButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.startScanButton.Icon = null;
			this.startScanButton.Location = new System.Drawing.Point(128, 128);
			this.startScanButton.Name = "startScanButton";
			this.startScanButton.ResourceName = "ButtonView2";
			this.startScanButton.Selectable = true;
			this.startScanButton.Size = new System.Drawing.Size(160, 32);
			this.startScanButton.TabIndex = 1;
			this.startScanButton.Text = "スキャン開始";
			this.startScanButton.Click += new System.EventHandler(this.startScanButton_Click);
			// 
			// ChannelScanPage
			// 
			this.Controls.Add(this.startScanButton);
			this.Controls.Add(this.tvAreaCombo);
			this.Controls.Add(this.psLabel1);
			this.Name = "ChannelScanPage";
			this.Size = new System.Drawing.Size(820, 340);
			this.Text = "";
			this.ResumeLayout(false);
		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
		private daldenia.PSResourceLib.Controls.PSComboBox tvAreaCombo;
		private daldenia.PSResourceLib.Controls.PSButton startScanButton;
	}
}
