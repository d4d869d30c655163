/*
 * Holds the values a user enters during initial setup and runs the channel and EPG scans that
 * setup needs. Area codes, zip code, HDD priority list and sound device are read from the tuner
 * environment or the app on first get and then cached. ApplyInputValues writes back only the
 * values that were read or set. StartChannelScan or StartEPGScan records the receiver and scan
 * type and starts a scan on recorder 0. The On* callbacks then pass progress and completion to
 * that receiver, so a start call must come before any callback.
 */
using System;

using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.InitSettings
{
    /// <summary>
    /// 初期設定の実行
    /// </summary>
    class InitialSettingExec
    {
        /// <summary>
        /// -1 means not yet read from the environment or set; TVAreaCode reads the real value on
        /// first get, and ApplyInputValues skips the write while it is still -1.
        /// </summary>
        int tvAreaCode_ = -1;
        /// <summary>
        /// Uses the same -1 rule as tvAreaCode_, through DataAreaCode.
        /// </summary>
        int dataAreaCode_ = -1;

        DTV.TunerManager tunerManager_;
        IDTVSettingHost stgHost_;
        IDTVApp app_;

        DTV.ITunerPlayer tunerPlayer_;
        /// <summary>
        /// Taken from the tuner player in the constructor; the cached setting properties read from
        /// it and ApplyInputValues writes back to it.
        /// </summary>
        Pixela.PxDTVSDK.Interface.IEnvironment env_;

        /// <summary>
        /// A null value in this field, hddPriorityList_ or zipCode_ means untouched, which makes
        /// the getter fetch it and ApplyInputValues skip it.
        /// </summary>
        string soundDevice_;
        string[] hddPriorityList_;
        string zipCode_;

        /// <summary>
        /// uint.MaxValue until a start call sets it to 0; ScanTunerType and both cancel methods
        /// test for it. It is never reset after a scan ends.
        /// </summary>
        uint scanRecorder_ = uint.MaxValue;

        /// <summary>
        /// Set by the last start call and passed back to the receiver with every progress and
        /// completion report, whatever recorderId the callback carries.
        /// </summary>
        DTV.ScanType scanType_;

        /// <summary>
        /// Filled by the terrestrial channel scan and the EPG scan; BS and CS channel scans set
        /// both this and scanDuration_ to 0.
        /// </summary>
        int numScanStep_;
        int scanDuration_;

        /// <summary>
        /// Set by each start call; OnChannelScanCompleted and the EPG callbacks call it directly,
        /// so they need a start call to have come first.
        /// </summary>
        DTV.IScanProgressReceiver scanProgressReceiver_;


        /// <summary>
        /// Sets SettingResult to NotCompleted, then caches the host, app, tuner manager and player,
        /// and gets the environment from the player; any exception is logged and rethrown, so
        /// construction fails as a whole.
        /// </summary>
        internal InitialSettingExec(IDTVSettingHost stgHost)
        {
            try
            {
                PSDebug.Log("InitialSettingExec.ctor");

                this.SettingResult = SettingResult.NotCompleted;

                stgHost_ = stgHost;
                app_ = stgHost.DTVApp;

                tunerManager_ = stgHost.TunerManager;

                tunerPlayer_ = stgHost.TunerPlayer;
                env_ = tunerPlayer_.GetIEnvironment();

            }
            catch (Exception e)
            {
                daldenia.Util.ErrorTrap.LogException(e);
                throw;
            }
        }

        internal IntPtr MainWindowHandle
        {
            get { return app_.MainForm.Handle; }
        }

        internal bool IsAppInitialSetting
        {
            get { return stgHost_.IsInitialSettings; }
        }

        internal SettingResult SettingResult { get; set; }
        internal bool ChScanResult { get; set; }
        internal bool EPGScanResult { get; set; }


        /// <summary>
        /// The first get caches the app's current device; a set changes only the cached value until
        /// ApplyInputValues passes it to the app.
        /// </summary>
        internal string SoundDevice
        {
            get 
            {
                if (soundDevice_ == null)
                {
                    soundDevice_ = stgHost_.DTVApp.SoundDevice;
                }
                return soundDevice_; 
            }
            set { soundDevice_ = value; }
        }

        internal string[] GetSoundDeviceList()
        {
            return stgHost_.DTVApp.SoundDeviceList;
        }

        /// <summary>
        /// The first get caches the environment's list; the array is held by reference and later
        /// written back as it is.
        /// </summary>
        internal string[] HDDPriorityList
        {
            get 
            {
                if (hddPriorityList_ == null)
                {
                    hddPriorityList_ = env_.HDDPriorityList;
                }
                return hddPriorityList_; 
            }
            set { hddPriorityList_ = value; }
        }

        internal int TVAreaCode
        {
            get { 
                if ( tvAreaCode_ == -1 )
                {
                    tvAreaCode_ = (int)env_.TerrestrialAreaCode; 
                }
                return tvAreaCode_; 
            }
            set 
            {
                // Only codes that are keys of TVAreaMap are accepted; an unknown code throws and
                // the previous value stays.
                if (!TVLib.TVAreaMap.ContainsKey(value)) { throw new ArgumentException(); }
                tvAreaCode_ = value; 
            }
        }

        internal int DataAreaCode
        {
            get {
                if ( dataAreaCode_ == -1 )
                {
                    dataAreaCode_ = (int)env_.DataServiceAreaCode;
                }
                return dataAreaCode_; 
            }
            set 
            { 
                // Validated against DataAreaMap the same way as TVAreaCode.
                if (!TVLib.DataAreaMap.ContainsKey(value)) { throw new ArgumentException(); }
                dataAreaCode_ = value; 
            }
        }

        internal string ZipCode
        {
            get 
            {
                if (zipCode_ == null)
                {
                    zipCode_ = env_.ZipCode;
                }
                return zipCode_; 
            }
            set 
            {
                // Requires exactly 7 characters; a null value fails on Length with
                // NullReferenceException, not ArgumentException.
                if (value.Length != 7) { throw new ArgumentException(); }
                zipCode_ = value; 
            }
        }

        internal void ApplyInputValues()
        {
            // The HDD list and sound device are written only once they have been read or set.
            if (this.hddPriorityList_ != null)
            {
                env_.HDDPriorityList = this.hddPriorityList_;
            }
            if (soundDevice_ != null)
            {
                stgHost_.DTVApp.SoundDevice = soundDevice_;
            }
            // The int is cast back to the environment's enum type; it came from that enum or
            // passed the TVAreaMap check.
            if (tvAreaCode_ != -1)
            {
                env_.TerrestrialAreaCode = (Pixela.PxDTVSDK.Info.TERRESTRIAL_AREA_CODE)tvAreaCode_;
            }
            if (dataAreaCode_ != -1)
            {
                env_.DataServiceAreaCode = (Pixela.PxDTVSDK.Info.DATA_SERVICE_AREA_CODE)dataAreaCode_;
            }
            if (zipCode_ != null)
            {
                env_.ZipCode = zipCode_;
            }
        }

        internal DTV.IServiceData[] GetServiceList(DTV.PDBROADCAST bd, DTV.PDSERVICE_TYPE svc)
        {
            return stgHost_.DTVApp.DataAccess.GetServiceList(bd,svc);
        }

        /// <summary>
        /// Clears the terrestrial, BS and CS service lists and then queries the terrestrial TV
        /// list. Any exception is only logged, so a caller cannot tell whether the clear took
        /// place.
        /// </summary>
        internal void ClearServiceList()
        {
            try
            {
                DTV.DTVDataAccess da = stgHost_.DTVApp.DataAccess;
                da.ClearServiceList(DTV.PDBROADCAST.TD);
                da.ClearServiceList(DTV.PDBROADCAST.BS);
                da.ClearServiceList(DTV.PDBROADCAST.CS);

                GetServiceList(DTV.PDBROADCAST.TD, DTV.PDSERVICE_TYPE.TV);
            }
            catch (Exception e)
            {
                PSDebug.LogException(e);
            }
        }

        /// <summary>
        /// Unknown until a scan has been started; after that it asks the tuner manager about
        /// recorder 0.
        /// </summary>
        internal DTV.TunerType ScanTunerType
        {
            get
            {
                if (scanRecorder_ == uint.MaxValue)
                {
                    return DTV.TunerType.Unknown;
                }
                return stgHost_.TunerManager.GetRecorderTunerType(scanRecorder_);
            }
        }

        /// <summary>
        /// スキャンの実行
        /// </summary>
        internal void StartChannelScan(DTV.IScanProgressReceiver receiver, DTV.ScanType scanType)
        {
            // If the scan type is unknown or the call throws, the catch reports
            // ScanCompleted(Fail) with no ScanStarted. A nonzero result code reports ScanStarted
            // and then ScanCompleted(Fail).
            PSDebug.Log("InitialSettingExec.StartChannelScan  scanType={0}", scanType.ToString());
            this.scanRecorder_ = 0;
            scanProgressReceiver_ = receiver;
            scanType_ = scanType;

            int res;
            try
            {
                switch (scanType)
                {
                    // CH_TD and CH_TDVS both scan terrestrial channels and differ only in the
                    // third argument (true or false); the step count and duration come back
                    // through the out parameters.
                    case DTV.ScanType.CH_TD: res = tunerPlayer_.GetIChannel().TDChannelScan(scanRecorder_, true, true, out numScanStep_, out scanDuration_); break; 
                    case DTV.ScanType.CH_TDVS: res = tunerPlayer_.GetIChannel().TDChannelScan(scanRecorder_, true, false, out numScanStep_, out scanDuration_); break; 
                    case DTV.ScanType.CH_BS: res = tunerPlayer_.GetIChannel().BSChannelScan(scanRecorder_); numScanStep_ = scanDuration_ = 0; break; 
                    case DTV.ScanType.CH_CS: res = tunerPlayer_.GetIChannel().CSChannelScan(scanRecorder_); numScanStep_ = scanDuration_ = 0; break; 
                    // Thrown inside the try, so the receiver gets Fail and the exception does not
                    // reach the caller.
                    default: throw new ArgumentException();
                }
            }
            catch (Exception e)
            {
                daldenia.Util.ErrorTrap.LogException(e);
                scanProgressReceiver_.ScanCompleted(scanType_, DTV.ScanResult.Fail);
                return;
            }
            PSDebug.Log("InitialSettingExec.StartChannelScan  ScanStarted  recorder={0}", scanRecorder_);
            // Sent even on a nonzero code; for example res = 5 gives ScanStarted followed at once
            // by ScanCompleted(Fail).
            scanProgressReceiver_.ScanStarted(scanType_, numScanStep_, scanDuration_);
            if (res != 0)
            {
                PSDebug.Log("InitialSettingExec.StartChannelScan  ScanFailed recorder={0} result={1}", scanRecorder_, res);
                scanProgressReceiver_.ScanCompleted(scanType_, DTV.ScanResult.Fail);
            }
        }

        /// <summary>
        /// スキャンの中止
        /// </summary>
        internal void CancelChannelScan()
        {
            PSDebug.Log("InitialSettingExec.CancelChannelScan  recorder=" + scanRecorder_);
            // Runs whenever any scan has ever started, because scanRecorder_ stays 0 once set.
            if (scanRecorder_ != uint.MaxValue)
            {
                int res = tunerPlayer_.GetIChannel().CancelChannelScan(scanRecorder_);
                PSDebug.Log("InitialSettingExec.CancelChannelScan    result={0}", res);
            }
        }

        /// <summary>
        /// スキャンの実行
        /// </summary>
        internal void StartEPGScan(DTV.IScanProgressReceiver receiver, DTV.ScanType scanType)
        {
            PSDebug.Log("InitialSettingExec.StartEPGScan  scanType={0}", scanType);
            Pixela.PxDTVSDK.Info.BROADCAST bc = Pixela.PxDTVSDK.Info.BROADCAST.Terrestrial;
            // Unlike the channel scan, an unsupported type throws to the caller before any state
            // changes and the receiver hears nothing.
            switch (scanType)
            {
                case DTV.ScanType.EPG_TD: bc = Pixela.PxDTVSDK.Info.BROADCAST.Terrestrial; break;
                case DTV.ScanType.CH_TDVS: bc = Pixela.PxDTVSDK.Info.BROADCAST.Terrestrial; break;
                case DTV.ScanType.EPG_BS: bc = Pixela.PxDTVSDK.Info.BROADCAST.BS; break;
                case DTV.ScanType.EPG_CS: bc = Pixela.PxDTVSDK.Info.BROADCAST.CS; break;
                default: throw new ArgumentException();
            }
            this.scanRecorder_ = 0;
            scanProgressReceiver_ = receiver;
            scanType_ = scanType;

            int res = -1;
            // Up to 10 attempts. A thrown exception counts as a failure. Between failed attempts
            // it pumps window messages and waits 500 ms. A success breaks before the wait, so
            // succeeding on the third try costs two waits, about 1 s.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    res = tunerPlayer_.GetIChannel().EPGScan(scanRecorder_, bc, out numScanStep_, out scanDuration_);
                    if (res == 0) { break; }
                }
                catch
                {
                    res = -1;
                }
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(500);
                PSDebug.Log("retry EPG scan {0}", i);
            }
            // After all attempts fail, only ScanCompleted(Fail) is reported, with no ScanStarted.
            if ( res != 0)
            {
                scanProgressReceiver_.ScanCompleted(scanType_, DTV.ScanResult.Fail);
                return;
            }
            PSDebug.Log("InitialSettingExec.StartEPGScan  ScanStarted recorder={0} ", scanRecorder_);
            scanProgressReceiver_.ScanStarted(scanType_, numScanStep_, scanDuration_);
            if (res != 0)
            {
                PSDebug.Log("InitialSettingExec.StartEPGScan  ScanFailed recorder={0} result={1}",scanRecorder_, res);
                scanProgressReceiver_.ScanCompleted(scanType_, DTV.ScanResult.Fail);
            }
        }

        /// <summary>
        /// EPGスキャンの中止
        /// </summary>
        internal void CancelEPGScan()
        {
            PSDebug.Log("InitialSettingExec.CancelEPGScan  recorder={0} ", scanRecorder_);
            // Cancels only when the last scan type was EPG_TD; other EPG scans get no cancel call.
            if (scanRecorder_ != uint.MaxValue && scanType_ == DTV.ScanType.EPG_TD)
            {
                int res = tunerPlayer_.GetIChannel().CancelEPGScan(scanRecorder_);
                PSDebug.Log("InitialSettingExec.CancelEPGScan  recorder={0} result={1}", scanRecorder_, res);
            }
        }

        /// <summary>
        /// Unlike the other callbacks, this one logs and swallows exceptions from the receiver.
        /// </summary>
        internal void OnChannelScanProgress(uint recorderId, int numScanStep, int curScanStep)
        {
            try
            {
                PSDebug.Log("InitialSettingExec.OnChannelScanProgress  recorder={0}  {1}/{2} ", recorderId, curScanStep, numScanStep);
                scanProgressReceiver_.ScanProgress(scanType_, numScanStep, curScanStep);
            }
            catch (Exception e)
            {
                daldenia.Util.ErrorTrap.LogException(e);
            }
        }

        internal void OnChannelScanCompleted(uint recorderId, DTV.ScanResult result)
        {
            PSDebug.Log("InitialSettingExec.OnChannelScanCompleted  recorder={0}  result={1}", recorderId, result.ToString());
            scanProgressReceiver_.ScanCompleted(scanType_, result);
        }

        internal void OnEPGScanProgress(uint recorderId, int numScanStep, int curScanStep)
        {
            PSDebug.Log("InitialSettingExec.OnEPGScanProgress  recorder={0}  {1}/{2} ", recorderId, curScanStep, numScanStep);
            scanProgressReceiver_.ScanProgress(scanType_, numScanStep, curScanStep);
        }



        internal void OnEPGScanCompleted(uint recorderId, DTV.ScanResult result)
        {
            PSDebug.Log("InitialSettingExec.OnEPGScanCompleted  recorder={0}  result={1}", recorderId, result.ToString());
            scanProgressReceiver_.ScanCompleted(scanType_, result);
        }

        /// <summary>
        /// This error and the one in OnErrorStop are only logged; the receiver is not told.
        /// </summary>
        internal void OnARIBSpecificError(uint recorderId, Pixela.PxDTVSDK.Event.ARIB_ERROR err, String title, string msg)
        {
            PSDebug.Log("InitialSettingExec.OnARIBSpecificError  recorder={0}  err={1} {2}/{3}", recorderId, err.ToString(), title, msg);
        }

        internal void OnErrorStop(uint recorderId, Event.ErrorStopReason err, string title, string msg)
        {
            PSDebug.Log("InitialSettingExec.OnErrorStop  recorder={0}  err={1} {2}/{3}", recorderId, err.ToString(), title, msg);
        }
    }
}
