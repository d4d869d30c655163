namespace daldenia.PSXDTV.Record.Burning
{
    partial class DiscNameDialog
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.nameEdit = new daldenia.PSResourceLib.Controls.PSEditBox();
            this.okButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.cancelButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.JDL_GOTHIC_M, 22F);
            this.psLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.psLabel1.Location = new System.Drawing.Point(48, 120);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.NotifyEvent = false;
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(528, 48);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "ディスクの名前を入力してください";
            // 
            // nameEdit
            // 
            this.nameEdit.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.JDL_GOTHIC_M, 22F);
            this.nameEdit.Location = new System.Drawing.Point(48, 192);
            this.nameEdit.MaxLength = 32767;
            this.nameEdit.Name = "nameEdit";
            this.nameEdit.Selectable = true;
            this.nameEdit.Size = new System.Drawing.Size(528, 48);
            this.nameEdit.TabIndex = 1;
            this.nameEdit.Text = "psEditBox1";
            // 
            // okButton
            // 
            this.okButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.JDL_GOTHIC_M, 22F);
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(91)))));
            this.okButton.Icon = null;
            this.okButton.Location = new System.Drawing.Point(96, 288);
            this.okButton.Name = "okButton";
            this.okButton.Selectable = true;
            this.okButton.Size = new System.Drawing.Size(216, 72);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "設定";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.JDL_GOTHIC_M, 22F);
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(91)))));
            this.cancelButton.Icon = null;
            this.cancelButton.Location = new System.Drawing.Point(360, 288);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Selectable = true;
            this.cancelButton.Size = new System.Drawing.Size(216, 72);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // DiscNameDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 408);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.nameEdit);
            this.Controls.Add(this.okButton);
            this.Name = "DiscNameDialog";
            this.Text = "ディスク名の設定";
            this.Load += new System.EventHandler(this.DiscNameDialog_Load);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.nameEdit, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.psLabel1, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
        private daldenia.PSResourceLib.Controls.PSButton okButton;
        private daldenia.PSResourceLib.Controls.PSButton cancelButton;
        public daldenia.PSResourceLib.Controls.PSEditBox nameEdit;
    }
}
