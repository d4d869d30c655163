/*
 * Drives the channel-scan page of the setup wizard. It runs a chain of channel scans and then EPG
 * scans through exec_, and moves the wizard on when the chain ends. EnterPage applies the inputs,
 * locks navigation, starts the first terrestrial scan and sets a shutdown block reason that
 * LeavePage removes. exec_ reports back through the IScanProgressReceiver callbacks, which move
 * their work onto the UI thread. On each completion, scanCompleted updates the failure flags and
 * either starts the next scan or calls allScanCompleted, which stores the results in exec_ and
 * asks pager_ for an error or the next page.
 */
using System;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using daldenia.SystemServices;

namespace daldenia.PSXDTV.InitSettings
{
    partial class ScanPage : Controls.PSSettingPage, IScanProgressReceiver {
        private InitialSettingExec exec_;
        private InitialSettingPager pager_;
        /// <summary>
        /// Starts true and is cleared by any channel scan that does not fail, so it stays true only
        /// when every channel scan in the chain failed.
        /// </summary>
        private bool failChAllScan_ = true;
        /// <summary>
        /// True from the first scan start until allScanCompleted; ValidateInput blocks page changes
        /// while it is set.
        /// </summary>
        private bool scanProcess_;
        /// <summary>
        /// Set when CH_TD, CH_BS or CH_CS fails; a successful CH_TDVS clears it again.
        /// </summary>
        private bool hasFailChScan_;
        /// <summary>
        /// Set by any failed EPG scan and never cleared here.
        /// </summary>
        private bool hasFailEPGScan_;

		public ScanPage()
		{
			InitializeComponent();
        }

		public ScanPage( InitialSettingExec exec, InitialSettingPager pager )
		{
			InitializeComponent();
            exec_ = exec;
            pager_ = pager;
		}

        /// <summary>
        /// Refuses both Back and Next while a scan is running, whatever the direction.
        /// </summary>
        public override bool ValidateInput(bool next)
        {
            return !scanProcess_;
        }

        public override void EnterPage(Controls.EnterPageEventArgs args)
        {
            try {
                exec_.ApplyInputValues();
            }
            catch (Exception e) {
                // If the inputs cannot be applied, the error is reported and no scan starts, so
                // scanProcess_ stays false.
                Util.ErrorTrap.ExceptionMessage(e);
                pager_.ErrorFailed(e.Message);
                return;
            }
            scanProcess_ = true;
            // The buttons are not re-enabled here; allScanCompleted leaves the page through pager_
            // instead.
            pager_.SetObjectState(PageObjectType.BackButton, false);
            pager_.SetObjectState(PageObjectType.NextButton, false);
            exec_.StartChannelScan(this, ScanType.CH_TD);
            ShutdownBlockReson.Create(exec_.MainWindowHandle, Resources.ShutdownBlock_ChScan);
        }

        public override void LeavePage()  {
            ShutdownBlockReson.Destroy(exec_.MainWindowHandle);
        }

        public void ScanStarted(ScanType scanType, int numScanStep, int numDuration)
        {
            Action scanStarting = () =>
            {
                // numDuration is only logged and is not used for the progress bar.
                PSDebug.Log("ScanPage.ScanStarted  scanType={0}  step={1} dur={2}", scanType.ToString(), numScanStep, numDuration);
                // Each new scan resets the bar to the range 0..numScanStep.
                scanProgressBar.Minimum = 0;
                scanProgressBar.Maximum = numScanStep;
                scanProgressBar.Value = 0;
                switch (scanType) {
                    // Both terrestrial passes share one label and are told apart by the 1/2 and
                    // 2/2 suffix.
                    case ScanType.CH_TD:    scanTypeLabel.Text = Resources.ChScan_ScanTD + " 1/2";  break;
                    case ScanType.CH_TDVS:  scanTypeLabel.Text = Resources.ChScan_ScanTD + " 2/2";  break;
                    case ScanType.CH_BS:    scanTypeLabel.Text = Resources.ChScan_ScanBS;           break;
                    case ScanType.CH_CS:    scanTypeLabel.Text = Resources.ChScan_ScanCS;           break;
                    case ScanType.EPG_TD:   scanTypeLabel.Text = Resources.EpgScan_ScanTD;   break;
                    case ScanType.EPG_BS:   scanTypeLabel.Text = Resources.EpgScan_ScanBS;   break;
                    case ScanType.EPG_CS:   scanTypeLabel.Text = Resources.EpgScan_ScanCS;   break;
                }
                Taskbar.Instance.StartProgress(numScanStep);
            };
            if (InvokeRequired) {
                Invoke(scanStarting);
            }
            else {
                scanStarting();
            }
        }

        public void ScanProgress(ScanType scanType, int numScanStep, int curScanStep)
        {
            Action scanProgress = () =>
            {
                PSDebug.Log("ScanPage.ScanProgress  scanType={0}  step={1} dur={2}", scanType.ToString(), curScanStep, numScanStep);
                // The maximum only grows, so a smaller step count reported mid-scan does not
                // shrink the bar.
                if (scanProgressBar.Maximum < numScanStep) {
                    scanProgressBar.Maximum = numScanStep;
                }
                // Keeps the bar from moving backwards: with Value 5 and curScanStep 3, the bar
                // stays at 5.
                scanProgressBar.Value = Math.Max(scanProgressBar.Value, curScanStep);
                Taskbar.Instance.SetProgress(curScanStep, numScanStep);
            };
            if (InvokeRequired) {
                Invoke(scanProgress);
            }
            else {
                scanProgress();
            }
        }

