namespace daldenia.PSXDTV.Record.Burning
{
    partial class QualitySelectDialog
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

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.highQualityButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.middleQualityButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.lowQualityButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            this.highQualityButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.highQualityButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.highQualityButton.Icon = null;
            this.highQualityButton.Location = new System.Drawing.Point(24, 120);
            this.highQualityButton.Name = "highQualityButton";
            this.highQualityButton.Selectable = true;
            this.highQualityButton.Size = new System.Drawing.Size(384, 72);
            this.highQualityButton.TabIndex = 0;
            this.highQualityButton.Text = "高画質モード";
            this.highQualityButton.Click += new System.EventHandler(this.highQualityButton_Click);
            this.middleQualityButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.middleQualityButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.middleQualityButton.Icon = null;
            this.middleQualityButton.Location = new System.Drawing.Point(24, 192);
            this.middleQualityButton.Name = "middleQualityButton";
            this.middleQualityButton.Selectable = true;
            this.middleQualityButton.Size = new System.Drawing.Size(384, 72);
            this.middleQualityButton.TabIndex = 1;
            this.middleQualityButton.Text = "標準モード";
            this.middleQualityButton.Click += new System.EventHandler(this.middleQualityButton_Click);
            this.lowQualityButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lowQualityButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.lowQualityButton.Icon = null;
            this.lowQualityButton.Location = new System.Drawing.Point(24, 264);
            this.lowQualityButton.Name = "lowQualityButton";
            this.lowQualityButton.Selectable = true;
            this.lowQualityButton.Size = new System.Drawing.Size(384, 72);
            this.lowQualityButton.TabIndex = 2;
            this.lowQualityButton.Text = "長時間モード";
            this.lowQualityButton.Click += new System.EventHandler(this.lowQualityButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 360);
            this.Controls.Add(this.lowQualityButton);
            this.Controls.Add(this.middleQualityButton);
            this.Controls.Add(this.highQualityButton);
            this.Name = "QualitySelectDialog";
            this.Text = "画質の選択";
            this.Controls.SetChildIndex(this.highQualityButton, 0);
            this.Controls.SetChildIndex(this.middleQualityButton, 0);
            this.Controls.SetChildIndex(this.lowQualityButton, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSButton highQualityButton;
        private daldenia.PSResourceLib.Controls.PSButton middleQualityButton;
        private daldenia.PSResourceLib.Controls.PSButton lowQualityButton;
    }
}
