/*
 * Settings page with three buttons that, after an OK/Cancel confirmation, ask SettingExec to clear
 * NVRAM, the EPG or the service list for PDBROADCAST.TD. The buttons are created disabled, and the
 * constructor taking a SettingExec enables them only when it reports no recording in progress.
 * Failures from a clear call are shown to the user through ErrorTrap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;

using daldenia.Util;

namespace daldenia.PSXDTV.Settings {
  /// <summary>
  /// 設定の初期化項目を取り扱うクラス
  /// </summary>
  class ClearSettingPage : PSSettingPage {
    private IContainer components;
    private PSButton clearNvramButton;
    private PSButton clearEpgButton;
    private PSButton clearServiceButton;
    private SettingExec exec_;

    /// <summary>
    /// constructor
    /// </summary>
    public ClearSettingPage() {
      InitializeComponent();
    }
    /// <summary>
    /// constructor
    /// </summary>
    public ClearSettingPage(SettingExec exec, SettingPager pager) {
      InitializeComponent();

      exec_ = exec;

      // 録画中でない場合
      if(!exec_.InRecording) {
        clearNvramButton.Enabled = true;
        clearEpgButton.Enabled = true;
        clearServiceButton.Enabled = true;
      }
    }
    /// <summary>
    /// ページ名
    /// </summary>
    public static string PageName {
      get { return Resources.StgPage_Clear; }
    }


    /// <summary>
    /// 終了処理
    /// </summary>
    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region コンポーネント デザイナで生成されたコード
    /// <summary>
    /// The buttons are stacked at y 0, 64 and 128, each 224 by 32.
    /// </summary>
    private void InitializeComponent() {
      this.clearNvramButton = new daldenia.PSResourceLib.Controls.PSButton();
      this.clearEpgButton = new daldenia.PSResourceLib.Controls.PSButton();
      this.clearServiceButton = new daldenia.PSResourceLib.Controls.PSButton();
      base.SuspendLayout();
      // 
      // clearNvramButton
      // 
      this.clearNvramButton.Enabled = false;
      this.clearNvramButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14f, FontStyle.Regular, GraphicsUnit.Point);
      this.clearNvramButton.Icon = null;
      this.clearNvramButton.Location = new Point(0, 0x0);
      this.clearNvramButton.Name = "clearNvramButton";
      this.clearNvramButton.ResourceName = "ButtonView2";
      this.clearNvramButton.Selectable = true;
      this.clearNvramButton.Size = new Size(0xe0, 0x20);
      this.clearNvramButton.TabIndex = 0;
      this.clearNvramButton.Text = "NVRAM消去";
      this.clearNvramButton.Click += new EventHandler(clearNvramButton_Click);
      // 
      // clearEpgButton
      // 
      this.clearEpgButton.Enabled = false;
      this.clearEpgButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14f, FontStyle.Regular, GraphicsUnit.Point);
      this.clearEpgButton.Icon = null;
      this.clearEpgButton.Location = new Point(0, 0x40);
      this.clearEpgButton.Name = "clearEpgButton";
      this.clearEpgButton.ResourceName = "ButtonView2";
      this.clearEpgButton.Selectable = true;
      this.clearEpgButton.Size = new Size(0xe0, 0x20);
      this.clearEpgButton.TabIndex = 1;
      this.clearEpgButton.Text = "EPGをクリア";
      this.clearEpgButton.Click += new EventHandler(clearEpgButton_Click);
      // 
      // clearServiceButton
      // 
      this.clearServiceButton.Enabled = false;
      this.clearServiceButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Default, 14f, FontStyle.Regular, GraphicsUnit.Point);
      this.clearServiceButton.Icon = null;
      this.clearServiceButton.Location = new Point(0, 0x80);
      this.clearServiceButton.Name = "clearServiceButton";
      this.clearServiceButton.ResourceName = "ButtonView2";
      this.clearServiceButton.Selectable = true;
      this.clearServiceButton.Size = new Size(0xe0, 0x20);
      this.clearServiceButton.TabIndex = 2;
      this.clearServiceButton.Text = "サービス情報をクリア";
      this.clearServiceButton.Click += new EventHandler(clearServiceButton_Click);
      // 
      // ClearSettingPage
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      base.Controls.Add(this.clearServiceButton);
      base.Controls.Add(this.clearEpgButton);
      base.Controls.Add(this.clearNvramButton);
      this.ForeColor = Color.White;
      base.Name = "ClearSettingPage";
      base.Size = new Size(820, 340);
      base.ResumeLayout(false);
    }
    #endregion

    private void clearNvramButton_Click(object sender, EventArgs e) {
      try {
        if(acceptMessage(Resources.StgClear_Nvram)) {
          exec_.ClearNvram();
        }
      }
      catch(Exception ex) {
        // Any exception from the confirmation or the clear is shown to the user rather than passed
        // on to the caller.
        ErrorTrap.ExceptionMessage(ex);
      }
    }
    private void clearEpgButton_Click(object sender, EventArgs e) {
      try {
        if(acceptMessage(Resources.StgClear_Epg)) {
          exec_.ClearEpg(PDBROADCAST.TD);
        }
      }
      catch(Exception ex) {
        ErrorTrap.ExceptionMessage(ex);
      }
    }
    private void clearServiceButton_Click(object sender, EventArgs e) {
      try {
        if(acceptMessage(Resources.StgClear_ServiceList)) {
          exec_.ClearServiceList(PDBROADCAST.TD, true);
        }
      }
      catch(Exception ex) {
        ErrorTrap.ExceptionMessage(ex);
      }
    }

    private bool acceptMessage(string msg) {
      // Cancel is the default button, so pressing Enter without choosing declines the clear; only
      // OK returns true.
      DialogResult r = MessageDialog.Show(msg, Resources.AppName,
          MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      return (r == DialogResult.OK);
    }
  }
}
