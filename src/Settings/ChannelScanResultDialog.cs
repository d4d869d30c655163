/*
 * Shows the outcome of a channel scan: a result message, then a two-column list of the TD
 * broadcast services the scan left in place. The list reads remote channel number and the
 * three-digit number plus service name from each IServiceData returned by SettingExec.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Settings
{
	/// <summary>
	/// チャンネルスキャン(再スキャン)後の結果を表示するダイアログ
	/// </summary>
	internal partial class ChannelScanResultDialog : PSDialog
	{
		#region フォーム作成処理	//=====================
		public ChannelScanResultDialog()
		{
			InitializeComponent();
		}

		public ChannelScanResultDialog(SettingExec exec, ScanResult result)
		{
			InitializeComponent();

			// A ScanResult other than the three handled values leaves the label text unchanged.
			switch(result) {
			case ScanResult.Success	:scanResultLabel.Text = Resources.ChScanResult_Success; break;
			case ScanResult.Fail	:scanResultLabel.Text = Resources.ChScanResult_Fail; break;
			case ScanResult.Cancel	:scanResultLabel.Text = Resources.ChScanResult_Cancel; break;
			}

			// Only services of the TD broadcast are listed.
			IServiceData[] lst = exec.GetServiceList(PDBROADCAST.TD);
			listHeader.Column = new ColumnData[] {
				new ColumnData() { Text = Resources.HdrStgChScan_Rc, Size = 120, ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.Center },
				new ColumnData() { Text = Resources.HdrStgChScan_Service, Size = -1, ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.Left },
			};

			resultList.Header = listHeader;
			foreach(IServiceData data in lst) {
				string sRc;
				string sSvcName;
				// The remote channel column stays blank unless the number is positive; for
				// example, a service with number 0 shows no number.
				sRc = (data.RemoteChannelNumber > 0)? data.RemoteChannelNumber.ToString(): "";
				sSvcName = data.ThreeDigitNumber.ToString() + " " + data.ServiceName;
				// Each row pairs the remote channel text with "three-digit number + space +
				// service name", matching the header's two columns.
				resultList.Items.Add(new PSListBox.ColumnItem(sRc, sSvcName));
			}
		}
		#endregion

		#region イベントハンドラ	//=====================
		private void closeButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;	//二重ダイアログ対策用
			Close();
		}
		#endregion
	}
}
