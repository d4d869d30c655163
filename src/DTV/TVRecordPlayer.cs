/*
 * Plays recorded TV files through the SDK content player and shows them in a view that can move
 * between host controls. A caller attaches the view to a host with AttachControlTo, creates the
 * player with Activate, starts a file with PlayRecord, and then drives it with SetPlayRate and
 * SetPlayPosition until Stop, Inactivate or DetachControlFrom. Events from the SDK player and from
 * the tuner manager pass through this class, which may stop playback or update its own state
 * before forwarding them to the current event processor. The fields state_ and playRate_ are kept
 * in step with each trick-play command, and a forms timer watches position during fast-forward and
 * rewind. The class also builds thumbnails by decrypting picture data returned by the player.
 */
namespace daldenia.PSXDTV.DTV
{
    using daldenia.PSResourceLib;
    using daldenia.PSXDTV.Event;
    using daldenia.Util;
    using daldenia.PSXDTV.Properties;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Pixela.PxDTVSDK;
    using Pixela.PxDTVSDK.Event;
    using Pixela.PxDTVSDK.Interface;
    using Pixela.PxDTVSDK.Info;
    using Pixela.PxDTVSDK.Player;

    /// <summary>
    /// Wrapper of content-player for recorded TV-Program.
    /// </summary>
    internal class TVRecordPlayer : ITVPlayer, IDisposable
    {
        /// <summary>
        /// Raised after playback has already been stopped because an SDK or tuner event was classed
        /// as an error stop. The check for this only runs when at least one handler is subscribed.
        /// </summary>
        public event EventHandler<DTVErrorEventArgs<ErrorStopReason>> ErrorStop;

        /// <summary>
        /// Shared tuner manager: it supplies the sound device, the capture-process check, the live
        /// player and the DTV events this player listens to while attached.
        /// </summary>
        private TunerManager tunerManager_;
        private TVPlayView playerView_;
        /// <summary>
        /// Control that holds the view while it is detached from every host, so the view always
        /// keeps a parent.
        /// </summary>
        private Control originalOwner_;
        /// <summary>
        /// Host that currently shows the view, or null when detached.
        /// </summary>
        private Control curOwnerControl_;
        private PxContentsPlayer contentPlayer_;
        private VolumeControl volumeControl_;
        /// <summary>
        /// Record that is loaded or playing. It is kept after Stop so the same record can be
        /// queried or restarted. It is cleared by Inactivate and ResetRecord.
        /// </summary>
        private RecordData playingRecord_;
        /// <summary>
        /// When set, Stop stores the current position as the resume point for the file, and end of
        /// file resets that point to zero.
        /// </summary>
        private bool saveResumePoint_;
        private PlayState state_;
        /// <summary>
        /// Logical rate in the range MinPlayRate..MaxPlayRate, with the meaning given on PlayRate.
        /// It is set to 0 whenever playback stops.
        /// </summary>
        private int playRate_ = 1;
        /// <summary>
        /// Created only while fast-forwarding or rewinding, and disposed on any other state, on
        /// Stop and on suspend.
        /// </summary>
        private System.Windows.Forms.Timer ffWatchTimer_;
        /// <summary>
        /// Position from the previous timer tick in ms. A value of -1 means there is no baseline
        /// yet, so the next tick only records a position.
        /// </summary>
        private long ffLastPosition_;
        private DataCollectionStateType dataCollectionState_;
        /// <summary>
        /// Speeds for PlayRate 2..6: rate r uses index r-2, so PlayRate 4 gives 25x.
        /// </summary>
        private readonly int[] fastForwardRateData_ = new int[] { 2, 10, 25, 50, 100 };
        /// <summary>
        /// Speeds for PlayRate -1..-5: rate r uses index -r-1, so PlayRate -3 gives 10x.
        /// </summary>
        private readonly int[] rewindRateData_ = new int[] { 2, 5, 10, 25, 100 };
        /// <summary>
        /// Starts as a no-op processor, so every forwarding call works even before any host is
        /// attached.
        /// </summary>
        private IDTVEventProcessor eventProcessor_ = DummyEventProcessor.Instance;

        /// <summary>
        /// The SDK player is not created here; Activate does that. Only the resize hook is
        /// installed, so the video can be repainted after layout changes.
        /// </summary>
        public TVRecordPlayer(TunerManager tunerManager, Control originalOwner, TVPlayView playerView)
        {
            this.tunerManager_ = tunerManager;
            this.playerView_ = playerView;
            this.playerView_.Resize += new EventHandler(playerView__Resize);
            this.originalOwner_ = originalOwner;
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // Disposes the watch timer and SDK player without stopping playback first, so no
            // resume point is saved and no state events are raised.
            PSDebug.Log("TVRecordPlayer.Dispose");
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in the constructor.
            this.playerView_.Resize -= new EventHandler(playerView__Resize);
            if (this.ffWatchTimer_ != null)
            {
                this.ffWatchTimer_.Dispose();
            }

            if (this.contentPlayer_ != null)
            {
                this.contentPlayer_.Dispose();
            }
        }

        public TVPlayerType PlayerType
        {
            get { return TVPlayerType.RecordPlayer; }
        }

        /// <summary>
        /// TVPlayView (これも親Controlが所有しうる)
        /// </summary>
        public TVPlayView PlayerView
        {
            get { return this.playerView_; }
        }

        /// <summary>
        /// Wraps the receiver in a DTVEventProcessor and uses the overload below.
        /// </summary>
        public void AttachControlTo(Control ctrl, DTVEventReceiver eventReceiver)
        {
            this.AttachControlTo(ctrl, new DTVEventProcessor(eventReceiver));
        }

