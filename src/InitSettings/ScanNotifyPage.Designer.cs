namespace daldenia.PSXDTV.InitSettings {
	partial class ScanNotifyPage {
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
			this.psLabel1.Size = new System.Drawing.Size(640, 128);
			this.psLabel1.TabIndex = 0;
			this.psLabel1.Text = "チャンネルスキャンを開始します。\r\nアンテナが接続されていることを確かめて、\r\n”次へ”ボタンを押してください。";
			this.psLabel1.UseMnemonic = true;
			// 
			// ScanNotifyPage
			// 
			this.Controls.Add(this.psLabel1);
			this.Name = "ScanNotifyPage";
			this.Size = new System.Drawing.Size(832, 320);
			this.Text = "チャンネルスキャン";
			this.ResumeLayout(false);
		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
	}
}
