/*
 * Shows live TV and lets the user step back into a timeshift playback of the live player's latest
 * recording group, switching between a live player and a record player while a control box shows
 * volume, recording state and position. Player events arrive through the nested EventReceiver,
 * which forwards each one to a view handler and, for some events, lets that handler's return value
 * decide whether base notifier handling runs. OnViewActivated attaches the live player and defers
 * the rest of the setup to viewActivated through BeginInvoke; OnViewDeactivated detaches the
 * players, the timer and the handlers. curPlayer_ is the player that commands act on, and
 * timeShiftPlaying_, set only by enterTimeshift and leaveTimeshift, decides whether that is the
 * live or the record player. Remote commands enter through OnPSCommand, which turns exceptions
 * from the command helpers into error notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Properties;
using daldenia.PSXDTV.Record;
using daldenia.Util;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.LiveView
{
	[ToolboxItem(false)]
	internal partial class TVLiveView : DTVView, IKeyboardRequestReceiver
	{
		/// <summary>
		/// For current-event, reserve, volume and data-collection events, base handling runs first
		/// and the view follows. For record start and stop, play state and end of file, the view
		/// handler runs first, and its bool result decides whether base handling runs at all.
		/// </summary>
		private class EventReceiver : DTVEventNotifier
		{
			private TVLiveView view_;
			/// <summary>
			/// While true, OnPlayStateChanged skips base handling. leaveTimeshift sets it around
			/// the record player teardown and clears it in a finally block.
			/// </summary>
			private bool lockPlayStateNotify_;

			#region constructor
			//==========================================================================================
			/// <summary>
			/// constructor
			/// </summary>
			//==========================================================================================
			internal EventReceiver(TVLiveView view) : base(view.app_, view.Notify)
			{
				this.view_ = view;
			}
			#endregion

			internal void LockPlayStateNotify(bool lockNotify)
			{
				lockPlayStateNotify_ = lockNotify;
			}

			internal override void OnCurrentEventInfoUpdated(uint recorderId)
			{
				base.OnCurrentEventInfoUpdated(recorderId);
				view_.onLiveEventChanged();
			}

			internal override void OnReserveStart(uint recorderId, ReserveStartData rd)
			{
				base.OnReserveStart(recorderId, rd);
				view_.onReserveStarted(rd);
			}

			internal override void OnReserveStop(uint recorderId, ReserveStopData rd)
			{
				base.OnReserveStop(recorderId, rd);
				view_.onReserveStopped(rd);
			}

			internal override void OnRecordStarted(uint recorderId, RecordStartData rsd)
			{
				// onRecStarted returns true only when the live player's last record group holds
				// exactly one record, so base handling runs just for that case.
				if (view_.onRecStarted(rsd))
				{
					base.OnRecordStarted(recorderId, rsd);
				}
			}

			internal override void OnRecordStopped(uint recorderId, RecordStopData rsd)
			{
				// onRecStopped returns true when the user asked for the stop or when the stop
				// description is anything other than III_FILE_WRITE.
				if (view_.onRecStopped(rsd))
				{
					base.OnRecordStopped(recorderId, rsd);
				}
			}

			internal override void OnVolumeChanged(bool mute, int volume)
			{
				base.OnVolumeChanged(mute, volume);
				view_.onVolumeChanged(mute, volume);
			}

			internal override void OnPlayStateChanged(PlayState state, int rate)
			{
				// The view handler is evaluated first, so the control box is updated even while
				// the lock suppresses base handling.
				if (view_.onPlayStateChanged(state, rate) && (!this.lockPlayStateNotify_))
				{
					base.OnPlayStateChanged(state, rate);
				}
			}

			internal override void OnEndOfFile()
			{
				// onEndOfFile always returns true. By then the view has either chained to the next
				// record or left timeshift.
				if (view_.onEndOfFile())
				{
					base.OnEndOfFile();
				}
			}

			internal override void OnBMLDateCollectionStateChanged(uint recorderId, DataCollectionStateType state)
			{
				base.OnBMLDateCollectionStateChanged(recorderId, state);
				view_.onBmlDataCollectionChanged(state);
			}
		}

		/// <summary>
		/// Id of the error notification on screen, or -1 when there is none. showErrorNotify hides
		/// the old one before it shows a new one.
		/// </summary>
		private int errNotifyId_ = -1;
		/// <summary>
		/// Id of the data-collection progress notification, or -1. It is cleared when collection
		/// stops or completes.
		/// </summary>
		private int dataCollectionNotifyId_ = -1;
		private IDTVApp app_;
		private EventReceiver eventReceiver_;
		private TVLiveControlBox liveCtrlBox_;
		private DataControlPanel dataCtrlBox_;
		private TVLivePlayer livePlayer_;
		private TVRecordPlayer recPlayer_;
		/// <summary>
		/// Points at livePlayer_ in live mode and at recPlayer_ while timeShiftPlaying_ is true. It
		/// is null after deactivation or after a failed activation.
		/// </summary>
		private ITVPlayer curPlayer_;
		/// <summary>
		/// Refreshes the position display once a second. It is created in viewActivated and
		/// disposed in OnViewDeactivated.
		/// </summary>
		private Timer recUpdateTimer_;
		/// <summary>
		/// The record group captured when timeshift starts. Timeshift positions are measured across
		/// the whole group, not within one file.
		/// </summary>
		private RecordGroup timeshiftRecords_;
		/// <summary>
		/// The record the record player is playing. SetPlayPosition uses it to notice a file
		/// change, and onEndOfFile uses it to find the next record.
		/// </summary>
		private RecordData playingRecord_;
		private bool timeShiftPlaying_;
		/// <summary>
		/// Set when the user stops a recording through cmdRecord, so that onRecStopped lets base
		/// handling run whatever the stop description is.
		/// </summary>
		private bool recStopRequested_;
		/// <summary>
		/// Parameters from the constructor. They are applied once in viewActivated when nothing is
		/// recording, and then cleared.
		/// </summary>
		private TVLiveParams activeParams_;
		/// <summary>
		/// True while a data-broadcast request is waiting for the data to be collected. When
		/// collection completes, onBmlDataCollectionChanged sends the Data key and clears the flag.
		/// </summary>
		private bool dataRequested_;
		/// <summary>
		/// The keyboard dialog while it is open, so that CloseKeyboardDialog can close it. It is
		/// null otherwise.
		/// </summary>
		private UserInputDialog inputDlg_;

		#region constructor
		public TVLiveView()
			: base(ViewOptions.PlayView | ViewOptions.NotifyManager)
		{
			InitializeComponent();
		}

		public TVLiveView(IDTVApp app, object param)
			: this()
		{
			// The view itself cannot take focus, either by selection or by tabbing.
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
			this.app_ = app;
			this.eventReceiver_ = new EventReceiver(this);
			this.SuspendLayout();
			// The control box variant is chosen by build option. It starts hidden and is shown
			// later by app_OnMouseEventRaised.
			if (BuildOptions.SupportLiveTimeshift)
			{
				this.liveCtrlBox_ = new TVLiveControlBoxWithTimeshift(this, app_);
			}
			else
			{
				this.liveCtrlBox_ = new TVLiveControlBoxNoTimeshift(this, app_);
			}
			this.liveCtrlBox_.Visible = false;
			this.Controls.Add(this.liveCtrlBox_);
			if (BuildOptions.SupportDataBroadcast)
			{
				this.dataCtrlBox_ = new DataControlPanel(this, app_);
				// Hiding the data panel calls the mouse handler with true, so the live control box
				// can reappear in its place.
				this.dataCtrlBox_.HideRequest += delegate(object sender, EventArgs args)
				{
					this.dataCtrlBox_.Visible = false;
					this.app_OnMouseEventRaised(true);
				};
			}
			this.ResumeLayout();
			// Places the control box for the initial size before the view is first shown.
			this.updateBounds();
			// Only TVLiveParams are kept. Any other parameter type is ignored.
			if (param != null && param is TVLiveParams)
			{
				this.activeParams_ = (TVLiveParams)param;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The live control box sits in Controls and is disposed along with this control. The
			// data panel is not added to Controls here, so it is disposed explicitly.
			if (disposing && dataCtrlBox_ != null)
			{
				this.dataCtrlBox_.Dispose();
				this.dataCtrlBox_ = null;
			}
			base.Dispose(disposing);
		}

		public override void OnViewActivated()
		{
			base.OnViewActivated();
			this.Show();
			livePlayer_ = app_.GetTVLivePlayer(true);
			// Live player events are routed to this view's EventReceiver, and browser keyboard
			// requests come to OpenKeyboardDialog.
			livePlayer_.AttachControlTo(this, eventReceiver_);
			livePlayer_.AttachKeyboardRequestReceiver(this, true);
			livePlayer_.ErrorStop += new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
			// The rest of the setup runs on a later pass of the message loop, after
			// OnViewActivated has returned and the view is shown.
			this.BeginInvoke(new MethodInvoker(viewActivated));
		}

		private void viewActivated()
		{
			try
			{
				// Recorded before startLive runs. When the player was already running and no
				// parameter changed the service, program info is shown explicitly further down.
				bool wasActive = livePlayer_.IsActive;
				bool optionChanged = false;
				liveCtrlBox_.SetServices(app_.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV));
				startLive();
				if (livePlayer_.IsActive)
				{
					liveCtrlBox_.SetVolume(livePlayer_.VolumeControl.Mute, livePlayer_.VolumeControl.Volume);
					// While a recording is running, the parameters are neither applied nor
					// cleared, so the next activation tries them again.
					if (livePlayer_.RecordingMode == RecordingMode.None && activeParams_ != null)
					{
						optionChanged = setServiceByParam(activeParams_);
						activeParams_ = null;
					}
					RecordingMode mode = livePlayer_.RecordingMode;
					// The second argument is true only for reserve recording.
					liveCtrlBox_.OnRecStateChanged(mode, mode == RecordingMode.Reserve);
					liveCtrlBox_.SetPlayState(PlayState.Stopped, 0);
					if (wasActive && !optionChanged)
					{
						this.onEventChanged();
					}
				}
				// A new timer is made on each activation, and the one from the previous activation
				// was disposed on deactivation.
				this.recUpdateTimer_ = new Timer();
				this.recUpdateTimer_.Interval = 1000;
				this.recUpdateTimer_.Tick += delegate(object sender, EventArgs args)
				{
					this.updateRecordingInfo();
				};
				this.recUpdateTimer_.Start();
				app_.OnMouseEventRaised += new MouseEventRaisedHandler(this.app_OnMouseEventRaised);
				// Applies the current mouse-control state at once, so the control box starts out
				// matching it.
				this.app_OnMouseEventRaised(app_.IsMouseControlShown);
			}
			catch (Exception e)
			{
				// On any setup failure the error is shown, the view is popped and the live player
				// is detached.
				ErrorTrap.ExceptionMessage(e);
				app_.PopView();
				if (livePlayer_ != null)
				{
					livePlayer_.DetachControlFrom(this);
					livePlayer_ = null;
					curPlayer_ = null;
				}
			}
		}

		public override void OnViewDeactivated()
		{
			// Removing a new delegate instance works because delegate equality compares the target
			// and the method.
			app_.OnMouseEventRaised -= new MouseEventRaisedHandler(this.app_OnMouseEventRaised);
			curPlayer_ = null;
			if (recUpdateTimer_ != null)
			{
				this.recUpdateTimer_.Dispose();
				this.recUpdateTimer_ = null;
			}
			if (recPlayer_ != null)
			{
				// The record player is detached before the live player, mirroring the order in
				// which timeshift layers it on top of live.
				this.recPlayer_.ErrorStop -= new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
				this.recPlayer_.DetachControlFrom(this);
				this.recPlayer_ = null;
			}
			if (livePlayer_ != null)
			{
				this.livePlayer_.ErrorStop -= new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
				this.livePlayer_.AttachKeyboardRequestReceiver(this, false);
				this.livePlayer_.DetachControlFrom(this);
				this.livePlayer_ = null;
			}
			if (dataCtrlBox_ != null)
			{
				this.dataCtrlBox_.Hide();
			}
			this.liveCtrlBox_.Hide();
			base.OnViewDeactivated();
		}

		public override void OnViewRequest(object param)
		{
			this.setServiceByParam(param);
		}

		/// <summary>
		/// Tries the parameters in a fixed order: service id, where 0 and 65535 count as unset;
		/// then the three-digit number; then a remote channel from 1 to 12. For example, with
		/// ServiceID 0, ThreeDigitNumber 0 and RemoteChannel 3, it calls SelectRemoteKeyChannel(3).
		/// It returns the selection result, or false when nothing applies or selection throws.
		/// </summary>
		private bool setServiceByParam(object param)
		{
			try
			{
				TVLiveParams liveParams = param as TVLiveParams;
				if (liveParams != null && liveParams.Broadcast != PDBROADCAST.Unknown)
				{
					if (liveParams.ServiceID != 0 && liveParams.ServiceID != 65535)
					{
						return livePlayer_.SelectService(liveParams.Broadcast, liveParams.ServiceID);
					}
					if (liveParams.ThreeDigitNumber.Value != 0)
					{
						return livePlayer_.SelectService(liveParams.ThreeDigitNumber);
					}
					if (1 <= liveParams.RemoteChannel && liveParams.RemoteChannel <= 12)
					{
						return livePlayer_.SelectRemoteKeyChannel(liveParams.RemoteChannel);
					}
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
				showErrorNotify(Resources.Live_SelectServiceErr);
			}
			return false;
		}

		internal void SetVolume(int vol)
		{
			try
			{
				// The volume goes to whichever player is producing sound.
				if (timeShiftPlaying_)
				{
					recPlayer_.VolumeControl.Volume = vol;
				}
				else
				{
					livePlayer_.VolumeControl.Volume = vol;
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
		}

		internal void SetPlayPosition(TimeSpan time)
		{
			// The tick is stopped so that updateRecordingInfo cannot read the position halfway
			// through a file switch. The finally block restarts it, even on the early return
			// below.
			this.recUpdateTimer_.Stop();
			try
			{
				RecordGroup recordGroup;
				if (timeShiftPlaying_)
				{
					recordGroup = timeshiftRecords_;
				}
				else
				{
					// Outside timeshift, the time is an offset into the live player's latest
					// recording group. When that group is null, nothing happens.
					recordGroup = livePlayer_.LastRecordGroup;
				}
				if (recordGroup != null)
				{
					bool eventChanged = false;
					TimeSpan offset = TimeSpan.Zero;
					if (!timeShiftPlaying_)
					{
						// From live, this enters timeshift unpaused at the requested time instead
						// of seeking.
						this.enterTimeshift(time, false);
					}
					else
					{
						// Maps the group-wide time to one record plus an offset inside it.
						RecordData record = recordGroup.GetRecord(time, out offset);
						if (record == null)
						{
							PSDebug.Log("record not founded");
							return;
						}
						// File paths are compared case-insensitively. Only a different file
						// restarts the record player and counts as an event change.
						if (string.Compare(record.FilePath, playingRecord_.FilePath, true) != 0)
						{
							recPlayer_.Stop();
							recPlayer_.PlayRecord(record, 1, false);
							playingRecord_ = record;
							eventChanged = true;
						}
						// After a seek, playback always resumes at normal rate 1, even if it was
						// paused or fast.
						recPlayer_.SetPlayPosition((long)offset.TotalMilliseconds);
						recPlayer_.PlayRate = 1;
						updateRecordingInfo();
						if (eventChanged)
						{
							this.onEventChanged();
						}
					}
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
			finally
			{
				this.recUpdateTimer_.Start();
			}
		}

		#region IKeyboardRequestReceiver
		/// <summary>
		/// The dialog opens once the browser's key handling has returned; its answer goes back
		/// through the player that asked.
		/// </summary>
		void IKeyboardRequestReceiver.OpenKeyboardDialog(string type, bool isPassword, int maxLength, string initVal)
		{
			// Captured before BeginInvoke, because livePlayer_ is set to null on deactivation.
			TVLivePlayer player = livePlayer_;
			this.BeginInvoke(new MethodInvoker(delegate()
			{
				using (UserInputDialog dlg = new UserInputDialog())
				{
					dlg.SetText(type, isPassword, maxLength, initVal);
					// Completion sends the text with false, and cancellation sends it with true.
					dlg.TextEditCompleted += delegate(object sender, EventArgs args) { player.SetUserInputText(dlg.InputText, false); };
					dlg.TextEditCancelled += delegate(object sender, EventArgs args) { player.SetUserInputText(dlg.InputText, true); };
					// ShowDialog blocks until the dialog closes, so inputDlg_ is non-null only
					// while the dialog is open.
					this.inputDlg_ = dlg;
					dlg.ShowDialog(app_.MainForm);
					this.inputDlg_ = null;
				}
			}));
		}

		void IKeyboardRequestReceiver.CloseKeyboardDialog()
		{
			this.BeginInvoke(new MethodInvoker(delegate()
			{
				// If no dialog is open by the time this runs, nothing happens.
				if (this.inputDlg_ != null)
				{
					this.inputDlg_.Close();
				}
			}));
		}
		#endregion

		internal void ShowDataControlPanel()
		{
			if (BuildOptions.SupportDataBroadcast)
			{
				// Hides the live control box so the two panels do not overlap. Without data
				// broadcast support, the method does nothing.
				this.liveCtrlBox_.Visible = false;
				this.dataCtrlBox_.ShowControl();
			}
		}

		/// <summary>
		/// Returns true when the command is handled here. Exceptions from the helpers are caught
		/// below, and the first matching clause wins. TimeshiftNotSupportedException is ignored
		/// silently, and every caught exception leads to false.
		/// </summary>
		public override bool OnPSCommand(PSCommands cmd)
		{
			try
			{
				#region number key
				// Relies on Number1 to Number0, Number11 and Number12 being contiguous in the enum;
				// Number0 maps to 10, the tenth remote key.
				if (PSCommands.Number1 <= cmd && cmd <= PSCommands.Number12)
				{
					// For example, Number1 gives 1 and Number12 gives 12.
					this.cmdNumberKey((int)cmd - (int)PSCommands.Number1 + 1);
					return true;
				}
				#endregion
				switch (cmd)
				{
				case PSCommands.MoveViewOrExitOption:
				case PSCommands.Exit:
					// True, meaning handled, only when the user declines to leave during a user
					// recording. Otherwise it is false and the command is left unhandled here.
					return this.cmdMoveViewOrExit(cmd == PSCommands.Exit);
				case PSCommands.ChannelChangeUp:
				case PSCommands.RemoteChannelUp:
					this.cmdChannelUpDown(true);
					return true;
				case PSCommands.ChannelChangeDown:
				case PSCommands.RemoteChannelDown:
					this.cmdChannelUpDown(false);
					return true;
				case PSCommands.JumpBackSeveralSec:
					this.cmdBack10sec();
					return true;
				case PSCommands.PlusPlaybackTime:
					this.cmdAppend30sec();
					return true;
				case PSCommands.VolumeUp:
					this.cmdVolumeUpDown(true);
					return true;
				case PSCommands.VolumeDown:
					this.cmdVolumeUpDown(false);
					return true;
				case PSCommands.Mute:
					this.cmdMute();
					return true;
				case PSCommands.TVInfo:
					this.cmdShowInfo();
					return true;
				case PSCommands.AudioChange:
					this.cmdAudio();
					return true;
				case PSCommands.DisplayCaptionOption:
					this.cmdCaption();
					return true;
				// The command is consumed without doing anything.
				case PSCommands.DisplayModeChange:
					return true;
				case PSCommands.PlayInfo:
					this.cmdShowInfo();
					return true;
				case PSCommands.Information:
					// With data broadcast, Information becomes the browser's Enter key. Otherwise
					// it shows the recording status.
					if (BuildOptions.SupportDataBroadcast)
					{
						return curPlayer_.RaiseBrowserKeyEvent(TVKey.Enter);
					}
					else
					{
						this.showRecordStatus();
						return true;
					}
				case PSCommands.DataBroadcast:
					return this.cmdDataBroadcast();
				case PSCommands.BmlPad_CursorLeft:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Left);
				case PSCommands.BmlPad_CursorUp:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Up);
				case PSCommands.BmlPad_CursorRight:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Right);
				case PSCommands.BmlPad_CursorDown:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Down);
				case PSCommands.Exit_Std_0:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Back);
				case PSCommands.BmlPad_Back:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.Back);
				case PSCommands.Blue:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.ColorBlue);
				case PSCommands.Green:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.ColorGreen);
				case PSCommands.Red:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.ColorRed);
				case PSCommands.Yellow:
					return curPlayer_.RaiseBrowserKeyEvent(TVKey.ColorYellow);
				case PSCommands.Rec:
					this.cmdRecord();
					return true;
				case PSCommands.Stop:
					this.cmdStop();
					return true;
				case PSCommands.Play:
					this.cmdPlay();
					return true;
				case PSCommands.FastForward:
					this.cmdFastForward();
					return true;
				case PSCommands.Rewind:
					this.cmdRewind();
					return true;
				case PSCommands.MenuShow:
					this.cmdMenu();
					return true;
				case PSCommands.MouseCtrl:
					// Hides the notifications but still reports the command as not handled.
					Notify.HideAllNotify();
					return false;
				}
			}
			#region catch
			catch (TimeshiftNotSupportedException) { }
			catch (InvalidRecordingOperationException)
			{
				showErrorNotify(Resources.ErrTitle_InvalidReserveRecordingOperation);
			}
			catch (RecorderNotRunningException)
			{
				showErrorNotify(Resources.ErrTitle_RecorderNotRunning);
			}
			catch (InvalidOperationException)
			{
				showErrorNotify(Resources.ErrTitle_InvalidOperation);
			}
			catch (DTVException e)
			{
				ErrorTrap.ExceptionMessage(e);
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
			#endregion
			return false;
		}

		private bool cmdDataBroadcast()
		{
			// If collection is inactive, this activates the browser and marks the request. Then,
			// if the data is already complete, it sends the Data key. Otherwise it starts
			// collection unless collection is already running, and shows a progress notification.
			// The flag stays set so that onBmlDataCollectionChanged sends Data on completion. The
			// method returns true only when the Data key is accepted.
			if (BuildOptions.SupportDataBroadcast)
			{
				if (curPlayer_.DataCollectionState == DataCollectionStateType.Inactive)
				{
					this.dataRequested_ = true;
					if (!curPlayer_.ActivateBrowser())
					{
						this.dataRequested_ = false;
					}
				}
				// The state is read again here rather than reused from the check above.
				if (curPlayer_.DataCollectionState == DataCollectionStateType.Completed)
				{
					if (curPlayer_.RaiseBrowserKeyEvent(TVKey.Data))
					{
						this.dataRequested_ = false;
						return true;
					}
				}
				else
				{
					if (curPlayer_.DataCollectionState != DataCollectionStateType.Collecting)
					{
						curPlayer_.StartDataCollection();
					}
					this.dataRequested_ = true;
					dataCollectionNotifyId_ = Notify.ShowNotify(WellKnownNotifyID.BmlDataCollection, Resources.BmlDataCollectionStarted);
				}
			}
			return false;
		}

		private bool cmdMoveViewOrExit(bool exit)
		{
			// The confirmation defaults to No. Yes stops the recording before the view is left.
			if (livePlayer_.RecordingMode == RecordingMode.User)
			{
				DialogResult result = MessageDialog.Show(Resources.Live_MoveViewInRecording, Resources.Live_NowRecording,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.No)
				{
					return true;
				}
				else
				{
					livePlayer_.StopRecord();
				}
			}
			if (timeShiftPlaying_)
			{
				// Timeshift ends back in live before the view is left.
				this.leaveTimeshift(true);
			}
			return false;
		}

		private void cmdNumberKey(int num)
		{
			// Assumes TVKey.Num_1 onward is contiguous. Example: num 3 gives Num_1 + 2.
			TVKey key = (TVKey)((int)TVKey.Num_1 + (num - 1));
			// The number is offered to the data-broadcast browser first. Only when the player is
			// inactive, or the browser refuses the key, does it become a channel change, and only
			// after checkChannelChange approves.
			if (!curPlayer_.IsActive || !curPlayer_.RaiseBrowserKeyEvent(key))
			{
				if (this.checkChannelChange())
				{
					this.livePlayer_.SelectRemoteKeyChannel(num);
				}
			}
		}

		private void cmdChannelUpDown(bool up)
		{
			if (this.checkChannelChange())
			{
				if (up)
				{
					livePlayer_.ChannelUp();
				}
				else
				{
					livePlayer_.ChannelDown();
				}
			}
		}

		private void cmdBack10sec()
		{
			// Only acts in timeshift while the record player is not stopped. Position 00:00:07
			// minus 10 s is -3 s, which is clamped to 0.
			if (this.timeShiftPlaying_ && recPlayer_.PlayState != PlayState.Stopped)
			{
				TimeSpan duration;
				TimeSpan pos = this.getPlayPosition(out duration);
				pos -= TimeSpan.FromMilliseconds(10000);
				if (pos < TimeSpan.Zero)
				{
					pos = TimeSpan.Zero;
				}
				this.SetPlayPosition(pos);
			}
		}

		private void cmdAppend30sec()
		{
			// The position is clamped to the group's total duration. With a duration of 5:00 and a
			// position of 4:45, adding 30 s gives 5:15, which becomes 5:00.
			if (this.timeShiftPlaying_ && recPlayer_.PlayState != PlayState.Stopped)
			{
				TimeSpan duration;
				TimeSpan pos = getPlayPosition(out duration);
				pos += TimeSpan.FromMilliseconds(30000);
				if (pos > duration)
				{
					pos = duration;
				}
				this.SetPlayPosition(pos);
			}
		}

		private void cmdVolumeUpDown(bool up)
		{
			if (up)
			{
				curPlayer_.VolumeControl.Up();
			}
			else
			{
				curPlayer_.VolumeControl.Down();
			}
		}

		private void cmdMute()
		{
			curPlayer_.VolumeControl.Mute = !curPlayer_.VolumeControl.Mute;
		}

		private void cmdAudio()
		{
			if (curPlayer_.IsActive)
			{
				curPlayer_.ToggleAudio();
			}
		}

		private void cmdCaption()
		{
			if (curPlayer_.IsActive)
			{
				curPlayer_.ToggleCaption();
			}
		}

		private void cmdShowInfo()
		{
			if (curPlayer_.IsActive)
			{
				// After the program info, live mode adds a recording notice if a recording is
				// running, while timeshift shows the record player's play state instead.
				TVLib.ShowPlayingInfo(Notify, curPlayer_, TVInfo.CurrentProgram | TVInfo.Volume | TVInfo.Audio | TVInfo.Language);
				if (!timeShiftPlaying_)
				{
					if (livePlayer_.RecordingMode != RecordingMode.None)
					{
						Notify.ShowNotify(WellKnownNotifyID.PlayState, Resources.Notify_InRecording);
					}
				}
				else
				{
					this.eventReceiver_.ShowPlayStateNotify(recPlayer_.PlayState, recPlayer_.PlayRate);
				}
			}
		}

		private void showRecordStatus()
		{
			if (curPlayer_.IsActive && livePlayer_.RecordingMode != RecordingMode.None)
			{
				Notify.ShowNotify(WellKnownNotifyID.PlayState, Resources.Notify_InRecording);
			}
		}

		private void cmdRecord()
		{
			// Reserve recording throws here, and OnPSCommand reports it.
			this.preventWhenReserveRecording();
			switch (livePlayer_.RecordingMode)
			{
			case RecordingMode.Reserve:
				MessageDialog.Show(Resources.Live_RecorderNotRunning, Resources.AppName, MessageBoxIcon.Warning);
				break;
			case RecordingMode.User:
				// The flag is set before StopRecord, so onRecStopped sees that this stop was asked
				// for.
				recStopRequested_ = true;
				livePlayer_.StopRecord();
				break;
			case RecordingMode.None:
				// When nothing is playing, live is started first so that there is something to
				// record.
				if (!timeShiftPlaying_ && !livePlayer_.IsActive && livePlayer_.RecordingMode == RecordingMode.None)
				{
					this.startLive();
				}
				recStopRequested_ = false;
				try
				{
					if (timeShiftPlaying_)
					{
						// Timeshift stopped live, so the last broadcast and service are passed
						// explicitly.
						livePlayer_.StartRecord(livePlayer_.LastBroadcast, livePlayer_.LastService);
					}
					else
					{
						livePlayer_.StartRecord();
					}
				}
				catch (Exception e)
				{
					ErrorTrap.ExceptionMessage(e, Resources.ErrMsg_LiveRecStart + e.Message, Resources.AppName);
				}
				break;
			}
		}

		private void cmdStop()
		{
			if (timeShiftPlaying_)
			{
				this.leaveTimeshift(true);
			}
		}

		private void cmdPlay()
		{
			// From live, this enters timeshift paused one second before the end. In timeshift,
			// rate 1 pauses, and any other rate, including paused, fast forward and rewind, goes
			// to 1.
			if (!timeShiftPlaying_)
			{
				this.enterTimeshift(true);
			}
			else
			{
				if (recPlayer_.PlayRate == 1)
				{
					recPlayer_.PlayRate = 0;
				}
				else
				{
					recPlayer_.PlayRate = 1;
				}
			}
		}

		private void cmdFastForward()
		{
			// In timeshift, the rate steps up by one. Paused or reverse jumps to 2, and the
			// maximum wraps back to 1. For example, 2 becomes 3.
			if (BuildOptions.SupportFfRew && timeShiftPlaying_)
			{
				if (recPlayer_.PlayRate == recPlayer_.MaxPlayRate)
				{
					recPlayer_.PlayRate = 1;
				}
				else if (recPlayer_.PlayRate < 1)
				{
					recPlayer_.PlayRate = 2;
				}
				else
				{
					recPlayer_.PlayRate += 1;
				}
			}
		}

		private void cmdRewind()
		{
			if (BuildOptions.SupportFfRew)
			{
				// From live, this first enters timeshift unpaused near the end, then applies the
				// rewind step.
				if (!timeShiftPlaying_)
				{
					this.enterTimeshift(false);
				}
				// At the minimum rate it returns to 1. A rate of zero or more goes to -1, and a
				// negative rate steps down, so -1 becomes -2.
				if (recPlayer_.PlayRate == recPlayer_.MinPlayRate)
				{
					recPlayer_.PlayRate = 1;
				}
				else if (recPlayer_.PlayRate >= 0)
				{
					recPlayer_.PlayRate = -1;
				}
				else
				{
					recPlayer_.PlayRate -= 1;
				}
			}
		}

		private void cmdMenu()
		{
			// Nothing happens while notifications are locked, which updateBounds does when the
			// view is narrower than the control box.
			if (!Notify.LockNotify)
			{
				List<PSMenuItem> itemList = new List<PSMenuItem>();
				bool isActive = false;
				// Active means the live player is active in live mode, or the record player is
				// playing in timeshift. The playback items are disabled when it is false.
				if (curPlayer_ != null)
				{
					if (curPlayer_.PlayerType == TVPlayerType.Live)
					{
						isActive = livePlayer_.IsActive;
					}
					else
					{
						isActive = recPlayer_.IsPlaying;
					}
				}
				itemList.AddRange(new PSMenuItem[] {
					new PSMenuItem() {
						Text = Resources.MenuLive_ProgramInfo,
						Click = delegate(object o, EventArgs e) { this.showEventDetailDialog(); },
						Enable = isActive
					},
					new PSMenuItem() {
						Text = Resources.MenuLive_ToggleVideo,
						Click = delegate(object o, EventArgs e) { curPlayer_.ToggleVideo(); },
						Enable = isActive
					},
					new PSMenuItem() {
						Text = Resources.MenuLive_ToggleAudio,
						Click = delegate(object o, EventArgs e) { curPlayer_.ToggleAudio(); },
						Enable = isActive
					},
					new PSMenuItem() {
						Text = Resources.MenuLive_ToggleCaption,
						Click = delegate(object o, EventArgs e) { curPlayer_.ToggleCaption(); },
						Enable = isActive
					},
					PSMenuItem.Separator,
					new PSMenuItem() {
						Text = Resources.MenuLive_ChannelSelect,
						Click = delegate(object o, EventArgs e) { this.showSelectServiceDialog(); }
					},
					new PSMenuItem() {
						Text = Resources.MenuLive_TDNInput,
						Click = delegate(object o, EventArgs e) { this.showThreeDigitInputDialog(); }
					},
					PSMenuItem.Separator,
					new PSMenuItem() {
						Text = Resources.MenuLive_OpenEPG,
						Click = delegate(object o, EventArgs e) { app_.OpenView(TVViewType.Epg); }
					}
				});
				// The start/stop item appears when the player is inactive, offering start, or when
				// Ctrl and Shift are held as the menu opens, offering stop.
				if ((((ModifierKeys & Keys.Control) != 0) && ((ModifierKeys & Keys.Shift) != 0)) || (!isActive))
				{
					itemList.Add(new PSMenuItem() {
						Text = isActive ? Resources.MenuLive_StopLive : Resources.MenuLive_StartLive,
						Click = delegate(object o, EventArgs e)
						{
							try
							{
								// isActive is the value captured when the menu was built, not the
								// state at click time.
								if (isActive)
								{
									if (timeShiftPlaying_)
									{
										this.leaveTimeshift(false);
									}
									this.stopLive();
								}
								else
								{
									this.startLive();
								}
							}
							catch (CaptureAppRunningException ex)
							{
								ErrorTrap.ExceptionMessage(ex);
							}
							catch (Exception ex)
							{
								ErrorTrap.ExceptionMessage(ex, Resources.Live_RecorderActivation);
							}
						}
					});
				}
				// The Close item has no handler.
				itemList.Add(new PSMenuItem(Resources.Menu_Close, null));
				this.app_.ShowMenu(itemList.ToArray());
			}
		}

		private void showEventDetailDialog()
		{
			try
			{
				// Comparing references decides whether to show live event details or recorded
				// details.
				if (curPlayer_ == livePlayer_)
				{
					EPGEvent ev = livePlayer_.GetCurrentEvent();
					if (ev != null && ev.HasData)
					{
						using (EventDetailDialog dlg = new EventDetailDialog(app_, ev, false))
						{
							dlg.ShowDialog(app_.MainForm);
						}
					}
					else
					{
						showErrorNotify(Resources.Live_NoEventData);
					}
				}
				else if (recPlayer_.IsPlaying)
				{
					RecordData rec = recPlayer_.PlayingRecord;
					if (rec != null)
					{
						using (RecordDetailDialog dlg = new RecordDetailDialog(app_.DataAccess, rec, false, true))
						{
							dlg.ShowDialog(app_.MainForm);
						}
					}
				}
			}
			catch (Exception e)
			{
				ErrorTrap.ExceptionMessage(e, Resources.Live_QueryEventDetailFailed + e.Message, Resources.AppName);
			}
		}

		private void showSelectServiceDialog()
		{
			if (livePlayer_.RecordingMode == RecordingMode.Reserve)
			{
				showErrorNotify(Resources.ErrTitle_InvalidReserveRecordingOperation);
				return;
			}
			using (ServiceSelectDialog dlg = new ServiceSelectDialog())
			{
				try
				{
					// The current service is passed only in live mode, and ushort.MaxValue
					// otherwise.
					ushort selectedService = (livePlayer_.PlayMode == PlayMode.Live) ? livePlayer_.LastService : ushort.MaxValue;
					IServiceData[] services = app_.DataAccess.GetServiceList(livePlayer_.LastBroadcast,
						livePlayer_.LastServiceType);
					if (services.Length == 0)
					{
						// An empty list is reported the same way as a query failure, and the
						// dialog is not shown.
						throw new Exception(Resources.Live_NoService);
					}
					dlg.SetServiceList(services, selectedService);
				}
				catch (Exception e)
				{
					ErrorTrap.ExceptionMessage(e, Resources.Live_QueryServiceDataFailed + e.Message, Resources.AppName);
					return;
				}
				if (dlg.ShowDialog(app_.MainForm) == DialogResult.OK)
				{
					try
					{
						IServiceData sv = dlg.SelectedService;
						// checkChannelChange may prompt the user, stop the recording, leave
						// timeshift or throw. Anything it throws is reported below.
						if (sv != null && this.checkChannelChange())
						{
							livePlayer_.SelectService(sv.Broadcast, sv.ServiceID);
						}
					}
					catch (Exception e)
					{
						ErrorTrap.LogException(e);
						showErrorNotify(Resources.Live_SelectServiceErr + e.Message);
					}
				}
			}
		}

		private void showThreeDigitInputDialog()
		{
			if (livePlayer_.RecordingMode == RecordingMode.Reserve)
			{
				showErrorNotify(Resources.ErrTitle_InvalidReserveRecordingOperation);
				return;
			}
			using (ThreeDigitInputDialog dlg = new ThreeDigitInputDialog())
			{
				try
				{
					IServiceData[] services = app_.DataAccess.GetServiceList(livePlayer_.LastBroadcast,
						livePlayer_.LastServiceType);
					if (services.Length == 0)
					{
						throw new Exception(Resources.Live_NoService);
					}
					dlg.SetServiceList(services);
				}
				catch (Exception e)
				{
					ErrorTrap.ExceptionMessage(e, Resources.Live_QueryServiceDataFailed + e.Message, Resources.AppName);
					return;
				}
				if (dlg.ShowDialog(app_.MainForm) == DialogResult.OK)
				{
					// Clears any earlier error before the new selection is tried.
					Notify.HideNotify(errNotifyId_);
					errNotifyId_ = -1;
					try
					{
						ThreeDigitNumber tdn = dlg.InputThreeDigit;
						if (this.checkChannelChange())
						{
							livePlayer_.SelectService(tdn);
						}
					}
					catch (ArgumentOutOfRangeException)
					{
						this.showErrorNotify(Resources.InvalidThreeDigit);
					}
					catch (Exception e)
					{
						ErrorTrap.LogException(e);
						showErrorNotify(Resources.Live_SelectServiceErr + e.Message);
					}
				}
			}
		}

		private void showErrorNotify(string msg)
		{
			Notify.HideNotify(errNotifyId_);
			errNotifyId_ = Notify.ShowNotify(NotifyType.Error, msg);
		}

		private void onLiveEventChanged()
		{
			// Live event updates are ignored during timeshift, because recorded content is on
			// screen.
			if (!timeShiftPlaying_)
			{
				this.onEventChanged();
			}
		}

		private void onEventChanged()
		{
			try
			{
				TVEventInfo info;
				// Program info comes from whichever player is current. In live mode the channel
				// display is updated too, and it falls back to 0 if reading the remote channel
				// throws.
				if (timeShiftPlaying_)
				{
					info = recPlayer_.GetCurrentEventInfo();
				}
				else
				{
					info = livePlayer_.GetCurrentEventInfo();
				}
				if (info != null)
				{
					Notify.ShowProgramInfo(info);
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
			if (!timeShiftPlaying_)
			{
				try
				{
					this.liveCtrlBox_.OnChannelChanged(livePlayer_.CurrentRemoteChannel);
				}
				catch
				{
					this.liveCtrlBox_.OnChannelChanged(0);
				}
			}
		}

		private void onReserveStarted(ReserveStartData rd)
		{
			// Unless the build supports playing records during recording, a starting reservation
			// forces the view back to live.
			if (!BuildOptions.SupportRecordplayInRecording && timeShiftPlaying_)
			{
				this.leaveTimeshift(true);
			}
			liveCtrlBox_.OnRecStateChanged(RecordingMode.Reserve, true);
		}

		private void onReserveStopped(ReserveStopData rd)
		{
			liveCtrlBox_.OnRecStateChanged(RecordingMode.None, true);
		}

		private bool onRecStarted(RecordStartData rsd)
		{
			bool focus = false;
			RecordGroup rg = livePlayer_.LastRecordGroup;
			if (rg != null && rg.Count == 1)
			{
				focus = true;
			}
			liveCtrlBox_.OnRecStateChanged(RecordingMode.User, true);
			return focus;
		}

		private bool onRecStopped(RecordStopData rsd)
		{
			liveCtrlBox_.OnRecStateChanged(RecordingMode.None, true);
			// Not reported through base handling when the description is III_FILE_WRITE, unless
			// the user asked for the stop.
			return recStopRequested_ || (rsd.Description != RECORD_STATUS_DESCRIPTION.III_FILE_WRITE);
		}

		private void onVolumeChanged(bool mute, int volume)
		{
			liveCtrlBox_.SetVolume(mute, volume);
		}

		private bool onPlayStateChanged(PlayState state, int rate)
		{
			liveCtrlBox_.SetPlayState(state, rate);
			return true;
		}

		private bool onEndOfFile()
		{
			try
			{
				RecordData next;
				// The next record in the group is played at rate 1. If no record is playing or
				// none follows, the view goes back to live.
				if (playingRecord_ == null || (next = timeshiftRecords_.GetNextRecord(playingRecord_)) == null)
				{
					this.leaveTimeshift(true);
				}
				else
				{
					recPlayer_.PlayRecord(next, 1, false);
					playingRecord_ = next;
					this.onEventChanged();
				}
			}
			catch (Exception e)
			{
				ErrorTrap.ExceptionMessage(e);
			}
			return true;
		}

		private void onErrorStop(object sender, DTVErrorEventArgs<ErrorStopReason> args)
		{
			try
			{
				// Timeshift is left without restarting live. The view is popped unless a user
				// recording continues.
				if (timeShiftPlaying_)
				{
					leaveTimeshift(false);
				}
				else
				{
					stopLive();
				}
				if (this.livePlayer_.RecordingMode != RecordingMode.User)
				{
					app_.PopView();
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
		}

		private void onBmlDataCollectionChanged(DataCollectionStateType state)
		{
			switch (state)
			{
			case DataCollectionStateType.Collecting:
				// The progress notification appears only for a data request made by the user.
				if (dataRequested_)
				{
					dataCollectionNotifyId_ = Notify.ShowNotify(WellKnownNotifyID.BmlDataCollection, Resources.BmlDataCollectionStarted);
				}
				break;
			case DataCollectionStateType.Stopped:
			case DataCollectionStateType.Completed:
				if (dataCollectionNotifyId_ != -1)
				{
					Notify.HideNotify(dataCollectionNotifyId_);
					dataCollectionNotifyId_ = -1;
				}
				if (dataRequested_)
				{
					dataRequested_ = false;
					// The Data key is sent only on Completed. Stopped just drops the request.
					if (state == DataCollectionStateType.Completed)
					{
						curPlayer_.RaiseBrowserKeyEvent(TVKey.Data);
					}
				}
				break;
			}
		}

		private void startLive()
		{
			// curPlayer_ points at the live player even if activation below throws.
			curPlayer_ = livePlayer_;
			this.dataRequested_ = false;
			if (!livePlayer_.IsActive)
			{
				// The activation notification is hidden in the finally block whether activation
				// succeeds or fails.
				int id = Notify.ShowNotify(NotifyType.Message, NotifyHideReason.User, Resources.Msg_RecorderActivating);
				try
				{
					livePlayer_.ViewVisible = true;
					livePlayer_.ActivateBrowser();
					livePlayer_.Activate();
				}
				finally
				{
					Notify.HideNotify(id);
				}
			}
		}

		private void stopLive()
		{
			try
			{
				if (livePlayer_.IsActive)
				{
					livePlayer_.StopLive();
				}
			}
			catch (Exception e)
			{
				PSDebug.LogException(e);
			}
		}

		private void enterTimeshift(bool pause)
		{
			// Starts one second before the end of the group. A duration of 00:10:00.5 gives
			// 00:09:59.5, and 0.8 s gives 0.
			RecordGroup rg = livePlayer_.LastRecordGroup;
			if (rg == null || rg.Count == 0)
			{
				throw new InvalidOperationException();
			}
			TimeSpan margin = TimeSpan.FromMilliseconds(1000);
			TimeSpan playTime = rg.TotalDuration;
			if (playTime > margin)
			{
				playTime -= margin;
			}
			else
			{
				playTime = TimeSpan.FromMilliseconds(0);
			}
			enterTimeshift(playTime, pause);
		}

		private void enterTimeshift(TimeSpan time, bool pause)
		{
			// Throws InvalidOperationException when there is nothing recorded. It does nothing if
			// already in timeshift.
			RecordGroup rg = livePlayer_.LastRecordGroup;
			if (rg == null || rg.Count == 0)
			{
				throw new InvalidOperationException();
			}
			if (!BuildOptions.SupportLiveTimeshift)
			{
				throw new TimeshiftNotSupportedException();
			}
			if (!timeShiftPlaying_)
			{
				#region timeshift
				PSDebug.Log("EnterTimeShift time {0}", time);
				int id = Notify.ShowNotify(NotifyType.Message, NotifyHideReason.User, Resources.Live_PrepareTimeshift);
				try
				{
					int volume;
					// Volume is taken from the live player in live mode, and from
					// VolumeControl.LastVolume otherwise.
					if (livePlayer_.PlayMode == PlayMode.Live)
					{
						volume = livePlayer_.VolumeControl.Volume;
					}
					else
					{
						volume = VolumeControl.LastVolume;
					}
					this.timeshiftRecords_ = rg;
					TimeSpan offset;
					// The record and its offset are found before live is stopped and the record
					// player is set up.
					RecordData record = timeshiftRecords_.GetRecord(time, out offset);
					this.stopLive();
					livePlayer_.ViewVisible = false;
					this.dataRequested_ = false;
					recPlayer_ = app_.GetTVRecordPlayer(false);
					recPlayer_.AttachControlTo(this, this.eventReceiver_);
					recPlayer_.ErrorStop += new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
					recPlayer_.Activate();
					recPlayer_.ActivateBrowser();
					recPlayer_.PlayRecord(record, pause ? 0 : 1, false);
					recPlayer_.VolumeControl.SetVolume(volume, false);
					playingRecord_ = record;
					curPlayer_ = recPlayer_;
					timeShiftPlaying_ = true;
					// With a zero offset, no seek is made.
					if (offset > TimeSpan.Zero)
					{
						recPlayer_.SetPlayPosition((long)offset.TotalMilliseconds);
					}
					this.onEventChanged();
					return;
				}
				catch (Exception e)
				{
					// On failure the record player is detached and released, and playback falls
					// through to the restart of live below.
					ErrorTrap.ExceptionMessage(e, Resources.Live_TimeshiftSwitchError + e.Message, Resources.AppName);
					if (recPlayer_ != null)
					{
						recPlayer_.ErrorStop -= new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
						recPlayer_.Inactivate();
						recPlayer_.DetachControlFrom(this);
						recPlayer_ = null;
					}
				}
				finally
				{
					Notify.HideNotify(id);
				}
				try
				{
					// Reached only when the switch failed, because success returns above.
					startLive();
				}
				catch (Exception ex)
				{
					ErrorTrap.LogException(ex);
				}
				#endregion
			}
		}

		private void leaveTimeshift(bool enterLive)
		{
			try
			{
				// Holds the play-state lock while the record player stops, and releases it in
				// finally even if teardown throws.
				this.eventReceiver_.LockPlayStateNotify(true);
				if (timeShiftPlaying_)
				{
					PSDebug.Log("LeaveTimeShift");
					recPlayer_.Stop();
					recPlayer_.Inactivate();
					recPlayer_.ErrorStop -= new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(this.onErrorStop);
					recPlayer_.DetachControlFrom(this);
					recPlayer_ = null;
					timeShiftPlaying_ = false;
				}
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
			finally
			{
				this.eventReceiver_.LockPlayStateNotify(false);
			}
			// The live view and curPlayer_ are restored even if teardown failed.
			livePlayer_.ViewVisible = true;
			curPlayer_ = livePlayer_;
			if (enterLive)
			{
				try
				{
					// With enterLive set, live restarts only if the live player is not already in
					// live mode.
					if (livePlayer_.PlayMode != PlayMode.Live)
					{
						this.startLive();
						this.onLiveEventChanged();
						Notify.ShowNotify(WellKnownNotifyID.PlayState, Resources.Notify_Live);
					}
				}
				catch (Exception e)
				{
					ErrorTrap.LogException(e);
				}
			}
			RecordingMode mode = livePlayer_.RecordingMode;
			liveCtrlBox_.OnRecStateChanged(mode, mode != RecordingMode.None);
			liveCtrlBox_.SetPlayState(PlayState.Stopped, 0);
			// While recording, the position display is refreshed at once instead of waiting for
			// the timer.
			if (mode != RecordingMode.None)
			{
				this.updateRecordingInfo();
			}
		}

		private bool checkChannelChange()
		{
			// Reserve recording throws before anything else. A user recording needs confirmation,
			// and Yes stops it. Then the view is brought back to live, and true means the channel
			// change may go ahead.
			this.preventWhenReserveRecording();
			switch (livePlayer_.RecordingMode)
			{
			case RecordingMode.User:
				DialogResult result = MessageDialog.Show(Resources.Live_ChangeServiceInRecording, Resources.Live_NowRecording,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.No)
				{
					return false;
				}
				else
				{
					livePlayer_.StopRecord();
				}
				break;
			case RecordingMode.Reserve:
				throw new InvalidRecordingOperationException();
			}
			if (timeShiftPlaying_)
			{
				this.leaveTimeshift(true);
			}
			else if (livePlayer_.PlayMode != PlayMode.Live)
			{
				this.startLive();
			}
			return true;
		}

		private void preventWhenReserveRecording()
		{
			if (livePlayer_.RecordingMode == RecordingMode.Reserve)
			{
				throw new InvalidRecordingOperationException();
			}
		}

		private void updateRecordingInfo()
		{
			try
			{
				TimeSpan duration;
				TimeSpan position = this.getPlayPosition(out duration);
				this.liveCtrlBox_.SetRecPosition(duration, position);
			}
			catch (Exception e)
			{
				ErrorTrap.LogException(e);
			}
		}

		private TimeSpan getPlayPosition(out TimeSpan dur)
		{
			TimeSpan position;
			// In timeshift, the position is the playing record's offset in the group plus the
			// player position in milliseconds. With records of 5:00 and 3:00, and the second at
			// 1:20, the result is 6:20 of 8:00. While live recording, both values equal the group
			// total; otherwise both are zero.
			if (timeShiftPlaying_)
			{
				dur = this.timeshiftRecords_.TotalDuration;
				if (timeShiftPlaying_)
				{
					position = this.timeshiftRecords_.GetRecordOffset(recPlayer_.PlayingRecord);
					position += TimeSpan.FromMilliseconds(recPlayer_.GetPlayPosition());
				}
				else
				{
					position = dur;
				}
			}
			else
			{
				if (livePlayer_.RecordingMode != RecordingMode.None)
				{
					position = dur = livePlayer_.LastRecordGroup.TotalDuration;
				}
				else
				{
					position = dur = TimeSpan.Zero;
				}
			}
			return position;
		}

		private void app_OnMouseEventRaised(bool show)
		{
			if (show)
			{
				// The live control box is shown only when the data panel is hidden and the view is
				// at least as wide as the box.
				if (dataCtrlBox_ == null || !this.dataCtrlBox_.Visible)
				{
					if (this.liveCtrlBox_.Width <= this.Width)
					{
						this.liveCtrlBox_.Visible = true;
						this.liveCtrlBox_.BringToFront();
						this.liveCtrlBox_.Refresh();
					}
				}
				this.showRecordStatus();
				curPlayer_.PlayerView.Cursor = Cursors.Default;
			}
			else
			{
				// Hiding repaints and clears the cursor only while a player is playing.
				this.liveCtrlBox_.Visible = false;
				if (curPlayer_.IsPlaying)
				{
					curPlayer_.Repaint();
					curPlayer_.PlayerView.Cursor = null;
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.updateBounds();
		}

		private void updateBounds()
		{
			if (liveCtrlBox_ != null)
			{
				// Centres the box at the bottom, so a 430-wide view and a 400-wide box give x 15.
				// A narrower view hides the box and locks notifications, which also blocks the
				// menu.
				liveCtrlBox_.Location = new Point((this.Width - this.liveCtrlBox_.Width) / 2, this.Height - this.liveCtrlBox_.Height);
				if (this.Width < liveCtrlBox_.Width)
				{
					liveCtrlBox_.Visible = false;
				}
				Notify.LockNotify = this.Width < liveCtrlBox_.Width;
			}
			if (this.dataCtrlBox_ != null && this.dataCtrlBox_.Visible)
			{
				this.dataCtrlBox_.ClipBounds();
			}
		}
	}
}