        public void ScanCompleted(ScanType scanType, ScanResult scanResult)
        {
            // Always posted with BeginInvoke, so the scanner's completion callback does not wait
            // for the next scan to be started, and that start runs on the UI thread.
            BeginInvoke(new MethodInvoker(()=> {
                PSDebug.Log("ScanPage.ScanCompleted  scanType={0}  result={1}", scanType.ToString(), scanResult.ToString());
                // Fills the bar to its end even if the last progress report fell short of the
                // maximum.
                scanProgressBar.Value = scanProgressBar.Maximum;
                scanCompleted( scanType, scanResult );
                Taskbar.Instance.EndProgress();
            }));
        }

        private void scanCompleted(ScanType scanType, ScanResult scanResult)
        {
            PSDebug.Log("ScanPage.scanCompleted  scanType={0}  result={1}", scanType.ToString(), scanResult.ToString());

            // Any channel scan other than the second terrestrial pass.
            if (scanType == ScanType.CH_TD || scanType == ScanType.CH_BS || scanType == ScanType.CH_CS) {
                if (scanResult == ScanResult.Fail) {
                    hasFailChScan_ = true;
                }
                else {
                    failChAllScan_ = false;
                }
            }
            else if (scanType == ScanType.CH_TDVS) {
                // TDスキャン (1/2) で受信不可の場合でもTDVS (2/2) でチャンネルがあればOKとする
                if (scanResult == ScanResult.Fail) {
                    if (!hasFailChScan_) { // すでにTDで失敗していれば失敗とする
                        // Only CH_TD has run before CH_TDVS, so this turns a failed second pass
                        // into Success when the first pass worked, and the EPG step at the end of
                        // this method can still follow.
                        scanResult = ScanResult.Success;
                    }
                }
                else {
                    // A second pass that finds channels makes the terrestrial scan count as
                    // successful. Example: CH_TD fails and sets hasFailChScan_; CH_TDVS succeeds,
                    // which clears hasFailChScan_ and failChAllScan_.
                    hasFailChScan_ = false;
                    failChAllScan_ = false;
                }
            }
            else {
                if (scanResult == ScanResult.Fail) {
                    hasFailEPGScan_ = true;
                }
            }

            // In this mode the order is CH_TD, CH_TDVS, CH_BS, CH_CS, then EPG_TD, EPG_BS, EPG_CS,
            // whatever each result was.
            if (exec_.ScanTunerType == TunerType.All) {
                // 地デジ,BS,CSすべてをスキャンする
                switch (scanType) {
                    // 地デジ
                    // CH_TD -> CH_TDVS -> CH_BS -> CH_CS
                    case ScanType.CH_TD:
                        exec_.StartChannelScan(this, ScanType.CH_TDVS);
                        break;
                    case ScanType.CH_TDVS:
                        exec_.StartChannelScan(this, ScanType.CH_BS);
                        break;
                    case ScanType.CH_BS:
                        exec_.StartChannelScan(this, ScanType.CH_CS);
                        break;
                    case ScanType.CH_CS: // すべてのChScan完了
                        // CHスキャンがすべて失敗していればそれ以上再スキャンしない
                        if (failChAllScan_ == false) {
                            // The EPG scans run only if at least one channel scan succeeded.
                            exec_.StartEPGScan(this, ScanType.EPG_TD);
                        }
                        else {
                            allScanCompleted();
                        }
                        break;

                    // EPGスキャン
                    // EPG_TD -> EPG_BS -> EPG_CS -> すべて完了
                    case ScanType.EPG_TD:
                        exec_.StartEPGScan(this, ScanType.EPG_BS);
                        break;
                    case ScanType.EPG_BS:
                        exec_.StartEPGScan(this, ScanType.EPG_CS);
                        break;
                    case ScanType.EPG_CS:
                        allScanCompleted();
                        break;
                }
                return;
            }

            // Other tuner types run only the terrestrial path: CH_TD, then CH_TDVS, then EPG_TD
            // unless the result after the adjustment above is Fail or Ctrl+Shift is held.
            if (scanType == ScanType.CH_TD) {
                exec_.StartChannelScan(this, ScanType.CH_TDVS);
            }
            else if (scanType == ScanType.CH_TDVS) {
                if (scanResult == ScanResult.Success && noEpsScan == false) {
                    exec_.StartEPGScan(this, ScanType.EPG_TD);
                }
                else {
                    allScanCompleted();
                }
            }
            if (scanType == ScanType.EPG_TD) {
                allScanCompleted();
            }
        }

        /// <summary>
        /// True only if both Ctrl and Shift are held when it is read. Any exception is logged and
        /// treated as false, so EPG scanning then goes ahead.
        /// </summary>
        private bool noEpsScan {
            get {
                try {
                    return  (((ModifierKeys & Keys.Control) == Keys.Control) &&
                             ((ModifierKeys & Keys.Shift) == Keys.Shift));
                }
                catch (Exception e) {
                    Util.ErrorTrap.LogException(e);
                }
                return false;
            }
        }

        private void allScanCompleted()
        {
            PSDebug.Log("ScanPage.allScanCompleted");
            // Clearing this lets ValidateInput accept navigation again.
            scanProcess_ = false;
            exec_.ChScanResult = !hasFailChScan_;
            exec_.EPGScanResult = !hasFailEPGScan_;
            // The whole setup fails only when every channel scan failed; partial failures are
            // passed on through ChScanResult instead.
            if (failChAllScan_) {
                if (exec_.IsAppInitialSetting) {
                    pager_.ErrorFailed(Resources.InitStg_AppInitChScanFailed); // これしかありえない
                }
                else {
                    pager_.ErrorFailed(Resources.InitStg_ChScanFailed);
                }
            }
            else {
                // The service list is cleared before NextPage is called.
                exec_.ClearServiceList();
                pager_.NextPage();
            }
        }
	}
}
