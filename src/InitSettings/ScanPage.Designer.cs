using System.Windows.Forms;
using System.Windows.Forms;
using System.Drawing.Imaging;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.InitSettings {
    partial class ScanPage {
        private System.ComponentModel.IContainer components;
        private PSLabel scanTypeLabel;
        private PSLabel psLabel2;
        private PSProgressBar scanProgressBar;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.scanTypeLabel = new PSLabel();
            this.psLabel2 = new PSLabel();
            this.scanProgressBar = new PSProgressBar();
            this.SuspendLayout();
            // 
            // ScanTypeLabel
            // 
            this.scanTypeLabel.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 14F);
            this.scanTypeLabel.ForeColor = System.Drawing.Color.White;
            this.scanTypeLabel.Location = new System.Drawing.Point(0, 0);
            this.scanTypeLabel.Name = "scanTypeLabel";
            this.scanTypeLabel.NotifyEvent = false;
            this.scanTypeLabel.Selectable = false;
            this.scanTypeLabel.Size = new System.Drawing.Size(640, 32);
            this.scanTypeLabel.TabIndex = 4;
            this.scanTypeLabel.Text = "チャンネルをスキャンしています";
            this.scanTypeLabel.UseWaitCursor = true;
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 14F);
            this.psLabel2.ForeColor = System.Drawing.Color.FromArgb(219, 224, 234);
            this.psLabel2.Location = new System.Drawing.Point(64, 64);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.NotifyEvent = false;
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(352, 32);
            this.psLabel2.TabIndex = 3;
            this.psLabel2.Text = "この処理には数分かかります。";
            this.psLabel2.UseWaitCursor = true;
            // 
            // scanProgressBar
            // 
            this.scanProgressBar.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 9F);
            this.scanProgressBar.Location = new System.Drawing.Point(160, 128);
            this.scanProgressBar.Name = "scanProgressBar";
            this.scanProgressBar.Selectable = false;
            this.scanProgressBar.Size = new System.Drawing.Size(480, 39);
            this.scanProgressBar.TabIndex = 5;
            this.scanProgressBar.Text = "psProgressBar1";
            // 
            // ScanPage
            // 
            this.Controls.Add(this.scanProgressBar);
            this.Controls.Add(this.scanTypeLabel);
            this.Controls.Add(this.psLabel2);
            this.Name = "ScanPage";
            this.Size = new System.Drawing.Size(832, 320);
            this.Text = "チャンネルスキャン";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
