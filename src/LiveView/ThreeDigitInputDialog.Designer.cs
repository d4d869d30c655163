namespace daldenia.PSXDTV.LiveView
{
    partial class ThreeDigitInputDialog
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
            this.d1Label = new daldenia.PSResourceLib.Controls.PSLabel();
            this.d2Label = new daldenia.PSResourceLib.Controls.PSLabel();
            this.d3Label = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.branchLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.SuspendLayout();
            this.d1Label.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.d1Label.Location = new System.Drawing.Point(48, 120);
            this.d1Label.Name = "d1Label";
            this.d1Label.NotifyEvent = false;
            this.d1Label.Selectable = false;
            this.d1Label.Size = new System.Drawing.Size(48, 48);
            this.d1Label.TabIndex = 0;
            this.d1Label.Text = "0";
            this.d1Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.d2Label.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.d2Label.Location = new System.Drawing.Point(120, 120);
            this.d2Label.Name = "d2Label";
            this.d2Label.NotifyEvent = false;
            this.d2Label.Selectable = false;
            this.d2Label.Size = new System.Drawing.Size(48, 48);
            this.d2Label.TabIndex = 0;
            this.d2Label.Text = "0";
            this.d2Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.d3Label.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.d3Label.Location = new System.Drawing.Point(192, 120);
            this.d3Label.Name = "d3Label";
            this.d3Label.NotifyEvent = false;
            this.d3Label.Selectable = false;
            this.d3Label.Size = new System.Drawing.Size(48, 48);
            this.d3Label.TabIndex = 0;
            this.d3Label.Text = "0";
            this.d3Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel4.Location = new System.Drawing.Point(264, 120);
            this.psLabel4.Name = "psLabel4";
            this.psLabel4.NotifyEvent = false;
            this.psLabel4.Selectable = false;
            this.psLabel4.Size = new System.Drawing.Size(24, 48);
            this.psLabel4.TabIndex = 0;
            this.psLabel4.Text = "/";
            this.psLabel4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.branchLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(((daldenia.PSResourceLib.Drawing.SpecialFontType)(3)), 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.branchLabel.Location = new System.Drawing.Point(288, 120);
            this.branchLabel.Name = "branchLabel";
            this.branchLabel.NotifyEvent = false;
            this.branchLabel.Selectable = false;
            this.branchLabel.Size = new System.Drawing.Size(48, 48);
            this.branchLabel.TabIndex = 0;
            this.branchLabel.Text = "0";
            this.branchLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(384, 216);
            this.Controls.Add(this.psLabel4);
            this.Controls.Add(this.d1Label);
            this.Controls.Add(this.branchLabel);
            this.Controls.Add(this.d2Label);
            this.Controls.Add(this.d3Label);
            this.Name = "ThreeDigitInputDialog";
            this.Text = "３桁入力";
            this.Controls.SetChildIndex(this.d3Label, 0);
            this.Controls.SetChildIndex(this.d2Label, 0);
            this.Controls.SetChildIndex(this.branchLabel, 0);
            this.Controls.SetChildIndex(this.d1Label, 0);
            this.Controls.SetChildIndex(this.psLabel4, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSLabel d1Label;
        private daldenia.PSResourceLib.Controls.PSLabel d2Label;
        private daldenia.PSResourceLib.Controls.PSLabel d3Label;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel4;
        private daldenia.PSResourceLib.Controls.PSLabel branchLabel;
    }
}
