using System.Windows.Forms;
using System.Windows.Forms;
using System.Drawing.Imaging;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.InitSettings
{
	partial class SoundDeviceSelectPage : Controls.PSSettingPage
	{
        private System.ComponentModel.IContainer components;
        private PSLabel psLabel1;
        private PSComboBox sndDevCombo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region @VSデザイナで必要です。  
        /// <summary>
        /// VSデザイナ サポートに必要なメソッドです - 
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
		{
            this.psLabel1 = new PSLabel();
            this.sndDevCombo = new PSComboBox();
            this.SuspendLayout();
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 14F);
            this.psLabel1.ForeColor = System.Drawing.Color.White;
            this.psLabel1.Location = new System.Drawing.Point(0, 0);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.NotifyEvent = false;
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(594, 32);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "TVの視聴に使用する音声デバイスを選択して下さい";
            // 
            // sndDevCombo
            // 
            this.sndDevCombo.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 14F);
            this.sndDevCombo.Location = new System.Drawing.Point(64, 64);
            this.sndDevCombo.Name = "sndDevCombo";
            this.sndDevCombo.Selectable = true;
            this.sndDevCombo.SelectedItem = null;
            this.sndDevCombo.SelectedItemIndex = -1;
            this.sndDevCombo.Size = new System.Drawing.Size(512, 32);
            this.sndDevCombo.TabIndex = 1;
            // 
            // SoundDeviceSelectPage
            // 
            this.Controls.Add(this.sndDevCombo);
            this.Controls.Add(this.psLabel1);
            this.Name = "SoundDeviceSelectPage";
            this.Size = new System.Drawing.Size(832, 320);
            this.Text = "サウンドデバイスの選択";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