        /// <summary>
        /// Makes ctrl the host of the view and of event forwarding. A null processor falls back to
        /// the no-op processor. If the player is already playing, the video is repainted at once in
        /// the new place.
        /// </summary>
        public void AttachControlTo(Control ctrl, IDTVEventProcessor eventProcessor)
        {
            // Forgets the previous host without removing the view from its Controls; adding the
            // view to ctrl below reparents it.
            if (this.curOwnerControl_ != null)
            {
                this.curOwnerControl_ = null;
                this.eventProcessor_ = DummyEventProcessor.Instance;
            }

            this.curOwnerControl_ = ctrl;
            this.eventProcessor_ = eventProcessor ?? DummyEventProcessor.Instance;

            this.playerView_.Bounds = ctrl.ClientRectangle;
            this.playerView_.Dock = DockStyle.Fill;

            this.curOwnerControl_.Controls.Add(this.playerView_);
            this.playerView_.Visible = true;

            // Removing before adding keeps a single subscription when this is called more than
            // once.
            this.tunerManager_.DTVEvent -= new DTVEventHandler(this.tunerManager__DTVEvent);
            this.tunerManager_.DTVEvent += new DTVEventHandler(this.tunerManager__DTVEvent);

            if (this.IsPlaying)
            {
                this.Repaint();
            }
        }

        /// <summary>
        /// A null ctrl detaches from whatever host is current; any other control that is not the
        /// current host is ignored and false is returned. Detaching also shuts down the SDK player
        /// through Inactivate and moves the hidden view back to the original owner.
        /// </summary>
        public bool DetachControlFrom(Control ctrl)
        {
            if (ctrl == null || ctrl == this.curOwnerControl_)
            {
                this.eventProcessor_ = DummyEventProcessor.Instance;
                this.tunerManager_.DTVEvent -= new DTVEventHandler(this.tunerManager__DTVEvent);

                this.curOwnerControl_ = null;
                this.Inactivate();

                this.playerView_.Visible = false;
                if (ctrl != null)
                {
                    ctrl.Controls.Remove(this.playerView_);
                }
                this.originalOwner_.Controls.Add(this.playerView_);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the SDK player once; later calls do nothing while it exists. The player renders
        /// into the view's two panes, plays sound on the tuner manager's device, and reports events
        /// to onDTVEvent. An ArgumentException becomes a DTVException with the activation message,
        /// and an ApplicationException becomes one with the filter-not-registered message.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (this.contentPlayer_ == null)
                {
                    PSDebug.Log("PxContentsPlayer.Initialize");
                    this.contentPlayer_ = PxContentsPlayer.Initialize(this.playerView_.UpperView, this.playerView_.LowerView,
                        tunerManager_.SoundDevice, new DTVEventHandler(this.onDTVEvent), DTVAuthentication.GetAuthenticationData());

                    this.volumeControl_ = new VolumeControl(this.contentPlayer_.GetIAudioControl());
                    this.volumeControl_.OnVolumeChanged += new VolumeChangeHandler(this.volumeControl__OnVolumeChanged);
                }
            }
            catch (DTVResourceUnavailableException e)
            {
                // Resource-unavailable errors are handed to the shared DTVLib helper rather than
                // wrapped here.
                DTVLib.RethrowDTVResourceUnavailableException(e);
            }
            catch (ArgumentException e)
            {
                ErrorTrap.LogException(e);
                throw new DTVException(Resources.Live_RecorderActivation, e);
            }
            catch (ApplicationException e)
	        {
                ErrorTrap.LogException(e);
                throw new DTVException(Resources.Live_FilterNotRegistered, e);
            }
        }

        /// <summary>
        /// Stops any playback first, which may save a resume point, then shuts down the data
        /// browser, disposes the SDK player and drops the loaded record. The call is harmless when
        /// no player exists.
        /// </summary>
        public void Inactivate()
        {
            this.volumeControl_ = null;

            if (this.contentPlayer_ != null)
            {
                if (this.state_ != PlayState.Stopped)
                {
                    this.Stop();
                }

                PSDebug.Log("PxContentsPlayer.Dispose");
                this.InactivateBrowser();
                this.contentPlayer_.Dispose();

                this.contentPlayer_ = null;
                this.playingRecord_ = null;
            }
        }

        /// <summary>
        /// Called when an external capture process is detected. It stops playback if any is running
        /// and returns whether it did.
        /// </summary>
        public bool CaptureProcessFounded()
        {
            if (IsPlaying)
            {
                this.Stop();
                return true;
            }

            return false;
        }

        /// <summary>
        /// On suspend, it drops the watch timer and marks the player stopped without calling the
        /// SDK or raising state events. On resume, it only reports the inactive state to the event
        /// processor.
        /// </summary>
        public void OnPowerSuspend(bool suspend)
        {
            if (suspend)
            {
                if (this.ffWatchTimer_ != null)
                {
                    this.ffWatchTimer_.Dispose();
                    this.ffWatchTimer_ = null;
                }

                this.state_ = PlayState.Stopped;
                this.playRate_ = 0;
            }
            else
            {
                this.eventProcessor_.OnTvActiveStateChanged(0xffffffff, false);
            }
        }

