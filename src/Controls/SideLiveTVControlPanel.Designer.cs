using System.Security.Permissions;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Controls
{
    // ここから下は自動生成script用
    partial class SideLiveTVControlPanel : PSPanel
    {
        private System.ComponentModel.IContainer components = null;
        private PSCommandImageButton chDownButton;
        private PSCommandImageButton chUpButton;
        private PSCommandImageCheckButton muteButton;
        private PSCommandImageButton infoButton;

        //*********************************************************
        #region コンストラクタ、デストラクタ
        //*********************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
        
        //*********************************************************
        #region コンポーネント デザイナで生成されたコード
        //*********************************************************
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.infoButton = new PSCommandImageButton();
            this.muteButton = new PSCommandImageCheckButton();
            this.chUpButton = new PSCommandImageButton();
            this.chDownButton = new PSCommandImageButton();
            this.SuspendLayout();
            // 
            // infoButton
            // 
            this.infoButton.Command = daldenia.PSResourceLib.PSCommands.CallInfo;
            this.infoButton.Font = new PSFont((daldenia.PSResourceLib.Drawing.SpecialFontType)(3), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.infoButton.Location = new System.Drawing.Point(135, 0);
            this.infoButton.Name = "infoButton";
            this.infoButton.ResourceName = "sidePlayer/infoButton";
            this.infoButton.Selectable = false;
            this.infoButton.Size = new System.Drawing.Size(43, 19);
            this.infoButton.TabIndex = 0;
            this.infoButton.TabStop = false;
            this.infoButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEvents);
            // 
            // muteButton
            // 
            this.muteButton.Command = daldenia.PSResourceLib.PSCommands.Mute;
            this.muteButton.Font = new PSFont((daldenia.PSResourceLib.Drawing.SpecialFontType)(3), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.muteButton.Location = new System.Drawing.Point(90, 0);
            this.muteButton.Name = "muteButton";
            this.muteButton.ResourceName = "sidePlayer/muteButton";
            this.muteButton.Selectable = false;
            this.muteButton.Size = new System.Drawing.Size(43, 19);
            this.muteButton.TabIndex = 0;
            this.muteButton.TabStop = false;
            this.muteButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEvents);
            // 
            // chUpButton
            // 
            this.chUpButton.Command = daldenia.PSResourceLib.PSCommands.ChUp;
            this.chUpButton.Font = new PSFont((daldenia.PSResourceLib.Drawing.SpecialFontType)(3), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chUpButton.Location = new System.Drawing.Point(45, 0);
            this.chUpButton.Name = "chUpButton";
            this.chUpButton.ResourceName = "sidePlayer/chUpButton";
            this.chUpButton.Selectable = false;
            this.chUpButton.Size = new System.Drawing.Size(43, 19);
            this.chUpButton.TabIndex = 0;
            this.chUpButton.TabStop = false;
            this.chUpButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEvents);
            // 
            // chDownButton
            // 
            this.chDownButton.Command = daldenia.PSResourceLib.PSCommands.ChDown;
            this.chDownButton.Font = new PSFont((daldenia.PSResourceLib.Drawing.SpecialFontType)(3), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.chDownButton.Location = new System.Drawing.Point(0, 0);
            this.chDownButton.Name = "chDownButton";
            this.chDownButton.ResourceName = "sidePlayer/chDownButton";
            this.chDownButton.Selectable = false;
            this.chDownButton.Size = new System.Drawing.Size(43, 19);
            this.chDownButton.TabIndex = 0;
            this.chDownButton.TabStop = false;
            this.chDownButton.PSCommandEvent += new daldenia.PSResourceLib.PSCommandEventHandler(this.PSCommandEvents);
            // 
            // SideLiveTVControlPanel
            // 
            this.Controls.Add(this.infoButton);
            this.Controls.Add(this.muteButton);
            this.Controls.Add(this.chUpButton);
            this.Controls.Add(this.chDownButton);
            this.Name = "SideLiveTVControlPanel";
            this.Size = new System.Drawing.Size(178, 19);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
