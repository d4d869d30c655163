/*
 * Exposes the receiver, IC card, audio, environment and remote settings of a settings host as
 * properties, and runs channel scans, EPG scans and signal-level monitoring through the tuner
 * player's channel interface. StartChannelScan or StartEPGScan stores the recorder, scan type and
 * progress receiver in fields. The On...Progress and On...Completed methods later forward to that
 * stored receiver, so one of the Start methods must have run first. Signal monitoring runs
 * BeginSignalCheck, then any number of SetSignalCheckService calls, then EndSignalCheck, and
 * uint.MaxValue in either recorder field marks that nothing is active.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using System.Security.AccessControl;
using System.Security.Permissions;
using Microsoft.Win32;

using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using Pixela.PxDTVSDK.Data;

namespace daldenia.PSXDTV.Settings
{
	class SettingExec
	{
        /// <summary>
        /// uint.MaxValue means no scan has been started, and CancelScan does nothing while it holds
        /// this value; it is not reset when a scan completes.
        /// </summary>
        uint scanRecorder_ = uint.MaxValue;
        /// <summary>
        /// Recorder under signal monitoring, or uint.MaxValue when there is none; EndSignalCheck
        /// and SetSignalCheckService test it before calling the SDK.
        /// </summary>
        uint signalCheckRecorder_ = uint.MaxValue;

		TunerManager tunerManager_;
        IDTVSettingHost stgHost_;
        ITunerPlayer tunerPlayer_;
        Pixela.PxDTVSDK.Interface.IEnvironment env_;

        /// <summary>
        /// Step count and expected duration that the SDK reports when a scan starts; both are
        /// passed to ScanStarted, and BS and CS channel scans set both to 0.
        /// </summary>
        Int32 numScanStep_;
        Int32 scanDuration_;
        ScanType scanType_;
        IScanProgressReceiver scanProgressReceiver_;
        /// <summary>
        /// Set true when a CH_TD scan starts and false when one completes with Fail; a later
        /// CH_TDVS scan reads it to turn its own Fail into Success.
        /// </summary>
        Boolean scanResult_;
        /// <summary>
        /// Set by CancelScan only for a CH_TD scan; OnChannelScanCompleted consumes it and reports
        /// that completion as CH_TDVS.
        /// </summary>
        Boolean canceled_;
        public Boolean InitialScan_;
        Timer signalCheckTimer_;
        SignalCheckHandler signalCheckHandler_;
        PDBROADCAST signalCheckBroadcast_;

		/// <summary>
		/// Caches the host's tuner manager, its tuner player and the player's SDK environment,
		/// which backs most of the settings properties below.
		/// </summary>
		internal SettingExec(IDTVSettingHost stgHost)
		{
            stgHost_ = stgHost;
            tunerManager_ = stgHost_.TunerManager;
            tunerPlayer_ = stgHost.TunerPlayer;
            env_ = tunerPlayer_.GetIEnvironment();
		}

		internal IDTVSettingHost SettingHost { get { return stgHost_; } }

		#region Information

        internal void OpenHelp()
        {
            stgHost_.DTVApp.OpenView(TVViewType.Help);
        }

        internal IntPtr MainWindowHandle
        {
            get
            {
                return stgHost_.DTVApp.MainForm.Handle;
            }
        }

		internal Boolean InRecording
		{
			get { return tunerManager_.HasRecordingPlayer(); }
		}

		internal String FWVersion
		{
			get { return tunerPlayer_.GetIReceiver().GetFWVersion(); }
		}

		internal String CardType
		{
            get { return tunerPlayer_.GetIReceiver().GetICCardInfo().CardType; }
		}

		internal String CardID
		{
            get { return tunerPlayer_.GetIReceiver().GetICCardInfo().CardID; }
		}

        internal String[] CardGroupID
        {
            get { return tunerPlayer_.GetIReceiver().GetICCardInfo().GroupID; }
        }

        #endregion

		#region Audio

		internal String SoundDevice
		{
			get { return stgHost_.DTVApp.SoundDevice; }
            set { stgHost_.DTVApp.SoundDevice = value; }
		}

		internal String[] GetSoundDeviceList()
		{
            return stgHost_.DTVApp.SoundDeviceList;
		}

		#endregion

		#region PC Settings

        internal String[] HDDPriorityList
        {
			get { return env_.HDDPriorityList; }
			set {
                // Null throws ArgumentNullException and an empty array throws ArgumentException,
                // so neither reaches the environment.
                if (value == null) 
                    throw new ArgumentNullException();
                if(value.Length == 0) 
                    throw new ArgumentException();
                env_.HDDPriorityList = value;
            }
        }
        
        internal Int32 DataAreaCode
        {
            get { return (Int32)env_.DataServiceAreaCode; }
            set {
                // Only codes present as keys of TVLib.DataAreaMap are accepted; any other value
                // throws ArgumentException, and an accepted int is cast straight to the SDK enum.
                if (!TVLib.DataAreaMap.ContainsKey(value))
                    throw new ArgumentException();
                env_.DataServiceAreaCode = (Pixela.PxDTVSDK.Info.DATA_SERVICE_AREA_CODE)value;
            }
        }
        
        /// <summary>
        /// 郵便番号
        /// </summary>
        internal String ZipCode
        {
            get { return env_.ZipCode; }
            set { 
                // Exactly seven characters are required, and null throws NullReferenceException
                // here; a seven-character string that int.Parse cannot read throws, so nothing is
                // stored in either case.
                if (value.Length != 7)
                    throw new ArgumentException();

                //数値でセットするがStringで読み出しするので,ここでバリデートしておく.
				int.Parse(value);
                env_.ZipCode = value; 
            }
        }
		
		/// <summary>
		/// AAC出力
		/// </summary>
		internal Boolean AudioAACOutput
		{
			get { return env_.AudioAACOutput; }
			set { env_.AudioAACOutput = value; }
		}

		/// <summary>
        /// ダウンミックス
		/// </summary>
		internal Boolean AudioDownmix
		{
			get { return env_.AudioDownmix; }
			set { env_.AudioDownmix = value; }
		}

		/// <summary>
		/// 字幕
		/// </summary>
		internal Boolean SubTitles
		{
			get { return env_.SubTitles; }
			set { env_.SubTitles = value; }
		}

		/// <summary>
        /// 字幕使用言語
		/// </summary>
		internal Pixela.PxDTVSDK.Info.LANGUAGE SubTitlesLanguage
		{
			get { return env_.SubTitlesLanguage; }
			set { env_.SubTitlesLanguage = value; }
		}

		/// <summary>
		/// テロップ
		/// </summary>
		internal Boolean Superimposed
		{
			get { return env_.Superimposed; }
			set { env_.Superimposed = value; }
		}

		/// <summary>
        /// テロップ使用言語
		/// </summary>
		internal Pixela.PxDTVSDK.Info.LANGUAGE SuperimposedLanguage
		{
			get { return env_.SuperimposedLanguage; }
			set { env_.SuperimposedLanguage = value; }
		}
		
		/// <summary>
		/// 電源ON時,データ放送アプリを起動する
		/// </summary>
		internal Boolean DataServiceAutoStart
		{
			get { return env_.DataServiceAutoStart; }
			set { env_.DataServiceAutoStart = value; }
		}

		/// <summary>
		/// 通信承認
		/// </summary>
		internal Boolean CommunicationApproval
		{
            // The property is the inverse of the environment flag: setting true stores false, and
            // a false in the environment reads back as true.
            get { return !env_.CommunicationApproval; }
            set { env_.CommunicationApproval = !value; }
		}

        /// <summary>
        /// 公的サイトへ自動接続する
        /// </summary>
        internal Boolean SecuritySiteAutoConnect
        {
            get { return env_.SecuritySiteAutoConnect; }
            set { env_.SecuritySiteAutoConnect = value; }
        }

        #endregion
    
        #region Remote Controller Settings

		internal UInt16[] RCAssignTD
		{
            get { return env_.RemoteControlAssignmentTD; }
			set { 
                env_.RemoteControlAssignmentTD = value;
                // リモコンキー割り当ての変更を反映させるため、地上デジタルのサービスリストを削除する。
                stgHost_.TunerManager.DataAccess.ClearServiceList(PDBROADCAST.TD);
            }
		}

        internal Boolean LnaStatus
        {
            get
            {
                // Queries receiver index 0; any exception is logged and read as false, so a failed
                // read looks the same as a disabled LNA, while the setter lets exceptions
                // propagate.
                try
                {
                    return tunerPlayer_.GetIReceiver().GetLNAStatus(0);
                }
                catch (Exception ex)
                {
                    ErrorTrap.LogException(ex);
                    return false;
                }
            }
            set
            {
                tunerPlayer_.GetIReceiver().SetLNAStatus(0, value);
            }
        }

        internal Boolean AttenaterStatus
        {
            get
            {
                // Same pattern as LnaStatus: index 0, and a failed read is logged and returned as
                // false.
                try
                {
                    return tunerPlayer_.GetIReceiver().GetAttenaterStatus(0);
                }
                catch (Exception ex)
                {
                    ErrorTrap.LogException(ex);
                    return false;
                }
            }
            set
            {
                tunerPlayer_.GetIReceiver().SetAttenaterStatus(0, value);
            }
        }

		/// <summary>
		/// 地域設定
		/// </summary>
		internal Int32 TVAreaCode
		{
			get { return (Int32)env_.TerrestrialAreaCode; }
			set {
                // Accepted only when TVLib.TVAreaMap has the code as a key; otherwise
                // ArgumentException is thrown and the environment keeps its old area.
                if (!TVLib.TVAreaMap.ContainsKey(value))
                    throw new ArgumentException();
                env_.TerrestrialAreaCode = (Pixela.PxDTVSDK.Info.TERRESTRIAL_AREA_CODE)value;
            }
		}

		#endregion	
        
		#region	Channel Settings

        public IServiceData[] GetServiceList(PDBROADCAST bc)
        {
                // Only PDSERVICE_TYPE.TV services are requested.
                return (IServiceData[])stgHost_.DTVApp.DataAccess.GetServiceList(bc, PDSERVICE_TYPE.TV);
        }

        public ScanType CurrentScanType { get { return scanType_; } }

        public void StartChannelScan(uint recorder, bool initialScan, ScanType scanType, IScanProgressReceiver receiver)
        {
            PSDebug.Log("SettingExec.StartChannelScan  recorder={0} initialScan={1} scanType={2}",recorder, initialScan, scanType);

            // All scan state is replaced before the SDK call, so a CancelScan issued afterwards
            // targets this recorder and scan type.
            scanRecorder_ = recorder;
            scanType_ = scanType;
            scanProgressReceiver_ = receiver;
            canceled_ = false;
            InitialScan_ = initialScan;

            // Only a CH_TD start re-arms scanResult_; other types leave the value from the last
            // CH_TD scan, which OnChannelScanCompleted relies on for CH_TDVS.
            if (scanType == ScanType.CH_TD)
            {
                scanResult_ = true;
            }

            int result;

            switch (scanType)
            {
                // CH_TD and CH_TDVS use the same SDK call and differ only in the third argument:
                // true for CH_TD, false for CH_TDVS.
                case ScanType.CH_TD:
                    result = tunerPlayer_.GetIChannel().TDChannelScan(recorder, initialScan, true, out numScanStep_, out scanDuration_);
                    break;
                case ScanType.CH_TDVS:
                    result = tunerPlayer_.GetIChannel().TDChannelScan(recorder, initialScan, false, out numScanStep_, out scanDuration_);
                    break;
                case ScanType.CH_BS:
                    result = tunerPlayer_.GetIChannel().BSChannelScan(recorder);
                    numScanStep_ = scanDuration_ = 0;
                    break;
                case ScanType.CH_CS:
                    result = tunerPlayer_.GetIChannel().CSChannelScan(recorder);
                    numScanStep_ = scanDuration_ = 0;
                    break;
                // Any other type, EPG types included, runs as a CH_TD-style terrestrial scan,
                // while scanType_ keeps the value passed in.
                default:
                    result = tunerPlayer_.GetIChannel().TDChannelScan(recorder, initialScan, true, out numScanStep_, out scanDuration_);
                    break;
            }

            PSDebug.Log("SettingExec.StartChannelScan  ScanStarted  recorder={0}",scanRecorder_);
            // ScanStarted is sent even when the SDK call failed, so on failure the receiver gets
            // ScanStarted followed at once by ScanCompleted with Fail.
            scanProgressReceiver_.ScanStarted(scanType, numScanStep_, scanDuration_);

            // Only -1 counts as a start failure here, whereas StartEPGScan treats any nonzero
            // result as a failure.
            if (result == -1)
            {
                PSDebug.Log("SettingExec.StartChannelScan  ScanFailed recorder={0} result={1}", scanRecorder_, result);
                scanProgressReceiver_.ScanCompleted(scanType, ScanResult.Fail);
            }
        }
        public void StartEPGScan(uint recorder, ScanType scanType, IScanProgressReceiver receiver)
        {
            PSDebug.Log("SettingExec.StartEPGScan  scanType={0}", scanType);

            scanRecorder_ = recorder;
            scanType_ = scanType;
            scanProgressReceiver_ = receiver;

            int result;

            Pixela.PxDTVSDK.Info.BROADCAST scanBc;
            // Maps EPG scan types to SDK broadcasts; a channel scan type throws ArgumentException,
            // but only after the recorder, type and receiver fields have already been overwritten.
            switch (scanType)
            {
                case ScanType.EPG_TD:
                    scanBc = Pixela.PxDTVSDK.Info.BROADCAST.Terrestrial; 
                    break;
                case ScanType.EPG_BS:
                    scanBc = Pixela.PxDTVSDK.Info.BROADCAST.BS;
                    break;
                case ScanType.EPG_CS:
                    scanBc = Pixela.PxDTVSDK.Info.BROADCAST.CS;
                    break;
                default:
                    throw new ArgumentException();
            }

            result = tunerPlayer_.GetIChannel().EPGScan(scanRecorder_, scanBc, out numScanStep_, out scanDuration_);

            PSDebug.Log("SettingExec.StartEPGScan  ScanStarted recorder={0} ", scanRecorder_);
            scanProgressReceiver_.ScanStarted(scanType_, numScanStep_, scanDuration_);

            if (result != 0)
            {
                PSDebug.Log("SettingExec.StartEPGScan  ScanFailed recorder={0} result={1}", scanRecorder_, result);
                scanProgressReceiver_.ScanCompleted(scanType_, ScanResult.Fail);
            }
        }

        public void CancelScan()
        {
            // The scan type chooses between the channel-scan cancel and the EPG-scan cancel.
            if (scanRecorder_ != uint.MaxValue)
            {
                int result;
                if (scanType_ == ScanType.CH_BS || scanType_ == ScanType.CH_CS || scanType_ == ScanType.CH_TD || scanType_ == ScanType.CH_TDVS)
                {
                    // Only CH_TD records the cancellation, which makes OnChannelScanCompleted
                    // report CH_TDVS and continue to its success handling instead of returning
                    // early.
                    if (scanType_ == ScanType.CH_TD)
                    {
                        canceled_ = true;
                    }
                    PSDebug.Log("SettingExec.CancelEPGScan  CancelChannelScan  recorder={0} ", scanRecorder_);
                    result = tunerPlayer_.GetIChannel().CancelChannelScan(scanRecorder_);
                }
                else
                {
                    PSDebug.Log("SettingExec.CancelEPGScan  CancelEPGScan  recorder={0} ", scanRecorder_);
                    result = tunerPlayer_.GetIChannel().CancelEPGScan(scanRecorder_);
                }

                PSDebug.Log("SettingExec.CancelEPGScan  result={0}", result);
            }
        }

		/// <summary>
		/// チャンネルクリア
		/// </summary>
		internal void ClearServiceList(PDBROADCAST bc, bool clearAll)
		{
            // Exceptions from any step are logged and swallowed, so the caller gets no sign of
            // failure.
            try
            {
                DTVDataAccess data = stgHost_.DTVApp.DataAccess;
                
                // The application-side list is always cleared; clearAll also clears the SDK's
                // stored list, casting PDBROADCAST to the SDK BROADCAST enum by numeric value.
                data.ClearServiceList(bc);

                if (clearAll)
                {
                    stgHost_.TunerPlayer.GetIChannel().ClearServiceList((Pixela.PxDTVSDK.Info.BROADCAST)bc);
                }

                // The returned array is discarded; the list is only requested again after
                // clearing.
                GetServiceList(bc);
            }
            catch (Exception ex)
            {
                PSDebug.LogException(ex);
            }
        }

		/// <summary>
		/// EPGクリア
		/// </summary>
		internal void ClearEpg(PDBROADCAST bc)
		{
			stgHost_.TunerPlayer.GetIChannel().ClearEPGData( (Pixela.PxDTVSDK.Info.BROADCAST)bc );
		}

		/// <summary>
		/// リセット
		/// </summary>
		internal void ClearNvram()
		{
			env_.ResetNVRAM();
		}

		/// <summary>
		/// Forwards to the receiver stored by the last Start call, tagged with scanType_ rather
		/// than anything derived from recorderId.
		/// </summary>
		internal void OnChannelScanProgress(uint recorderId, int numScanStep, int curScanStep)
		{
            PSDebug.Log("SettingExec.OnChannelScanProgress  recorder={0}  {1}/{2} ",recorderId,curScanStep,numScanStep);
		    scanProgressReceiver_.ScanProgress(scanType_, numScanStep, curScanStep);
		}

		internal void OnChannelScanCompleted(uint recorderId, ScanResult result)
		{
            PSDebug.Log("SettingExec.OnChannelScanCompleted  recorder={0}  result={1}", recorderId, result.ToString());

            // A CH_TD scan that was not cancelled clears scanResult_ on Fail, then reports its
            // result unchanged and returns without clearing any service list. A cancelled CH_TD
            // scan instead becomes CH_TDVS and falls through: on Success the TD list is cleared
            // and ScanCompleted reports CH_TDVS.
            if (scanType_ == ScanType.CH_TD)
            {
                if (canceled_)
                {
                    canceled_ = false;
                    scanType_ = ScanType.CH_TDVS;
                }
                else
                {
                    if (result == ScanResult.Fail)
                    {
                        scanResult_ = false;
                    }
                    scanProgressReceiver_.ScanCompleted(scanType_, result);
                    return;
                }
            }
            else if (scanType_ == ScanType.CH_TDVS && scanResult_ && result == ScanResult.Fail)
            {
                // A CH_TDVS scan after a CH_TD scan that did not fail still has scanResult_ true.
                // For example, if CH_TD completes with Success and CH_TDVS then completes with
                // Fail, the receiver gets CH_TDVS with Success and the TD list is cleared.
                result = ScanResult.Success;
            }

            // On success the application's cached list for the scanned broadcast is cleared; any
            // type not listed keeps the TD default.
            if (result == ScanResult.Success)
            {
                PDBROADCAST bcLocal = PDBROADCAST.TD; 
                switch (scanType_)
                {
                    case ScanType.CH_BS: bcLocal = PDBROADCAST.BS; break;
                    case ScanType.CH_CS: bcLocal = PDBROADCAST.CS; break;
                    case ScanType.CH_TD: bcLocal = PDBROADCAST.TD; break;
                    case ScanType.CH_TDVS: bcLocal = PDBROADCAST.TD; break;
                }
                stgHost_.DTVApp.DataAccess.ClearServiceList(bcLocal);
            }
            
            scanProgressReceiver_.ScanCompleted(scanType_, result);
		}

        internal void OnEPGScanProgress(uint recorderId, int numScanStep, int curScanStep)
        {
            PSDebug.Log("SettingExec.OnEPGScanProgress  recorder={0}  {1}/{2} ", recorderId, curScanStep, numScanStep);
            scanProgressReceiver_.ScanProgress(scanType_, numScanStep, curScanStep);
        }

        internal void OnEPGScanCompleted(uint recorderId, ScanResult result)
        {
            PSDebug.Log("SettingExec.OnEPGScanCompleted  recorder={0}  result={1}", recorderId, result.ToString());
            scanProgressReceiver_.ScanCompleted(scanType_, result);
        }

		#endregion

		#region Signal Check

        /// <summary>
        /// 信号レベルチェック開始
        /// </summary>
        internal void BeginSignalCheck(uint recorder, PDBROADCAST bc, SignalCheckHandler handler)
        {
            PSDebug.Log("SettingExec.BeginSignalCheck  recorder={0}  bc={1}", recorder, bc);

            // The tick closure captures ch and recorder, so every tick uses these values even if
            // the fields change later.
            Pixela.PxDTVSDK.Interface.IChannel ch = tunerPlayer_.GetIChannel();
            signalCheckBroadcast_ = bc;
            signalCheckRecorder_ = recorder;
            signalCheckHandler_ = handler;
            
			// A nonzero result throws ApplicationException before the timer exists, but the fields
			// are already set, so EndSignalCheck still calls EndSignalMonitor for this recorder.
			if (ch.ReadySignalMonitor(recorder, (Pixela.PxDTVSDK.Info.BROADCAST)bc) != 0)
                throw new ApplicationException();
            
            signalCheckTimer_ = new Timer();
            // The Windows Forms timer ticks once per second on the UI thread, and each tick passes
            // the handler only the CN value of the signal level.
            signalCheckTimer_.Interval = 1000;
            signalCheckTimer_.Tick += delegate(object sender, EventArgs args)
            {
                // Any exception from reading the level or from the handler is discarded, and the
                // next tick tries again.
                try
                {
					Pixela.PxDTVSDK.Data.SignalLevel signalLevel = ch.GetSignalStrength(recorder);
					
					handler(new SignalCheckData()
					{
						Level      = signalLevel.CNData
					});
                }
                catch
                {

                }
            };
            signalCheckTimer_.Start();
        }
		
        /// <summary>
        /// 信号レベルチェック終了
        /// </summary>
        internal void EndSignalCheck()
        {
            try
            {
                PSDebug.Log("SettingExec.EndSignalCheck  recorder={0}", signalCheckRecorder_);

                // Runs only while a check is active; the timer is stopped and disposed before the
                // monitor ends, so no later tick reads a recorder whose monitor has ended.
                if (signalCheckRecorder_ != uint.MaxValue)
                {
                    if (signalCheckTimer_ != null)
                    {
                        signalCheckTimer_.Stop();
                        signalCheckTimer_.Dispose();
                        signalCheckTimer_ = null;
                    }

                    tunerPlayer_.GetIChannel().EndSignalMonitor(signalCheckRecorder_);
                    // If EndSignalMonitor throws, this reset is skipped because the exception goes
                    // to the catch below.
                    signalCheckRecorder_ = uint.MaxValue;
                }
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
        }

        internal void SetSignalCheckService(int pysicalChannel)
        {
            PSDebug.Log("SettingExec.SetSignalCheckService  channel={0}",pysicalChannel);
            // Ignored when no check is active or when the channel is 0.
            if (signalCheckRecorder_ != uint.MaxValue && pysicalChannel != 0)
            {
                tunerPlayer_.GetIChannel().SetPhysicalChannel(signalCheckRecorder_, pysicalChannel);
            }
        }
    	#endregion
	}
	
}
