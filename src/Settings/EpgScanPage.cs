/*
 * Settings page that gathers programme information again for all channels. The constructor refuses
 * to build the page while the exec reports a recording in progress. The button starts an EPG scan
 * through the exec, with a ChannelScanDialog as the progress target, and shows that dialog
 * modally. It then reports success or failure in a message box.
 */
using System;
using System.Windows.Forms;

using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Properties;
using daldenia.SystemServices;

namespace daldenia.PSXDTV.Settings {
////////////////////////////////////////////////////////////////////////////////

//==============================================================================
internal partial class EpgScanPage : Controls.PSSettingPage {
//==============================================================================

	private SettingExec exec_;

	public static string PageName { get { return Resources.StgPage_EpgScan; } }

	//==========================================================================
	public EpgScanPage() {
	//==========================================================================
		InitializeComponent();
	}

	//==========================================================================
	public EpgScanPage(SettingExec exec, SettingPager pager) {
	//==========================================================================
		if (exec.InRecording) throw new ApplicationException(Resources.StgEpgScan_InRecording);
		// Because the recording check comes before InitializeComponent, a refused page never
		// creates its controls.
		InitializeComponent();

		exec_ = exec;
	}

	//==========================================================================
	// Events
	//==========================================================================
	private void startScanButton_Click(object sender, EventArgs e) {

		ChannelScanDialog dialog;
		try {
			// Create is paired with Destroy in the finally block, so Destroy runs even if starting
			// the scan or showing the dialog throws.
			ShutdownBlockReson.Create(exec_.MainWindowHandle, Resources.ShutdownBlock_EpgScan);
			dialog = new ChannelScanDialog(exec_);
			// The dialog is handed to the scan before ShowDialog, which blocks until the dialog
			// closes.
			exec_.StartEPGScan(0, DTV.ScanType.EPG_TD, dialog);
			dialog.ShowDialog();
		} finally {
			ShutdownBlockReson.Destroy(exec_.MainWindowHandle);
		}
		// ======スキャンの結果表示
		switch (dialog.ScanResult) {
		// Only Success and Fail produce a message; any other ScanResult returns silently.
		case DTV.ScanResult.Success:
			MessageDialog.Show(Resources.EpgScan_Success, Resources.AppName, MessageBoxIcon.Information);
			break;
		case DTV.ScanResult.Fail:
			MessageDialog.Show(Resources.EpgScan_Fail_Msg, Resources.AppName, MessageBoxIcon.Warning);
			break;
		}
		return;
	}
}
////////////////////////////////////////////////////////////////////////////////
} // End of namespace daldenia.PSXDTV.Settings
