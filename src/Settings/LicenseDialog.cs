using System;
using System.Windows.Forms;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Settings
{
	/// <summary>
	/// アバウトダイアログ
	/// </summary>
	public class LicenseDialog : PSDialog
    {
        private System.ComponentModel.IContainer components;
        private PSLabel dolbyLicenseLabel;
        private PSLabel copyrightsLabel;
        private PSButton closeButton;
        private PSPictureBox logoPictureBox;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDialog));
            this.dolbyLicenseLabel = new PSLabel();
            this.copyrightsLabel = new PSLabel();
            this.closeButton = new PSButton();
            this.logoPictureBox = new PSPictureBox();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(376, 0);
            this.dlgCloseButton.Size = new System.Drawing.Size(24, 24);
            // 
            // dolbyLicenseLabel
            // 
            this.dolbyLicenseLabel.BackgroundFrame = true;
            this.dolbyLicenseLabel.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 9F);
            this.dolbyLicenseLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.dolbyLicenseLabel.Location = new System.Drawing.Point(16, 144);
            this.dolbyLicenseLabel.Name = "dolbyLicenseLabel";
            this.dolbyLicenseLabel.Selectable = false;
            this.dolbyLicenseLabel.Size = new System.Drawing.Size(368, 72);
            this.dolbyLicenseLabel.TabIndex = 2;
            this.dolbyLicenseLabel.Text = resources.GetString("dolbyLicenseLabel.Text");
            // 
            // copyrightsLabel
            // 
            this.copyrightsLabel.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 9F);
            this.copyrightsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.copyrightsLabel.Location = new System.Drawing.Point(16, 108);
            this.copyrightsLabel.Name = "copyrightsLabel";
            this.copyrightsLabel.Selectable = false;
            this.copyrightsLabel.Size = new System.Drawing.Size(368, 16);
            this.copyrightsLabel.TabIndex = 1;
            this.copyrightsLabel.Text = "Copyright © 2010 VELROMEX CORPORATION. All rights reserved.";
            // 
            // closeButton
            // 
            this.closeButton.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Gothic, 9F);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(304, 232);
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
            this.logoPictureBox.TabIndex = 5;
            this.logoPictureBox.TabStop = true;
            // 
            // LicenseDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 272);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.dolbyLicenseLabel);
            this.Controls.Add(this.copyrightsLabel);
            this.DesignTimeLayoutRatio = 0.5F;
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Name = "LicenseDialog";
            this.Text = "ライセンス情報";
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.copyrightsLabel, 0);
            this.Controls.SetChildIndex(this.dolbyLicenseLabel, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.logoPictureBox, 0);
            this.ResumeLayout(false);

        }

        #endregion

        public LicenseDialog()
        {
            InitializeComponent();
            copyrightsLabel.Text = Program.Copyrights;
            logoPictureBox.Image = Properties.Resources.AppLogo;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // The only action in the dialog besides the base dialog's own close button.
            Close();
        }
	}
}
