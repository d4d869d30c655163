/*
 * Drives a live-TV control panel with timeshift support. The host view pushes channel, recording,
 * playback, position and volume state in through the override methods, and these set button
 * states, the time label and the seek bar. User input goes back out two ways: command buttons
 * forward their command to the app's RaiseCommand, while the volume, seek and skip controls call
 * the view directly. playState_ picks the time label format, and the last-shown durations let
 * repeated position updates skip redrawing. Each event handler logs exceptions instead of letting
 * them escape.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.LiveView
{
	/// <summary>
	/// TVLiveViewのコントロール部Timeshift拡張付き。
	/// </summary>
	class TVLiveControlBoxWithTimeshift : TVLiveControlBox
	{
#region 内部フィールド（UI関係）

		/// <summary>
		/// Index i holds the button for channel i + 1, so channels 1 to 12 map to indices 0 to 11.
		/// </summary>
		PSCommandImageCheckButton[] numberButtons_;

#endregion

#region 内部フィールド

		TVLiveView	view_;
		IDTVApp		app_;
		/// <summary>
		/// Last volume pushed in by SetVolume; volumeBar_ValueChanged compares against it so a
		/// programmatic slider change is not sent back to the view.
		/// </summary>
		int			curVolume_;
		PlayState	playState_;
		/// <summary>
		/// These hold the values the time label last showed; TimeSpan.MaxValue means nothing
		/// matches yet, so the next SetRecPosition call always redraws.
		/// </summary>
		TimeSpan	lastRecDur_;
		TimeSpan	lastPlayTime_;

#endregion

#region Winフォーム デザイナで生成されたコード

		System.ComponentModel.IContainer components;

		PSCommandImageCheckButton ch1Button;
		PSCommandImageCheckButton ch2Button;
		PSCommandImageCheckButton ch3Button;
		PSCommandImageCheckButton ch4Button;
		PSCommandImageCheckButton ch5Button;
		PSCommandImageCheckButton ch6Button;
		PSCommandImageCheckButton ch7Button;
		PSCommandImageCheckButton ch8Button;
		PSCommandImageCheckButton ch9Button;
		PSCommandImageCheckButton ch10Button;
		PSCommandImageCheckButton ch11Button;
		PSCommandImageCheckButton ch12Button;
		PSCommandImageButton      chUpButton;
		PSCommandImageButton      chDownButton;
		PSCommandImageCheckButton recButton;
		PSCommandImageCheckButton rewButton;
		PSCommandImageCheckButton playButton;
		PSCommandImageCheckButton ffButton;
		PSCommandImageCheckButton muteButton;
		PSImageButton			  cmBackButton;
		PSImageButton			  cmSkipButton;
		RecSeekBar				  recSeekBar;
		PSCommandImageButton	  stopButton;
		PSImageButton			  showRCButton;
		PSSliderBar				  volumeBar;
		PSLabel					  timeLabel;

		internal TVLiveControlBoxWithTimeshift()
		{
			InitializeComponent();
			// InitializeComponent must run first, because the channel button fields are null until
			// it creates them.
			this.numberButtons_ = new PSCommandImageCheckButton[] {
				this.ch1Button,
				this.ch2Button,
				this.ch3Button,
				this.ch4Button,
				this.ch5Button,
				this.ch6Button,
				this.ch7Button,
				this.ch8Button,
				this.ch9Button,
				this.ch10Button,
				this.ch11Button,
				this.ch12Button
			};
		}

		/// <summary>
		/// Chains to the parameterless constructor so the designer controls exist before they are
		/// configured here.
		/// </summary>
		internal TVLiveControlBoxWithTimeshift(TVLiveView view, IDTVApp app) : this()
		{
			this.EnableParentPainting();

			view_ = view;
			app_  = app;
			curVolume_ = 0;

			this.volumeBar.Minimum = VolumeControl.MinVolume;
			this.volumeBar.Maximum = VolumeControl.MaxVolume;
			this.volumeBar.Value   = 0;

			// When fast-forward and rewind are not supported, SetPlayState also keeps these
			// buttons disabled.
			if (!BuildOptions.SupportFfRew) {
				this.rewButton.Visible = false;
				this.ffButton. Visible = false;
			}

			this.showRCButton.Visible =
				BuildOptions.SupportDataBroadcast;
		}
#endregion


#region 外部搭載用イベント

		/// <summary>
		/// チャンネル変更時の処理。
		/// </summary>
		/// <param name="ch">新たに設定されたチャンネル。</param>
		internal override void OnChannelChanged(int ch)
		{
			// A channel from 1 to 12 checks exactly one button; any other value, such as 0,
			// unchecks all of them.
			for (int i = 0; i < this.numberButtons_.Length; ++i)
				this.numberButtons_[i].Checked = (i == ch - 1);

			// Clears the seek bar so the previous channel's recording length is not shown.
			this.recSeekBar.Duration = 0;
		}

		internal override void OnRecStateChanged(RecordingMode recMode, bool canTimeshift)
		{
			bool recording = recMode != RecordingMode.None;

			using (WindowUpdateLock l = new WindowUpdateLock(this)) {
				this.playButton.Enabled = canTimeshift;
				this.recButton .Checked = recording;
				// Recording cannot be toggled from here while the mode is Reserve.
				this.recButton .Enabled = (recMode != RecordingMode.Reserve);

				// Runs only when a user recording starts while the label is hidden; the MaxValue
				// values force the next SetRecPosition call to redraw the label.
				if (recMode == RecordingMode.User &&
					this.timeLabel.Visible == false)
				{
					this.lastRecDur_  = TimeSpan.MaxValue;
					this.lastPlayTime_= TimeSpan.MaxValue;
					this.timeLabel.Text = "0:00:00";
					this.timeLabel.Visible = canTimeshift;
				}
			}
		}

		internal override void SetPlayState(PlayState state, int rate)
		{
			using (WindowUpdateLock l = new WindowUpdateLock(this)) {
				this.stopButton.Enabled = (state != PlayState.Stopped);

				this.rewButton.Enabled = BuildOptions.SupportFfRew &&
					(state != PlayState.Stopped);
				this.ffButton.Enabled  = BuildOptions.SupportFfRew &&
					(state != PlayState.Stopped);
				this.cmSkipButton.Enabled = (state == PlayState.Playing || state == PlayState.ChasePlaying || state == PlayState.Paused);
				this.cmBackButton.Enabled = (state == PlayState.Playing || state == PlayState.ChasePlaying || state == PlayState.Paused);

				// Stopped also counts as checked here, together with both playing states.
				this.playButton.Checked = (state == PlayState.Stopped ||
					                       state == PlayState.Playing ||
					                       state == PlayState.ChasePlaying);
				this.rewButton .Checked = (state == PlayState.Rewind);
				this.ffButton  .Checked = (state == PlayState.FastForward);
				this.playState_ = state;

				// Clears stale text before a hidden label is shown.
				if (this.timeLabel.Visible == false) {
					this.timeLabel.Text = "";
				}
				this.timeLabel.Visible  = true;
			}
		}

		internal override void SetRecPosition(TimeSpan recDur, TimeSpan playTime)
		{
			// When stopped, only the recorded length is shown, so 1h 2m 3s gives " 1:02:03".
			// Resetting lastPlayTime_ makes the first update after playback starts redraw.
			if (this.playState_ == PlayState.Stopped) {
				if (recDur == lastRecDur_)
					return;
				lastRecDur_ = recDur;
				lastPlayTime_ = TimeSpan.MaxValue;
				this.timeLabel.Text = string.Format(
					"{0,2}:{1:D2}:{2:D2}",
					recDur.Hours, recDur.Minutes, recDur.Seconds
					);
			}
			else {
				// While playing, the label shows play time / length, so 5m 10s of 1h gives "
				// 0:05:10/ 1:00:00".
				if (recDur == lastRecDur_ && playTime == lastPlayTime_)
					return;
				lastRecDur_ = recDur;
				lastPlayTime_ = playTime;

				this.timeLabel.Text = string.Format(
					"{0,2}:{1:D2}:{2:D2}/{3,2}:{4:D2}:{5:D2}",
					playTime.Hours, playTime.Minutes, playTime.Seconds,
					recDur.Hours, recDur.Minutes, recDur.Seconds
					);
			}
			// The seek bar works in milliseconds and is disabled until something has been
			// recorded.
			this.recSeekBar.Enabled = (recDur.Ticks > 0);
			this.recSeekBar.Duration = (long) recDur.TotalMilliseconds;
			this.recSeekBar.Position = (long) playTime.TotalMilliseconds;

			// 他のスレッドで実行されているときでも、更新がすぐ反映されるため。
			this.Invalidate();
		}

		internal override void SetVolume(bool mute, int vol)
		{
			// Stored before Value is set, so the ValueChanged handler sees a match and does not
			// echo the change to the view.
			this.curVolume_ = vol;

			this.volumeBar.Value = vol;
			this.volumeBar.SoftDisable = mute;
			this.muteButton.Checked = mute;
		}

		protected override void SetServiceName(int ch, string svcName)
		{
			// ch is 1-based, so channel 1 uses index 0.
			if (BuildOptions.SupportServiceTooltip)
				this.numberButtons_[ch  - 1].ToolTipText = svcName;
		}
#endregion

#region コントロールボタンのイベント

		/// <summary>
		/// Shared handler for every command button; it hands the button's command to the app.
		/// </summary>
		private void PSCommandEventRaised(object sender, PSCommandEventArgs arg)
		{
			try {
				this.app_.RaiseCommand(arg.Command);
			}
			catch (Exception e) {
				Util.ErrorTrap.LogException(e);
			}
		}

		#region 音量変更
		private void volumeBar_ValueChanged(object sender, EventArgs e)
		{
			try {
				if (this.volumeBar.Value != this.curVolume_)
					view_.SetVolume(this.volumeBar.Value);
			}
			catch (Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}
		}
		#endregion

		#region 頭出し（コマーシャル飛ばし）
		private void cmBackButton_Click(object sender, EventArgs e)
		{
			try {
				// Steps back 10 s and clamps at zero, so a position of 4000 ms gives -6000, which
				// becomes 0.
				TimeSpan pos = TimeSpan.FromMilliseconds(recSeekBar.Position - 10 * 1000);
				if (pos < TimeSpan.Zero)
				{
					pos = TimeSpan.Zero;
				}
				view_.SetPlayPosition(pos);
			}
			catch (Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}
		}

		private void cmSkipButton_Click(object sender, EventArgs e)
		{
			try {
				// Skips 30 s and clamps at the recorded length, so a position of 50000 ms in a
				// 60000 ms recording gives 80000, which becomes 60000.
				TimeSpan pos = TimeSpan.FromMilliseconds(recSeekBar.Position + 30 * 1000);
				TimeSpan end = TimeSpan.FromMilliseconds(recSeekBar.Duration);
				if(pos > end)
				{
					pos = end;
				}
				view_.SetPlayPosition(pos);
			}
			catch (Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}
		}
#endregion

		#region 録画位置シーク
		private void recSeekBar_SeekRequest(object sender, int time)
		{
			try {
				// The seek bar reports the target time in milliseconds.
				this.view_.SetPlayPosition(TimeSpan.FromMilliseconds(time));
			}
			catch (Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}

		}
		#endregion

		#region データ放送コントロールパネル
		private void showRCButton_Click(object sender, EventArgs e)
		{
			try {
				this.view_.ShowDataControlPanel();
			}
			catch (Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}
		}
		#endregion
#endregion

#region Winフォーム デザイナで生成されたコード
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナでサポートに必要なメソッド - この部分のコード

		/// <summary>
		/// コンポーネント デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容を、コード エディタで変更しないでください。
		/// </summary>
		void InitializeComponent()
		{
			this.recSeekBar			= new RecSeekBar();
			this.muteButton			= new PSCommandImageCheckButton();
			this.ffButton			= new PSCommandImageCheckButton();
			this.stopButton			= new PSCommandImageButton();
			this.playButton			= new PSCommandImageCheckButton();
			this.showRCButton		= new PSImageButton();
			this.rewButton			= new PSCommandImageCheckButton();
			this.recButton			= new PSCommandImageCheckButton();
			this.chDownButton		= new PSCommandImageButton();
			this.ch12Button			= new PSCommandImageCheckButton();
			this.chUpButton			= new PSCommandImageButton();
			this.ch6Button			= new PSCommandImageCheckButton();
			this.ch11Button			= new PSCommandImageCheckButton();
			this.ch5Button			= new PSCommandImageCheckButton();
			this.ch10Button			= new PSCommandImageCheckButton();
			this.ch4Button			= new PSCommandImageCheckButton();
			this.ch9Button			= new PSCommandImageCheckButton();
			this.ch3Button			= new PSCommandImageCheckButton();
			this.ch8Button			= new PSCommandImageCheckButton();
			this.ch2Button			= new PSCommandImageCheckButton();
			this.ch7Button			= new PSCommandImageCheckButton();
			this.ch1Button			= new PSCommandImageCheckButton();
			this.timeLabel			= new PSLabel();
			this.volumeBar			= new PSSliderBar();
			this.cmSkipButton		= new PSImageButton();
			this.cmBackButton		= new PSImageButton();
			this.SuspendLayout();
			// 
			// recSeekBar
			// 
			this.recSeekBar.Duration	  = 0L;
			this.recSeekBar.Font		  = new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.recSeekBar.Location	  = new System.Drawing.Point(199, 32);
			this.recSeekBar.MinimumDuration = 60000L;
			this.recSeekBar.Name		  = "recSeekBar";
			this.recSeekBar.Position	  = 0L;
			this.recSeekBar.Selectable	  = false;
			this.recSeekBar.Size		  = new System.Drawing.Size(289, 20);
			this.recSeekBar.TabIndex	  = 4;
			this.recSeekBar.SeekRequest	 += new daldenia.PSXDTV.Controls.SeekRequestHandler(this.recSeekBar_SeekRequest);
			// 
			// muteButton
			// 
			this.muteButton.Command			= PSCommands.ToggleMute;
			this.muteButton.Font			= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.muteButton.Location		= new System.Drawing.Point(326, 6);
			this.muteButton.Name			= "muteButton";
			this.muteButton.NoResize		= true;
			this.muteButton.ResourceName	= "LiveCtrlBox/muteButton";
			this.muteButton.Selectable		= false;
			this.muteButton.Size			= new System.Drawing.Size(40, 24);
			this.muteButton.TabIndex		= 0;
			this.muteButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ffButton
			// 
			this.ffButton.Command			= PSCommands.FastForward;
			this.ffButton.Enabled			= false;
			this.ffButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ffButton.Location			= new System.Drawing.Point(366, 54);
			this.ffButton.Name				= "ffButton";
			this.ffButton.NoResize			= true;
			this.ffButton.ResourceName		= "LiveCtrlBox/ffButton";
			this.ffButton.Selectable		= false;
			this.ffButton.Size				= new System.Drawing.Size(40, 24);
			this.ffButton.TabIndex			= 0;
			this.ffButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// stopButton
			// 
			this.stopButton.Command				= PSCommands.Stop;
			this.stopButton.Enabled				= false;
			this.stopButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.stopButton.Location			= new System.Drawing.Point(284, 54);
			this.stopButton.Name				= "stopButton";
			this.stopButton.NoResize			= true;
			this.stopButton.ResourceName		= "LiveCtrlBox/stopButton";
			this.stopButton.Selectable			= false;
			this.stopButton.Size				= new System.Drawing.Size(40, 24);
			this.stopButton.TabIndex			= 0;
			this.stopButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// playButton
			// 
			this.playButton.Command				= PSCommands.Play;
			this.playButton.Enabled				= false;
			this.playButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.playButton.Location			= new System.Drawing.Point(244, 54);
			this.playButton.Name				= "playButton";
			this.playButton.NoResize			= true;
			this.playButton.ResourceName		= "LiveCtrlBox/playButton";
			this.playButton.Selectable			= false;
			this.playButton.Size				= new System.Drawing.Size(40, 24);
			this.playButton.TabIndex			= 0;
			this.playButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// showRCButton
			// 
			this.showRCButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.showRCButton.Location			= new System.Drawing.Point(448, 6);
			this.showRCButton.Name				= "showRCButton";
			this.showRCButton.NoResize			= true;
			this.showRCButton.ResourceName		= "LiveCtrlBox/showRCButton";
			this.showRCButton.Selectable		= false;
			this.showRCButton.Size				= new System.Drawing.Size(40, 24);
			this.showRCButton.TabIndex			= 0;
			this.showRCButton.Click += new System.EventHandler(this.showRCButton_Click);
			// 
			// rewButton
			// 
			this.rewButton.Command				= PSCommands.Rewind;
			this.rewButton.Enabled				= false;
			this.rewButton.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.rewButton.Location				= new System.Drawing.Point(326, 54);
			this.rewButton.Name					= "rewButton";
			this.rewButton.NoResize				= true;
			this.rewButton.ResourceName			= "LiveCtrlBox/rewButton";
			this.rewButton.Selectable			= false;
			this.rewButton.Size					= new System.Drawing.Size(40, 24);
			this.rewButton.TabIndex				= 0;
			this.rewButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// recButton
			// 
			this.recButton.Command				= PSCommands.ToggleRec;
			this.recButton.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.recButton.Location				= new System.Drawing.Point(202, 54);
			this.recButton.Name					= "recButton";
			this.recButton.NoResize				= true;
			this.recButton.ResourceName			= "LiveCtrlBox/recButton";
			this.recButton.Selectable			= false;
			this.recButton.Size					= new System.Drawing.Size(40, 24);
			this.recButton.TabIndex				= 0;
			this.recButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// chDownButton
			// 
			this.chDownButton.Command			= PSCommands.ChDown;
			this.chDownButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.chDownButton.Location			= new System.Drawing.Point(8, 42);
			this.chDownButton.Name				= "chDownButton";
			this.chDownButton.NoResize			= true;
			this.chDownButton.ResourceName		= "LiveCtrlBox/chDownButton";
			this.chDownButton.Selectable		= false;
			this.chDownButton.Size				= new System.Drawing.Size(34, 36);
			this.chDownButton.TabIndex			= 0;
			this.chDownButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch12Button
			// 
			this.ch12Button.Command				= PSCommands.Number12;
			this.ch12Button.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch12Button.Location			= new System.Drawing.Point(158, 54);
			this.ch12Button.Name				= "ch12Button";
			this.ch12Button.NoResize			= true;
			this.ch12Button.ResourceName		= "LiveCtrlBox/ch12Button";
			this.ch12Button.Selectable			= false;
			this.ch12Button.Size				= new System.Drawing.Size(38, 24);
			this.ch12Button.TabIndex			= 0;
			this.ch12Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// chUpButton
			// 
			this.chUpButton.Command				= PSCommands.ChUp;
			this.chUpButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.chUpButton.Location			= new System.Drawing.Point(8, 6);
			this.chUpButton.Name				= "chUpButton";
			this.chUpButton.NoResize			= true;
			this.chUpButton.ResourceName		= "LiveCtrlBox/chUpButton";
			this.chUpButton.Selectable			= false;
			this.chUpButton.Size				= new System.Drawing.Size(34, 36);
			this.chUpButton.TabIndex			= 0;
			this.chUpButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch6Button
			// 
			this.ch6Button.Command				= PSCommands.Number6;
			this.ch6Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch6Button.Location				= new System.Drawing.Point(82, 30);
			this.ch6Button.Name					= "ch6Button";
			this.ch6Button.NoResize				= true;
			this.ch6Button.ResourceName			= "LiveCtrlBox/ch6Button";
			this.ch6Button.Selectable			= false;
			this.ch6Button.Size					= new System.Drawing.Size(38, 24);
			this.ch6Button.TabIndex				= 0;
			this.ch6Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch11Button
			// 
			this.ch11Button.Command				= PSCommands.Number11;
			this.ch11Button.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch11Button.Location			= new System.Drawing.Point(120, 54);
			this.ch11Button.Name				= "ch11Button";
			this.ch11Button.NoResize			= true;
			this.ch11Button.ResourceName		= "LiveCtrlBox/ch11Button";
			this.ch11Button.Selectable			= false;
			this.ch11Button.Size				= new System.Drawing.Size(38, 24);
			this.ch11Button.TabIndex			= 0;
			this.ch11Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch5Button
			// 
			this.ch5Button.Command				= PSCommands.Number5;
			this.ch5Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch5Button.Location				= new System.Drawing.Point(44, 30);
			this.ch5Button.Name					= "ch5Button";
			this.ch5Button.NoResize				= true;
			this.ch5Button.ResourceName			= "LiveCtrlBox/ch5Button";
			this.ch5Button.Selectable			= false;
			this.ch5Button.Size					= new System.Drawing.Size(38, 24);
			this.ch5Button.TabIndex				= 0;
			this.ch5Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch10Button
			// 
			this.ch10Button.Command				= PSCommands.Number10;
			this.ch10Button.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch10Button.Location			= new System.Drawing.Point(82, 54);
			this.ch10Button.Name				= "ch10Button";
			this.ch10Button.NoResize			= true;
			this.ch10Button.ResourceName		= "LiveCtrlBox/ch10Button";
			this.ch10Button.Selectable			= false;
			this.ch10Button.Size				= new System.Drawing.Size(38, 24);
			this.ch10Button.TabIndex			= 0;
			this.ch10Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch4Button
			// 
			this.ch4Button.Command				= PSCommands.Number4;
			this.ch4Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch4Button.Location				= new System.Drawing.Point(158, 6);
			this.ch4Button.Name					= "ch4Button";
			this.ch4Button.NoResize				= true;
			this.ch4Button.ResourceName			= "LiveCtrlBox/ch4Button";
			this.ch4Button.Selectable			= false;
			this.ch4Button.Size					= new System.Drawing.Size(38, 24);
			this.ch4Button.TabIndex				= 0;
			this.ch4Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch9Button
			// 
			this.ch9Button.Command				= PSCommands.Number9;
			this.ch9Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch9Button.Location				= new System.Drawing.Point(44, 54);
			this.ch9Button.Name					= "ch9Button";
			this.ch9Button.NoResize				= true;
			this.ch9Button.ResourceName			= "LiveCtrlBox/ch9Button";
			this.ch9Button.Selectable			= false;
			this.ch9Button.Size					= new System.Drawing.Size(38, 24);
			this.ch9Button.TabIndex				= 0;
			this.ch9Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch3Button
			// 
			this.ch3Button.Command				= PSCommands.Number3;
			this.ch3Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch3Button.Location				= new System.Drawing.Point(120, 6);
			this.ch3Button.Name					= "ch3Button";
			this.ch3Button.NoResize				= true;
			this.ch3Button.ResourceName			= "LiveCtrlBox/ch3Button";
			this.ch3Button.Selectable			= false;
			this.ch3Button.Size					= new System.Drawing.Size(38, 24);
			this.ch3Button.TabIndex				= 0;
			this.ch3Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch8Button
			// 
			this.ch8Button.Command				= PSCommands.Number8;
			this.ch8Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch8Button.Location				= new System.Drawing.Point(158, 30);
			this.ch8Button.Name					= "ch8Button";
			this.ch8Button.NoResize				= true;
			this.ch8Button.ResourceName			= "LiveCtrlBox/ch8Button";
			this.ch8Button.Selectable			= false;
			this.ch8Button.Size					= new System.Drawing.Size(38, 24);
			this.ch8Button.TabIndex				= 0;
			this.ch8Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch2Button
			// 
			this.ch2Button.Command				= PSCommands.Number2;
			this.ch2Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch2Button.Location				= new System.Drawing.Point(82, 6);
			this.ch2Button.Name					= "ch2Button";
			this.ch2Button.NoResize				= true;
			this.ch2Button.ResourceName			= "LiveCtrlBox/ch2Button";
			this.ch2Button.Selectable			= false;
			this.ch2Button.Size					= new System.Drawing.Size(38, 24);
			this.ch2Button.TabIndex				= 0;
			this.ch2Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch7Button
			// 
			this.ch7Button.Command				= PSCommands.Number7;
			this.ch7Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch7Button.Location				= new System.Drawing.Point(120, 30);
			this.ch7Button.Name					= "ch7Button";
			this.ch7Button.NoResize				= true;
			this.ch7Button.ResourceName			= "LiveCtrlBox/ch7Button";
			this.ch7Button.Selectable			= false;
			this.ch7Button.Size					= new System.Drawing.Size(38, 24);
			this.ch7Button.TabIndex				= 0;
			this.ch7Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// ch1Button
			// 
			this.ch1Button.Command				= PSCommands.Number1;
			this.ch1Button.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.ch1Button.Location				= new System.Drawing.Point(44, 6);
			this.ch1Button.Name					= "ch1Button";
			this.ch1Button.NoResize				= true;
			this.ch1Button.ResourceName			= "LiveCtrlBox/ch1Button";
			this.ch1Button.Selectable			= false;
			this.ch1Button.Size					= new System.Drawing.Size(38, 24);
			this.ch1Button.TabIndex				= 0;
			this.ch1Button.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEventRaised);
			// 
			// timeLabel
			// 
			this.timeLabel.Font					= new PSFont(SpecialFontType.Main, 9.5F, FontStyle.Regular, GraphicsUnit.Point);
			this.timeLabel.ForeColor			= System.Drawing.Color.White;
			this.timeLabel.Location				= new System.Drawing.Point(204, 6);
			this.timeLabel.Name					= "timeLabel";
			this.timeLabel.Selectable			= false;
			this.timeLabel.Size					= new System.Drawing.Size(122, 24);
			this.timeLabel.TabIndex				= 6;
			this.timeLabel.Text					= "00:00:00/00:00:00";
			this.timeLabel.TextAlign			= System.Drawing.ContentAlignment.MiddleLeft;
			this.timeLabel.Visible				= false;
			// 
			// volumeBar
			// 
			this.volumeBar.Font					= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.volumeBar.Location				= new System.Drawing.Point(368, 12);
			this.volumeBar.Name					= "volumeBar";
			this.volumeBar.ResourceName			= "VolumeBar";
			this.volumeBar.Selectable			= true;
			this.volumeBar.Size					= new System.Drawing.Size(74, 12);
			this.volumeBar.SmallChange			= 0;
			this.volumeBar.TabIndex				= 5;
			this.volumeBar.Text					= "psSliderBar1";
			this.volumeBar.ValueChanged += new System.EventHandler(this.volumeBar_ValueChanged);
			// 
			// cmSkipButton
			// 
			this.cmSkipButton.Enabled			= false;
			this.cmSkipButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.cmSkipButton.Location			= new System.Drawing.Point(448, 54);
			this.cmSkipButton.Name				= "cmSkipButton";
			this.cmSkipButton.NoResize			= true;
			this.cmSkipButton.ResourceName		= "LiveCtrlBox/cmSkipButton";
			this.cmSkipButton.Selectable		= false;
			this.cmSkipButton.Size				= new System.Drawing.Size(40, 24);
			this.cmSkipButton.TabIndex			= 2;
			this.cmSkipButton.Click += new System.EventHandler(this.cmSkipButton_Click);
			// 
			// cmBackButton
			// 
			this.cmBackButton.Enabled			= false;
			this.cmBackButton.Font				= new PSFont(SpecialFontType.Main, 9F, FontStyle.Regular, GraphicsUnit.Point);
			this.cmBackButton.Location			= new System.Drawing.Point(408, 54);
			this.cmBackButton.Name				= "cmBackButton";
			this.cmBackButton.NoResize			= true;
			this.cmBackButton.ResourceName		= "LiveCtrlBox/cmBackButton";
			this.cmBackButton.Selectable		= false;
			this.cmBackButton.Size				= new System.Drawing.Size(40, 24);
			this.cmBackButton.TabIndex			= 2;
			this.cmBackButton.Click += new System.EventHandler(this.cmBackButton_Click);
			// 
			// TVLiveControlBoxWithTimeshift
			// 
			this.AutoScaleMode					= System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.timeLabel);
			this.Controls.Add(this.volumeBar);
			this.Controls.Add(this.recSeekBar);
			this.Controls.Add(this.cmSkipButton);
			this.Controls.Add(this.cmBackButton);
			this.Controls.Add(this.muteButton);
			this.Controls.Add(this.ffButton);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.playButton);
			this.Controls.Add(this.showRCButton);
			this.Controls.Add(this.rewButton);
			this.Controls.Add(this.recButton);
			this.Controls.Add(this.chDownButton);
			this.Controls.Add(this.ch12Button);
			this.Controls.Add(this.chUpButton);
			this.Controls.Add(this.ch6Button);
			this.Controls.Add(this.ch11Button);
			this.Controls.Add(this.ch5Button);
			this.Controls.Add(this.ch10Button);
			this.Controls.Add(this.ch4Button);
			this.Controls.Add(this.ch9Button);
			this.Controls.Add(this.ch3Button);
			this.Controls.Add(this.ch8Button);
			this.Controls.Add(this.ch2Button);
			this.Controls.Add(this.ch7Button);
			this.Controls.Add(this.ch1Button);
			this.Name				= "TVLiveControlBoxWithTimeshift";
			this.Size				= new System.Drawing.Size(494, 84);
			this.ResumeLayout(false);

		}

		#endregion
#endregion

	}
}
