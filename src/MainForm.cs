/*
 * Hosts the application's single window and tray icon, and connects the tuner layer, a stack of
 * views and an inter-process service. The constructor loads settings, builds the view manager,
 * brings up the tuner and opens a named-pipe service host; only after all of that succeeds is the
 * initialized_ flag set. Almost every handler checks that flag. Requests from the tray menu, from
 * startup options, from the service and from commands all go through OpenView, PushView or
 * PopView. The view manager reports each change back through viewMgr_ViewChanged, which shows or
 * hides the window. Closing the window normally only closes the views; a real exit goes through
 * the reservation check and then shutdownInternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Security;
using System.ServiceModel;
using System.ServiceProcess;
using daldenia;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Notify;
using daldenia.SystemServices;
using daldenia.PSResourceLib.Utils;
using Pixela.PxDTVSDK;
using daldenia.PSXDTV.CoopService;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Record;
using daldenia.PSXDTV.Record.Burning;
using daldenia.PSXDTV.Settings;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.Reserve;
using daldenia.PSXDTV.InitSettings;
using daldenia.PSXDTV.TopMenu;
using daldenia.PSXDTV.LiveView;
using daldenia.PSXDTVLib;


namespace daldenia.PSXDTV {
    /// <summary>
    /// プログラムのウィンドウ。
    /// PureSpaceTVViewアプリケーションの処理の多くがここで行われています。
    /// </summary>
    internal partial class MainForm : daldenia.PSResourceLib.Controls.PSAppForm, IDTVApp {
        /// <summary>
        /// Shared by every instance: while an error-stop dialog is being shown, further error stops
        /// do not open a second one.
        /// </summary>
        private static bool errorStopMessageShowing_;
        /// <summary>
        /// Holds the stack of views. It is null before construction finishes and again after
        /// shutdownInternal.
        /// </summary>
        private StackedViewManager viewMgr_;
        /// <summary>
        /// Owns the players and the data access that the interface members and the power and
        /// reservation handlers use. It is set to null during shutdown.
        /// </summary>
        private TunerManager tunerManager_;
        /// <summary>
        /// Receives tuner DTV events and passes them to an EventReceiver that calls back into this
        /// form. shutdownInternal detaches it before the tuner is disposed.
        /// </summary>
        private DTVEventProcessor eventProc_;
        /// <summary>
        /// Set only after the tuner is up and cleared by shutdownInternal. Menu handlers, service
        /// callbacks and power handlers do nothing, or refuse, while it is false.
        /// </summary>
        private bool initialized_;
        /// <summary>
        /// Decides what closing the form means: false only hides the views and keeps the tray icon,
        /// true exits the application.
        /// </summary>
        private bool doShutdown_;
        /// <summary>
        /// When set by a forced terminate request, the reservation and recording confirmation is
        /// skipped on exit.
        /// </summary>
        private bool noShutdownReserveCheck_;
        /// <summary>
        /// Makes shutdownInternal run only once, even though it is reached from a failed
        /// constructor, from FormClosing and from Dispose.
        /// </summary>
        private bool shutdowned_;
        /// <summary>
        /// The topmost choice from the tray menu. It is kept separately so it survives while the
        /// window is hidden.
        /// </summary>
        private bool alwaysTop_;
        private HookPrintScreen hookPrintScreen_;
        private ServiceHost svcHost_;
        private CooperationService coopService_;
        /// <summary>
        /// Starts as true so that the tray icon is hidden and shown again on the first service
        /// startup request only.
        /// </summary>
        private bool needResetNotifyIcon_ = true;
        /// <summary>
        /// A reservation that was recording at suspend and still had more than a minute left.
        /// onPowerResume registers it again.
        /// </summary>
        private ReserveData suspendReserve_;
        /// <summary>
        /// Created on demand while a recording runs, and disposed once recording is seen to have
        /// stopped.
        /// </summary>
        private System.Windows.Forms.Timer recCheckTimer_;
        
        /// <summary>フォームを初期化する</summary>
        public MainForm() {
            // Startup is logged in stages so a failure can be traced to the stage that did not
            // complete.
            PSDebug.Log("\nApp initialize : 1st stage\n");

            // The designer controls must exist before anything below, since viewParentPanel and
            // the two play views are handed to the tuner.
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, false);

            Text = Properties.Resources.AppName;

            // In the designer the constructor stops here, so no settings, tuner or service is
            // touched.
            if(PSDebug.IsDesignMode) {
                BackColor = Color.Beige;
                return;
            }

            // ビュー管理クラスを構築
            viewMgr_ = new StackedViewManager();
            // Every later view change reaches viewMgr_ViewChanged, which controls window
            // visibility and the PlayView command.
            viewMgr_.ViewChanged += new ViewChangeHandler(viewMgr_ViewChanged);

            // The settings must be loaded before the volume, the tray menu choice and the sound
            // device are read from them.
            PDSetting.Load();
            VolumeControl.LastMute = PDSetting.Settings.LastMute;
            VolumeControl.LastVolume = PDSetting.Settings.LastVolume;

            // Reading Handle here forces the window handle to be created before the hook is
            // attached to it.
            if(BuildOptions.UseEvr) {
                hookPrintScreen_ = new HookPrintScreen(Handle);
            }

            // The tray icon starts with the disabled image and a disabled menu, so nothing can be
            // used until initialization finishes.
            initNotifyIcon();

            try {
                PSDebug.Log("\nApp initialize : 2nd stage\n");
                try {
                    initTuner();
                } catch(Exception ex) {
                    throw new DTVException(Properties.Resources.Msg_TunerInitFailed + ex.Message, ex);
                }

                PSDebug.Log("\nApp initialize : 3rd stage\n");
                // This is set before the menu is enabled and the service is opened, because their
                // handlers refuse to work while it is false.
                initialized_ = true;

                // 初期化完了
                notifyIcon.Icon = Properties.Resources.TVTaskTray_nrm;
                notifyIcon.ContextMenuStrip.Enabled = true;
                // No view is playing yet; viewMgr_ViewChanged turns PlayView on once a playable
                // view exists.
                SetCommandEnable(PSCommands.PlayView, false);

                // A failure to open the service host is only logged, so the application still runs
                // without it.
                acceptCooperationService();

                Program.AppInitialized();
                PSDebug.Log("\nApp Initialized\n");

            } catch(Exception) {
                // 初期化に失敗した
                shutdownInternal();
                // shutdownInternal already hides the icon, but only if it has not run before; this
                // line makes sure the icon is gone before the exception propagates.
                notifyIcon.Visible = false;
                throw;
            }

            // This is reached only after a successful initialization, so tunerManager_ is set when
            // the tray icon reflects the recording and reservation state.
            updateReserveStatus();
        }

        [Conditional("DEBUG")]
        private void addDebugModeItem() {
            ToolStripMenuItem viewStruct = new ToolStripMenuItem("View Struct");
            viewStruct.Click += (sender, arg) => {
                ControlLayerView view = new ControlLayerView(this);
                view.Show();
            };

            notifyIconMenu.Items.Add(viewStruct);
        }


        #region Initialize
        /// <summary>
        /// The menu depends on whether the initial setup has been completed: before it only the
        /// wizard and exit items are offered.
        /// </summary>
        private void initNotifyIcon() {
            notifyIcon.Text = Properties.Resources.AppName;
            notifyIcon.Icon = Properties.Resources.TVTaskTray_dis;
            if(!PDSetting.Settings.InitialSettingCompleted) {
                notifyIcon.ContextMenuStrip = initialIconMenu;
            } else {
                notifyIcon.ContextMenuStrip = notifyIconMenu;
            }
            notifyIcon.ContextMenuStrip.Enabled = false;
            notifyIcon.Visible = true;
        }

        /// <summary>チューナー関連機能を初期化する</summary>
        private void initTuner() {
            // Any failure is rethrown as a DTVException whose message starts with the tuner
            // failure text, which the constructor turns into a failed startup.
            try {
                tunerManager_ = new TunerManager(this);

                // The sound device defaults to an empty string and is replaced only by an exact
                // match in the list. For example, a saved device that is no longer present leaves
                // it empty.
                tunerManager_.SoundDevice = string.Empty;
                foreach(var dev in tunerManager_.SoundDeviceList) {
                    if(PDSetting.Settings.SoundDevice == dev) {
                        tunerManager_.SoundDevice = dev;
                        break;
                    }
                }

                // The tuner draws into the parent panel and the two hidden play views created by
                // the designer.
                tunerManager_.Initialize(viewParentPanel, tvLiveView, tvRecordView);

                eventProc_ = new DTVEventProcessor(new EventReceiver(this));
                // Recording and reservation events reach onRecordStart, onReserveStart and the
                // related handlers through the event processor and the EventReceiver.
                tunerManager_.DTVEvent += eventProc_.OnDTVEvent;
                tunerManager_.ErrorStop += onErrorStop;

                // Any change to the reservations refreshes the tray icon state.
                tunerManager_.DataAccess.ReserveChanged += (e, a) => { updateReserveStatus(); };
            } catch(Exception ex) {
                throw new DTVException(Properties.Resources.Msg_TunerInitFailed + ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens a named-pipe WCF host through which other processes can start views, terminate the
        /// application or query the programmes now on air.
        /// </summary>
        private void acceptCooperationService() {
            try {
                coopService_ = new CooperationService();
                // These callbacks may arrive on service threads, which is why the startup and
                // terminate handlers post their work to the UI thread.
                coopService_.OnStartupRequest = onStartupRequest;
                coopService_.OnTerminateRequest = onTerminateRequest;
                coopService_.OnQueryLiveEvents = onQueryLiveEvents;

                svcHost_ = new ServiceHost(coopService_);
                NetNamedPipeBinding binding = new NetNamedPipeBinding();
                binding.TransferMode = TransferMode.Streamed; // mono's named pipe works only streamed
                binding.ReceiveTimeout = Timeout.InfiniteTimeSpan; // mono's host stops answering after this much quiet
                svcHost_.AddServiceEndpoint(typeof(ICooperationService), binding, "net.pipe://localhost/velromex/PureSpace/PSXDTV/coop");
                svcHost_.Open();
            } catch(Exception ex) {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// The initialization check runs on the caller's thread, so an early request fails back to
        /// the service caller instead of being queued.
        /// </summary>
        private void onStartupRequest(CoopService.ViewType viewType, StartupOption startupOption) {
            if(!initialized_) {
                throw new InvalidOperationException(Properties.Resources.ErrMsg_AppNotInitialized);
            }

            MethodInvoker invoker = delegate {
                try {
                    // The caller's window bounds are applied before the view opens, so the window
                    // appears where it was requested.
                    WindowBoundsData = startupOption.BoundsData;
                    // On the first request only, hiding and showing the NotifyIcon removes the
                    // tray entry and adds it again.
                    if(needResetNotifyIcon_) {
                        // 初回
                        needResetNotifyIcon_ = false;
                        notifyIcon.Visible = false;
                        notifyIcon.Visible = true;
                    }

                    switch(viewType) {
                        // With no view given, a visible window is just brought to the front; a
                        // hidden one opens the top menu.
                        case CoopService.ViewType.None:
                            if(Visible) {
                                activateWindow();
                            }
                            else {
                                OpenView(TVViewType.TopMenu);
                            }
                            break;
                        case CoopService.ViewType.TopMenu:
                            OpenView(TVViewType.TopMenu);
                            break;
                        case CoopService.ViewType.TvLive:
                            onLiveStartup(startupOption);
                            break;
                        case CoopService.ViewType.Epg:
                            OpenView(TVViewType.Epg);
                            break;
                        case CoopService.ViewType.RecordList:
                            OpenView(TVViewType.RecordList);
                            break;
                        case CoopService.ViewType.ReserveList:
                            OpenView(TVViewType.ReserveList);
                            break;
                        default:
                            throw new ArgumentException("invalid view type specified");

                    }
                } catch(Exception ex) {
                    ErrorTrap.LogException(ex);
                    // When a view cannot be opened, every view is closed, which hides the window
                    // through viewMgr_ViewChanged.
                    OpenView(TVViewType.None);
                }
                
            };


            BeginInvoke(invoker);
        }

        /// <summary>
        /// Converts the channel in a startup option into live-view parameters. ServiceSpecType
        /// selects which single field is filled; any other type leaves only the broadcast set, and
        /// the live view gets no channel. The result is that of OpenView.
        /// </summary>
        private bool onLiveStartup(StartupOption startupOption) {
            TVLiveParams tvLiveParams = new TVLiveParams();
            tvLiveParams.Broadcast = PDBROADCAST.TD;
            if(startupOption.ServiceSpecType == ServiceSpecType.ServiceIDType) {
                tvLiveParams.ServiceID = startupOption.ServiceID;
            }
            if(startupOption.ServiceSpecType == ServiceSpecType.RemoteControlType) {
                tvLiveParams.RemoteChannel = startupOption.RemoteControlNumber;
            }
            if(startupOption.ServiceSpecType == ServiceSpecType.ThreeDigitNumberType) {
                tvLiveParams.ThreeDigitNumber = new ThreeDigitNumber(startupOption.ThreeDigitNumber, startupOption.BranchNumber);
            }
            return OpenView(TVViewType.TvLive, tvLiveParams);
        }

        /// <summary>
        /// Without appTerminate, Close only closes the views, because FormClosing cancels the
        /// close. force turns off the reservation confirmation for the exit.
        /// </summary>
        private void onTerminateRequest(bool appTerminate, bool force) {
            BeginInvoke((MethodInvoker)delegate {
                if(!initialized_) {
                    throw new InvalidOperationException(Properties.Resources.ErrMsg_AppNotInitialized);
                }

                if(appTerminate) {
                    doShutdown_ = true;
                }
                noShutdownReserveCheck_ = force;
                Close();
            });

        }

        /// <summary>放送中の番組をリストアップする(サービス用)</summary>
        /// <returns>ライブイベント</returns>
        private EventData[] onQueryLiveEvents() {
            if(!initialized_) {
                return null;
            }

            try {
                DateTime now = DateTime.Now;
                // Using the same time as both start and end limits the query to events that are on
                // air right now.
                EPGData data = tunerManager_.DataAccess.GetEPGData(PDBROADCAST.TD, PDSERVICE_TYPE.TV, now, now);
                if(data != null && data.Services.Length > 0) {
                    var events = new List<EventData>();
                    foreach(var service in data.Services) {
                        if(service.Events.Length > 0) {
                            var evt = service.Events[0];
                            events.Add(new EventData {
                                BranchNumber = (ushort)service.ThreeDigitNumber.BranchNumber,
                                ThreeDigitNumber = (ushort)service.ThreeDigitNumber.Value,
                                ServiceID = service.ServiceID,
                                ServiceName = service.ServiceName,
                                StartTime = evt.StartTime,
                                EndTime = evt.EndTime,
                                EventName = evt.EventName,
                                Description = evt.Description,
                            });
                        }
                    }
                    return events.ToArray();
                }
            } catch(Exception ex) {
                ErrorTrap.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Startup bounds come from the command-line options when given and otherwise from the last
        /// saved window.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {
            Taskbar.Initialize("Velromex.PureSpace.PSXDTV");

            if(StartupOptions.WindowBoundsData.IsEmpty) {
                WindowBoundsData = PDSetting.Settings.LastWindowData;
            } else {
                WindowBoundsData = StartupOptions.WindowBoundsData;
            }

            // If the requested startup view cannot be opened, the whole application exits instead
            // of staying in the tray.
            if(StartupOptions.StartupView != TVViewType.None) {
                bool ret;
                try {
                    if(StartupOptions.StartupView == TVViewType.TvLive) {
                        ret = onLiveStartup(StartupOptions.LiveStartupOption);
                    } else {
                        ret = OpenView(StartupOptions.StartupView);
                    }
                } catch(Exception ex) {
                    ret = false;
                    ErrorTrap.LogException(ex);
                }

                if(!ret) {
                    doShutdown_ = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// Shutdown runs before the components are disposed, so the tray icon is still there to be
        /// hidden.
        /// </summary>
        protected override void Dispose(bool disposing) {
            PSDebug.Log("MainForm.Dispose");

            if(disposing) {
                shutdownInternal();

                if(components != null) {
                    components.Dispose();
                }

                if(svcHost_ != null) {
                    // Closing a host that is in the Faulted state throws in WCF, so a faulted host
                    // is only dropped.
                    if(svcHost_.State != CommunicationState.Faulted) {
                        svcHost_.Close();
                    }
                    svcHost_ = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Cleanup order matters here. Views are closed first, then the tuner is detached from
        /// events and disposed, then the print-screen hook is disposed and the tray icon is hidden.
        /// A shutdown block reason is held for the whole sequence when a window handle is
        /// available.
        /// </summary>
        private void shutdownInternal() {
            if(!shutdowned_) {
                Program.AppEnterShutdown();
                IntPtr handle;
                try {
                    // Reading Handle can fail at this point, for example when the form is already
                    // being torn down. The block reason is then skipped instead of aborting
                    // cleanup.
                    handle = Handle;
                } catch(Exception ex) {
                    ErrorTrap.LogException(ex);
                    handle = IntPtr.Zero;
                }
                if(handle != IntPtr.Zero) {
                    ShutdownBlockReson.Create(handle, Properties.Resources.ShutdownBlock_Closing);
                }

                notifyIcon.Icon = Properties.Resources.TVTaskTray_dis;
                if(notifyIcon.ContextMenuStrip != null) {
                    notifyIcon.ContextMenuStrip.Enabled = false;
                }

                PSDebug.Log("PSXDTV Shutdown ----------------------->");

                if(viewMgr_ != null) {
                    PSDebug.Log("    CloseView");

                    try {
                        // A failure while closing a view is logged so that tuner cleanup still
                        // runs.
                        viewMgr_.CloseView();
                    } catch(Exception ex) {
                        PSDebug.LogException(ex);
                    }
                    viewMgr_ = null;
                }

                if(tunerManager_ != null) {
                    PSDebug.Log("    TunerManager.Dispose");
                    if(eventProc_ != null) {
                        // Detaching before disposing stops DTV events from reaching this form
                        // while the tuner shuts down.
                        tunerManager_.DTVEvent -= eventProc_.OnDTVEvent;
                    }
                    tunerManager_.Dispose();
                    tunerManager_ = null;
                }
                // Clearing the flag makes later menu clicks, service callbacks and power events do
                // nothing.
                initialized_ = false;

                if(hookPrintScreen_ != null) {
                    PSDebug.Log("    HPS.Dispose");
                    hookPrintScreen_.Dispose();
                    hookPrintScreen_ = null;
                }

                notifyIcon.Visible = false;

                PSDebug.Log("<------------------------- PSXDTV Shutdown");
                shutdowned_ = true;

                if(handle != IntPtr.Zero) {
                    ShutdownBlockReson.Destroy(handle);
                }
            }
        }

        #endregion

        /// <summary>録画が開始されたときに呼ばれる</summary>
        private void onRecordStart() {
            setTaskbarIcon("userRecord", Properties.Resources.Taskbar_Rec, Properties.Resources.Taskbar_UserRecording);
            updateReserveStatus();
        }

        /// <summary>録画が終了したときに呼ばれる</summary>
        private void onRecordStop() {
            clearTaskbarIcon("userRecord");
            updateReserveStatus();
        }

        /// <summary>
        /// While a reserved recording runs, a shutdown block reason with the recording message is
        /// registered on the window. onReserveStop removes it.
        /// </summary>
        private void onReserveStart(long reserveId) {
            ShutdownBlockReson.Create(Handle, Properties.Resources.ShutdownBlock_Recording);
            setTaskbarIcon("reserveRecord", Properties.Resources.Taskbar_Rec, Properties.Resources.Taskbar_ReserveRecording);
            updateReserveStatus();
        }

        private void onReserveStop(long reserveId) {
            ShutdownBlockReson.Destroy(Handle);
            clearTaskbarIcon("reserveRecord");
            updateReserveStatus();
        }

        /// <summary>予約状態の反映 録画状態の反映などのアイコン設定等</summary>
        private void updateReserveStatus() {
            try {
                var tuner = tunerManager_.GetTVLivePlayer(false);
                if(tuner.RecordingMode != RecordingMode.None) {
                    notifyIcon.Icon = Properties.Resources.TVTaskTray_Rec;
                    // The timer exists only while recording. Each call restarts it, so repeated
                    // record events do not stack timers.
                    if(recCheckTimer_ == null) {
                        recCheckTimer_ = new System.Windows.Forms.Timer();
                        recCheckTimer_.Interval = 5000; // 5秒ごとに確認
                        recCheckTimer_.Tick += recCheckTimer__Tick;
                    }
                    recCheckTimer_.Start();
                } else {
                    if(tunerManager_.DataAccess.GetReserveCount() > 0) {
                        notifyIcon.Icon = Properties.Resources.TVTaskTray_wait;
                    } else {
                        notifyIcon.Icon = Properties.Resources.TVTaskTray_nrm;
                    }
                    stopRecCheckTimer();
                }
            } catch(Exception ex) {
                PSDebug.LogException(ex);
            }
        }

        /// <summary>
        /// This polls because the end of a recording may not trigger another status update. For
        /// example, if recording stops, the next tick within 5 seconds sees RecordingMode.None, and
        /// updateReserveStatus switches the icon and disposes this timer.
        /// </summary>
        void recCheckTimer__Tick(object sender, EventArgs e) {
            try {
                var tuner = tunerManager_.GetTVLivePlayer(false);
                if(tuner.RecordingMode == RecordingMode.None) {
                    updateReserveStatus();
                }
            } catch(Exception ex) {
                PSDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Disposing also stops the timer. The field is cleared so updateReserveStatus creates a
        /// new timer the next time a recording starts.
        /// </summary>
        private void stopRecCheckTimer() {
            if(recCheckTimer_ != null) {
                recCheckTimer_.Dispose();
                recCheckTimer_ = null;
            }
        }

        private void setTaskbarIcon(string id, Icon icon, string text) {
        }

        private void clearTaskbarIcon(string id) {
            try {
                Taskbar.Instance.ClearOverlayIcon(id);
            } catch(Exception ex) {
                ErrorTrap.LogException(ex);
            }
        }

        /// <summary>
        /// The balloon is built on the UI thread and shows for 10 seconds. On battery power, the
        /// warning variant of the message and icon is used.
        /// </summary>
        private void onReservePreliminaryNotify(long reserveId) {
            BeginInvoke((MethodInvoker)delegate {
                try {
                    var res = tunerManager_.DataAccess.GetReserveData(reserveId);
                    string msg;
                    if(SystemPower.IsBatteryMode()) {
                        msg = string.Format(Properties.Resources.Reserve_PreliminaryNotifyNoAc, 
                            DateTimeLib.GetTimeRangeString(res.StartTime, res.EndTime),
                            TVLib.ReplaceAribSpecChar(res.Title));
                        notifyIcon.ShowBalloonTip(10000, Properties.Resources.AppName, msg, ToolTipIcon.Warning);
                    } else {
                        msg = string.Format(Properties.Resources.Reserve_PreliminaryNotify,
                            DateTimeLib.GetTimeRangeString(res.StartTime, res.EndTime),
                            TVLib.ReplaceAribSpecChar(res.Title));
                        notifyIcon.ShowBalloonTip(10000, Properties.Resources.AppName, msg, ToolTipIcon.Info);
                    }
                } catch(Exception ex) {
                    ErrorTrap.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Posted to the UI thread. The static flag drops an error stop that arrives while the
        /// dialog for an earlier one is still showing.
        /// </summary>
        private void onErrorStop(object sender, DTVErrorEventArgs<ErrorStopReason> args) {
            BeginInvoke((MethodInvoker)delegate {
                if(!errorStopMessageShowing_) {
                    errorStopMessageShowing_ = true;
                    MessageDialog.Show(args.Message, args.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, false);
                    errorStopMessageShowing_ = false;
                }
            });
        }

        /// <summary>フォームが閉じられようとしているときに呼ばれるイベント</summary>
        private void TVViewForm_FormClosing(object sender, FormClosingEventArgs e) {
            PSDebug.Log("MainForm.FormClosing  " + e.CloseReason.ToString());

            // Cancel is reset first so that only the branches below decide whether the form stays
            // open.
            e.Cancel = false;

            // The bounds are recorded even when the close is cancelled. They reach disk on a later
            // PDSetting.Save, such as the one in FormClosed.
            PDSetting.Settings.LastWindowData = WindowBoundsData;

            if(e.CloseReason == CloseReason.WindowsShutDown) {
                doShutdown_ = true;
            }

            // Ctrl+Shift+Cloceで終了する処理
            if((Control.ModifierKeys & Keys.Control) == Keys.Control
                && (Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                doShutdown_ = true;
            }
                
            // A plain close keeps the application running. Unless a handler blocks view changes,
            // or handles WindowExit itself, all views are closed, and viewMgr_ViewChanged then
            // hides the window.
            if(!doShutdown_) {
                e.Cancel = true;

                if(initialized_) {
                    if(viewMgr_ != null) {
                        if(!RaiseCommand(PSCommands.OpenView)) {
                            if(!RaiseCommand(PSCommands.WindowExit)) {
                                viewMgr_.CloseView();
                            }
                        }
                    }
                }
                return;
            }

            // アプリの終了
            AppShutdownEventArgs sda = new AppShutdownEventArgs(e.CloseReason);
            // The shutdown command is routed through ProcessPSCommand. There, checkAppShutdown can
            // ask the user and set Cancel, which also clears doShutdown_ so the next close hides
            // again.
            if(!noShutdownReserveCheck_) {
                if(RaiseCommand(sda)) {
                    if(sda.Cancel) {
                        e.Cancel = true;
                        doShutdown_ = false;
                        return;
                    }
                }
            }

            shutdownInternal();
            // The form is disposed right away only for an application exit call or a Windows
            // shutdown.
            if(e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.WindowsShutDown) {
                Dispose();
            }
        }

        /// <summary>
        /// The volume state and all pending settings, including the window bounds recorded in
        /// FormClosing, are written here.
        /// </summary>
        private void TVViewForm_FormClosed(object sender, FormClosedEventArgs e) {
            PSDebug.Log("MainForm.FormClosed  " + e.CloseReason.ToString());

            PDSetting.Settings.LastMute = VolumeControl.LastMute;
            PDSetting.Settings.LastVolume = VolumeControl.LastVolume;
            PDSetting.Save();
        }

        private void initialWizardMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                OpenView(TVViewType.InitialSetting);
            }
        }
        private void topMenuMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                OpenView(TVViewType.TopMenu);
            }
        }
        private void tvLiveMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                // The window is shown before the live view opens.
                Show();
                OpenView(TVViewType.TvLive);
            }
        }
        private void epgMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                OpenView(TVViewType.Epg);
            }
        }
        private void reserveMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                OpenView(TVViewType.ReserveList);
            }
        }
        private void recordMenuItem_Click(object sender, EventArgs e) {
            if(initialized_) {
                OpenView(TVViewType.RecordList);
            }
        }
        /// <summary>
        /// The flag always toggles, but TopMost is applied only while the window is visible.
        /// </summary>
        private void topMostMenuItem_Click(object sender, EventArgs e) {
            alwaysTop_ = !alwaysTop_;
            if(Visible) {
                TopMost = alwaysTop_;
            }
            topMostMenuItem.Checked = alwaysTop_;
        }

        /// <summary>
        /// The application exits only if all views could be closed. If a handler blocks view
        /// changes, OpenView returns false and the application keeps running.
        /// </summary>
        private void exitMenu_Click(object sender, EventArgs e) {
            if(initialized_) {
                if(OpenView(TVViewType.None)) {
                    doShutdown_ = true;
                    Close();
                }
            }
        }

        #region タスクトレイアイコン操作
        private void notifyIcon_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Only a left click reacts: a hidden window opens the top menu, and a visible one is
        /// activated.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e) {
            if(initialized_) {
                if(e.Button == MouseButtons.Left) {
                    if(!Visible) {
                        OpenView(TVViewType.TopMenu);
                    } else {
                        activateWindow();
                    }
                }
            }
        }
        #endregion

        #region WndProc
        /// <summary>
        /// WM_QUERYENDSESSION is inspected before the base handling, and the message always reaches
        /// the base class as well.
        /// </summary>
        protected override void WndProc(ref Message m) {
            switch(m.Msg) {
                case NativeMethods.WM_QUERYENDSESSION:
                    wmQueryEndsession(m.LParam.ToInt32());
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Inactivates the active player when Windows asks whether the session may end. A missing
        /// tuner or a failure is only logged.
        /// </summary>
        private void wmQueryEndsession(int param) {
            try {
                var tunerPlayer = tunerManager_.GetActiveTVPlayer();
                if(tunerPlayer != null) {
                    tunerPlayer.Inactivate();
                }
            } catch(Exception ex) {
                ErrorTrap.LogException(ex);
            }
        }
        #endregion

        #region IDTVApp メンバ
        Form IDTVApp.MainForm {
            get { return this; }
        }

        /// <summary>
        /// Sets the full-exit flag before closing, so FormClosing performs the real shutdown path.
        /// </summary>
        void IDTVApp.ShutdownApp() {
            doShutdown_ = true;
            Close();
        }

        bool IDTVApp.IsMouseControlShown {
            get { return IsMouseControlShown;  }
        }

        uint IDTVApp.NumRecorder {
            get { return tunerManager_.NumRecorder;  }
        }
        
        /// <summary>
        /// The setter also stores the device in the settings, so it is restored by initTuner on the
        /// next start.
        /// </summary>
        string IDTVApp.SoundDevice {
            get { return tunerManager_.SoundDevice; }
            set {
                tunerManager_.SoundDevice = value;
                PDSetting.Settings.SoundDevice = value;
            }
        }

        string[] IDTVApp.SoundDeviceList {
            get { return tunerManager_.SoundDeviceList; }
        }

        DTVDataAccess IDTVApp.DataAccess {
            get { return tunerManager_.DataAccess; }
        }

        DTVEnvironment IDTVApp.Environment {
            get { return tunerManager_.Environment; }
        }

        TVLivePlayer IDTVApp.GetTVLivePlayer(bool inactiveOther) {
            return tunerManager_.GetTVLivePlayer(inactiveOther);
        }

        TVRecordPlayer IDTVApp.GetTVRecordPlayer(bool inactiveOther) {
            return tunerManager_.GetTVRecordPlayer(inactiveOther);
        }

        ITVPlayer IDTVApp.GetActiveTVPlayer() {
            return tunerManager_.GetActiveTVPlayer();
        }

        /// <summary>
        /// If playback fails after the view was pushed, the view is popped again and the exception
        /// is passed on to the caller.
        /// </summary>
        void IDTVApp.PlayRecord(RecordData record) {
            bool actived = false;
            try {
                RecordPlayView view = new RecordPlayView(this, true);
                if(PushView(view)) {
                    actived = true;
                    view.PlayRecord(record);
                }
            } catch {
                if(actived) {
                    PopView();
                }
                throw;
            }

        }

        /// <summary>アプリケーションにイベントを通知する</summary>
        event MouseEventRaisedHandler IDTVApp.OnMouseEventRaised {
            add { OnMouseEventRaised += value; }
            remove { OnMouseEventRaised -= value; }
        }

        /// <summary>指定されたコマンドが利用可能かを返す</summary>
        bool IDTVApp.IsCommandEnabled(PSCommands a) {
            return IsCommandEnabled(a);
        }
        /// <summary>指定したコマンドの有効状態を設定する</summary>
        void IDTVApp.SetCommandEnable(PSCommands a, bool c) {
            SetCommandEnable(a, c);
        }

        /// <summary>指定されたコマンドを発生させる</summary>
        bool IDTVApp.RaiseCommand(PSCommands a) {
            return RaiseCommand(a);
        }

        /// <summary>指定されたメニューを表示する</summary>
        void IDTVApp.ShowMenu(PSMenuItem[] a) {
            ShowMenu(a);
        }
        void IDTVApp.CloseMenu() {
            CloseMenu();
        }

        #endregion

        #region ビュー操作
        /// <summary>
        /// Compares by reference with the current view.
        /// </summary>
        public bool IsActiveView(daldenia.PSXDTV.Controls.DTVView view) {
            return ActiveView == view;
        }

        /// <summary>指定したビュー中身表示させる　すべてのビューをスタックから消し去る</summary>
        public bool OpenView(TVViewType viewType) {
            return OpenView(viewType, null);
        }
        /// <summary>指定したビュー中身表示させる　すべてのビューをスタックから消し去る</summary>
        public bool OpenView(TVViewType viewType, object param) {
            if(RaiseCommand(PSCommands.OpenView)) {
                // コマンドで禁止指定されている場合はビューを移動しない
                PSDebug.Log("MainForm.OpenView  prevent MoveView");
                return false;
            }

            if(viewType == TVViewType.None) {
                viewMgr_.CloseView();
                return true;
            }

            if(viewType == TVViewType.Help) {
                return openHelp();
            }

            // Until the initial setup is done, every request is redirected to the setup view.
            if(!PDSetting.Settings.InitialSettingCompleted) {
                viewType = TVViewType.InitialSetting;
            }

            try {
                // 表示するビューの構築
                Type type;
                object[] args;
                switch(viewType) {
                    case TVViewType.TopMenu:
                        type = typeof(TopMenuView);
                        // The array must match a constructor of the chosen view type, because
                        // Activator picks the constructor from the argument types. The two setting
                        // views take a DTVSettingHost instead of this form.
                        args = new object[] { this, param };
                        break;
                    case TVViewType.TvLive:
                        type = typeof(TVLiveView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.Epg:
                        type = typeof(EPGView);
                        args = new object[] { this , param};
                        break;
                    case TVViewType.ReserveList:
                        type = typeof(ReserveListView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.RecordList:
                        type = typeof(RecordListView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.Setting:
                        type = typeof(SettingView);
                        args = new object[] { new DTVSettingHost(this) };
                        break;
                    case TVViewType.InitialSetting:
                        type = typeof(InitialSettingView);
                        args = new object[] { new DTVSettingHost(this) };
                        break;
                    default:
                        throw new ArgumentException("Unknown ViewType " + viewType.ToString());
                }

                // When the same type is already active, no new view is created; a non-null param
                // is passed to the existing view as a request.
                if(ActiveView != null && ActiveView.GetType() == type) {
                    PSDebug.Log("MainForm.OpenView  this view is already opened '{0}'", type.Name);
                    if(param != null) {
                        // ビューにリクエストを送る
                        try {
                            ((DTVView)ActiveView).OnViewRequest(param);
                        } catch(Exception ex) {
                            ErrorTrap.ExceptionMessage(ex);
                        }
                    }
                    return false;
                }

                PSDebug.Log("MainForm.OpenView  CreateInstance of '{0}'", type.Name);
                DTVView view = (DTVView)Activator.CreateInstance(type, args);

                PSDebug.Log("MainForm.OpenView  OpenView " + viewType.ToString());
                // Whether the view plays video is passed along so the manager can track the
                // playing view.
                bool ret = viewMgr_.OpenView(view, view.IsPlayView);
                
                activateWindow();
                return ret;

            } catch(Exception ex) {
                string msg = Properties.Resources.ErrMsg_ViewCreate + ex.Message;
                ErrorTrap.ExceptionMessage(ex, msg, Properties.Resources.ErrTitle_ViewCreate, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>スタックビュー中身をPushする</summary>
        public bool PushView(TVViewType viewType) {
            return PushView(viewType, null);
        }

        /// <summary>スタックビュー中身をPushする</summary>
        public bool PushView(TVViewType viewType, object param) {
            try {
                if(!PDSetting.Settings.InitialSettingCompleted) {
                    throw new InvalidOperationException();
                }

                if(RaiseCommand(PSCommands.OpenView)) {
                    // コマンドで禁止指定されている場合はビューを移動しない
                    PSDebug.Log("MainForm.PushView  prevent MoveView");
                    return false;
                }

                PSDebug.Log("MainForm.PushView  " + viewType.ToString());

                Type type;
                object[] args;
                switch(viewType) {
                    case TVViewType.TopMenu:
                        type = typeof(TopMenuView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.TvLive:
                        type = typeof(TVLiveView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.Epg:
                        type = typeof(EPGView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.ReserveList:
                        type = typeof(ReserveListView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.RecordList:
                        type = typeof(RecordListView);
                        args = new object[] { this, param };
                        break;
                    case TVViewType.Setting:
                        type = typeof(SettingView);
                        args = new object[] { new DTVSettingHost(this) };
                        break;
                    case TVViewType.InitialSetting:
                        type  = typeof(InitialSettingView);
                        args = new object[] { new DTVSettingHost(this) };
                        break;
                    default:
                        throw new ArgumentException("unknown TVViewType");
                }

                DTVView nextView = (DTVView)Activator.CreateInstance(type, args);
                viewMgr_.PushView(nextView, nextView.IsPlayView);
                return true;

            } catch(Exception ex) {
                string msg = Properties.Resources.ErrMsg_ViewCreate + ex.Message;
                ErrorTrap.ExceptionMessage(ex, msg, Properties.Resources.ErrTitle_ViewCreate, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>スタックビュー中身をPushする</summary>
        public bool PushView(DTVView view) {
            try {
                daldenia.PSResourceLib.PSDebug.Log("MainForm.PushView  {0}", view.GetType().Name);

                if(RaiseCommand(PSCommands.OpenView)) {
                    // コマンドで禁止指定されている場合はビューを移動しない
                    PSDebug.Log("MainForm.PushView  prevent MoveView");
                    return false;
                }

                viewMgr_.PushView(view, view.IsPlayView);
                return true;
            } catch(Exception ex) {
                string msg = Properties.Resources.ErrMsg_ViewCreate + ex.Message;
                ErrorTrap.ExceptionMessage(ex, msg, Properties.Resources.ErrTitle_ViewCreate, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>スタックビュー中身をPopする</summary>
        public void PopView() {
            PSDebug.Log("MainForm.PopView");

            // トップメニュー表示時はESCを無視する
            if(ActiveView != null && ActiveView.GetType() == typeof(TopMenuView)) {
                return;
            }

            if(RaiseCommand(PSCommands.OpenView)) {
                // コマンドで禁止指定されている場合はビューを移動しない
                PSDebug.Log("MainForm.PopView  prevent MoveView");
                return;
            }

            if(viewMgr_.StackedViewCount > 1) {
                viewMgr_.PopView();
            } else {
                if(viewMgr_.StackedViewCount == 1) {
                    // Popできない場合はトップメニューを開く
                    OpenView(TVViewType.TopMenu);
                }
            }
        }

        /// <summary>TopMenu時と同じ表示状態に戻す</summary>
        bool IDTVApp.RevertToMainMenu() {
            return RevertToMainMenu();
        }

        /// <summary>一つ前に表示していたタイトルに戻す</summary>
        public bool RevertPlayingView() {
            try {
                PSDebug.Log("MainForm.RevertPlayingView");

                return viewMgr_.RevertPlayingView();
            } catch(Exception ex) {
                ErrorTrap.ExceptionMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on every view change: the active view is updated, a shown view activates the
        /// window, and null hides it.
        /// </summary>
        private void viewMgr_ViewChanged(PSView view) {
            SetActiveView(view);

            if(view != null) {
                // Opening the settings, the initial setup or the burn selection drops the
                // remembered playing view.
                if(view is SettingView || view is InitialSettingView || view is BurnRecordSelectView) {
                    viewMgr_.ClearPlayingView();
                }

                PSView playView = viewMgr_.PlayView;
                // PlayView is enabled only when the playing view reports it can play, and the
                // command is updated only when this value changes.
                bool playable = playView != null && (playView as DTVView).IsPlayable;
                if(playable != IsCommandEnabled(PSCommands.PlayView)) {
                    SetCommandEnable(PSCommands.PlayView, playable);
                }

                // While any view is shown, screen snapshots are blocked through the hook; they are
                // allowed again once the window hides.
                if(hookPrintScreen_ != null) {
                    hookPrintScreen_.SetPreventSnapshot(true);
                }

                activateWindow();
            } else {
                if(hookPrintScreen_ != null) {
                    hookPrintScreen_.SetPreventSnapshot(false);
                }
                Hide();
            }
        }

        private void activateWindow() {
            bool startVisible = Visible;

            if(!Visible) {
                Show();
            }
            ForceActivate();

            PSView av = ActiveView;
            if(av != null) {
                // After forced activation, focus is given back to the view's own active control.
                if(av.ActiveControl != null) {
                    av.ActiveControl.Focus();
                }
            }

            if(!startVisible) {
                if(tunerManager_.HasRecordingPlayer()) {
                    setTaskbarIcon("reserveRecord", Properties.Resources.Taskbar_Rec, Properties.Resources.Taskbar_ReserveRecording);
                }
            }
        }

        /// <summary>ウィンドウモードが変更されたときに呼ばれる</summary>
        protected override void OnWindowModeChanged() {
            // Whenever the window leaves the minimized state, a paused record player is asked to
            // repaint.
            if(WindowMode != PSWindowMode.Minimize) {
                ITVPlayer play = tunerManager_.GetActiveTVPlayer();
                if(play != null && play.PlayerType == TVPlayerType.RecordPlayer && (play as TVRecordPlayer).PlayState == PlayState.Paused) {
                    play.Repaint();
                }
            }
        }

        /// <summary>
        /// Empty overrides stop the base class from painting the background and from raising the
        /// Paint event.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

        protected override void OnPaint(PaintEventArgs e) {
        }

        /// <summary>
        /// Power changes are ignored once a full exit is under way.
        /// </summary>
        protected override void OnPowerStateChanged(SystemPowerState state) {

            if(doShutdown_) {
                return;
            }

            PSDebug.Log("MainForm.OnPowerStateChanged  {0}", state);
            if(state == SystemPowerState.Suspending) {
                onPowerSuspend();
            }

            if(state == SystemPowerState.ResumeAutomatic) {
                onPowerResume();

                // The resume notice for the view is posted so it runs after onPowerResume has
                // restored the players.
                MethodInvoker invoker = delegate {
                    DTVView view = ActiveView as DTVView;
                    if(view != null) {
                        view.OnPowerResumed();
                    }
                };

                BeginInvoke(invoker);
            }
            
        }

        /// <summary>
        /// Before suspend, remembers a running reserved recording that ends more than a minute from
        /// now, then tells both players to suspend. For example, suspending at 22:58 during a
        /// recording ending at 23:00 keeps the reservation (23:00 &gt; 22:59), but suspending at
        /// 22:59:30 does not.
        /// </summary>
        private void onPowerSuspend() {
            try {
                if(doShutdown_ || initialized_ == false) {
                    return;
                }

                // サスペンド中の予約位置を保持しておく
                var liveTuner = tunerManager_.GetTVLivePlayer(false);

                if(liveTuner.RecordingMode == RecordingMode.Reserve) {
                    var res = liveTuner.LastRecordReserve;
                    if(res != null && res.EndTime > DateTime.Now + TimeSpan.FromMinutes(1)) {
                        suspendReserve_ = res;
                    }
                }

                tunerManager_.GetTVRecordPlayer(false).OnPowerSuspend(true);
                liveTuner.OnPowerSuspend(true);
                PSDebug.Log("MainForm.OnPowerStateChanged  goes to suspend");
            } catch(NullReferenceException ex) {
                PSDebug.LogException(ex);
            }
        }

        /// <summary>
        /// On resume, a live or record playback view is popped first, and both players are woken. A
        /// remembered reservation is restored only if it still ends more than a minute from now and
        /// the live player is not recording.
        /// </summary>
        private void onPowerResume() {
            try {
                if(doShutdown_ || initialized_ == false) {
                    return;
                }

                PSView act = ActiveView;
                if(act is TVLiveView || act is RecordPlayView) {
                    try {
                        PopView();
                    } catch(Exception ex) {
                        ErrorTrap.LogException(ex);
                    }
                } 
                var tunerLP = tunerManager_.GetTVLivePlayer(false);
                var tunerRP = tunerManager_.GetTVRecordPlayer(false);
                tunerLP.OnPowerSuspend(false);
                tunerRP.OnPowerSuspend(false);

                if(suspendReserve_ != null && suspendReserve_.EndTime > DateTime.Now + TimeSpan.FromMinutes(1)) {
                    PSDebug.Log("revert reservation");

                    var res = suspendReserve_;
                    suspendReserve_ = null;

                    if(tunerLP.RecordingMode == RecordingMode.None) {
                        bool isInList = false;
                        var list = tunerManager_.DataAccess.GetReserveList();
                        // Only the first match counts. The same ID means the reservation still
                        // exists. A different ID with the same original reservation is cancelled,
                        // and the original is registered again below.
                        foreach(var dat in list) {
                            if(dat.ID == res.ID) {
                                isInList = true;
                                // サスペンドしたときと同じ予約が入っている
                                break;
                            } else if(dat.OriginalReserveID == res.OriginalReserveID) {
                                // 番組予約と時刻予約の混在状態
                                tunerManager_.DataAccess.CancelReserve(dat.ID);
                                break;
                            }
                        }

                        if(!isInList) {
                            // The saved reservation is registered again as its own kind: a
                            // programme reservation or a user reservation.
                            if(res is EventReserveData) {
                                tunerManager_.DataAccess.Reserve(res as EventReserveData);
                            } else {
                                tunerManager_.DataAccess.Reserve(res as UserReserveData);
                            }
                        }
                    }

                    PSDebug.Log("MainForm.OnPowerStateChanged  resumed");
                }
            } catch(Exception ex) {
                PSDebug.LogException("revert reserve failed", ex);
            }
            
        }

        /// <summary>
        /// Keeps the tray menu in step with the command state: WindowExit controls both exit items,
        /// and OpenView controls every item that opens a view.
        /// </summary>
        protected override void OnCommandEnableChanged(PSCommands cmd) {
            switch(cmd) {
                case PSCommands.WindowExit:
                    exitMenu.Enabled = exitMenu2.Enabled =  IsCommandEnabled(cmd);
                    break;
                case PSCommands.OpenView:
                    bool startupEnabled = IsCommandEnabled(cmd);
                    initialWizardMenuItem.Enabled = startupEnabled;
                    topMenuMenuItem.Enabled = startupEnabled;
                    tvLiveMenuItem.Enabled = startupEnabled;
                    epgMenuItem.Enabled = startupEnabled;
                    recordMenuItem.Enabled = startupEnabled;
                    reserveMenuItem.Enabled = startupEnabled;
                    break;
            }
        }



        protected override bool ProcessPSCommand(PSCommandEventArgs args) {
            PSDebug.Log("ProcessPSCommand    " + args.Command.ToString());
            
            // Returning true here swallows the command while either tray menu is open.
            if(args.Command == PSCommands.ShowMouseControls) {
                // ユーザーモード起動かつ、トレイメニュー表示時はsnapが出てしまうので回避
                if(notifyIconMenu.Visible || initialIconMenu.Visible ) {
                    return true;
                }
            }

            // Shutdowns other than a Windows shutdown go through the user confirmation, and its
            // answer is returned as Cancel to FormClosing.
            if(args is AppShutdownEventArgs && ((AppShutdownEventArgs)args).CloseReason != CloseReason.WindowsShutDown) {
                ((AppShutdownEventArgs)args).Cancel = !checkAppShutdown();
                return true;
            }

            return base.ProcessPSCommand(args);
        }


        /// <summary>予約状態をチェック　予約が近ければ実行しないように</summary>
        private bool checkAppShutdown() {
            TVLivePlayer liveTuner = tunerManager_.GetTVLivePlayer(false);

            bool envSaveRecord = false;
            if(liveTuner.RecordingMode != RecordingMode.None) {
                RecordData recordingRec = liveTuner.LastRecordData;
                if(recordingRec != null) {
                    string message = string.Format(Properties.Resources.Confirm_ShutdownInRecordingMsg, recordingRec.Title);
                    DialogResult ret = MessageDialog.Show(message, Properties.Resources.Confirm_ShutdownInReserveTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if(ret == DialogResult.No) {
                        return false;
                    }
                    envSaveRecord = true;
                }
            } 

            if(!envSaveRecord && tunerManager_.DataAccess.GetReserveCount() > 0) {
                var list = tunerManager_.DataAccess.GetReserveList();
                var min = DateTime.MaxValue;
                var now = DateTime.Now;
                foreach(var res in list) {
                    if(now < res.StartTime && res.StartTime < min) {
                        min = res.StartTime;
                    }
                }

                string message = string.Format(Properties.Resources.Confirm_ShutdownInReserveMsg, DateTimeExtensions.ToDateTimeString(min));
                DialogResult ret = MessageDialog.Show(message, Properties.Resources.Confirm_ShutdownInReserveTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if(ret == DialogResult.No) {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Handles the navigation commands and returns true when one was consumed. Most navigation
        /// is skipped while a setting view is active, and errors are shown and give false.
        /// </summary>
        protected override bool OnPSCommand(PSCommands cmd) {
            try {
                switch(cmd) {
                    case PSCommands.MouseControls:
                        HideMouseControls();
                        return true;
                    case PSCommands.ViewExit:
                        if(!(ActiveView is TopMenuView)) {
                            // ViewExit is consumed even on the top menu, where it does nothing.
                            PopView();
                        }
                        return true;

                    case PSCommands.PlayView:
                        if(!IsSettinViewActive) {
                            RevertPlayingView();
                        }
                        return true;

                    case PSCommands.WindowTop:
                        OpenView(TVViewType.TopMenu);
                        return true;
                    case PSCommands.OpenLiveView:
                        if(!IsSettinViewActive) {
                            OpenView(TVViewType.TvLive);
                        }
                        return true;
                    case PSCommands.OpenEpg:
                        if(!IsSettinViewActive) {
                            OpenView(TVViewType.Epg);
                        }
                        return true;
                    case PSCommands.OpenReserveList:
                        if(!IsSettinViewActive) {
                            OpenView(TVViewType.ReserveList);
                        }
                        return true;
                    case PSCommands.OpenRecordedList:
                        if(!IsSettinViewActive) {
                            OpenView(TVViewType.RecordList);
                        }
                        return true;
                    case PSCommands.OpenHelp:
                        return OpenView(TVViewType.Help);
                    default:
                        break;
                }
            } catch(Exception ex) {
                ErrorTrap.ExceptionMessage(ex);
            }

            return false;
        }


        /// <summary>
        /// Compares against the view manager's current view rather than ActiveView.
        /// </summary>
        private bool IsSettinViewActive {
            get {
                return viewMgr_.CurrentView is SettingView || viewMgr_.CurrentView is InitialSettingView;
            }
        }

        /// <summary>
        /// Looks in a help folder beside the executable for a file named after the executable. It
        /// tries the .chm extension, then .htm, then .html, and opens the first that exists with
        /// its associated program. If none opens, a warning is shown and false is returned.
        /// </summary>
        private bool openHelp() {

            Func<String, bool> tryShowHtml = path => {
                if(File.Exists(path)) {
                    try {
                        // The returned Process object is disposed right away, because nothing
                        // waits on the help viewer.
                        using(Process p = Process.Start(path)) {
                        }
                        return true;
                    } catch(Exception ex) {
                        ErrorTrap.ExceptionMessage(ex);
                    }
                }
                return false;
            };

            string dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "help");
            string baseName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            if(tryShowHtml(Path.Combine(dir, baseName + ".chm"))) {
                return true;
            }
            if(tryShowHtml(Path.Combine(dir, baseName + ".htm"))) {
                return true;
            }
            if(tryShowHtml(Path.Combine(dir, baseName + ".html"))) {
                return true;
            }

            MessageDialog.Show(Properties.Resources.HelpNotFounded, Properties.Resources.AppName, MessageBoxIcon.Warning);
            return false;
        }


        private void notifyIconMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        private void liveServiceMenuSelected(object sender, EventArgs e) {
            try {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                var svc = (IServiceData)item.Tag;
                TVLiveParams param = null;
                if(svc != null) {
                    param = new TVLiveParams() {
                        Broadcast = PDBROADCAST.TD,
                        ServiceID = svc.ServiceID,
                    };
                }
                OpenView(TVViewType.TvLive, param);
            } catch(Exception ex) {
                ErrorTrap.LogException(ex);
            }
        }


        #endregion IDTVApp メンバ

        #region IDTVSetting ホスト
        /// <summary>
        /// Gives the setting views access to this form's application interface and tuner. It also
        /// lets them report whether the initial setup succeeded.
        /// </summary>
        private class DTVSettingHost : IDTVSettingHost {
            MainForm owner_;
            internal DTVSettingHost(MainForm owner) {
                owner_ = owner;
            }


            public IDTVApp DTVApp {
                get { return owner_; }
            }

            public ITunerPlayer TunerPlayer {
                get { return owner_.tunerManager_.TunerPlayer; }
            }

            public TunerManager TunerManager {
                get { return owner_.tunerManager_; }
            }

            public bool IsInitialSettings {
                get {
                    return PDSetting.Settings.InitialSettingCompleted == false;
                }
            }

            /// <summary>
            /// The completion flag and the scan time are saved immediately. The tray gets the full
            /// menu, and the top menu opens.
            /// </summary>
            public void InitialSettingCompleted() {
                PSDebug.Log("DTVSettingHost.InitialSettingCompleted");
                PDSetting.Settings.InitialSettingCompleted = true;
                PDSetting.Settings.LastTDScanTime = DateTime.Now;
                PDSetting.Save();
                owner_.notifyIcon.ContextMenuStrip = owner_.notifyIconMenu;
                owner_.OpenView(TVViewType.TopMenu);
            }

            public void InitialSettingFailed() {
                PSDebug.Log("DTVSettingHost.InitialSettingFailed");

                // A failed setup closes every view, which hides the window, and the application
                // stays in the tray.
                owner_.OpenView(TVViewType.None);
            }
        }
        #endregion

        #region DTVEventイベント受取
        /// <summary>
        /// Passes tuner record and reservation events on to this form's handlers, forwarding only
        /// the reservation ID where one is needed.
        /// </summary>
        private class EventReceiver : DTVEventReceiver {
            MainForm owner_;
            internal EventReceiver(MainForm owner) {
                owner_ = owner;
            }

            internal override void OnRecordStarted(uint recorderId, RecordStartData rsd) {
                owner_.onRecordStart();
            }

            internal override void OnRecordStopped(uint recorderId, RecordStopData rsd) {
                owner_.onRecordStop();
            }

            internal override void OnReservePreliminaryNotify(uint recorderId, ReservePreliminaryNotifyData rd) {
                owner_.onReservePreliminaryNotify(rd.ReserveID);
            }

            internal override void OnReserveStart(uint recorderId, ReserveStartData rd) {
                owner_.onReserveStart(rd.ReserveID);
            }

            internal override void OnReserveStop(uint recorderId, ReserveStopData rd) {
                owner_.onReserveStop(rd.ReserveID);
            }
        }
        #endregion

    }//class MainForm
}//namespace daldenia.PSXDTV
