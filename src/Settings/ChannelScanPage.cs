/*
 * The page lists the receiving areas from TVLib.TVAreaMap and has a button that runs a terrestrial
 * channel scan for the chosen area. The button stores the area code in SettingExec and holds
 * ShutdownBlockReson for the main window while a ChannelScanDialog shows the scan started through
 * SettingExec. It then shows the outcome in a ChannelScanResultDialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Properties;
using daldenia.SystemServices;

namespace daldenia.PSXDTV.Settings {
////////////////////////////////////////////////////////////////////////////////

//==============================================================================
internal partial class ChannelScanPage : Controls.PSSettingPage {
//==============================================================================

	private SettingExec exec_;

	public static string PageName { get { return Resources.StgPage_ChannelScan; } }

	//==========================================================================
	public ChannelScanPage() {
	//==========================================================================
		InitializeComponent();
	}

	//==========================================================================
	public ChannelScanPage(SettingExec exec, SettingPager pager) {
	//==========================================================================
		if (exec.InRecording) throw new ApplicationException(Resources.StgChScan_InRecording);
		// Runs only when no recording is in progress, since the check above throws
		// ApplicationException otherwise.
		InitializeComponent();

		exec_ = exec;

		// The receiving area is chosen here, as in the setup wizard; the stored area is preselected.
		foreach (KeyValuePair<int, string> kv in TVLib.TVAreaMap) {
			tvAreaCombo.Items.Add(new PSComboBox.ComboBoxItemData(kv.Value, kv.Key));
			// If the stored code is not in the map, nothing is preselected and the button asks for
			// an area.
			if (kv.Key == exec.TVAreaCode)
				tvAreaCombo.SelectedItemIndex = tvAreaCombo.Items.Count - 1;
		}
	}

	//==========================================================================
	// Events
	//==========================================================================
	private void startScanButton_Click(object sender, EventArgs e) {

		// The area is needed only to scan; leaving the page without one is allowed.
		PSComboBox.ComboBoxItemData sel = tvAreaCombo.SelectedItem;
		if (sel == null) {
			MessageDialog.Show(Resources.ChScan_AreaNotSelected, Resources.AppName, MessageBoxIcon.Warning);
			tvAreaCombo.Focus();
			return;
		}
		// The code is stored before scanning, so it is kept even if the scan is cancelled.
		exec_.TVAreaCode = (int)sel.Tag;

		ChannelScanDialog dialog;
		try {
			ShutdownBlockReson.Create(exec_.MainWindowHandle, Resources.ShutdownBlock_ChScan);
			dialog = new ChannelScanDialog(exec_);
			// Terrestrial rescan: the full stage first, the dialog chains the second (CH_TDVS).
			exec_.StartChannelScan(0, false, DTV.ScanType.CH_TD, dialog);
			dialog.ShowDialog();
		} finally {
			// Released even when StartChannelScan or the dialog throws; in that case the result
			// dialog does not open.
			ShutdownBlockReson.Destroy(exec_.MainWindowHandle);
		}
		// dialog is always assigned here, because any throw inside the try leaves the method.
		using (ChannelScanResultDialog result = new ChannelScanResultDialog(exec_, dialog.ScanResult)) {
			result.ShowDialog();
		}
	}
}
////////////////////////////////////////////////////////////////////////////////
} // End of namespace daldenia.PSXDTV.Settings
