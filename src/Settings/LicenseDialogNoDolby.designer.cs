namespace daldenia.PSXDTV.Settings {
    partial class LicenseDialogNoDolby {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.copyrightsLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.logoPictureBox = new daldenia.PSResourceLib.Controls.PSPictureBox();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(376, 0);
            this.dlgCloseButton.Size = new System.Drawing.Size(24, 24);
            // 
            // copyrightsLabel
            // 
            this.copyrightsLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.copyrightsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.copyrightsLabel.Location = new System.Drawing.Point(16, 108);
            this.copyrightsLabel.Name = "copyrightsLabel";
            this.copyrightsLabel.Selectable = false;
            this.copyrightsLabel.Size = new System.Drawing.Size(368, 16);
            this.copyrightsLabel.TabIndex = 1;
            this.copyrightsLabel.Text = "Copyright © 2010 Sample Works Ltd. All rights reserved.";
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(304, 144);
            this.closeButton.Name = "closeButton";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(80, 24);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "閉じる";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.logoPictureBox.Image = null;
            this.logoPictureBox.Location = new System.Drawing.Point(16, 64);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Selectable = true;
            this.logoPictureBox.Size = new System.Drawing.Size(225, 30);
            this.logoPictureBox.TabIndex = 6;
            this.logoPictureBox.TabStop = true;
            // 
            // LicenseDialogNoDolby
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 184);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.copyrightsLabel);
            this.DesignTimeLayoutRatio = 0.5F;
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Name = "LicenseDialogNoDolby";
            this.Text = "ライセンス情報";
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.copyrightsLabel, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.logoPictureBox, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSLabel copyrightsLabel;
        private daldenia.PSResourceLib.Controls.PSButton closeButton;
        private daldenia.PSResourceLib.Controls.PSPictureBox logoPictureBox;
    }
}
