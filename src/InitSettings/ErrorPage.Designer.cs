namespace daldenia.PSXDTV.InitSettings
{
    partial class ErrorPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.errMsgLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.SuspendLayout();
            this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel1.ForeColor = System.Drawing.Color.White;
            this.psLabel1.Location = new System.Drawing.Point(0, 0);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.NotifyEvent = false;
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(449, 32);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "初期設定に失敗しました";
            this.errMsgLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.errMsgLabel.ForeColor = System.Drawing.Color.White;
            this.errMsgLabel.Location = new System.Drawing.Point(64, 32);
            this.errMsgLabel.Name = "errMsgLabel";
            this.errMsgLabel.NotifyEvent = false;
            this.errMsgLabel.Selectable = false;
            this.errMsgLabel.Size = new System.Drawing.Size(672, 224);
            this.errMsgLabel.TabIndex = 0;
            this.Controls.Add(this.errMsgLabel);
            this.Controls.Add(this.psLabel1);
            this.Name = "ErrorPage";
            this.Size = new System.Drawing.Size(832, 320);
            this.ResumeLayout(false);
        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
        private daldenia.PSResourceLib.Controls.PSLabel errMsgLabel;
    }
}
