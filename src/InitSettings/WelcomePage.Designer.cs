namespace daldenia.PSXDTV.InitSettings {
	partial class WelcomePage {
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
			this.SuspendLayout();
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point(96, 96);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.NotifyEvent = false;
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size(640, 96);
			this.psLabel1.TabIndex = 0;
			this.psLabel1.Text = "TVを視聴するための初期設定を行います。\r\n続行するには”次へ”ボタンを押してください。";
			this.psLabel1.UseMnemonic = true;
			// 
			// WelcomePage
			// 
			this.Controls.Add(this.psLabel1);
			this.Name = "WelcomePage";
			this.Size = new System.Drawing.Size(832, 320);
			this.Text = "TV初期設定ウィザード";
			this.ResumeLayout(false);
		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
	}
}
