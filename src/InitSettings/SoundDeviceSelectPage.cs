/*
 * Lets the user pick the audio device used for TV sound. The constructor fills the combo box with
 * a default-device entry at index 0, followed by the names from exec_, and preselects the device
 * already stored in exec_.SoundDevice, falling back to index 0. ValidateInput writes the choice
 * back to exec_, storing an empty string for the default entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.InitSettings
{
    partial class SoundDeviceSelectPage
    {
        private InitialSettingExec exec_;
        private InitialSettingPager pager_;

        public SoundDeviceSelectPage()
        {
            InitializeComponent();
        }

        public SoundDeviceSelectPage(InitialSettingExec exec, InitialSettingPager pager)
        {
            InitializeComponent();
            exec_ = exec;
            pager_ = pager;

            // デフォルトデバイスをリストの先頭に追加
            sndDevCombo.Items.Add(new PSComboBox.ComboBoxItemData(Properties.Resources.DefaultSoundDevice));
            IList<string> sndDevList = exec_.GetSoundDeviceList();
            foreach (string devName in sndDevList) {
                sndDevCombo.Items.Add(new PSComboBox.ComboBoxItemData(devName));
                // If the same name appears more than once, the last matching entry ends up
                // selected.
                if (devName == exec_.SoundDevice) { // すでに設定しているデバイスを選択状態にしておく
                    sndDevCombo.SelectedItemIndex = sndDevCombo.Items.Count - 1;
                }
            }
            // 設定済みのデバイスが見つからないときは、デフォルトデバイスを選択する
            if (sndDevCombo.SelectedItemIndex == -1) {
                sndDevCombo.SelectedItemIndex = 0;
            }
        }

        public override void EnterPage(Controls.EnterPageEventArgs args)
        {
            if (sndDevCombo.SelectedItemIndex == -1) {
                sndDevCombo.Focus();
            }
        }

        public override void LeavePage()
        {
        }

        /// <summary>
        /// Moving forward without a selection shows a warning and keeps the page. Moving back
        /// without one still clears SoundDevice and returns true.
        /// </summary>
        public override bool ValidateInput(bool next)
        {
            PSComboBox.ComboBoxItemData item = sndDevCombo.SelectedItem;
            if (next && item == null) {
                MessageDialog.Show(Properties.Resources.InitStg_NoSoundDeviceSelection, Properties.Resources.AppName, MessageBoxIcon.Warning);
                sndDevCombo.Focus();
                return false;
            }
            // Index 0 is the default entry, so its display text is never stored as a device name.
            if (item == null || sndDevCombo.SelectedItemIndex == 0) { // 選択なし,デフォルトデバイス
                exec_.SoundDevice = "";
            }
            else {
                exec_.SoundDevice = item.Text;
            }
            return true;
        }
    }
}
