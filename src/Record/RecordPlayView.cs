/*
 * Shows playback of a recorded programme. Activation attaches the shared record player to the
 * view, subscribes to notification, mouse and error events, and either syncs the UI with playback
 * already running or restarts the current record; deactivation undoes these steps. Remote commands
 * map onto player calls for volume, seeking, rate changes and browser keys. The nested
 * EventReceiver relays player events to private handlers that update the control box, run a
 * position timer, pop the view on end of file or error stop, and track data-broadcast collection.
 * PlayRecord needs recPlayer_, which is set only by OnViewActivated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.ComponentModel;
using System.Media;
using PxDTVType;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.LiveView;
using daldenia.Util;
using P = daldenia.PSXDTV.Properties.Resources ;

namespace daldenia.PSXDTV.Record
{
	/// <summary>
	/// 録画コンテンツ再生画面です。
	/// </summary>
	[ToolboxItem(false)]
	class RecordPlayView : DTVView
	{
		private System.ComponentModel.IContainer components = null;
		private IDTVApp app_;
		private EventReceiver eventReceiver_;
		/// <summary>
		/// Only PlayRecord sets this; when activation resumes a record without PlayRecord, it stays
		/// null and the detail dialog shows nothing.
		/// </summary>
		private RecordData recordData_;
		/// <summary>
		/// Non-null only between a successful OnViewActivated and OnViewDeactivated; most members
		/// dereference it unchecked, so they assume an active view.
		/// </summary>
		private TVRecordPlayer recPlayer_;
		private RecordControlBox recCtrlBox_;
		/// <summary>
		/// Created only when data broadcast support is built in; the other members check for null.
		/// </summary>
		private DataControlPanel dataCtrlBox_ = null;
		private System.Windows.Forms.Timer posUpdateTimer_;
		/// <summary>
		/// True while the user has asked for the data screen and it has not yet been opened;
		/// onBmlDataCollectionChanged reads it to press the Data key once collection completes.
		/// </summary>
		private bool dataRequested_;
		/// <summary>
		/// -1 means no collection notify is on screen; otherwise it holds the id to hide when
		/// collection ends.
		/// </summary>
		private int dataCollectionNotifyId_ = -1;

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RecordPlayView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
			this.MinimumSize = new System.Drawing.Size(200, 112);
			this.Name = "RecordPlayView";
			this.Size = new System.Drawing.Size(613, 398);
			this.ResumeLayout(false);
		}
		
		public RecordPlayView()
			:base(ViewOptions.PlayView | ViewOptions.NotifyManager)
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// 録画コンテンツ再生画面を作成します。
		/// <para>resetPlayingRecordがtrueの場合は再生対象の録画をリセットします。</para>
		/// </summary>
		/// <param name="app"></param>
		/// <param name="resetPlayingRecord"></param>
		public RecordPlayView(IDTVApp app, bool resetPlayingRecord)
			: this()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;

			app_ = app;
			// Must follow the app_ assignment, because the EventReceiver constructor reads
			// view.app_ and view.Notify.
			eventReceiver_ = new EventReceiver(this);

			//UI作成
			this.SuspendLayout();

			// The control box starts hidden and appears only through app_OnMouseEventRaised(true).
			recCtrlBox_ = new RecordControlBox(this, app);
			recCtrlBox_.Visible = false;
			this.Controls.Add(recCtrlBox_);

			if (BuildOptions.SupportDataBroadcast)
			{
				dataCtrlBox_ = new DataControlPanel(this, app_);
				// Hiding the panel re-runs the mouse handler with show set to true, so the record
				// control box comes back in its place.
				dataCtrlBox_.HideRequest += delegate { dataCtrlBox_.Visible = false; app_OnMouseEventRaised(true); };
			}

			this.ResumeLayout();

			// Runs after the controls are added so the box is placed for the current size; the
			// zero duration clears any old length.
			this.updateBounds();
			recCtrlBox_.SetRecordDuration(0L);

			// 再生タイマー
			posUpdateTimer_ = new System.Windows.Forms.Timer();
			// Not started here; PlayRecord and onPlayStateChanged start and stop it.
			posUpdateTimer_.Tick += posUpdateTimer__Tick;

			if (resetPlayingRecord)
			{
				// A failure is only logged, so the view is still built.
				try { app_.GetTVRecordPlayer(false).ResetRecord(); }
				catch (Exception ex) { ErrorTrap.LogException(ex); }
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// Released and nulled, so a second Dispose call skips them.
			if (dataCtrlBox_ != null)
			{
				dataCtrlBox_.Dispose();
				dataCtrlBox_ = null;
			}

			if (posUpdateTimer_ != null)
			{
				posUpdateTimer_.Dispose();
				posUpdateTimer_ = null;
			}

			base.Dispose(disposing);
		}

		public override void OnViewActivated()
		{
			base.OnViewActivated ();

			try
			{
				// With playback during recording unsupported and the live player recording,
				// activation fails; the catch below logs and rethrows.
				if (BuildOptions.SupportRecordplayInRecording == false && app_.GetTVLivePlayer(false).RecordingMode != RecordingMode.None)
					throw new InvalidOperationException(P.Record_PlayInRecordingNotSupported);

				dataRequested_ = false;
				Notify.NotifyClosed += this.notifyMgr__NotifyClosed;

				recPlayer_ = app_.GetTVRecordPlayer(true);
				recPlayer_.AttachControlTo(this, eventReceiver_);
				recPlayer_.ErrorStop += this.onErrorStop;

				// The state and rate passed to onPlayStateChanged start the position timer when
				// playback is past Stopped.
				if (recPlayer_.IsPlaying)
				{
					//再生中の場合は表示変更の直前に再生が開始されていたケースなので
					//再生状態は保持し、表示状態だけを切り替えます。

					onVolumeChanged(recPlayer_.VolumeControl.Mute, recPlayer_.VolumeControl.Volume);
					onPlayStateChanged(recPlayer_.PlayState, recPlayer_.PlayRate);
					updatePlayingPos();
					this.showProgramInfo();
				}
				else if (recPlayer_.PlayingRecord != null)
				{
					// A record is chosen but not playing, so it is started again at rate 1.
					recPlayer_.PlayRecord(recPlayer_.PlayingRecord, 1, true);
					this.showProgramInfo();
				}

				app_.OnMouseEventRaised += app_OnMouseEventRaised; 
				// Applies the current mouse-control visibility at once instead of waiting for the
				// next event.
				this.app_OnMouseEventRaised( app_.IsMouseControlShown );
			}
			catch (Exception ex)
			{
				// Removes every subscription made above so a failed activation leaves no handler
				// behind; removing a handler that was never added is a no-op for C# events.
				ErrorTrap.LogException(ex);
				Notify.NotifyClosed -= this.notifyMgr__NotifyClosed;
				app_.OnMouseEventRaised -= app_OnMouseEventRaised;
				if (recPlayer_ != null)
				{
					recPlayer_.ErrorStop -= this.onErrorStop;
					recPlayer_.DetachControlFrom(this);
					recPlayer_ = null;
				}

				throw ;
			}
		}

		public override void OnViewDeactivated()
		{
			Notify.NotifyClosed -= this.notifyMgr__NotifyClosed;

			posUpdateTimer_.Stop();

			app_.OnMouseEventRaised -= app_OnMouseEventRaised; 
			if (recPlayer_ != null)
			{
				// Fastやrewindを終了させる
				if (recPlayer_.PlayState == PlayState.FastForward || recPlayer_.PlayState == PlayState.Rewind)
					recPlayer_.PlayRate = 1;

				recPlayer_.ErrorStop -= this.onErrorStop;
				recPlayer_.DetachControlFrom(this);
				recPlayer_ = null;
			}

			if (dataCtrlBox_ != null)
				dataCtrlBox_.Hide();

			recCtrlBox_.Hide();
			base.OnViewDeactivated();
		}

		internal override bool IsPlayable
		{
			get
			{
				TVRecordPlayer player = app_.GetTVRecordPlayer(false);
				// True only when a player exists, it has a record, and that record's file is on
				// disk.
				return (player != null && player.PlayingRecord != null && File.Exists(player.PlayingRecord.FilePath));
			}
		}

		public void PlayRecord( RecordData recordData )
		{
			if (recordData == null)
				throw new ArgumentException();

			// Stays -1 if ShowNotify throws; the finally block hides whatever id it holds.
			int notifyID = -1;
			try {
				if (recPlayer_.PlayState != PlayState.Stopped)
					recPlayer_.Stop();

				this.recordData_ = recordData;
				this.dataRequested_ = false;
				notifyID = this.Notify.ShowNotify(NotifyType.Message, NotifyHideReason.User, P.Msg_RecordPlayerActivating, recordData_.Title);

				// The player is activated before the browser and playback start.
				if( recPlayer_.IsActive == false )
					recPlayer_.Activate();

				recPlayer_.ActivateBrowser();
				recPlayer_.PlayRecord(recordData_, 1, true);
				this.showProgramInfo();

				// サムネール作成
				ImageCacheState state;

				// A thumbnail is taken from position 0 only when the cache has none for this
				// record.
				state = ThumbnailCache.GetCacheState(recordData);
				if (state == ImageCacheState.NotExists)
				{
					Bitmap img = recPlayer_.GetPicture(0, ThumbnailCache.THUMBNAIL_SIZE);
					if (img != null)
						ThumbnailCache.SetImage(recordData, img);

					// If playback ended during the capture, the end-of-file or error handler
					// popped the view and deactivation cleared recPlayer_, so the duration cannot
					// be read.
					if (recPlayer_ == null)
						// 一瞬で終わってしまい、再生終了イベントが発生している
						return ;
				}
			}
			catch(Exception ex)
			{
				// The player is inactivated before the exception is rethrown; the finally block
				// still hides the activating notify.
				ErrorTrap.LogException(ex);
				if (recPlayer_ != null)
					recPlayer_.Inactivate();

				throw ;
			}
			finally
			{
				this.Notify.HideNotify(notifyID);
			}

			// 再生情報を読み込む
			long duration = recPlayer_.GetDuration();
			// Zero marks unusable contents; a negative value is clamped to 0 so the control box
			// gets a non-negative length.
			if (duration == 0L)
				throw new InvalidOperationException(P.Record_InvalidContents);
			if (duration < 0L)
				duration = 0L;

			this.recCtrlBox_.SetRecordDuration(duration);
			this.recCtrlBox_.SetVolume(recPlayer_.VolumeControl.Mute, recPlayer_.VolumeControl.Volume);

			// タイマ開始
			this.posUpdateTimer_.Start();
		}

		private void showProgramInfo()
		{
			try
			{
				// Errors are only logged so a missing programme info does not stop playback.
				TVEventInfo info;
				if ((info = recPlayer_.GetCurrentEventInfo()) != null)
					Notify.ShowProgramInfo(info);
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

		#region PSXDTV.Controls.DTVView オーバーライドメソッド (コマンド処理)

		/// <summary>
		/// Returns true when a command is handled. Hide clears notifies but returns false.
		/// RecorderNotRunningException and InvalidOperationException become error notifies, other
		/// exceptions are logged, and all three return false.
		/// </summary>
		public override bool OnPSCommand(PSCommands cmd)
		{
			try
			{
				// The range test assumes UserPreset1 to UserPreset12 are consecutive enum values.
				if (PSCommands.UserPreset1 <= cmd && cmd <= PSCommands.UserPreset12)
				{
					// User presets 1 to 12 map in order onto keys Num_1 to Num_12, so UserPreset3
					// sends Num_3.
					TVKey key = (TVKey)(TVKey.Num_1 + (cmd - PSCommands.UserPreset1));
					this.recPlayer_.RaiseBrowserKeyEvent(key);
					return true;
				}

				switch(cmd)
				{
				case PSCommands.VolumeUp: recPlayer_.VolumeControl.Up(); return true;
				case PSCommands.VolumeDown: recPlayer_.VolumeControl.Down(); return true;
				case PSCommands.VolumeMute: recPlayer_.VolumeControl.Mute = !recPlayer_.VolumeControl.Mute; return true;
				case PSCommands.Display:
				case PSCommands.Return:
					// Shows programme, volume, audio and language info plus the current play
					// state.
					TVLib.ShowPlayingInfo(Notify, recPlayer_, TVInfo.CurrentProgram | TVInfo.Volume | TVInfo.Audio | TVInfo.Language);
					eventReceiver_.ShowPlayStateNotify(recPlayer_.PlayState, recPlayer_.PlayRate);
					return true;
				// Rewind and Replay seek back 10 s, Skip and Forward seek 30 s ahead; rate
				// scanning is on FastForward and Rewind2.
				case PSCommands.Rewind:
				case PSCommands.Replay:
					this.cmdBack10sec();
					return true;
				case PSCommands.Skip:
				case PSCommands.Forward:
					this.cmdAppend30sec();
					return true;
				case PSCommands.Audio:
					this.recPlayer_.ToggleAudio();
					return true;
				case PSCommands.Caption:
					this.recPlayer_.ToggleCaption();
					return true;
				case PSCommands.Data:
					this.cmdDataBroadcast();
					return true;

				case PSCommands.Left: recPlayer_.RaiseBrowserKeyEvent(TVKey.Left); return true;
				case PSCommands.Up: recPlayer_.RaiseBrowserKeyEvent(TVKey.Up); return true;
				case PSCommands.Right: recPlayer_.RaiseBrowserKeyEvent(TVKey.Right); return true;
				case PSCommands.Down: recPlayer_.RaiseBrowserKeyEvent(TVKey.Down); return true;
				case PSCommands.Enter: recPlayer_.RaiseBrowserKeyEvent(TVKey.Enter); return true;
				case PSCommands.BmlPad_Back: recPlayer_.RaiseBrowserKeyEvent(TVKey.Back); return true;

				case PSCommands.Teletext: recPlayer_.RaiseBrowserKeyEvent(TVKey.Back); return true;
				case PSCommands.Blue: recPlayer_.RaiseBrowserKeyEvent(TVKey.ColorBlue); return true;
				case PSCommands.Green: recPlayer_.RaiseBrowserKeyEvent(TVKey.ColorGreen); return true;
				case PSCommands.Red: recPlayer_.RaiseBrowserKeyEvent(TVKey.ColorRed); return true;
				case PSCommands.Yellow: recPlayer_.RaiseBrowserKeyEvent(TVKey.ColorYellow); return true;

				case PSCommands.Play: this.cmdPlayPause(); return true;
				case PSCommands.FastForward: this.cmdFastForward(); return true;
				case PSCommands.Rewind2: this.cmdRewind(); return true;
				case PSCommands.Stop: this.cmdStop(); return true;

				case PSCommands.Menu: this.showMenu(); return true;
				
				case PSCommands.Hide:
					Notify.HideAllNotify();
					return false;
				}
			}
			catch (RecorderNotRunningException)
			{
				this.Notify.ShowNotify(NotifyType.Error, P.ErrTitle_RecorderNotRunning, null);
			}
			catch (InvalidOperationException)
			{
				this.Notify.ShowNotify(NotifyType.Error, P.ErrTitle_InvalidOperation, null);
			}
			catch(Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
			return false;
		}

		/// <summary>
		/// Acts on the player's collection state. Inactive starts the browser, then the state is
		/// read again below. Stopped sends the Data key and shows the collecting notify. Completed
		/// sends the Data key to open the screen at once. Any other state marks the request and
		/// shows the notify so onBmlDataCollectionChanged opens the screen on completion.
		/// OnPSCommand ignores the result.
		/// </summary>
		private bool cmdDataBroadcast()
		{
			if (BuildOptions.SupportDataBroadcast)
			{
				// ブラウザが起動していないので起動する
				if (recPlayer_.DataCollectionState == DataCollectionStateType.Inactive)
				{
					dataRequested_ = true;

					try
					{
						// The lock is a counter; the finally block undoes this increment even if
						// ActivateBrowser throws.
						this.eventReceiver_.LockPlayStateNotify(true);

						//
						// ブラウザを起動するときに再生位置を別の場所に変更する場合があるため
						// 通知させないように制御する。
						//
						if (recPlayer_.ActivateBrowser() == false)
							dataRequested_ = false;
					}
					finally
					{
						this.eventReceiver_.LockPlayStateNotify(false);
					}
				}

				// Read again after the Inactive branch, so a browser that started falls through to
				// one of the branches here.
				if (recPlayer_.DataCollectionState == DataCollectionStateType.Stopped)
				{
					if (recPlayer_.RaiseBrowserKeyEvent(TVKey.Data))
					{
						dataRequested_ = true;
						dataCollectionNotifyId_ = this.Notify.ShowNotify(WellKnownNotifyID.BmlDataCollection, P.BmlDataCollectionStarted);
						return true;
					}
				}
				else if (recPlayer_.DataCollectionState == DataCollectionStateType.Completed)
				{
					if (recPlayer_.RaiseBrowserKeyEvent(TVKey.Data))
					{
						dataRequested_ = false;
						return true;
					}
				}
				else
				{
					dataRequested_ = true;
					dataCollectionNotifyId_ = this.Notify.ShowNotify(WellKnownNotifyID.BmlDataCollection, P.BmlDataCollectionStarted);
				}
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Positions are in milliseconds and clamped at 0: 65000 becomes 55000, 7000 becomes 0.
		/// </summary>
		private void cmdBack10sec()
		{
			if (recPlayer_.PlayState != PlayState.Stopped)
			{
				long pos = recPlayer_.GetPlayPosition();
				SetPlayPosition((int)Math.Max(0, (pos - 10 * 1000)));
			}
		}

		/// <summary>
		/// Clamped to the duration: position 100000 with duration 120000 gives min(130000, 120000)
		/// = 120000.
		/// </summary>
		private void cmdAppend30sec()
		{
			if (recPlayer_.PlayState != PlayState.Stopped)
			{
				long pos = recPlayer_.GetPlayPosition();
				long dur = recPlayer_.GetDuration();
				SetPlayPosition((int)Math.Min(pos + 30 * 1000, dur));
			}
		}

		/// <summary>
		/// From Stopped it restarts the current record at rate 1. Rate 1 pauses to rate 0, and any
		/// other rate (paused, fast forward, reverse) returns to 1.
		/// </summary>
		private void cmdPlayPause()
		{
			if (recPlayer_.PlayState == PlayState.Stopped)
			{
				dataRequested_ = false;
				recPlayer_.PlayRecord( recPlayer_.PlayingRecord, 1, true);
				return ;
			}

			if (recPlayer_.PlayRate == 1)
			{
				// 一時停止
				recPlayer_.PlayRate = 0;
			}
			else 
			{
				recPlayer_.PlayRate = 1;
			}
		}

		/// <summary>
		/// Steps the rate up by one while above 1 and below the maximum; normal, paused, reverse or
		/// maximum rate goes to 2, so repeated presses run 2, 3 up to MaxPlayRate and then back to
		/// 2.
		/// </summary>
		private void cmdFastForward()
		{
			if (BuildOptions.SupportFfRew == false)
				return;

			// The comparison relies on PlayState values past Stopped meaning active playback.
			if (recPlayer_.PlayState > PlayState.Stopped)
			{
				if ((recPlayer_.PlayRate > 1) && (recPlayer_.PlayRate != recPlayer_.MaxPlayRate))
				{
					recPlayer_.PlayRate++;
				}
				else
				{
					// 2倍速
					recPlayer_.PlayRate = 2;
				}
			}
		}

		/// <summary>
		/// Mirrors cmdFastForward: -1, -2 down to MinPlayRate, then back to -1; any non-negative
		/// rate goes to -1.
		/// </summary>
		private void cmdRewind()
		{
			if (BuildOptions.SupportFfRew == false)
				return;

			if (recPlayer_.PlayState > PlayState.Stopped)
			{
				if ((recPlayer_.PlayRate < 0) && (recPlayer_.PlayRate != recPlayer_.MinPlayRate))
				{
					recPlayer_.PlayRate--;
				}
				else
				{
					// 逆再生
					recPlayer_.PlayRate = -1;
				}
			}
		}

		/// <summary>
		/// The view is popped even when playback was already stopped.
		/// </summary>
		private void cmdStop()
		{
			if (recPlayer_.PlayState > PlayState.Stopped)
				recPlayer_.Stop();

			app_.PopView();
		}

		private void notifyMgr__NotifyClosed(object sender, EventArgs e)
		{
			// Redraws the paused frame after a notify closes.
			if (recPlayer_.PlayState == PlayState.Paused)
				recPlayer_.Repaint();
		}

		/// <summary>
		/// On show, the control box appears only if the data panel is not visible and the box fits
		/// the view width, and the cursor returns. On hide, the box is hidden and, while playing,
		/// the frame is redrawn and the cursor cleared.
		/// </summary>
		private void app_OnMouseEventRaised( bool show )
		{
			if (show)
			{
				if( dataCtrlBox_ == null || !dataCtrlBox_.Visible )
				{
					if (recCtrlBox_.Width <= Width)
					{
						recCtrlBox_.Visible = true;
						recCtrlBox_.BringToFront();

						// Visibleがfalseになってから再度表示したときに文字ずれが起こるのを防ぐ。
						recCtrlBox_.Refresh();
					}
				}
				
				recPlayer_.PlayerView.Cursor = Cursors.Default;
			}
			else
			{
				recCtrlBox_.Visible = false;

				if (recPlayer_.IsPlaying)
				{
					this.recPlayer_.Repaint();
					recPlayer_.PlayerView.Cursor = null;
				}
			}
		}

		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			this.updateBounds ();
		}
		
		private void updateBounds()
		{
			if (recCtrlBox_ != null)
			{
				// Centred and bottom-aligned: a 613-wide view with a 413-wide box puts it at x =
				// 100.
				recCtrlBox_.Location = new Point( (this.Width - recCtrlBox_.Width) / 2, this.Height - recCtrlBox_.Height);

				// Hidden when too narrow; only the mouse handler shows it again.
				if (Width < recCtrlBox_.Width)
					recCtrlBox_.Visible = false;
			}

			// ダイアログ表示中にサイズ変更された場合に対応する
			if (dataCtrlBox_ != null && dataCtrlBox_.Visible)
				dataCtrlBox_.ClipBounds();
		}

		internal void ShowDataControlPanel()
		{
			if (BuildOptions.SupportDataBroadcast)
			{
				// The record control box is hidden first so the two panels do not overlap.
				recCtrlBox_.Visible = false;
				dataCtrlBox_.ShowControl();
			}
		}
		
		internal void SetPlayPosition( long msecPos )
		{
			try
			{
				// Seek failures are logged and not rethrown, so a bad seek from a command does not
				// reach OnPSCommand.
				recPlayer_.SetPlayPosition(msecPos);
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

		internal void SetVolume(int vol)
		{
			try
			{
				recPlayer_.VolumeControl.Volume = vol;
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

		private void onVolumeChanged(bool mute, int volume)
		{
			try
			{
				// Mute and volume are read back from the player, not taken from the parameters.
				recCtrlBox_.SetVolume(recPlayer_.VolumeControl.Mute, recPlayer_.VolumeControl.Volume);
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

		private void onPlayStateChanged( PlayState state, int rate )
		{
			recCtrlBox_.SetPlayState(state, rate);
			// Any state past Stopped, pause included, polls the position every 500 ms; Stopped
			// ends polling.
			if (state > PlayState.Stopped)
			{
				posUpdateTimer_.Interval = 500;
				posUpdateTimer_.Start();
			}
			else
			{
				posUpdateTimer_.Stop();
			}
		}

		private void onEndOfFile()
		{
			try
			{
				//再生終了
				app_.PopView();
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

		private void posUpdateTimer__Tick(object sender, EventArgs e)
		{
			updatePlayingPos();
		}

		private void updatePlayingPos()
		{
			try
			{
				long pos = recPlayer_.GetPlayPosition();
				recCtrlBox_.SetPlayingPos(pos);
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
				// Stops the timer so one failure is not logged again on every tick.
				posUpdateTimer_.Stop();
			}
		}

		private void showMenu()
		{
			List<PSMenuItem> menu = new List<PSMenuItem>();

			// The four player items are enabled only while playing; Close has no handler.
			bool playingMode = recPlayer_.IsPlaying;
			menu.AddRange(new PSMenuItem[]{
				new PSMenuItem { Text = P.MenuLive_ProgramInfo,   Click = (sender, args) => showRecordDetailDialog (), Enable = playingMode },
				new PSMenuItem { Text = P.MenuLive_ToggleVideo,   Click = (sender, args) => recPlayer_.ToggleVideo (), Enable = playingMode },
				new PSMenuItem { Text = P.MenuLive_ToggleAudio,   Click = (sender, args) => recPlayer_.ToggleAudio (), Enable = playingMode },
				new PSMenuItem { Text = P.MenuLive_ToggleCaption, Click = (sender, args) => recPlayer_.ToggleCaption (), Enable = playingMode },
			});

			menu.Add(PSMenuItem.Separator);

			menu.Add(new PSMenuItem(P.Menu_Close, null));

			app_.ShowMenu(menu.ToArray());
		}

		private void showRecordDetailDialog()
		{
			try
			{
				// Shows nothing unless PlayRecord set recordData_; errors go to ExceptionMessage
				// rather than the log.
				if( recordData_ != null )
				{
					RecordDetailDialog dialog = new RecordDetailDialog( app_.DataAccess, recordData_, false, false);
					dialog.ShowDialog (app_.MainForm);
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void toggleAudio()
		{
			try
			{
				recPlayer_.ToggleAudio();
			}
			catch (Exception ex)
			{
				ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void toggleCaption()
		{
			try
			{
				recPlayer_.ToggleCaption();
			}
			catch (Exception ex)
			{
				ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void onReserveStart(uint recorderId, ReserveStartData rd)
		{
			// When playback during recording is unsupported, a starting reservation pops this view
			// if it is active and then tells the user why.
			if (BuildOptions.SupportRecordplayInRecording == false)
			{
				if (app_.IsActiveView(this))
				{
					app_.PopView();
					MessageDialog.Show(P.ViewChangedByReserveStart, P.AppName, MessageBoxIcon.Information);
				}
			}
		}

		private void onBmlDataCollectionChanged(DataCollectionStateType state)
		{
			// Collecting shows the notify only on request. Completed or Stopped acts only if a
			// notify is shown: it is hidden and, when requested, the request is cleared; only
			// Completed also presses Data. For example, Data pressed while Collecting sets the
			// request, and on Completed the notify hides and the data screen opens.
			switch (state)
			{
				case DataCollectionStateType.Collecting:
					if (this.dataRequested_)
						dataCollectionNotifyId_ = Notify.ShowNotify(WellKnownNotifyID.BmlDataCollection, P.BmlDataCollectionStarted);
					break;
				case DataCollectionStateType.Completed:
				case DataCollectionStateType.Stopped:
					if (this.dataCollectionNotifyId_ != -1)
					{
						this.Notify.HideNotify(this.dataCollectionNotifyId_);
						dataCollectionNotifyId_ = -1;

						if (dataRequested_)
						{
							this.dataRequested_ = false;
							if (state == DataCollectionStateType.Completed)
								this.recPlayer_.RaiseBrowserKeyEvent(TVKey.Data);
						}
					}
					break;
			}
		}

		private void onErrorStop(object sender, DTVErrorEventArgs<ErrorStopReason> e)
		{
			try
			{
				//再生終了
				app_.PopView();
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
		}

        #region EventReceiver クラス

        /// <summary>
        /// Each override calls the base notifier first, then the view's matching handler.
        /// </summary>
        private class EventReceiver : DTVEventNotifier
        {
            RecordPlayView view_;
            /// <summary>
            /// Counter set by LockPlayStateNotify; while nonzero the base play-state notify is
            /// suppressed.
            /// </summary>
            int playStateNotifyLock_;

            internal EventReceiver(RecordPlayView view)
                : base(view.app_, view.Notify)
            {
                view_ = view;
            }

            internal void LockPlayStateNotify(bool lockNotify)
            {
                // Each call with true must be paired with a call with false; the counter lets
                // locks nest.
                playStateNotifyLock_ += (lockNotify) ? 1 : -1;
            }

            #region DTVEventNotifier オーバーライドメソッド

            internal override void OnVolumeChanged(bool mute, int volume)
            {
                base.OnVolumeChanged(mute, volume);
                view_.onVolumeChanged(mute, volume);
            }

            internal override void OnPlayStateChanged(PlayState state, int rate)
            {
                if (this.playStateNotifyLock_ == 0)
                    base.OnPlayStateChanged(state, rate);

                // Runs even while locked, so the control box and position timer follow every state
                // change.
                view_.onPlayStateChanged(state, rate);
            }

            internal override void OnEndOfFile()
            {
                base.OnEndOfFile();
                view_.onEndOfFile();
            }

            internal override void OnReserveStart(uint recorderId, ReserveStartData rd)
            {
                base.OnReserveStart(recorderId, rd);
                view_.onReserveStart(recorderId, rd); //自動録画中だった場合は終了
            }

            internal override void OnBMLDateCollectionStateChanged(uint recorderId, DataCollectionStateType state)
            {
                base.OnBMLDateCollectionStateChanged(recorderId, state);
                view_.onBmlDataCollectionChanged(state);
            }

            #endregion
        }
        #endregion
	}
}
