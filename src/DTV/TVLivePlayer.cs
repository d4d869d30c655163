/*
 * Runs one live-TV player on the tuner recorder named by recorderId_. It starts and stops the
 * recorder stream and hosts the video view inside an owner control. It switches channels and
 * reports the selected video, audio and subtitle components. It also tracks user and reserved
 * recordings and the state of the data-broadcast browser. Play and recording modes are not stored;
 * each read derives them from the recorder's STREAM_MODE, while the recording flags, the last
 * record group and the data-collection state are updated in onDTVEvent from events raised by the
 * TunerManager. Every DTV event is then passed on to the event processor set by AttachControlTo,
 * which is a dummy until a control is attached. Channel changes go through tryChannelSwitch, so a
 * request made while another switch is running is dropped. Dispose must run to unhook the resize,
 * volume and DTV handlers and stop live playback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows.Forms;

using daldenia;
using daldenia.PSResourceLib;
using daldenia.Util;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Properties;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Exceptions;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;

namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Live-reception implementation of ITVPlayer; all state queries go back to the recorder and
    /// channel interfaces using recorderId_, so the object holds little playback state of its own.
    /// </summary>
    internal class TVLivePlayer : ITVPlayer, IDisposable
    {
        TunerManager tunerManager_;
        /// <summary>
        /// Source of the recorder, channel, browser, video, audio and component interfaces used
        /// throughout; recorder_ and channel_ are taken from it once in the constructor.
        /// </summary>
        ITunerPlayer tunerPlayer_;
        IRecorder recorder_;
        IChannel channel_;

        /// <summary>
        /// Set by the record-start events and cleared by stop events and suspend; RecordingMode
        /// reports these two flags only while the stream mode is a recording mode, and the reserve
        /// flag wins when both are set.
        /// </summary>
        bool nowUserRecording_ = false;
        bool nowReserveRecording_ = false;
        /// <summary>
        /// Reserve, group and record of the most recent recording; they are kept after the
        /// recording ends so callers can still read what was recorded last.
        /// </summary>
        ReserveData lastRecordReserve_ = null;
        RecordGroup lastRecordGroup_ = null;
        RecordData lastRecordData_ = null;
        /// <summary>
        /// True once the user or an error stop has asked recording to end; stopUserRecording then
        /// clears the user-recording flag whatever stop status arrives.
        /// </summary>
        bool userStopRequested_ = false;
        /// <summary>
        /// Set only by a frame-drop warning event; the other frame-drop events and record errors
        /// clear it.
        /// </summary>
        bool weakSignal_ = false;

        VolumeControl volumeControl_;

        TVPlayView playerView_;
        /// <summary>
        /// Control that takes the view back when it is detached from its current owner.
        /// </summary>
        Control originalOwner_ = null;
        Control curOwnerControl_ = null;

        /// <summary>
        /// True from a successful StartLive until StopLive; while it is false, error-stop events
        /// are not raised through ErrorStop.
        /// </summary>
        bool tunerMayActive_ = false;

        IKeyboardRequestReceiver kbRequestReceiver_ = null;

        /// <summary>
        /// Written only through the DataCollectionState setter so that each change is logged.
        /// </summary>
        DataCollectionStateType dataCollectionState_;

        /// <summary>
        /// Never null: the dummy processor stands in whenever no real processor is attached, so
        /// calls on it need no null check.
        /// </summary>
        IDTVEventProcessor eventProcessor_ = DummyEventProcessor.Instance;

        /// <summary>
        /// UInt32.MaxValue means no recorder; the state properties then return Deactivated,
        /// Unknown, NONE or the invalid service instead of calling the SDK.
        /// </summary>
        uint recorderId_ = UInt32.MaxValue;
        /// <summary>
        /// Lock and flag used by tryChannelSwitch so that only one channel switch runs at a time.
        /// </summary>
        object channelSwitchLock_ = new object();
        bool channelSwitching_ = false;

        /// <summary>
        /// Updated by IC-card state-change events for this recorder; it stays Unavailable until the
        /// first such event.
        /// </summary>
        IcCardState icCardState_ = IcCardState.Unavailable;

        /// <summary>
        /// Set when the SDK reports that recording can continue; stopUserRecording reads it to
        /// decide whether a failed stop ends the user recording, and both stop handlers clear it.
        /// </summary>
        bool reliefRecordingStarted_ = false;

        /// <summary>
	    /// コンストラクタ
        /// </summary>
        /// <param name="tunerManager"></param>
        /// <param name="tunerPlayer"></param>
        /// <param name="playerView"></param>
        /// <param name="recorder"></param>
        internal TVLivePlayer(TunerManager tunerManager, ITunerPlayer tunerPlayer, Control originalOwner, TVPlayView playerView, uint recorder)
        {
            // Stores the collaborators and hooks view resizes, DTV events and volume changes; the
            // view is not attached to any owner control until AttachControlTo is called.
            this.tunerManager_ = tunerManager;
            this.tunerPlayer_ = tunerPlayer;
            this.playerView_ = playerView;
            playerView_.Resize += new EventHandler(playerView__Resize);
            this.originalOwner_ = originalOwner;
            recorderId_ = recorder;

            // The manager raises events for every recorder; onDTVEvent filters most of them by
            // RecorderID.
            tunerManager_.DTVEvent += new DTVEventHandler(onDTVEvent);

            // Keyboard requests from the data-broadcast browser are routed to openKeyboardDialog
            // and closeKeyboardDialog, which pass them on only when a receiver is attached.
            tunerPlayer_.GetIBrowser().SetKeyboardDialogDel(new OpenKeyboardDlgDelegate(openKeyboardDialog),
                                          new CloseKeyboardDlgDelegate(closeKeyboardDialog));

            recorder_ = tunerPlayer_.GetIRecorder();
            channel_ = tunerPlayer_.GetIChannel();

            // Volume and mute changes reach the attached event processor through
            // volumeControl_OnVolumeChanged.
            volumeControl_ = new VolumeControl(tunerPlayer_.GetIAudioControl());
            volumeControl_.OnVolumeChanged += new VolumeChangeHandler(volumeControl_OnVolumeChanged);

            // The browser starts out inactive; the setter also logs this first state.
            DataCollectionState = DataCollectionStateType.Inactive;
        }

		/// <summary>
        /// デストラクタ
        /// </summary>
        public void Dispose()
        {
            // Unhooks resize before Inactivate, so changes to the view made while stopping cannot
            // trigger a repaint, and unhooks DTV events last so events that arrive while live
            // stops are still handled.
            PSDebug.Log("TVLivePlayer.Dispose");

            // A new delegate with the same target and method compares equal to the one added in
            // the constructor, so this removes that subscription.
            playerView_.Resize -= new EventHandler(playerView__Resize);
            Inactivate();

            volumeControl_.OnVolumeChanged -= new VolumeChangeHandler(volumeControl_OnVolumeChanged);

            tunerManager_.DTVEvent -= new DTVEventHandler(onDTVEvent);
        }

        public TVPlayerType PlayerType
        {
            get
            {
                // Always Live for this player type.
                return TVPlayerType.Live;
            }
        }

        public TVPlayView PlayerView
        {
            get
            {
                return playerView_;
            }
        }

        public event EventHandler<DTVErrorEventArgs<ErrorStopReason>> ErrorStop;

        #region AttachControlTo
        /// <summary>
        /// Wraps the plain receiver in a DTVEventProcessor and attaches it through the ITVPlayer
        /// interface.
        /// </summary>
        public void AttachControlTo(Control ctrl, DTVEventReceiver eventReceiver)
        {
            (this as ITVPlayer).AttachControlTo(ctrl, new DTVEventProcessor(eventReceiver));
        }
        #endregion AttachControlTo
        #region AttachControlTo
        /// <summary>
        /// Moves the player view into ctrl and makes eventProcessor all later events go to; any
        /// earlier owner and processor are dropped first.
        /// </summary>
        public void AttachControlTo(Control ctrl, IDTVEventProcessor eventProcessor)
        {
            if (curOwnerControl_ != null)
            {
                // No explicit removal from the old owner is needed: adding the view to the new
                // control's collection below takes it out of its previous parent, as WinForms does
                // for any control.
                eventProcessor_ = DummyEventProcessor.Instance; 
                curOwnerControl_ = null;
            }

            // 追加の描画用コントロールを設定
            curOwnerControl_ = ctrl;
            // A null processor is replaced by the dummy so that eventProcessor_ keeps its non-null
            // rule.
            eventProcessor_ = (eventProcessor != null ? eventProcessor : DummyEventProcessor.Instance);

            // Bounds are copied before docking so the view has the right size even before the Fill
            // layout runs.
            playerView_.Bounds = ctrl.ClientRectangle;
            playerView_.Dock = DockStyle.Fill;
			curOwnerControl_.Controls.Add(playerView_);
            playerView_.Visible = true;

            // Repaint does nothing when inactive, so the repaint is only asked for while the
            // recorder is live.
            if (IsActive)
                Repaint();
        }
        #endregion AttachControlTo

        /// <summary>
        /// A null ctrl detaches from whatever owner is current; any other control that is not the
        /// current owner leaves everything unchanged and returns false.
        /// </summary>
        public bool DetachControlFrom(Control ctrl)
        {
            if ((ctrl == null) || (ctrl == curOwnerControl_))
            {
                // The dummy processor is set before Inactivate, so the active-state-changed
                // notification raised by StopLive is not delivered to the detaching owner.
                eventProcessor_ = DummyEventProcessor.Instance;
                curOwnerControl_ = null;

                Inactivate();
                playerView_.Visible = false;
                if (ctrl != null)
                    ctrl.Controls.Remove(playerView_);
                // Returns the view to its original owner; when ctrl is null this Add also takes it
                // out of the owner that held it.
                originalOwner_.Controls.Add(playerView_);
                return true;
            }
            return false;
        }

        public bool ViewVisible
        {
            get
            {
                return playerView_.Visible;
            }
            set
            {
                playerView_.Visible = value;
            }
        }

        #region Activate
        /// <summary>
        /// アクティベート
        /// </summary>
        public void Activate()
        {
            // The stream mode is read before StartLive changes it: only a recorder that was
            // Deactivated is retuned to its last channel. A recorder already in RecordStateStart
            // for a recording keeps its channel.
            STREAM_MODE mode = streamMode;
            if (!IsActive)
            {
                StartLive();

				if (mode == STREAM_MODE.Deactivated)
				{
					// Tunes the last channel used by this recorder, or the first terrestrial
					// service when none is known.
					activateLastChannel();
				}

                PSDebug.Log("Recorder " + recorderId_ + " activated");
			}
        }

		/// <summary>
		/// 最後チャンネルを選局
		/// </summary>
		void activateLastChannel()
		{
			try
			{
				// The last broadcast decides whether a last service can be looked up; with an
				// unknown broadcast the service counts as invalid.
				BROADCAST bc = channel_.GetLastBroadcast(recorderId_);
				UInt16 svc;
				if (bc != (BROADCAST)PDBROADCAST.Unknown)
				{
					svc = channel_.GetLastServiceID(recorderId_, bc);
				}
				else
				{
					svc = TVPSType.PDSERVICE_INVALID;
				}

				// Either half missing means fallback: terrestrial is selected, and its first
				// listed service is tuned if the list has any.
				if (bc == (BROADCAST)PDBROADCAST.Unknown || svc == TVPSType.PDSERVICE_INVALID)
				{
					// The service list is read before the broadcast is switched; with an empty
					// list the broadcast changes but no channel is set.
					ServiceInfo[] svcs = channel_.GetServiceList(BROADCAST.Terrestrial);
					channel_.SetBroadcast(BROADCAST.Terrestrial);
					if (svcs.Length > 0)
					{
						PSDebug.Log("SetChannel to {0} {1:D3}", BROADCAST.Terrestrial, svcs[0].ServiceID);
						channel_.SetChannelServiceID(svcs[0].ServiceID);
					}
				}
				else
				{
					PSDebug.Log("SetChannel to {0} {1:D3}", bc.ToString(), svc);
					channel_.SetBroadcast(bc);
					channel_.SetChannelServiceID(svc);
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				// A service that cannot be selected is reported to the user in a dialog instead of
				// letting the exception reach the caller.
				MessageDialog.Show(Resources.Live_SelectServiceFailed,
								   Resources.AppName,
								   MessageBoxButtons.OK,
								   MessageBoxIcon.Exclamation);
			}

		}
		#endregion Activate

        #region Inactivate
        /// <summary>
        /// インアクティベート
        /// </summary>
        public void Inactivate()
        {
            // Stops live playback only when the recorder is live; otherwise nothing happens.
            if (IsActive)
            {
                StopLive();
            }
        }
        #endregion Inactivate

        #region CaptureProcessFounded
        /// <summary>
        /// チューナー競合に応じた処理
        /// </summary>
        /// <returns>再生中の場合はtrue</returns>
        public bool CaptureProcessFounded()
        {
            // Called when a capture process needs the tuner: live playback is stopped and true
            // tells the caller it had been playing.
            if (IsPlaying)
            {
                StopLive();
                return true;
            }
            return false;
        }
        #endregion CaptureProcessFounded


        #region OnPowerSuspend
        /// <summary>
        /// 電源サスペンドに応じた処理
        /// </summary>
        /// <param name="suspend">サスペンドならばtrue, 復帰ならばfalse</param>
        public void OnPowerSuspend(bool suspend)
        {
            // On suspend the user-recording flags are reset, so a recording cut by suspend is not
            // reported as running after resume; resume changes nothing.
            if (suspend)
            {
                userStopRequested_ = false;
                nowUserRecording_ = false;
            }
        }
        #endregion OnPowerSuspend

        /// <summary>
		/// KB要求ハンドラ
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isPassword"></param>
        void openKeyboardDialog(string type, bool isPassword, int maxLength, string initVal)
        {
            // Without an attached receiver the browser's keyboard request is dropped.
            if (kbRequestReceiver_ != null)
                kbRequestReceiver_.OpenKeyboardDialog(type, isPassword, maxLength, initVal);
        }

        /// <summary>
        /// KB取消ハンドラ
        /// </summary>
        void closeKeyboardDialog()
        {
            if (kbRequestReceiver_ != null)
                kbRequestReceiver_.CloseKeyboardDialog();
        }

        #region イベントハンドラ
		/// <summary>
		/// リサイズイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void playerView__Resize(object sender, EventArgs e)
        {
            // Repaints only while playing; resizes of an inactive view are ignored.
            if (IsPlaying)
                Repaint();
        }
        #endregion イベントハンドラ

        #region プロパティ

        public IcCardState IcCardState
        {
            get
            {
                return icCardState_;
            }
        }

        public bool IsActive
        {
            get
            {
                // True exactly when PlayMode is Live, that is, when the recorder's stream mode is
                // Stopped or RecordAndLive.
                return (this.PlayMode != PlayMode.None);
            }
        }

        #region IsPlaying
	    /// <summary>
	    /// 再生状態取得
	    /// </summary>
        public bool IsPlaying
        {
            get
            {
                // Same value as IsActive; no separate playing state is kept.
                return IsActive;
            }
        }
        #endregion IsPlaying

        /// <summary>
        /// Returns true only when the recorder is live and the repaint call returns without an
        /// exception; an exception is logged and gives false.
        /// </summary>
        public bool Repaint()
        {
            try
            {
                if (IsActive)
                {
                    PSDebug.Log("TVLivePlayer.Repaint  {0}", playerView_.Bounds);
                    tunerPlayer_.GetIVideoControl().RepaintVideo();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
            return false;
        }

		#region ConnectMode
		/// <summary>
		/// 接続モード取得
		/// </summary>
        public PlayMode PlayMode
		{
			get
			{
                STREAM_MODE mode = streamMode;
                // Stopped and RecordAndLive map to Live; Deactivated, RecordStateStart and any
                // other mode map to None.
                if (mode == STREAM_MODE.Stopped || mode == STREAM_MODE.RecordAndLive)
                    return PlayMode.Live;
                else
                    return PlayMode.None;
			}
		}
		#endregion ConnectMode

		#region RecordingMode
		/// <summary>
		/// 録画モード取得
		/// </summary>
        public RecordingMode RecordingMode
		{
			get
			{
                STREAM_MODE mode = streamMode;
                // Outside RecordStateStart and RecordAndLive the flags are ignored. Inside them, a
                // reserve recording is checked first, and if neither flag is set the result is
                // still None.
                if (mode == STREAM_MODE.RecordStateStart || mode == STREAM_MODE.RecordAndLive)
                {
                    if (nowReserveRecording_)
                    {
                        return RecordingMode.Reserve;
                    }
                    if (nowUserRecording_)
                    {
                        return RecordingMode.User;
                    }
                }
		        return RecordingMode.None;
			}
		}
		#endregion RecordingMode

		#region LastRecordData
		/// <summary>
		/// 最後に録画し終えたデータ
		/// </summary>
        public RecordData LastRecordData
		{
			get
			{
				return lastRecordData_;
			}
		}
		#endregion LastRecordData

		#region LastRecordGroup
		/// <summary>
		/// 最後の録画グループ
		/// </summary>
        public RecordGroup LastRecordGroup
		{
			get
			{
				return lastRecordGroup_;
			}
		}
		#endregion LastRecordData

		#region LastRecordReserve
		/// <summary>
		/// 最後に録画し終えた録画予約データ
		/// </summary>
        public ReserveData LastRecordReserve
		{
			get
			{
				return lastRecordReserve_;
			}
		}
		#endregion LastRecordReserve

        /// <summary>
        /// 弱受信状態であるか
        /// </summary>
        public bool WeakSignal
        {
            get
            {
                return weakSignal_;
            }
        }

        /// <summary>
        /// 放送種別
        /// </summary>
        public PDBROADCAST LastBroadcast
        {
            get
            {
                // Reads the broadcast from the SDK on each call; without a recorder id or channel
                // interface it is Unknown.
                if (recorderId_ != UInt32.MaxValue && channel_ != null)
                    return (PDBROADCAST)channel_.GetLastBroadcast(recorderId_);

                return PDBROADCAST.Unknown;
            }
        }

        /// <summary>
        /// サービス形態
        /// </summary>
        public PDSERVICE_TYPE LastServiceType
        {
            get
            {
                if (recorderId_ != UInt32.MaxValue && channel_ != null)
                {
                    // A null ServiceInfo, or no recorder, gives NONE; otherwise the SDK service
                    // type is converted through its byte value.
                    ServiceInfo svc = channel_.GetServiceInfo(recorderId_);
                    if (svc != null)
                        return (PDSERVICE_TYPE)(byte)svc.ServiceType;
                }
                return PDSERVICE_TYPE.NONE;
            }
        }

        /// <summary>
        /// サービスID
        /// </summary>
        public UInt16 LastService
        {
            get
            {
                // The broadcast comes from LastBroadcast, so both values describe the same
                // recorder state; without a recorder the invalid service id is returned.
                if (recorderId_ != UInt32.MaxValue && channel_ != null)
                    return channel_.GetLastServiceID(recorderId_, (BROADCAST)((ITVPlayer)this).LastBroadcast);
                
                return TVPSType.PDSERVICE_INVALID;
            }
        }
		#region StreamMode
		/// <summary>
		/// ストリーム状態を取得
		/// </summary>
        STREAM_MODE streamMode
		{
			get
			{
                // Asked from the recorder on every read, so PlayMode, IsActive and RecordingMode
                // always reflect the SDK's current state.
                if (recorderId_ != UInt32.MaxValue && recorder_ != null)
                    return recorder_.GetStreamMode(recorderId_);
                
                return STREAM_MODE.Deactivated;
			}
		}
		#endregion StreamMode

        /// <summary>
        /// 現在の番組情報を取得
        /// </summary>
        /// <returns>
        /// 現在の番組情報を返す. 情報取得できない場合はnullを返す.
        /// 存在チェックのためのNullでの返り値をException化すると異常なパフォーマンス低下を起こすため安易な仕様変更禁止
        /// </returns>
        public EPGEvent GetCurrentEvent()
        {
            try
            {
                // Only while live: the current broadcast and service give the remote-channel
                // number and the logo, and the first event-information entry is wrapped in
                // EPGServiceData, whose first event is returned.
                if (IsActive)
                {
                    PDBROADCAST broadcast = ((ITVPlayer)this).LastBroadcast;
                    UInt16 svc = ((ITVPlayer)this).LastService;
                    UInt16 chrmt = tunerManager_.DataAccess.GetRemoteChannel(broadcast, svc);
                    EPGInformation[] einfo = tunerPlayer_.GetIComponent().GetEventInformation(LOGO_SIZE.Large64x36);

                    // A null or empty event list falls through to null, as does any exception,
                    // which is logged.
                    if (einfo != null && einfo.Length > 0)
                    {
                        EPGServiceData svcdata = new EPGServiceData(einfo[0], (int)chrmt, tunerManager_.DataAccess.GetServiceLogo(broadcast, svc));
                        return svcdata.Events[0];
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTrap.LogException(e);
            }
            return null;
        }

        /// <summary>
        /// 現在の番組情報を取得
        /// </summary>
        /// <exception cref="RecorderNotRunningException"></exception>
        public TVEventInfo GetCurrentEventInfo()
        {
            // Throws when the recorder is not live; a null current event gives a null result
            // instead of an exception.
            if (!IsActive)
                throw new RecorderNotRunningException();

            EPGEvent curEvt = (this as ITVPlayer).GetCurrentEvent();
            TVEventInfo progInfo = null;

            if (curEvt != null)
            {
                progInfo = new TVEventInfo();
                progInfo.ThreeDigitNumber = curEvt.Service.ThreeDigitNumber;
                progInfo.BroadcastType = TVLib.GetBroadcastTypeStr(curEvt.Service.Broadcast);
                progInfo.StationName = curEvt.Service.ServiceName;
                progInfo.ServiceIcon = curEvt.Service.LogoBitmap;

                // An empty event name is replaced by the resource placeholder, and the description
                // is blanked to match.
                if (!String.IsNullOrEmpty(curEvt.EventName))
                {
                    progInfo.ProgName = curEvt.EventName;
                    progInfo.Description = curEvt.Description;
                }
                else
                {
                    progInfo.ProgName = Resources.ProgInfo_NoProgramName;
                    progInfo.Description = "";
                }
            }

            return progInfo;
        }

        #region GetCurrentVideoInfo
        /// <summary>
        /// 現在受信中の映像情報を取得
        /// </summary>
        public TVVideoData GetCurrentVideoInfo()
        {
            // Looks for the selected video component tag in the component descriptors of the first
            // event-information entry for the current service; the first matching descriptor
            // supplies the size and aspect ratio.
            if (!IsActive)
                throw new RecorderNotRunningException();

            IComponent comp = tunerPlayer_.GetIComponent();
            // The tag comes from the component interface, while the descriptors come from the
            // channel's event information, so the two are matched only by tag.
            Byte curVideoTag = comp.GetSelectedVideoComponentTag();

            BROADCAST curBroadcast = channel_.GetLastBroadcast(recorderId_);
            UInt16 curService = channel_.GetLastServiceID(recorderId_, curBroadcast);
            EPGInformation[] eInfo = channel_.GetEventInformation(curBroadcast, curService, LOGO_SIZE.Large64x36);

            if (eInfo != null && eInfo.Length > 0)
            {
                foreach (EPGInformation.EpgComponentInfo ci in eInfo[0].ComponentInfo)
                {
                    if (ci.Components != null)
                    {
                        foreach (EPGInformation.EpgComponentInfo.ComponentDescriptor vi in ci.Components)
                        {
                            if (vi.ComponentTag == curVideoTag)
                            {
                                TVVideoData vd = new TVVideoData();
                                // The component type is passed as a byte to derive the video size
                                // and aspect ratio, and the display name is built from those two
                                // results.
                                Byte componenttype = (Byte)vi.ComponentType;
                                vd.VideoSize = TVLib.GetVideoSize(componenttype);
                                vd.AspectRatio = TVLib.GetVideoAspectRatio(componenttype);
                                vd.VideoName = TVLib.GetVideoInfoString(vd.VideoSize, vd.AspectRatio);
                                TVLib.GetVideoSizeString(vi.ComponentType);

                                return vd;
                            }
                        }
                    }
                }
            }

            // No event information or no matching tag gives null; callers such as ToggleVideo pass
            // that null on.
            return null;
        }
        #endregion GetCurrentVideoInfo

        #region GetCurrentAudioInfo
        /// <summary>
        /// 現在受信中の音声情報を取得
        /// </summary>
        public TVAudioData GetCurrentAudioInfo()
        {
            // Same search as GetCurrentVideoInfo, but over the audio component descriptors and
            // matched against the selected audio tag.
            if (!IsActive)
                throw new RecorderNotRunningException();

            IComponent comp = tunerPlayer_.GetIComponent();
            Byte curAudioTag = comp.GetSelectedAudioComponentTag();

            BROADCAST curBroadcast = channel_.GetLastBroadcast(recorderId_);
            UInt16 curService = channel_.GetLastServiceID(recorderId_, curBroadcast);
            EPGInformation[] eInfo = channel_.GetEventInformation(curBroadcast, curService, LOGO_SIZE.Large64x36);

            if (eInfo != null && eInfo.Length > 0)
            {
                foreach (EPGInformation.EpgComponentInfo ci in eInfo[0].ComponentInfo)
                {
                    if (ci.AudioComponents != null)
                    {
                        foreach (EPGInformation.EpgComponentInfo.AudioComponentDescriptor ai in ci.AudioComponents)
                        {
                            if (ai.ComponentTag == curAudioTag)
                            {
                                TVAudioData ad = new TVAudioData();
                                ad.AudioType = (TVAudioType)(byte)ai.ComponentType;
                                // Any non-zero main-component flag counts as the main audio.
                                ad.IsMainComponent = (ai.MainComponentFlag == 0 ? false : true);
                                ad.IsMultiLanguage = ai.ESMultiLingualFlag;
                                ad.SamplingRate = (TVAudioSamplingRate)(byte)ai.SamplingRate;

                                // For dual mono the name combines the current dual-mono choice
                                // with both language codes; other audio uses the first language
                                // code only.
                                if (ai.ComponentType == AUDIO_COMPONENT_TYPE.DUALMONO)
                                    ad.AudioName = TVLib.GetDualMonoLanguageStr(comp.GetDualMono(),
                                        ai.ISO639LanguageCode,
                                        ai.ISO639LanguageCode2);
                                else
                                    ad.AudioName = TVLib.GetLanguageStr(ai.ISO639LanguageCode);

                                return ad;
                            }
                        }
                    }
                }
            }

            // No event information or no matching audio tag gives null.
            return null;
        }
        #endregion GetCurrentAudioInfo


        #region GetCurrentLanguageData
        /// <summary>
        /// 現在の字幕情報を取得
        /// </summary>
        public LanguageData GetCurrentLanguageData()
        {
            if (!IsActive)
                throw new RecorderNotRunningException();

            IComponent comp = tunerPlayer_.GetIComponent();

            // The subtitle language enum value is returned both as a number and as its display
            // string.
            LANGUAGE curLang = comp.GetSelectedSubtitles();
            return new LanguageData() { Language = (uint)curLang,
                                        LanguageName = TVLib.GetLanguageStr(curLang) };
        }
        #endregion GetCurrentLanguageData

        /// <summary>
        /// 再生中のリモコンチャンネル
        /// 放送波として設定されているリモコンチャンネルではなく、リモコンキーで指定したチャンネルに対応
        /// </summary>
        public int CurrentRemoteChannel
        {
            get
            {
                if (!IsActive)
                    throw new RecorderNotRunningException();

                // Uses GetBroadcast here, unlike the other properties, which use GetLastBroadcast;
                // the service is still looked up as the last service for that broadcast.
                BROADCAST curBC = channel_.GetBroadcast(recorderId_);
                UInt16 curSvc = channel_.GetLastServiceID(recorderId_, curBC);
                // An invalid service has no remote key, so 0 is returned without reading the map.
                if (curSvc != TVPSType.PDSERVICE_INVALID)
                {
                    UInt16[] remoteChMap = tunerManager_.DataAccess.GetRemoteChannelMap((PDBROADCAST)curBC);

                    // Remote keys 1 to 12 map to map indexes 0 to 11, so the map must hold at
                    // least 12 entries. Example: the current service found at index 2 returns key
                    // 3.
                    for (int i = 0; i < 12; i++)
                    {
                        if (remoteChMap[i] == curSvc)
                        {
                            return i + 1;
                        }
                    }
                }
                // 0 means the current service is not assigned to any remote key.
                return 0;
            }
        }
        #endregion プロパティ

        #region レシーバ制御
        #region StartLive
        /// <summary>
        /// チューナ使用開始
        /// </summary>
        public void StartLive()
        {
            // A running capture process stops activation before the try, so this exception reaches
            // the caller unwrapped.
            if (tunerManager_.IsCaptureProcessRunning)
                throw new CaptureAppRunningException(Resources.CaptureAppRunning);

            try
            {
                // Already live means nothing to do; a recorder that is only recording still passes
                // and is activated for viewing.
                if (((ITVPlayer)this).PlayMode != PlayMode.Live)
                {
                    PSDebug.Log("TVLivePlayer.StartLive");

                    if (DataCollectionState != DataCollectionStateType.Inactive)
                    {
                        //DataServiceの開始を開始する
                        //データカルーセルがない場合はDataServiceの開始を開始したことが分からないので
                        //そういう場合は、ストップの時点にDataCollectionStateTypeをCompletedにする 
                        DataCollectionState = DataCollectionStateType.Stopped;
                    }


                    // The EVR build option selects VMR 9; otherwise VMR 7 is used.
                    VMR_VERSION vmr = BuildOptions.UseEvr ? VMR_VERSION.VMR_VERSION_9 : VMR_VERSION.VMR_VERSION_7;

                    // With no recording the recorder is activated with the sound device. If that
                    // throws InvalidOperationException and the recorder is still not live,
                    // activation is retried without the device. While recording, the device is
                    // never passed.
                    if (((ITVPlayer)this).RecordingMode == RecordingMode.None)
                    {
                        try
                        {
                            PSDebug.Log("TVLivePlayer.StartLive ActivateRecorder  recorder={0} snd={1}", recorderId_, tunerManager_.SoundDevice);
                            recorder_.ActivateRecorder(recorderId_, vmr, tunerManager_.SoundDevice);
                        }
                        catch (InvalidOperationException)
                        {
                            if (((ITVPlayer)this).PlayMode == PlayMode.None)
                            {
                                // An InvalidOperationException from this retry reaches the outer
                                // handler and is reported as a locked tuner.
                                recorder_.ActivateRecorder(recorderId_, vmr);
                            }
                        }
                    }
                    else
                    {
                        recorder_.ActivateRecorder(recorderId_, vmr);
                    }
                       
                    // From here on, error-stop events for the tuner are raised through ErrorStop.
                    tunerMayActive_ = true;

                    volumeControl_.Activate();
                    // Video settings are applied only after the recorder has been activated,
                    // because the video control belongs to the live stream.
                    tunerPlayer_.GetIVideoControl().SetOverscan(100);

                    playerView_.ActivatePlayer();

                    // The attached processor learns that this recorder has become active.
                    eventProcessor_.OnTvActiveStateChanged(recorderId_, true);
                }
            }
            catch (DTVResourceUnavailableException de)
            {
                // Resource-unavailable errors are rethrown through DTVLib, not wrapped here.
                DTVLib.RethrowDTVResourceUnavailableException(de);
            }
            catch (InvalidOperationException)
            {
                //チューナーロック
                throw new DTVException(Resources.Live_TunerLocked);
            }
            catch (ArgumentException ae)
            {

                // Argument errors from activation are logged and wrapped in a DTVException with
                // the activation message.
                ErrorTrap.LogException(ae);
                throw new DTVException(Resources.Live_RecorderActivation, ae);
            }
            catch (ApplicationException ae)
            {
                //DirectShowフィルタが正しく登録されていない
                ErrorTrap.LogException(ae);
                // ApplicationException from activation is logged and reported with the
                // filter-not-registered message.
                throw new DTVException(Resources.Live_FilterNotRegistered, ae);
            }
        }
        #endregion StartLive

        #region StopLive
        /// <summary>
        /// チューナ使用終了
        /// </summary>
        public void StopLive()
        {
            try
            {
                // Only a live recorder is stopped. The browser is shut down before the recorder is
                // deactivated, then the view, the error-stop gate and the processor are updated in
                // that order.
                if (((ITVPlayer)this).PlayMode == PlayMode.Live)
                {
                    PSDebug.Log("TVLivePlayer.StopLive");

                    // InactivateBrowser catches and logs its own failures, so a browser that
                    // cannot stop does not prevent the recorder from stopping.
                    InactivateBrowser();

                    recorder_.InactivateRecorder(recorderId_);

                    playerView_.InactivatePlayer();

                    tunerMayActive_ = false;
                    PSDebug.Log("TVLivePlayer.StopLive recorder inactiavted");

                    eventProcessor_.OnTvActiveStateChanged(recorderId_, false);
                }
            }
            catch (Exception e)
            {
                // Any failure while stopping is logged and rethrown as a DTVException carrying the
                // activation message.
                ErrorTrap.LogException(e);
                throw new DTVException(Resources.Live_RecorderActivation, e);
            }
        }
        #endregion StopLive

        #region SelectRemoteKeyChannel
        /// <summary>
        /// リモコンキーを押し下げてチャンネル切り替え
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public bool SelectRemoteKeyChannel(Int32 ch)
        {
            if (ch < 1 && 12 < ch)
                throw new ArgumentException();

            // Channel changes are refused while any recording is running.
            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new InvalidRecordingOperationException();

            try
            {
                if (IsActive)
                {
                    PDBROADCAST bc = ((ITVPlayer)this).LastBroadcast;
                    UInt16 svc = ((ITVPlayer)this).LastService;

                    // With a known broadcast and service, pressing the key that already maps to
                    // the current service returns false and does not switch. Example: ch 3 when
                    // map index 2 equals the current service.
                    if (bc != PDBROADCAST.Unknown && svc != TVPSType.PDSERVICE_INVALID)
                    {
                        UInt16[] remoteChH = tunerManager_.DataAccess.GetRemoteChannelMap(bc);
                        if (remoteChH[ch - 1] == svc)
                            return false;
                    }
                }

                // Returns false as well when another switch is already running, because
                // tryChannelSwitch drops this one.
                return tryChannelSwitch(() =>
                {
                    onChannelChanging();
                    channel_.SetChannelRemoteKey(ch);
                });

            }
            catch (ArgumentException)
            {
                //一部の機種においてリモコンキー指定のインデックスアウトオブレンジが発生するバグに対応するためのtry/catch
                eventProcessor_.OnChannelNotAssigned(ch);
                // The processor has been told the key has no channel; false tells the caller that
                // no switch happened.
                return false;
            }
        }
        #endregion SelectRemoteKeyChannel

        #region SelectService
        /// <summary>
        /// サービスを指定して選局
        /// </summary>
        /// <param name="bc"></param>
        /// <param name="svc"></param>
        /// <returns>現在と異なるチャンネルの続けた選択した場合はtrue</returns>
        public bool SelectService(PDBROADCAST bc, UInt16 svc)
        {
            // An unknown broadcast or the invalid service id is rejected before any state is
            // checked.
            if (bc == PDBROADCAST.Unknown || svc == TVPSType.PDSERVICE_INVALID)
                throw new ArgumentException();

            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new InvalidRecordingOperationException();

            // Selecting the service already playing returns false and does nothing.
            if (IsActive && bc == ((ITVPlayer)this).LastBroadcast && svc == ((ITVPlayer)this).LastService)
                return false;

            // The broadcast is changed directly, outside tryChannelSwitch, and only when it
            // differs from the current one.
            if (((ITVPlayer)this).LastBroadcast != bc)
            {
                channel_.SetBroadcast((BROADCAST)bc);
            }

            // The service id is captured by the lambda and applied only if no other switch is
            // running.
            return tryChannelSwitch(() =>
            {
                onChannelChanging();
                channel_.SetChannelServiceID(svc);
            });
        }

        /// <summary>
        /// 3桁数字とブランチ番号を指定して選局
        /// </summary>
        /// <param name="tdn"></param>
        /// <returns>現在と異なるチャンネルの続けた選択した場合はtrue</returns>
        public bool SelectService(ThreeDigitNumber tdn)
        {
            // Channel changes are refused while any recording is running.
            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new InvalidRecordingOperationException();

            #region 同一チャンネル指定なら Switch しない
            // Returns false when a service in the current broadcast has the requested three-digit
            // and branch numbers and is the service already playing; with an unknown broadcast
            // this check is skipped.
            PDBROADCAST bc = ((ITVPlayer)this).LastBroadcast;
            if (bc != PDBROADCAST.Unknown)
            {
                try
                {
                    ServiceInfo[] svcs = channel_.GetServiceList((BROADCAST)bc);
                    foreach (ServiceInfo svc in svcs)
                    {
                        if (svc.ThreeDigitNumber == tdn.Value
                                && svc.BranchNumber == tdn.BranchNumber
                                && svc.ServiceID == ((ITVPlayer)this).LastService)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure while checking is only logged, and the switch is attempted anyway.
                    ErrorTrap.LogException(e);
                }
            }
            #endregion

            return tryChannelSwitch(() =>
            {
                onChannelChanging();
                // Tunes directly by three-digit and branch number, letting the SDK resolve the
                // service.
                channel_.SetChannelDirect(tdn.Value, tdn.BranchNumber);
            });
        }
        #endregion SelectService

        #region ChannelUp
        /// <summary>
        /// チャンネル切り替え(”上”)
        /// </summary>
        /// <returns>再選局を試みた場合は常にtrue. 再生終了ならfalse</returns>
        public bool ChannelUp()
        {
            // Moves to the next TV service in ascending channel-number order, wrapping at the end.
            return selectNextService(true);
        }
        #endregion ChannelUp

        #region ChannelUp
        /// <summary>
        /// チャンネル切り替え(”下”)
        /// </summary>
        /// <returns>再選局を試みた場合は常にtrue. 再生終了ならfalse</returns>
        public bool ChannelDown()
        {
            // Moves to the next TV service in descending order, wrapping at the start.
            return selectNextService(false);
        }
        #endregion ChannelUp

        #region selectNextService
        /// <summary>
        /// 次のサービスに移動
        /// </summary>
        /// <param name="up">サービスが小さい方向に移動する場合はファルス</param>
        /// <returns></returns>
        bool selectNextService(bool up)
        {
            // Requires live playback and no recording.
            if (!IsActive)
                throw new RecorderNotRunningException();

            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new InvalidRecordingOperationException();

            UInt16 cur_svc = ((ITVPlayer)this).LastService;
            UInt16 next_svc = TVPSType.PDSERVICE_INVALID;       //select_svc をスキップする場合の仮の選択svc値
            UInt16 prev_svc = TVPSType.PDSERVICE_INVALID;
            UInt16 select_svc = TVPSType.PDSERVICE_INVALID;     //実際に選択するsvc値

            // Services come from the current broadcast only, so channel up or down never changes
            // the broadcast type.
            ServiceInfo[] all_svc = tunerPlayer_.GetIChannel().GetServiceList((BROADCAST)((ITVPlayer)this).LastBroadcast);

            //テレビ番組と思われるサービスのみ（テレビ番組に限らないかな？）
            List<ServiceInfo> svc_list = new List<ServiceInfo>(all_svc.Length);
            foreach (ServiceInfo si in all_svc)
            {
                // Only TV-type services take part, so other service types on the same broadcast
                // are skipped.
                if (si.ServiceType == SERVICE_TYPE.SERVICE_TYPE_TV)
                {
                    svc_list.Add(si);
                }
            }

            // Sorted by three-digit number, then by branch number; for down the list is reversed,
            // so one forward scan serves both directions.
            svc_list.Sort(delegate(ServiceInfo lhs, ServiceInfo rhs)
            {
                int cmp_val;
                if ((cmp_val = lhs.ThreeDigitNumber.CompareTo(rhs.ThreeDigitNumber)) == 0)
                    cmp_val = lhs.BranchNumber.CompareTo(rhs.BranchNumber);

                return cmp_val;
            });

            if (!up)
                svc_list.Reverse();

            for (int i = 0; i < svc_list.Count; i++)
            {
                ServiceInfo si = svc_list[i];

                if (si.ServiceType == SERVICE_TYPE.SERVICE_TYPE_TV)
                {
                    // prev_svc keeps the first service in scan order, which becomes the wrap
                    // target.
                    if (prev_svc == TVPSType.PDSERVICE_INVALID)
                    {
                        prev_svc = si.ServiceID;
                    }

                    // next_svc holds the service from the previous step, so when it equals the
                    // current service, this one is the next. Example with ids A, B, C in order and
                    // B current: step 2 sets next_svc to B, and step 3 selects C.
                    if (next_svc == cur_svc)
                    {
                        select_svc = si.ServiceID;
                        break;
                    }

                    next_svc = si.ServiceID;
                }
            }

            // The current service was last, or not in the list, so the first service in scan order
            // is taken. With an invalid current service, the first service matches on the first
            // step instead.
            if (select_svc == TVPSType.PDSERVICE_INVALID)
            {
                //最初か最後のチャンネル選択時だからラップさせる
                select_svc = prev_svc;
            }

            // No TV services at all: false with no switch attempted.
            if (select_svc == TVPSType.PDSERVICE_INVALID)
                return false;

            // The chosen id is captured by the lambda and tuned only if no other switch is
            // running.
            return tryChannelSwitch(() =>
            {
                onChannelChanging();
                channel_.SetChannelServiceID(select_svc);
            });
        }
        #endregion selectNextService


        #region tryChannelSwitch

        /// <summary>
        /// 連続の選局はキャンセルしながら選局切替処理の実行を試みる
        /// </summary>
        /// <param name="proc"></param>
        /// <returns>実行された場合はtrue.(キャンセルされた場合はfalse)</returns>
        bool tryChannelSwitch(Action proc)
        {
            // Double-checked flag: the unlocked test lets a second caller give up at once, and the
            // test under the lock makes sure only one caller sets the flag. proc runs outside the
            // lock, so the lock is never held during tuning.
            bool execute = false;

            //UIが固まるバグへの対処
            if (!channelSwitching_)
            { 
                lock (channelSwitchLock_)
                {
                    if (!channelSwitching_)
                    {
                        channelSwitching_ = true;
                        execute = true;
                    }
                }

                // A dropped call returns false without running proc.
                if (execute)
                {
                    try
                    {
                        proc();
                    }
                    finally
                    {
                        // The flag is cleared in finally, so an exception from proc still frees
                        // the next switch while the exception reaches the caller.
                        channelSwitching_ = false;
                    }
                }
            }

            return execute;
        }
        #endregion tryChannelSwitch

        #region onChannelChanging
        /// <summary>
        /// 選局切替に先だって最低限行うべき処理
        /// </summary>
        void onChannelChanging()
        {
            // Runs inside the switch, before tuning. An inactive browser is started
            // (ActivateBrowser also re-tunes the current service while playing); an active one has
            // its collection marked Stopped so that it restarts for the new service.
            if (BuildOptions.SupportDataBroadcast)
            {
                if (DataCollectionState == DataCollectionStateType.Inactive)
                {
                    //データ放送起動
                    ActivateBrowser();
                }
                else
                {
                    DataCollectionState = DataCollectionStateType.Stopped;
                }
            }
        }
        #endregion onChannelChanging


        #region VolumeControl
        /// <summary>
        /// ボリューム制御オブジェクトを返す
        /// </summary>
        public VolumeControl VolumeControl
        {
            get
            {
                return volumeControl_;
            }
        }
        #endregion VolumeControl


        #region ToggleCaption
        /// <summary>
        /// 字幕をON⇔OFF⇔SPコードON切り替え
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        public void ToggleCaption()
        {
            if (!IsActive)
                throw new RecorderNotRunningException();

            try
            {
                // The subtitle selection is switched and the new language is reported to the
                // processor; any failure is logged and no event is sent.
                IComponent comp = tunerPlayer_.GetIComponent();
                LANGUAGE old = comp.GetSelectedSubtitles();
                comp.SwitchSubtitles();
                LANGUAGE cur = comp.GetSelectedSubtitles();
                eventProcessor_.OnLanguageChanged(((ITVPlayer)this).GetCurrentLanguageData());
            }
            catch (Exception e)
            {
                ErrorTrap.LogException(e);
            }
        }
        #endregion ToggleCaption


        #region ToggleWideMode
        /// <summary>
        /// ワイドモードのオン⇔オフ切り替え(未対応)
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        public void ToggleWideMode()
        {
            // Throws RecorderNotRunningException when not live and NotSupportedException
            // otherwise.
            if (!IsActive)
                throw new RecorderNotRunningException();

            throw new NotSupportedException();
        }
        #endregion ToggleWideMode


        #region ToggleVideo
        /// <summary>
        /// 映像トグル
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        public void ToggleVideo()
        {
            if (!IsActive)
                throw new RecorderNotRunningException();

            try
            {
                // Switches the video component and reports the new video info, which can be null
                // when no descriptor matches the new tag; failures are logged and not rethrown.
                IComponent comp = tunerPlayer_.GetIComponent();
                Byte old = comp.GetSelectedVideoComponentTag();
                comp.SwitchVideoComponent();
                Byte cur = comp.GetSelectedVideoComponentTag();
                eventProcessor_.OnVideoChanged(((ITVPlayer)this).GetCurrentVideoInfo());
            }
            catch (Exception e)
            {
                ErrorTrap.LogException(e);
            }
        }
        #endregion ToggleVideo


        #region ToggleAudio
        /// <summary>
        /// 音声トグル
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        public void ToggleAudio()
        {
            if (!IsActive)
                throw new RecorderNotRunningException();

            try
            {
                // Switches the audio component and reports the new audio info, which can be null;
                // failures are logged and not rethrown.
                IComponent comp = tunerPlayer_.GetIComponent();
                Byte old = comp.GetSelectedAudioComponentTag();
                comp.SwitchAudioComponent();
                Byte cur = comp.GetSelectedAudioComponentTag();
                eventProcessor_.OnAudioChanged(((ITVPlayer)this).GetCurrentAudioInfo());
            }
            catch (Exception e)
            {
                ErrorTrap.LogException(e);
            }
        }
        #endregion ToggleAudio


        #region ToggleAspect
        /// <summary>
        /// 画面アスペクトトグル(未対応)
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        public void ToggleAspect()
        {
            // Throws RecorderNotRunningException when not live and NotSupportedException
            // otherwise.
            if (!IsActive)
                throw new RecorderNotRunningException();

            throw new NotSupportedException();
        }
        #endregion ToggleAspect

        #endregion レシーバ制御

        #region 録画制御

        #region IsRecording
        /// <summary>
        /// この受信機で録画中かを返す
        /// </summary>
        /// <returns>録画中ならtrue</returns>
        public bool IsRecording(RecordData rd)
        {
            // Returns false if lastRecordData_ is null while a recording mode is active, for example
            // after a failed record lookup at start.
            return (((ITVPlayer)this).RecordingMode != RecordingMode.None) &&
                    (this.lastRecordData_ != null) &&
                    (this.lastRecordData_.FilePath == rd.FilePath);
        }
        #endregion IsRecording

        #region StartRecord
        /// <summary>
        /// リアルタイムチャンネルの手動録画開始
        /// </summary>
        /// <exception cref="RecorderNotRunningException"/>
        /// <exception cref="InvalidOperationException"/>
        public void StartRecord()
        {
            // Requires live playback and no running recording; the stop-request flag is cleared
            // first so that an earlier stop does not end this recording when its stop event
            // arrives.
            if (!IsActive)
                throw new RecorderNotRunningException();

            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new System.InvalidOperationException();

            this.userStopRequested_ = false;
            this.recorder_.StartRecord();
        }
        #endregion StartRecord

        #region StartRecord
        /// <summary>
        /// 指定チャンネルの手動録画開始
        /// </summary>
        /// <exception cref="InvalidOperationException"/>
        public void StartRecord(PDBROADCAST bd, UInt16 svc)
        {
            // No live check here: the recorder records the given broadcast and service directly.
            // Any running recording makes this throw.
            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                throw new System.InvalidOperationException();

            this.userStopRequested_ = false;

            this.recorder_.StartRecord(recorderId_, (BROADCAST)bd, svc);
        }
        #endregion StartRecord

        #region StopRecord
        /// <summary>
        /// 手動録画の停止
        /// </summary>
        public void StopRecord()
        {
            // Does nothing when not recording. The stop request is flagged before the stop call,
            // so stopUserRecording sees it when the stop event is handled.
            if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
            {
                this.userStopRequested_ = true;
                this.recorder_.StopRecord(recorderId_);
            }
        }
        #endregion StopRecord
        #endregion 録画制御

        #region ブラウザ制御
        #region ActivateBrowser
        public bool ActivateBrowser()
        {
            try
            {
                // Only with data-broadcast support and an inactive browser; a zero result from the
                // SDK counts as started, and only then does this return true.
                if (BuildOptions.SupportDataBroadcast &&
                     (DataCollectionState == DataCollectionStateType.Inactive))
                {
                    PSDebug.Log("TVLivePlayer.ActivateBrowser");
                    if (tunerPlayer_.GetIBrowser().ActivateBrowser() == 0)
                    {
                        // Stopped marks the browser as running but not collecting yet.
                        DataCollectionState = DataCollectionStateType.Stopped;

                        if (IsPlaying)
                        {
                            //Channelをわざわざ入れ直すことでDataServiceを開始させる

                            //ブラウザ起動直後の選局切替だとブラウザが起動した通知が送られてこないので，
                            //明示的にDataServiceの開始の指定を行い，1秒後くらい
                            //(StoppedのままだとDataServiceの停止で状況更新が走った際に置いてくる)
                            //にbrowerの起動状態をきちんと更新するようにした
                            IChannel channel = tunerPlayer_.GetIChannel();
                            // Re-selects the current broadcast's last service, so the same channel
                            // is tuned again.
                            channel.SetChannelServiceID(channel.GetLastServiceID(recorderId_, channel.GetLastBroadcast(recorderId_)));
                        }

                        return true;
                    }
                }
            }
            catch (Exception ex)
            { 
                // Failures are logged and reported as false.
                ErrorTrap.LogException(ex);
            }

            return false;
        }
        #endregion ActivateBrowser

        #region InactivateBrowser
        public bool InactivateBrowser()
        {
            try
            {
                // Only a browser that is not inactive is shut down. A zero result sets Inactive
                // and returns true; any other result leaves the state unchanged and returns false.
                if (BuildOptions.SupportDataBroadcast &&
                     (DataCollectionState != DataCollectionStateType.Inactive))
                {
                    PSDebug.Log("TVLivePlayer.InactivateBrowser");

                    int res = tunerPlayer_.GetIBrowser().InactivateBrowser();
                    //6xxなら取得中でキャンセルしたのでInactiveに出来ない
                    if (res == 0)
                    {
                        DataCollectionState = DataCollectionStateType.Inactive;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }

            return false;
        }
        #endregion InactivateBrowser

        #region StartCollect
        public void StartDataCollection()
        {
            //Resequenceでは自動でデータ放送がスタートする
            if (DataCollectionState <= DataCollectionStateType.Stopped &&
                true != tunerManager_.Environment.DataServiceAutoStart)
            {
                // Starts collection only in states ordered at or before Stopped in
                // DataCollectionStateType, and only when the environment does not start the data
                // service automatically.
                PSDebug.Log("TVLivePlayer StartDataCollection  ");
                tunerPlayer_.GetIBrowser().StartDataCollection();
            }
        }
        #endregion StartCollect

        #region RaiseBrowserKeyEvent
        /// <summary>
        /// ブラウザキーのキーイベント
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool RaiseBrowserKeyEvent(TVKey key)
        {
            // Without data-broadcast support this returns false without checking whether the
            // player is live.
            if (BuildOptions.SupportDataBroadcast)
            {
                if (!IsActive)
                    throw new RecorderNotRunningException();

                try
                {
                    //０⇔１０キーは同時押し用キー
                    if (key == TVKey.Num_10)
                    {
                        key = TVKey.Num_0;
                    }

                    // TVKey and KEY_CODE share their numbers.
                    KEY_CODE keyCode = (KEY_CODE)key;

                    // The browser key while collection is not complete starts the browser if it is
                    // inactive, then starts collection unless the data service starts
                    // automatically.
                    if (keyCode == KEY_CODE.BMLBROWSER && DataCollectionState != DataCollectionStateType.Completed)
                    {
                        if (DataCollectionState == DataCollectionStateType.Inactive)
                        {
                            ActivateBrowser();
                        }
                        if (true != tunerManager_.Environment.DataServiceAutoStart)
                        {
                            PSDebug.Log("TVLivePlayer StartDataCollection  " + key.ToString());
                            tunerPlayer_.GetIBrowser().StartDataCollection();
                        }
                    }

                    PSDebug.Log("TVLivePlayer RaiseBrowserKeyt  " + key.ToString());
                    // A zero key-down result is followed by a 100 ms wait and the matching key-up,
                    // and returns true. Any other result sends no key-up and returns false.
                    if (tunerPlayer_.GetIBrowser().SetKeyDown(keyCode) == 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        tunerPlayer_.GetIBrowser().SetKeyUp(keyCode);
                        PSDebug.Log("    key processed");
                        return true;
                    }
                }
                catch (Exception ex)
                { 
                    // Failures are logged and give false.
                    ErrorTrap.LogException(ex);
                }
            }

            return false;
        }
        #endregion RaiseBrowserKeyEvent

        #region DataCollectionState
        /// <summary>
        /// データ取得状態
        /// </summary>
        public DataCollectionStateType DataCollectionState
        {
            get
            {
                return dataCollectionState_;
            }
            // Private setter: only this class moves the state, on browser calls and on
            // data-collection events.
            private set
            {
                dataCollectionState_ = value;
                PSDebug.Log("TVLivePlayer.DataCollectionState {0}", value.ToString());
            }
        }
        #endregion DataCollectionState

        #endregion ブラウザ制御

        /// <summary>
        /// Pixela DTVイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void onDTVEvent(object sender, DTVEventArgs args)
        {
            // Error stops are checked before the recorder filter, so they are handled whatever
            // recorder reported them, as long as live playback was started here.
            if (tunerMayActive_ && DTVEventProcessor.IsErrorStopEvent(args.EventID))
            {
                // A running recording is marked as stopped on request, so its stop event clears
                // the user-recording flag.
                if (((ITVPlayer)this).RecordingMode != RecordingMode.None)
                    userStopRequested_ = true;

                // ErrorStop is raised only when something has subscribed; the arguments come from
                // the event id and its parameters.
                if (ErrorStop != null)
                {
                    tunerMayActive_ = true;


                    DTVErrorEventArgs<ErrorStopReason> errargs = DTVEventProcessor.GetErrorStopMessage(args);
                    ErrorStop(this, errargs);
                }
            }
            
            // The remaining handling applies only to events for this recorder.
            if (args.RecorderID == recorderId_)
            {
                switch (args.EventID)
                {
                    case DTV_EVENT.DTVEVENT_RECORD_FRAMEDROP_LARGE:
                        {
                            weakSignal_ = false;
                            break;
                        }
                    case DTV_EVENT.DTVEVENT_RECORD_FRAMEDROP_SMALL:
                        {
                            weakSignal_ = false;
                            break;
                        }
                    case DTV_EVENT.DTVEVENT_RECORD_ERROR:
                        {
                            weakSignal_ = false;
                            break;
                        }

                    // Of the frame-drop events, only the warning sets the weak-signal state.
                    case DTV_EVENT.DTVEVENT_RECORD_FRAMEDROP_WARNING:
                        {
                            weakSignal_ = true;
                            break;
                        }
                    case DTV_EVENT.DTVEVENT_RECORD_FRAMEDROP_NONE:
                        {
                            weakSignal_ = false;
                            break;
                        }

                    case DTV_EVENT.DTV_EVT_RESERVE_START_NOTIFY:
                        {
                            // Reserve start parameters are read by position: broadcast, service
                            // id, reserve id.
                            object[] param = (object[])args.Parameters;
                            ReserveStartData reseveStartData = new ReserveStartData();
                            reseveStartData.Broadcast = (PDBROADCAST)(BROADCAST)param[0];
                            reseveStartData.ServiceID = (UInt16)param[1];
                            reseveStartData.ReserveID = (long)param[2];
                            startReserveRecording(reseveStartData);
                            break;
                        }
                    case DTV_EVENT.DTV_EVT_RESERVE_STOP_NOTIFY:
                        {
                            // Reserve stop parameters are read by position: file name, status,
                            // status description, reserve id.
                            object[] param = (object[])args.Parameters;
                            ReserveStopData reseveStopData = new ReserveStopData();
                            reseveStopData.RecordFileName = (string)param[0];
                            reseveStopData.Status = (RECORD_STATUS)param[1];
                            reseveStopData.Description = (RECORD_STATUS_DESCRIPTION)param[2];
                            reseveStopData.ReserveID = (long)param[3];
                            stopReserveRecording(reseveStopData);
                            break;
                        }

                    case DTV_EVENT.DTV_EVT_RECORD_START:
                        {
                            // Only the file name is read from the record-start parameters; the
                            // recorder id comes from the event itself.
                            object[] param = (object[])args.Parameters;
                            RecordStartData recordStartData = new RecordStartData();
                            recordStartData.RecorderID = args.RecorderID;
                            recordStartData.RecordFileName = (string)param[0];
                            startUserRecording(recordStartData);
                            break;
                        }
                    case DTV_EVENT.DTV_EVT_CONTINUE_RECORDABLE:
                        {
                            // Records that recording can continue, which changes how the next
                            // user-record stop is treated.
                            startReliefRecording();
                            break;
                        }

                    case DTV_EVENT.DTV_EVT_RECORD_STOP:
                        {
                            // Record stop parameters are read by position: file name, status,
                            // status description.
                            object[] param = (object[])args.Parameters;
                            RecordStopData recordStopData = new RecordStopData();
                            recordStopData.RecordFileName = (string)param[0];
                            recordStopData.Status = (RECORD_STATUS)param[1];
                            recordStopData.Description = (RECORD_STATUS_DESCRIPTION)param[2];
                            stopUserRecording(recordStopData);
                            break;
                        }

                    case DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_START:
                        {
                            // Collection events move the browser state to Collecting and then
                            // Completed.
                            DataCollectionState = DataCollectionStateType.Collecting;
                            break;
                        }

                    case DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_END:
                        {
                            DataCollectionState = DataCollectionStateType.Completed;
                            break;
                        }
                    case DTV_EVENT.DTV_EVT_IC_CARD_STATE_CHANGED:
                        {
                            // The first parameter is converted from the SDK card state to this
                            // app's IcCardState.
                            IcCardState state = (IcCardState)(ICCARD_STATE)((object[])args.Parameters)[0];
                            if (state != icCardState_)
                            {
                                icCardState_ = state;
                            }
                            break;
                        }
                }
            }

            // Every event, for any recorder, is forwarded after local handling, so the processor
            // sees state that has already been updated.
            eventProcessor_.OnDTVEvent(sender, args);
        }

        #region startReserveRecording
        /// <summary>
        /// 予約録画の開始処理
        /// </summary>
        /// <param name="reserveStartData"></param>
        void startReserveRecording(ReserveStartData reserveStartData)
        {
            // A reserve start ends any user-recording state. A new group is created only when the
            // reserve id differs from the last one, so repeated starts of the same reserve add to
            // one group.
            nowUserRecording_ = false;

            if (lastRecordReserve_ == null || lastRecordReserve_.ID != reserveStartData.ReserveID)
            {
                PSDebug.Log("TVLivePlayer  reserve started {0}", reserveStartData.ReserveID);
                lastRecordGroup_ = new RecordGroup(this);
            }
            // The reserve data is read again on every start notification.
            lastRecordReserve_ = tunerManager_.DataAccess.GetReserveData(reserveStartData.ReserveID);

            // 手動で音量調節した場合、予約に失敗する場合があるので暫定対処
            volumeControl_.Volume = VolumeControl.LastVolume;
            volumeControl_.Mute = VolumeControl.LastMute;


            //何故かGetReserveされるようになるのが遅いので記録開始する録画予約リストから録画リストを生成する
            List<RecordData> recs = new List<RecordData>();
            // Takes only successful records that match the reserve id, broadcast and service of
            // this start notification.
            foreach (RecordData record in tunerManager_.DataAccess.GetRecordList())
            {
                if (record.ReservationID == reserveStartData.ReserveID &&
                    record.Broadcast == reserveStartData.Broadcast &&
                    record.Service.ServiceID == reserveStartData.ServiceID &&
                    record.RecordResult == TvRecordResult.Success)
                {
                    PSDebug.Log("TVLivePlayer  reserve record added  {0}", record.FilePath);
                    recs.Add(record);
                }
            }

            // When records match, they are sorted by start time and the latest becomes
            // lastRecordData_. When none match, the group and the last record stay as they were.
            if (recs.Count > 0)
            {
                recs.Sort(delegate(RecordData lhs, RecordData rhs)
                {
                    return lhs.StartTime.CompareTo(rhs.StartTime);
                });
                lastRecordGroup_.SetRecords(recs.ToArray());
                lastRecordData_ = recs[recs.Count - 1];
            }

            // Set last, so RecordingMode reports Reserve once the group has been built.
            nowReserveRecording_ = true;
        }
        #endregion startReserveRecording

        #region stopReserveRecording
        /// <summary>
        /// 予約録画終了に伴う終了処理
        /// </summary>
        /// <param name="reserveStopData"></param>
        void stopReserveRecording(ReserveStopData reserveStopData)
        {
            PSDebug.Log("TVLivePlayer  reserve record completed  {0} {1}", reserveStopData.RecordFileName, reserveStopData.Status);

            // Updates the stopped file's entry in the current group before the reserve state is
            // checked.
            updateLastRecordedData(reserveStopData.RecordFileName);
            
            // The reserve counts as finished only when it is unknown or the current time has
            // reached its end time; a stop before the end time keeps the reserve flag set.
            if (lastRecordReserve_ == null || DateTime.Now >= lastRecordReserve_.EndTime)
            {
                PSDebug.Log("TVLivePlayer  reserve completed  {0}",
                    lastRecordReserve_ != null ? lastRecordReserve_.ID.ToString() : "-- unknown--");
                nowReserveRecording_ = false;

                // A finished reserve also clears the continue-recordable state.
                reliefRecordingStarted_ = false;
            }
        }
        #endregion stopReserveRecording

        #region startUserRecording
        /// <summary>
        /// 手動録画の開始処理
        /// </summary>
        /// <param name="recordStartData"></param>
        void startUserRecording(RecordStartData recordStartData)
        {
            // A user start ends any reserve state and clears the last reserve.
            nowReserveRecording_ = false;

            if (nowUserRecording_ == false)
            {
                PSDebug.Log("TVLivePlayer  user recording started");
            }

            //明示的録画開始
            try
            {
                lastRecordReserve_ = null;
                lastRecordData_ = tunerManager_.DataAccess.GetRecordData(recordStartData.RecordFileName);
                if (lastRecordData_ != null)
                {
                    // A group is created only on the first start of a user recording; further
                    // start events while the flag is still set append their file to the same
                    // group.
                    if (nowUserRecording_ == false)
                        lastRecordGroup_ = new RecordGroup(this);

                    lastRecordGroup_.AddRecord(lastRecordData_);
                    PSDebug.Log("TVLivePlayer  user record added  {0}", lastRecordData_.FilePath);
                }
            }
            catch (Exception ex)
            { 
                // A lookup failure is logged and leaves lastRecordData_ null, while the recording
                // is still flagged as running below.
                ErrorTrap.LogException(ex);
                lastRecordData_ = null;
            }

            nowUserRecording_ = true;
        }
        #endregion startUserRecording

        #region startReliefRecording
        /// <summary>
        /// 開始
        /// </summary>
        void startReliefRecording()
        {
            // Only sets the flag; stopUserRecording reads and clears it.
            reliefRecordingStarted_ = true;
        }
        #endregion startReliefRecording

        #region stopUserRecording
        /// <summary>
        /// 明示的録画停止に伴う終了処理
        /// </summary>
        /// <param name="recordStopData"></param>
        void stopUserRecording(RecordStopData recordStopData)
        {
            PSDebug.Log("TVLivePlayer  user record completed  {0} {1}", recordStopData.RecordFileName, recordStopData.Status);

            // Updates the stopped file's entry in the current group before deciding whether the
            // user recording has ended.
            updateLastRecordedData(recordStopData.RecordFileName);

            // The user recording ends when a stop was requested, or when the status is not
            // COMPLETE and the stop is not a relief stop (the relief flag set and the description
            // RELIEF). A COMPLETE status without a request keeps the flag set.
            if (userStopRequested_ ||
                (recordStopData.Status != RECORD_STATUS.COMPLETE &&
                (reliefRecordingStarted_ == false || (reliefRecordingStarted_ && recordStopData.Description != RECORD_STATUS_DESCRIPTION.RECORD_STATUS_DESCRIPTION_RELIEF))))
            {
				/* 手動録画時プレビュー不具合について(対処不要?)
				 * 結局状態正常でも停止理由有りなのか?
				 * テストで録画処理時に全要素返すように変更したら正常でも停止理由が返って来たので
				 * 不具合ではなかった可能性あり
				 */

                PSDebug.Log("TVLivePlayer  user recording stopped");
                nowUserRecording_ = false;
            }

            // The relief flag is cleared after every user-record stop, whatever was decided above.
            reliefRecordingStarted_ = false;
        }
        #endregion stopUserRecording

        #region updateLastRecordedData
        /// <summary>
        /// 録画後、録画データを更新
        /// </summary>
        /// <param name="filePath"></param>
        void updateLastRecordedData(string filePath)
        {
            // Does nothing without a group; otherwise the first listed record with the same file
            // path replaces its entry, and a path not in the list changes nothing.
            if (lastRecordGroup_ != null)
            {
                RecordData rd = tunerManager_.DataAccess.GetRecordList().FirstOrDefault(delegate(RecordData r) { return (r.FilePath == filePath); });
                if (rd != null)
                {
                    lastRecordGroup_.UpdateRecord(rd);
                }
            }
        }
        #endregion updateLastRecordedData

        void volumeControl_OnVolumeChanged(bool mute, int volume)
        {
            // Volume and mute changes are passed on to whatever processor is attached at that
            // moment.
            eventProcessor_.OnVolumeChanged(mute, volume);
        }

        #region パブリックメソッド
        /// <summary>
        /// キーボード要求を受信するオブジェクトを設定
        /// </summary>
        /// <param name="krr"></param>
        internal void AttachKeyboardRequestReceiver(IKeyboardRequestReceiver krr, bool attach)
        {
            // Detaching clears the receiver only when it is the one attached, so it cannot remove
            // a receiver attached later by someone else.
            if (attach)
            {
                kbRequestReceiver_ = krr;
            }
            else
            {
                if (kbRequestReceiver_ == krr)
                    kbRequestReceiver_ = null;
            }
        }

        /// <summary>
        /// キーボードに入力した文字列を設定
        /// </summary>
        /// <param name="text"></param>
        internal void SetUserInputText(string text, bool cancelled)
        {
            try
            {
                // Sends the entered text, or its cancellation, to the browser; failures are logged
                // and not rethrown.
                tunerPlayer_.GetIBrowser().SetTextInput(text, cancelled);
            }
            catch (Exception ex)
            {
                PSDebug.LogException(ex);
            }
        }
        #endregion パブリックメソッド
    }
}
