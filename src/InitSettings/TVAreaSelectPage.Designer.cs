namespace daldenia.PSXDTV.InitSettings {
	partial class TVAreaSelectPage {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.tvAreaCombo = new daldenia.PSResourceLib.Controls.PSComboBox();
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.SuspendLayout();
			// 
			// tvAreaCombo
			// 
			this.tvAreaCombo.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.tvAreaCombo.Location = new System.Drawing.Point(64, 64);
			this.tvAreaCombo.Name = "tvAreaCombo";
			this.tvAreaCombo.Selectable = true;
			this.tvAreaCombo.SelectedItem = null;
			this.tvAreaCombo.SelectedItemIndex = -1;
			this.tvAreaCombo.Size = new System.Drawing.Size(384, 32);
			this.tvAreaCombo.TabIndex = 1;
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point(0, 0);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.NotifyEvent = false;
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size(352, 32);
			this.psLabel1.TabIndex = 0;
			this.psLabel1.Text = "TVを視聴する地域を選択してください";
			// 
			// TVAreaSelectPage
			// 
			this.Controls.Add(this.tvAreaCombo);
			this.Controls.Add(this.psLabel1);
			this.Name = "TVAreaSelectPage";
			this.Size = new System.Drawing.Size(832, 320);
			this.Text = "TV放送受信地域の選択";
			this.ResumeLayout(false);
		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
		private daldenia.PSResourceLib.Controls.PSComboBox tvAreaCombo;
	}
}