        /// <summary>
        /// Handles tuner manager events while attached. An error-stop event during playback stops
        /// the player and raises ErrorStop. If the build does not allow playing while recording,
        /// the start of a live recording also stops playback. The event is then always forwarded.
        /// </summary>
        private void tunerManager__DTVEvent(object sender, DTVEventArgs args)
        {
            if (this.state_ != PlayState.Stopped && DTVEventProcessor.IsErrorStopEvent(args.EventID))
            {
                if (this.ErrorStop != null)
                {
                    this.Stop();

                    DTVErrorEventArgs<ErrorStopReason> errMsg = DTVEventProcessor.GetErrorStopMessage(args);
                    this.ErrorStop(this, errMsg);
                }
            }

            if (args.EventID == DTV_EVENT.COMPONENT_LIVE_RECORD_STARTED && !BuildOptions.SupportRecordplayInRecording)
            {
                // 録画中の再生に対応しない場合は録画開始時に自動で停止する
                try
                {
                    if (this.IsActive && this.IsPlaying)
                    {
                        this.Stop();
                    }
                }
                catch (Exception ex)
                {
                    // A failed automatic stop is only logged, so the event still reaches the
                    // processor below.
                    ErrorTrap.LogException(ex);
                }
            }

            this.eventProcessor_.OnDTVEvent(sender, args);
        }

        /// <summary>
        /// Handles events from the SDK player itself. Error stops are handled the same way as tuner
        /// events. End of file and the browser data-collection events update local state before the
        /// event is forwarded.
        /// </summary>
        private void onDTVEvent(object sender, DTVEventArgs args)
        {
            if (this.state_ != PlayState.Stopped && DTVEventProcessor.IsErrorStopEvent(args.EventID))
            {
                if (this.ErrorStop != null)
                {
                    this.Stop();

                    DTVErrorEventArgs<ErrorStopReason> errMsg = DTVEventProcessor.GetErrorStopMessage(args);
                    this.ErrorStop(this, errMsg);
                }
            }

            switch (args.EventID)
            {
                case DTV_EVENT.DTV_EVT_END_OF_FILE:
                    // The SDK has already stopped at end of file, so state is changed directly
                    // instead of calling Stop, which would store the end position as the resume
                    // point.
                    this.state_ = PlayState.Stopped;
                    this.playRate_ = 0;

                    this.onPlayStateChanged(this.state_);
                    if (this.saveResumePoint_)
                    {
                        try
                        {
                            // A zero resume point makes the next resumed PlayRecord start from the
                            // beginning, because it only seeks when the stored point is greater
                            // than zero.
                            PDSetting.ResumeData.SetResumePoint(this.playingRecord_.FilePath, TimeSpan.Zero);
                        }
                        catch (Exception e)
                        {
                            ErrorTrap.LogException(e);
                        }
                    }
                    break;

                case DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_START:
                    // 動作開始を検知
                    this.DataCollectionState = DataCollectionStateType.Collecting;
                    break;

                case DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_END:
                    // 動作完了を検知
                    this.DataCollectionState = DataCollectionStateType.Completed;
                    break;
            }

            this.eventProcessor_.OnDTVEvent(sender, args);
        }

        private void volumeControl__OnVolumeChanged(bool mute, int volume)
        {
            this.eventProcessor_.OnVolumeChanged(mute, volume);
        }

        private void playerView__Resize(object sender, EventArgs e)
        {
            this.Repaint();
        }

