/*
 * Settings page for checking terrestrial signal strength. The full constructor refuses to build
 * the page during a recording. It loads the attenuator and LNA states and fills the combo with
 * each service that has a non-zero physical channel, keeping that channel in the item Tag.
 * EnterPage starts the signal check, whose callback updates the label and the bar, then selects
 * the first service and sends its channel to the SettingExec. LeavePage ends the check. Checkbox
 * changes are written back to the SettingExec. Most exceptions are logged and not rethrown.
 */
using System;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Settings {
    /// <summary>
    /// シグナルチェックページ
    /// </summary>
    internal partial class SignalCheckPage : PSSettingPage {
        /// <summary>
        /// ページ名
        /// </summary>
        public static String PageName {
            get {
                return Resources.StgPage_SignalCheck;
            }
        }

        /// <summary>
        /// シグナルチェックページを作成する
        /// </summary>
        public SignalCheckPage() {
            // With this constructor exec_ stays null, so EnterPage and LeavePage need an instance
            // built with the SettingExec overload.
            InitializeComponent();
        }

        SettingExec exec_;

        /// <summary>
        /// シグナルチェックページを作成する
        /// </summary>
        /// <param name="exec">制御</param>
        /// <param name="pager">ページコントローラ</param>
        public SignalCheckPage(SettingExec exec, SettingPager pager) {
            // Throws before any control is created, so the caller gets an exception instead of a
            // page while a recording runs.
            if (exec.InRecording) {  //A0SS-4468対応
                throw new ApplicationException(Resources.StgSignalLevel_InRecording);
            }
            InitializeComponent();
            this.exec_ = exec;

            // 初期値を取得
            this.attnCheck.Checked = exec_.AttenaterStatus;
            this.lnaCheck.Checked = exec_.LnaStatus;

            try {
                IServiceData[] svcs = exec.GetServiceList(PDBROADCAST.TD);
                foreach (IServiceData svc in svcs) {
                    // Services whose physical channel is 0 are left out, so each combo item's Tag
                    // holds a non-zero channel. The caption joins the service number and the
                    // service name with one space.
                    if (svc.PysicalChannel != 0) {
                        String caption = svc.ThreeDigitNumber.ToString() + " " + svc.ServiceName;
                        this.svcCombo.Items.Add(caption, svc.PysicalChannel);
                    }
                }
            } catch (Exception ex) {
                daldenia.Util.ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// ページが有効化された
        /// </summary>
        /// <param name="args"></param>
        public override void EnterPage(EnterPageEventArgs args) {
            try {
                // The callback writes the level into the label through the resource format string
                // and into the bar, whose value is truncated to an int.
                exec_.BeginSignalCheck(0, PDBROADCAST.TD, scd => {
                    signalLevelValueLabel.Text = String.Format(Resources.StgSignalLevel_ValueFormat, scd.Level);                         //A0SS-4243対応
                    signalLevelBar.Value = (int)scd.Level;
                });
                this.svcCombo.SelectedItemIndex = 0;
                // The handler is called directly so that the first service's channel is sent to
                // exec_ as soon as the page is entered.
                svcCombo_SelectedItemChanged(this.svcCombo, EventArgs.Empty);
                this.svcCombo.Refresh();
            } catch (Exception ex) {
                daldenia.Util.ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// ページが無効化された
        /// </summary>
        public override void LeavePage() {
            // Ends the check begun in EnterPage; this call sits outside any try block, so an
            // exception from it reaches the caller.
            this.exec_.EndSignalCheck();
        }

        /// <summary>
        /// 放送局コンボボックスの選択項目が変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void svcCombo_SelectedItemChanged(object sender, EventArgs e) {
            try {
                PSComboBox.ComboBoxItemData item = this.svcCombo.SelectedItem;
                // The Tag is unboxed to an int. If nothing is selected, the resulting exception is
                // caught and logged below.
                int physicalChannel = (int)item.Tag;
                if (physicalChannel != 0) {
                    exec_.SetSignalCheckService(physicalChannel);
                }
            } catch (Exception ex) {
                daldenia.Util.ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// アッテネータチェックボックスの状態が変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void attnCheck_CheckStateChanged(object sender, EventArgs e) {
            try {
                // The checkbox state goes straight to exec_; a failure is only logged, so the box
                // can stay checked even though the setting was not applied.
                exec_.AttenaterStatus = attnCheck.Checked;
            } catch (Exception ex) {
                daldenia.Util.ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// LNAチェックボックスの状態が変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnaCheck_CheckStateChanged(object sender, EventArgs e) {
            try {
                exec_.LnaStatus = lnaCheck.Checked;
            } catch (Exception ex) {
                daldenia.Util.ErrorTrap.LogException(ex);
            }
        }
    }
}