        /// <summary>
        /// Returns true only when a repaint was requested, which needs a live player that is not
        /// stopped. Failures are logged and reported as false.
        /// </summary>
        public bool Repaint()
        {
            try
            {
                if (this.IsActive && this.PlayState != PlayState.Stopped)
                {
                    // リサイズされると表示内容が消えるのでこれを呼んでライブラリに再描画させる
                    this.contentPlayer_.GetIVideoControl().RepaintVideo();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// プレイヤーが生きているか
        /// </summary>
        public bool IsActive
        {
            get { return this.contentPlayer_ != null; }
        }

        /// <summary>
        /// Playing here means the player exists and the state is anything but Stopped, so paused,
        /// fast-forward and rewind all count.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return this.contentPlayer_ != null && this.state_ != PlayState.Stopped;
            }
        }

        public RecordData PlayingRecord
        {
            get { return this.playingRecord_; }
        }

        /// <summary>
        /// A record player shows no live stream and records nothing; its broadcast and service are
        /// those of the playing record, and a record carries no EPG event.
        /// </summary>
        public PlayMode PlayMode { get { return PlayMode.None; } }
        public RecordingMode RecordingMode { get { return RecordingMode.None; } }
        public PDBROADCAST LastBroadcast
        {
            // Unknown when no record is loaded.
            get { return this.playingRecord_ != null ? this.playingRecord_.Broadcast : PDBROADCAST.Unknown; }
        }
        public ushort LastService
        {
            // PDSERVICE_INVALID when no record is loaded.
            get { return this.playingRecord_ != null ? this.playingRecord_.Service.ServiceID : TVPSType.PDSERVICE_INVALID; }
        }
        public EPGEvent GetCurrentEvent() { return null; }

        /// <summary>
        /// 現在の再生中録画の情報を返す
        /// </summary>
        /// <returns></returns>
        public TVEventInfo GetCurrentEventInfo()
        {
            if (this.playingRecord_ != null)
            {
                TVEventInfo info = new TVEventInfo();

                IServiceData svc = this.playingRecord_.Service;

                info.ThreeDigitNumber = this.playingRecord_.ThreeDigitNumber;
                info.BroadcastType = TVLib.GetBroadcastTypeStr(svc.Broadcast);
                info.StationName = svc.ServiceName;
                info.ServiceIcon = null;
                info.ProgName = this.playingRecord_.Title;
                info.Description = this.playingRecord_.Description;

                return info;
            }
            else
            {
                throw new InvalidOperationException("record not playing");
            }
        }

        /// <summary>
        /// 再生中のプレイヤーの音声管理
        /// </summary>
        public VolumeControl VolumeControl
        {
            get { return this.volumeControl_; }
        }

        /// <summary>
        /// 再生中の映像情報を取得する
        /// </summary>
        /// <returns>現在の映像情報</returns>
        public TVVideoData GetCurrentVideoInfo()
        {
            this.ensureContentPlayerCreated();
            if (this.IsPlaying && this.playingRecord_ != null)
            {
                IComponent comp = this.contentPlayer_.GetIComponent();
                // 選択中の映像コンポーネントタグを取得
                byte videoTag = comp.GetSelectedVideoComponentTag();
                return this.playingRecord_.GetVideoData(videoTag);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 再生中の音声情報を取得する
        /// </summary>
        /// <returns>現在の音声情報</returns>
        public TVAudioData GetCurrentAudioInfo()
        {
            this.ensureContentPlayerCreated();
            if (this.IsPlaying && this.playingRecord_ != null)
            {
                IComponent comp = this.contentPlayer_.GetIComponent();
                // 選択中の音声コンポーネントタグを取得
                byte audioTag = comp.GetSelectedAudioComponentTag();
                return this.playingRecord_.GetAudioData(audioTag, comp.GetDualMono());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 再生中の言語情報を取得する
        /// </summary>
        /// <returns></returns>
        public LanguageData GetCurrentLanguageData()
        {
            this.ensureContentPlayerCreated();
            if (this.IsPlaying && this.playingRecord_ != null)
            {
                IComponent comp = this.contentPlayer_.GetIComponent();

                // 現在選択中の言語を取得
                LANGUAGE selectedLang = comp.GetSelectedSubtitles();
                return new LanguageData() { Language = (uint)selectedLang, LanguageName = TVLib.GetLanguageStr(selectedLang) };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Switches the player to its next subtitle choice and reports the resulting language to
        /// the event processor. A missing player throws before the try block; SDK failures are only
        /// logged.
        /// </summary>
        public void ToggleCaption()
        {
            this.ensureContentPlayerCreated();

            try
            {
                IComponent comp = this.contentPlayer_.GetIComponent();

                comp.GetSelectedSubtitles();
                comp.SwitchSubtitles();

                comp.GetSelectedSubtitles();
                this.eventProcessor_.OnLanguageChanged(this.GetCurrentLanguageData());
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// Switches to the next video component and reports the new video info. Failures after the
        /// player check are only logged.
        /// </summary>
        public void ToggleVideo()
        {
            this.ensureContentPlayerCreated();

            try
            {
                IComponent comp = this.contentPlayer_.GetIComponent();
                comp.GetSelectedVideoComponentTag();

                comp.SwitchVideoComponent();
                comp.GetSelectedVideoComponentTag();

                this.eventProcessor_.OnVideoChanged(this.GetCurrentVideoInfo());
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// Switches to the next audio component and reports the new audio info. Failures after the
        /// player check are only logged.
        /// </summary>
        public void ToggleAudio()
        {
            this.ensureContentPlayerCreated();

            try
            {
                IComponent comp = this.contentPlayer_.GetIComponent();
                comp.GetSelectedAudioComponentTag();

                comp.SwitchAudioComponent();
                comp.GetSelectedAudioComponentTag();

                this.eventProcessor_.OnAudioChanged(this.GetCurrentAudioInfo());
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// Starts the data browser only when the build supports data broadcasting and the browser
        /// is inactive. It returns true when the SDK returns 0 and moves the collection state to
        /// Stopped.
        /// </summary>
        public bool ActivateBrowser()
        {
            try
            {
                if (BuildOptions.SupportDataBroadcast && this.DataCollectionState == DataCollectionStateType.Inactive)
                {
                    PSDebug.Log("TVRecordPlayer.ActivateBrowser");

                    bool result = false;
                    if (this.PlayState == PlayState.Stopped)
                    {
                        try
                        {
                            result = this.contentPlayer_.GetIBrowser().ActivateBrowser() == 0;
                        }
                        catch (Exception ex)
                        {
                            ErrorTrap.LogException(ex);
                        }
                    }
                    else
                    {
                        // 再生中はいったん停止してからブラウザを起動し, 元の速度と位置で再生し直す
                        int playRate = this.PlayRate;

                        // Position and rate are captured before Stop, because Stop resets the
                        // position to 0 and the rate to 0.
                        long position = this.GetPlayPosition();
                        bool saveResumePoint = this.saveResumePoint_;
                        // Cleared so this internal stop does not overwrite the file's resume
                        // point.
                        this.saveResumePoint_ = false;
                        this.Stop();
                        this.saveResumePoint_ = saveResumePoint;

                        try
                        {
                            result = this.contentPlayer_.GetIBrowser().ActivateBrowser() == 0;
                        }
                        catch (Exception ex)
                        {
                            ErrorTrap.LogException(ex);
                        }

                        // PlayRecord is called with resumeRecord false and so clears the flag; the
                        // value saved here is put back afterwards.
                        saveResumePoint = this.saveResumePoint_;
                        this.PlayRecord(this.PlayingRecord, playRate, false);
                        this.saveResumePoint_ = saveResumePoint;

                        // SetPlayPosition first returns any fast-forward or rewind to normal speed
                        // before seeking.
                        this.SetPlayPosition(position);

                    }

                    if (result)
                    {
                        this.DataCollectionState = DataCollectionStateType.Stopped;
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

        /// <summary>
        /// Shuts down the browser when the build supports data broadcasting and the browser is not
        /// inactive. On an SDK result of 0 the state returns to Inactive. Errors and other results
        /// give false.
        /// </summary>
        public bool InactivateBrowser()
        {
            try
            {
                if (BuildOptions.SupportDataBroadcast && this.DataCollectionState != DataCollectionStateType.Inactive)
                {
                    PSDebug.Log("TVRecordPlayer.InactivateBrowser");

                    if (this.contentPlayer_.GetIBrowser().InactivateBrowser() == 0)
                    {
                        this.DataCollectionState = DataCollectionStateType.Inactive;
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

        /// <summary>
        /// Starts collection by hand only when the state is at or below Stopped in the enum's order
        /// and the environment does not start data services on its own.
        /// </summary>
        public void StartDataCollection()
        {
            if (this.DataCollectionState <= DataCollectionStateType.Stopped
                && !this.tunerManager_.Environment.DataServiceAutoStart)
            {
                PSDebug.Log("TVLivePlayer StartDataCollection  ");
                this.contentPlayer_.GetIBrowser().StartDataCollection();
            }
        }

        /// <summary>
        /// Sends a remote key to the data browser while anything but stopped. The browser key first
        /// makes sure collection is running and returns true if collection starts. Other keys, or a
        /// browser key whose collection did not start, are sent as a key-down, then a key-up 100 ms
        /// later.
        /// </summary>
        public bool RaiseBrowserKeyEvent(TVKey key)
        {
            if (BuildOptions.SupportDataBroadcast && this.PlayState != PlayState.Stopped)
            {
                try
                {
                    if (key == TVKey.Num_10)
                    {
                        // The 10 key is sent to the browser as 0.
                        key = TVKey.Num_0;
                    }
                    // TVKey and KEY_CODE share their numbers.
                    KEY_CODE code = (KEY_CODE)key;

                    // Before collection completes, the browser key starts the browser and
                    // collection instead of acting as a plain key press.
                    if (code == KEY_CODE.BMLBROWSER && this.DataCollectionState != DataCollectionStateType.Completed)
                    {
                        if (this.DataCollectionState == DataCollectionStateType.Inactive)
                        {
                            // ブラウザが起動していなければここで起動する
                            this.ActivateBrowser();
                        }

                        if (!this.tunerManager_.Environment.DataServiceAutoStart)
                        {
                            PSDebug.Log("TVLivePlayer StartDataCollection  " + key.ToString());
                            if (this.contentPlayer_.GetIBrowser().StartDataCollection() == 0)
                            {
                                return true;
                            }
                        }
                    }

                    PSDebug.Log("TVLivePlayer RaiseBrowserKeyt  " + key.ToString());
                    if (this.contentPlayer_.GetIBrowser().SetKeyDown(code) == 0)
                    {
                        // KeyDown と KeyUp の間隔を空ける
                        Thread.Sleep(100);
                        this.contentPlayer_.GetIBrowser().SetKeyUp(code);

                        PSDebug.Log("    key processed");

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ErrorTrap.LogException(ex);
                }
            }

            return false;
        }

        public DataCollectionStateType DataCollectionState
        {
            get { return this.dataCollectionState_; }
            // Each change is logged, which is why every update goes through this setter.
            private set { this.dataCollectionState_ = value; PSDebug.Log("TVLivePlayer.DataCollectionState {0}", value.ToString()); }
        }

        /// <summary>
        /// プレイヤーの再生状態
        /// </summary>
        public PlayState PlayState
        {
            get
            {
                return this.state_;
            }
        }

        /// <summary>
        /// 再生映像のサムネイルを生成 
        /// </summary>
        /// <param name="time">先頭からの再生位置</param>
        /// <param name="sizeTo">出力サイズ(pixel)</param>
        /// <returns></returns>
        public Bitmap GetPicture(int time, Size sizeTo)
        {
            if (this.contentPlayer_ == null || this.playingRecord_ == null)
            {
                throw new InvalidOperationException();
            }

            // time : 再生開始を 0 とした時間 (ms)
            byte[] bitmap;
            if (this.contentPlayer_.GetIPlayer().GetPicture(time, out bitmap) == 0)
            {
                return this.extractPicture(this.playingRecord_, bitmap, sizeTo);
            }

            return null;
        }

        /// <summary>
        /// 指定録画のサムネイルを生成 
        /// </summary>
        /// <param name="time">先頭からの再生位置 (ms)</param>
        /// <param name="sizeTo">出力サイズ</param>
        /// <returns></returns>
        public Bitmap GetPicture(RecordData recData, int time, Size sizeTo)
        {
            if (this.playingRecord_ != null)
            {
                throw new InvalidOperationException();
            }

            Bitmap thumbnail = null;
            bool played = false;

            try
            {
                this.contentPlayer_.GetIPlayer().StartFilePlay(recData.FilePath, VMR_VERSION.VMR_VERSION_9);
                played = true;

                byte[] bitmap;
                if (this.contentPlayer_.GetIPlayer().GetPicture(time, out bitmap) == 0)
                {
                    thumbnail = this.extractPicture(recData, bitmap, sizeTo);
                }
            }
            finally
            {
                if (played)
                {
                    this.contentPlayer_.GetIPlayer().StopFilePlay();
                }
            }

            return thumbnail;
        }

        /// <summary>
        /// 暗号化された画像データを復号し, 指定サイズの Bitmap にする
        /// </summary>
        /// <param name="pict"></param>
        /// <param name="sizeTo"></param>
        /// <returns></returns>
        Bitmap extractPicture(RecordData recData, byte[] pict, Size sizeTo)
        {
            // OS 起動日
            var now = DateTime.Now - TimeSpan.FromMilliseconds(Environment.TickCount);
            // Environment.TickCount is the number of ms since the system started, so this date is
            // the day the system booted.
            DateTime recDate = now.Date;

            SHA256 sha256 = SHA256.Create();

            // 起動日 + 録画開始時刻
            DateTime recStartTime = recDate + recData.StartTime.TimeOfDay;
            // The boot date combined with the record's start time of day, written in the sortable
            // "s" pattern.
            string recStartTimeStr = recStartTime.ToString("s", new CultureInfo("ja-JP"));

            // ファイル名 + "." + ユーザ名
            var entityName = recData.FileName + "." + Environment.UserName;

            byte[] key;
            byte[] iv;
            // On an even boot day, for example the 14th, the time string gives the key and the
            // name string gives the IV. On an odd day the two are swapped.
            if ((recDate.Day % 2) == 0)
            {
                key = sha256.ComputeHash(Encoding.Unicode.GetBytes(recStartTimeStr));
                iv = sha256.ComputeHash(Encoding.Unicode.GetBytes(entityName));
            }
            else
            {
                key = sha256.ComputeHash(Encoding.Unicode.GetBytes(entityName));
                iv = sha256.ComputeHash(Encoding.Unicode.GetBytes(recStartTimeStr));
            }

            Rijndael service = Rijndael.Create();
            service.KeySize = key.Length * 8;
            service.BlockSize = iv.Length * 8;
            service.Key = key;
            service.IV = iv;

            using (var outStream = new MemoryStream())
            using (CryptoStream decStream = new CryptoStream(outStream, service.CreateDecryptor(), CryptoStreamMode.Write))
            {
                // ここで変換する
                decStream.Write(pict, 0, pict.Length);
                // Completes the last block and removes the padding, so the full image is in
                // outStream before it is read.
                decStream.FlushFinalBlock();

                // The stream must be rewound because the writes left it positioned at the end.
                outStream.Seek(0, SeekOrigin.Begin);
                Bitmap srcImage = (Bitmap)Image.FromStream(outStream);
                var result = new Bitmap(sizeTo.Width, sizeTo.Height, PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(result))
                {
                    float wRatio = (float)sizeTo.Width / (float)1920;
                    float hRatio = (float)sizeTo.Height / (float)1080;

                    if (wRatio < hRatio) // 横に合わせる
                    {
                        Size imageSize = new Size();
                        imageSize.Width = sizeTo.Width;
                        imageSize.Height = (int)((float)srcImage.Height * wRatio);
                    }
                    else // 縦に合わせる
                    {
                        Size imageSize = new Size();
                        imageSize.Width = (int)((float)srcImage.Width * hRatio);
                        imageSize.Height = sizeTo.Height;
                    }

                    Rectangle dimRect = new Rectangle(0, 0, sizeTo.Width, sizeTo.Height);
                    Rectangle srcRect = new Rectangle(0, 0, srcImage.Width, srcImage.Height);
                    // The canvas is cleared to black, then the whole source is drawn stretched
                    // over the full target. A 320x180 target therefore receives the entire frame
                    // at 320x180.
                    g.FillRectangle(Brushes.Black, dimRect);
                    g.DrawImage(srcImage, dimRect, srcRect, GraphicsUnit.Pixel);
                }
                return result;
            }
        }

        /// <summary>
        /// 指定した録画再生を開始
        /// </summary>
        /// <param name="recData"></param>
        public void PlayRecord(RecordData recData, int firstRate, bool resumeRecord)
        {
            if (this.tunerManager_.IsCaptureProcessRunning)
            {
                throw new CaptureAppRunningException(Resources.CaptureAppRunning);
            }

            resumeRecord = resumeRecord && PDSetting.Settings.ResumePlay;

            try
            {
                this.ensureSupportRecordingPlay();
                this.ensureContentPlayerCreated();

                if (this.state_ != PlayState.Stopped)
                {
                    this.Stop();
                }

                PSDebug.Log("TVRecordPlayer.PlayRecord  file={0}", recData.FilePath);
                this.playingRecord_ = recData;
                this.saveResumePoint_ = resumeRecord;
                // The renderer version depends on the build option: VMR 9 when EVR is used,
                // otherwise VMR 7.
                VMR_VERSION version = (BuildOptions.UseEvr) ? VMR_VERSION.VMR_VERSION_9 : VMR_VERSION.VMR_VERSION_7;

                this.playerView_.Visible = true;
                this.contentPlayer_.GetIPlayer().StartFilePlay(recData.FilePath, version);

                // 以下は Activate ではなくここで毎回実施する.
                this.contentPlayer_.GetIVideoControl().SetOverscan(100);
                this.playerView_.ActivatePlayer();
                this.volumeControl_.Activate();
                this.eventProcessor_.OnTvActiveStateChanged(0xffffffff, true);


                this.state_ = PlayState.Playing;
                // One below the minimum can never equal a valid rate, so the SetPlayRate call
                // below always sends a trick-play command and raises a state change, even when
                // firstRate is 1.
                this.playRate_ = MinPlayRate - 1; // force to fire state changed event
                this.PlayRate = firstRate;

                if (resumeRecord)
                {
                    TimeSpan resumePoint = PDSetting.ResumeData.GetResumePoint(recData.FilePath);
                    if (resumePoint > TimeSpan.Zero)
                    {
                        PSDebug.Log("    resume from {0}:{1}", (int)resumePoint.TotalMinutes, resumePoint.Seconds);
                        this.SetPlayPosition((long)resumePoint.TotalMilliseconds);
                    }
                }

                this.Repaint();
            }
            catch (DTVResourceUnavailableException e)
            {
                DTVLib.RethrowDTVResourceUnavailableException(e);
            }
        }

        /// <summary>
        /// 録画再生を停止
        /// </summary>
        public void Stop()
        {
            this.ensureContentPlayerCreated();

            if (this.state_ != PlayState.Stopped)
            {
                if (this.saveResumePoint_)
                {
                    try
                    {
                        PDSetting.ResumeData.SetResumePoint(this.playingRecord_.FilePath, TimeSpan.FromMilliseconds(this.GetPlayPosition()));
                    }
                    catch (Exception ex)
                    {
                        ErrorTrap.LogException(ex);
                    }
                }

                try
                {
                    PSDebug.Log("TVRecordPlayer.Stop");

                    if (this.ffWatchTimer_ != null)
                    {
                        this.ffWatchTimer_.Dispose();
                        this.ffWatchTimer_ = null;
                    }

                    this.contentPlayer_.GetIPlayer().StopFilePlay();
                    this.playerView_.InactivatePlayer();
                }
                catch (Exception ex)
                {
                    ErrorTrap.LogException(ex);
                }

                this.state_ = PlayState.Stopped;
                this.playRate_ = 0;

                this.onPlayStateChanged(this.state_);
                this.eventProcessor_.OnTvActiveStateChanged(0xffffffff, false);
            }
        }

        /// <summary>
        /// Unlike Stop, this is allowed without a player, and it always forgets the loaded record.
        /// </summary>
        public void ResetRecord()
        {
            if (this.contentPlayer_ != null)
            {
                this.Stop();
            }
            this.playingRecord_ = null;
        }

        /// <summary>
        /// 現在設定可能な再生速度の最小値 (負は巻き戻し)
        /// </summary>
        public int MinPlayRate
        {
            get
            {
                // Goes down to -5 when trick play is supported, one step for each rewind speed,
                // and to 0 (pause) otherwise.
                return BuildOptions.SupportFfRew ? -this.rewindRateData_.Length : 0;
            }
        }

        /// <summary>
        /// 現在設定可能な再生速度の最大値 (正は早送り)
        /// </summary>
        public int MaxPlayRate
        {
            get
            {
                // Goes up to 6 when trick play is supported, which is normal play plus the 5
                // fast-forward speeds, and to 1 otherwise.
                return BuildOptions.SupportFfRew ? (this.fastForwardRateData_.Length + 1) : 1;
            }
        }

        /// <summary>
        /// PlayRate (1x, 10x, -25x, ...) に対応する数値を返す
        /// </summary>
        public int RealPlayRate
        {
            get
            {
                // For example, fast-forward at PlayRate 3 gives fastForwardRateData_[1] = 10, and
                // rewind at PlayRate -1 gives rewindRateData_[0] = 2.
                switch (this.PlayState)
                {
                    case PlayState.Stopped: return 0;
                    case PlayState.Paused: return 0;
                    case PlayState.Playing: return 1;

                    case PlayState.FastForward:
                        return this.fastForwardRateData_[this.PlayRate - 2];

                    case PlayState.Rewind:
                        return this.rewindRateData_[(-this.PlayRate) - 1];

                    default: return 0;
                }
            }
        }

        /// <summary>
        /// 再生速度
        /// -N = Nx巻き戻し
        ///  0 = Pause
        ///  1 = 1x
        /// +N = Nx早送り
        /// </summary>
        public int PlayRate
        {
            get { return this.playRate_; }
            set { this.SetPlayRate(value); }
        }

        /// <summary>
        /// Throws ArgumentException outside MinPlayRate..MaxPlayRate and does nothing when the rate
        /// is unchanged. Otherwise it sends the matching trick-play command and records the new
        /// state and rate. For example, value -2 calls Rewind(5) and value 5 calls FastForward(50).
        /// </summary>
        public void SetPlayRate(int value)
        {
            this.ensureContentPlayerCreated();

            if (value < this.MinPlayRate || this.MaxPlayRate < value)
            {
                throw new ArgumentException();
            }

            if (value != this.playRate_)
            {
                ITrickPlay tp = this.contentPlayer_.GetITrickPlay();
                PlayState oldState = this.PlayState;
                int oldPlayRate = this.PlayRate;

                if (value < 0) // rewind
                {
                    PSDebug.Log("PlayState : Rewind  {0}", value);
                    int idx = (-value) - 1;
                    tp.Rewind(this.rewindRateData_[idx]);
                    this.state_ = PlayState.Rewind;
                }
                else if (value == 0)
                {
                    PSDebug.Log("PlayState : Paused");
                    tp.Pause();
                    this.state_ = PlayState.Paused;
                }
                else if (value == 1)
                {
                    PSDebug.Log("PlayState : Playing");
                    tp.Play();
                    this.state_ = PlayState.Playing;
                }
                else // FastForward
                {
                    PSDebug.Log("PlayState : FastForward  {0}", value);
                    int idx = value - 2;
                    tp.FastForward(this.fastForwardRateData_[idx]);
                    this.state_ = PlayState.FastForward;
                }

                this.playRate_ = value;

                if (this.state_ != oldState || this.PlayRate != oldPlayRate)
                {
                    this.onPlayStateChanged(this.state_);
                }
            }
        }

        /// <summary>
        /// Fast-forward and rewind start the position watch from a fresh baseline; every other
        /// state removes the timer. The event processor gets the new state together with the speed
        /// multiplier.
        /// </summary>
        private void onPlayStateChanged(PlayState newState)
        {
            if (newState == PlayState.FastForward || newState == PlayState.Rewind)
            {
                if (this.ffWatchTimer_ == null)
                {
                    this.ffWatchTimer_ = new System.Windows.Forms.Timer();
                    // The forms timer ticks every 750 ms on the UI thread, so the checks it makes
                    // run alongside the other UI calls on this object.
                    this.ffWatchTimer_.Interval = 750;
                    this.ffWatchTimer_.Tick += new EventHandler(this.ffWatchTimer__Tick);
                }

                this.ffLastPosition_ = -1;
                this.ffWatchTimer_.Start();
            }
            else
            {
                if (this.ffWatchTimer_ != null)
                {
                    this.ffWatchTimer_.Dispose();
                    this.ffWatchTimer_ = null;
                }
            }

            this.eventProcessor_.OnPlayStateChanged(newState, this.RealPlayRate);
        }

        /// <summary>
        /// Ends trick play at the edges of the file. Rewinding to within 500 ms of the start
        /// switches to normal play. Fast-forward switches back only for a file that is still being
        /// recorded: advancing less than 750 ms in one 750 ms tick means it has caught up with the
        /// recorded tail. For example, a move from 60000 to 60400 is 400 ms.
        /// </summary>
        private void ffWatchTimer__Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.PlayState == PlayState.FastForward || this.PlayState == PlayState.Rewind)
                {
                    long curpos = this.contentPlayer_.GetITrickPlay().GetPosition();
                    PSDebug.Log("{0} {1}", curpos, curpos - this.ffLastPosition_);

                    if (this.ffLastPosition_ != -1)
                    {
                        if (this.PlayState == PlayState.Rewind)
                        {
                            if (curpos < 500)
                            {
                                // 先頭に到達したので等倍再生する
                                PSDebug.Log("reach to head");
                                // Going through PlayRate sends Play to the SDK and raises the
                                // state change, which disposes this timer.
                                this.PlayRate = 1;
                            }
                        }
                        else
                        {
                            if ((curpos - this.ffLastPosition_) < 750 && this.isRecordingContents
                                && this.PlayState == PlayState.FastForward)
                            {
                                // 録画中データの末尾に到達したので等倍再生する
                                PSDebug.Log("reach to tail");
                                ITrickPlay tp = this.contentPlayer_.GetITrickPlay();
                                // Here the command and the fields are set directly instead of
                                // through SetPlayRate; onPlayStateChanged still disposes the timer
                                // and notifies the processor.
                                tp.Play();
                                this.playRate_ = 1;
                                this.state_ = PlayState.Playing;
                                this.onPlayStateChanged(PlayState.Playing);
                            }
                        }
                    }

                    // Stored even on the first tick, which is what turns the -1 marker into a real
                    // baseline.
                    this.ffLastPosition_ = curpos;
                }
            }
            catch (Exception ex)
            {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// Only asks the tuner manager for the live player when it reports a recording player.
        /// </summary>
        private bool isRecordingContents
        {
            get
            {
                if (this.tunerManager_.HasRecordingPlayer())
                {
                    TVLivePlayer player = this.tunerManager_.GetTVLivePlayer(false);
                    if (player.RecordingMode != RecordingMode.None)
                    {
                        RecordData recData = player.LastRecordData;
                        // The file being played counts as recording only when it matches the live
                        // player's current recording, if it has one.
                        return recData != null && recData.FilePath == this.playingRecord_.FilePath;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 再生中の場合、指定した位置にシークする。
        /// 早送り・巻き戻し中の場合は等倍再生にしてからシークする。停止中は何もしない。
        /// </summary>
        /// <param name="msecPos">
        /// 先頭からの位置（ms）</param>
        public void SetPlayPosition(long msecPos)
        {
            // Throws if the player does not exist. Moving to normal speed raises a state change
            // before the seek.
            this.ensureContentPlayerCreated();

            if (this.state_ != PlayState.Stopped)
            {
                if (this.state_ != PlayState.Playing && this.state_ != PlayState.Paused)
                {
                    this.PlayRate = 1;
                }
                this.contentPlayer_.GetITrickPlay().SetPosition(msecPos);
            }
        }

        /// <summary>
        /// 再生位置を取得する。 
        /// </summary>
        /// <returns>
        /// 先頭からの位置（ms）。停止中は 0</returns>
        public long GetPlayPosition()
        {
            // Throws if the player does not exist, even though a stopped player would only return
            // 0.
            this.ensureContentPlayerCreated();

            if (this.state_ != PlayState.Stopped)
            {
                return this.contentPlayer_.GetITrickPlay().GetPosition();
            }

            return 0;
        }

        /// <summary>
        /// プレイヤーの長さ情報取得
        /// </summary>
        /// <returns></returns>
        public long GetDuration()
        {
            try
            {
                if (this.state_ != PlayState.Stopped)
                {
                    return this.contentPlayer_.GetITrickPlay().GetDuration();
                }
            }
            catch
            {
            }

            if (this.playingRecord_ != null)
            {
                return (long)this.playingRecord_.Duration.TotalMilliseconds;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Guard used by most public playback members, so calling them before Activate fails with
        /// InvalidOperationException instead of a null reference.
        /// </summary>
        private void ensureContentPlayerCreated()
        {
            if (this.contentPlayer_ == null)
            {
                PSDebug.Log("ensureContentPlayerCreated : ContentPlayer not created");
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// When the build does not allow playing while recording, any recording mode on the live
        /// player blocks playback with a message from resources.
        /// </summary>
        private void ensureSupportRecordingPlay()
        {
            if (!BuildOptions.SupportRecordplayInRecording)
            {
                if (this.tunerManager_.GetTVLivePlayer(false).RecordingMode != RecordingMode.None)
                {
                    throw new InvalidOperationException(Resources.Record_PlayInRecordingNotSupported);
                }
            }
        }
    }
}
