/*
 * A playback strip for recordings with seek and volume sliders, transport buttons and an
 * elapsed/total time label; positions and durations are milliseconds. The owning view pushes state
 * in through SetRecordDuration, SetPlayingPos, SetVolume and SetPlayState. User actions go out to
 * the RecordPlayView for seeks, volume and the data panel, or to IDTVApp.RaiseCommand for command
 * buttons. Cached position and volume let the slider handlers tell a user drag from a programmatic
 * update.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Record
{
	internal class RecordControlBox : TVControlBox
	{
		private IContainer components;
		private PSLabel timeLabel;
		private PSSliderBar volumeBar;
		private PSImageButton cmSkipButton;
		private PSImageButton cmBackButton;
		private PSCommandImageCheckButton muteButton;
		private PSCommandImageCheckButton ffButton;
		private PSCommandImageButton stopButton;
		private PSCommandImageCheckButton playButton;
		private PSImageButton showRCButton;
		private PSCommandImageCheckButton rewButton;
		private PSSliderBar seekBar;
		private RecordPlayView view_;
		private IDTVApp app_;
		private TimeSpan dur_;
		/// <summary>
		/// Last position pushed by the view; recSeekBar_ValueChanged compares against it so that
		/// update is not echoed back as a seek.
		/// </summary>
		private long curPlayPos_;
		private int curVolume_;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			seekBar = new PSSliderBar();
			timeLabel = new PSLabel();
			volumeBar = new PSSliderBar();
			cmSkipButton = new PSImageButton();
			cmBackButton = new PSImageButton();
			muteButton = new PSCommandImageCheckButton();
			ffButton = new PSCommandImageCheckButton();
			stopButton = new PSCommandImageButton();
			playButton = new PSCommandImageCheckButton();
			showRCButton = new PSImageButton();
			rewButton = new PSCommandImageCheckButton();
			SuspendLayout();
			//
			// seekBar
			// 
			seekBar.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			seekBar.Location = new Point(5, 32);
			seekBar.Name = "seekBar";
			seekBar.ResourceName = "RecordCtrlBox/seekBar";
			seekBar.Selectable = true;
			seekBar.Size = new Size(289, 20);
			seekBar.SmallChange = 0;
			seekBar.TabIndex = 18;
			seekBar.Text = "psSliderBar1";
			seekBar.ValueChanged += new EventHandler(recSeekBar_ValueChanged);
			// 
			// timeLabel
			// 
			timeLabel.Font = new PSFont(SpecialFontType.Japanese, 9.5F, FontStyle.Regular, GraphicsUnit.Point);
			timeLabel.ForeColor = Color.White;
			timeLabel.Location = new Point(10, 6);
			timeLabel.Name = "timeLabel";
			timeLabel.Selectable = false;
			timeLabel.Size = new Size(122, 24);
			timeLabel.TabIndex = 17;
			timeLabel.Text = "00:00:00/00:00:00";
			timeLabel.TextAlign = ContentAlignment.MiddleLeft;
			timeLabel.Visible = false;
			// 
			// volumeBar
			// 
			volumeBar.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			volumeBar.Location = new Point(174, 12);
			volumeBar.Name = "volumeBar";
			volumeBar.ResourceName = "VolumeBar";
			volumeBar.Selectable = true;
			volumeBar.Size = new Size(74, 12);
			volumeBar.SmallChange = 0;
			volumeBar.TabIndex = 16;
			volumeBar.Text = "psSliderBar1";
			volumeBar.ValueChanged += new EventHandler(volumeBar_ValueChanged);
			// 
			// cmSkipButton
			// 
			cmSkipButton.Enabled = false;
			cmSkipButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			cmSkipButton.Location = new Point(254, 54);
			cmSkipButton.Name = "cmSkipButton";
			cmSkipButton.ResourceName = "RecordCtrlBox/cmSkipButton";
			cmSkipButton.Selectable = false;
			cmSkipButton.Size = new Size(40, 24);
			cmSkipButton.TabIndex = 14;
			cmSkipButton.Click += new EventHandler(cmSkipButton_Click);
			// 
			// cmBackButton
			// 
			cmBackButton.Enabled = false;
			cmBackButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			cmBackButton.Location = new Point(214, 54);
			cmBackButton.Name = "cmBackButton";
			cmBackButton.ResourceName = "RecordCtrlBox/cmBackButton";
			cmBackButton.Selectable = false;
			cmBackButton.Size = new Size(40, 24);
			cmBackButton.TabIndex = 13;
			cmBackButton.Click += new EventHandler(cmBackButton_Click);
			// 
			// muteButton
			// 
			muteButton.Command = PSCommands.Mute;
			muteButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			muteButton.Location = new Point(132, 6);
			muteButton.Name = "muteButton";
			muteButton.ResourceName = "RecordCtrlBox/muteButton";
			muteButton.Selectable = false;
			muteButton.Size = new Size(40, 24);
			muteButton.TabIndex = 12;
			muteButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// ffButton
			// 
			ffButton.Command = PSCommands.PSNS_FastForward;
			ffButton.Enabled = false;
			ffButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			ffButton.Location = new Point(172, 54);
			ffButton.Name = "ffButton";
			ffButton.ResourceName = "RecordCtrlBox/ffButton";
			ffButton.Selectable = false;
			ffButton.Size = new Size(40, 24);
			ffButton.TabIndex = 7;
			ffButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// stopButton
			// 
			stopButton.Command = PSCommands.PSNS_Stop;
			stopButton.Enabled = false;
			stopButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			stopButton.Location = new Point(90, 54);
			stopButton.Name = "stopButton";
			stopButton.ResourceName = "RecordCtrlBox/stopButton";
			stopButton.Selectable = false;
			stopButton.Size = new Size(40, 24);
			stopButton.TabIndex = 9;
			stopButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// playButton
			// 
			playButton.Command = PSCommands.PSNS_Play;
			playButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			playButton.Location = new Point(50, 54);
			playButton.Name = "playButton";
			playButton.ResourceName = "RecordCtrlBox/playButton";
			playButton.Selectable = false;
			playButton.Size = new Size(40, 24);
			playButton.TabIndex = 11;
			playButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// showRCButton
			// 
			showRCButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			showRCButton.Location = new Point(254, 6);
			showRCButton.Name = "showRCButton";
			showRCButton.ResourceName = "RecordCtrlBox/showRCButton";
			showRCButton.Selectable = false;
			showRCButton.Size = new Size(40, 24);
			showRCButton.TabIndex = 10;
			showRCButton.Click += new EventHandler(showRCButton_Click);
			// 
			// rewButton
			// 
			rewButton.Command = PSCommands.PSNS_Rewind;
			rewButton.Enabled = false;
			rewButton.Font = new PSFont(SpecialFontType.Japanese, 9F, FontStyle.Regular, GraphicsUnit.Point);
			rewButton.Location = new Point(132, 54);
			rewButton.Name = "rewButton";
			rewButton.ResourceName = "RecordCtrlBox/rewButton";
			rewButton.Selectable = false;
			rewButton.Size = new Size(40, 24);
			rewButton.TabIndex = 8;
			rewButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// RecordControlBox
			// 
			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(seekBar);
			Controls.Add(timeLabel);
			Controls.Add(volumeBar);
			Controls.Add(cmSkipButton);
			Controls.Add(cmBackButton);
			Controls.Add(muteButton);
			Controls.Add(ffButton);
			Controls.Add(stopButton);
			Controls.Add(playButton);
			Controls.Add(showRCButton);
			Controls.Add(rewButton);
			Name = "RecordControlBox";
			Size = new Size(299, 83);
			ResumeLayout(false);
		}

		internal RecordControlBox()
			: base("RecordCtrlBox")
		{
			InitializeComponent();
		}

		internal RecordControlBox(RecordPlayView recordView, IDTVApp app)
			: this()
		{
			view_ = recordView;
			app_ = app;
			curVolume_ = 0;
			volumeBar.Minimum = VolumeControl.MinVolume;
			volumeBar.Maximum = VolumeControl.MaxVolume;
			volumeBar.Value = 0;
			// Without fast-forward and rewind, play and stop move into their slots at x 132 and
			// 172, leaving no gap in the row.
			if (!BuildOptions.SupportFfRew)
			{
				rewButton.Visible = false;
				ffButton.Visible = false;
				playButton.Location = rewButton.Location;
				stopButton.Location = ffButton.Location;
			}
			if (!BuildOptions.SupportDataBroadcast)
			{
				showRCButton.Visible = false;
			}
		}

		internal void SetRecordDuration(long dur)
		{
			curPlayPos_ = 0;
			seekBar.Minimum = 0;
			// The slider range is the duration cast to int milliseconds; a zero or negative
			// duration disables seeking.
			seekBar.Maximum = (int)dur;
			seekBar.Value = 0;
			seekBar.Enabled = dur > 0;
			dur_ = TimeSpan.FromMilliseconds(dur);
		}

		internal void SetPlayingPos(long t)
		{
			// Cached before the slider moves, so the resulting ValueChanged sees an equal value
			// and does not seek.
			curPlayPos_ = t;
			seekBar.Value = (int)t;
			TimeSpan d = TimeSpan.FromMilliseconds(t);
			// Hours are padded to width two; e.g. 3723000 ms against a two-hour duration gives "
			// 1:02:03/ 2:00:00".
			timeLabel.Text = String.Format(
				"{0,2}:{1:D2}:{2:D2}/{3,2}:{4:D2}:{5:D2}", d.Hours, d.Minutes, d.Seconds,
				dur_.Hours, dur_.Minutes, dur_.Seconds);
			Invalidate();
		}

		internal void SetVolume(bool mute, int vol)
		{
			// Same echo suppression as SetPlayingPos, applied to the volume slider.
			curVolume_ = vol;

			volumeBar.Value = vol;
			volumeBar.SoftDisable = mute;
			muteButton.Checked = mute;
		}

		internal void SetPlayState(PlayState state, int rate)
		{
			using (new WindowUpdateLock(this))
			{
				// Any state beyond Stopped counts as loaded, enabling stop and, when built in,
				// fast-forward and rewind.
				stopButton.Enabled = (state > PlayState.Stopped);
				rewButton.Enabled = BuildOptions.SupportFfRew && (state > PlayState.Stopped);
				ffButton.Enabled = BuildOptions.SupportFfRew && (state > PlayState.Stopped);
				// Commercial skip and back are offered only while Playing, ChasePlaying or Paused.
				cmSkipButton.Enabled = state == PlayState.Playing ||
									   state == PlayState.ChasePlaying ||
									   state == PlayState.Paused;
				cmBackButton.Enabled = state == PlayState.Playing ||
									   state == PlayState.ChasePlaying ||
									   state == PlayState.Paused;
				playButton.Checked = state == PlayState.Playing ||
				                     state == PlayState.ChasePlaying;
				rewButton.Checked = state == PlayState.Rewind;
				ffButton.Checked = state == PlayState.FastForward;
				// The first call clears the placeholder "00:00:00/00:00:00" before the label
				// becomes visible.
				if (!timeLabel.Visible)
				{
					timeLabel.Text = "";
				}
				timeLabel.Visible = true;
			}
		}

		private void PSCommandEventRaised(object sender, PSCommandEventArgs arg)
		{
			app_.RaiseCommand(arg.Command);
		}

		private void recSeekBar_ValueChanged(object sender, EventArgs e)
		{
			if (seekBar.Value != curPlayPos_)
			{
				view_.SetPlayPosition(seekBar.Value);
			}
		}

		private void volumeBar_ValueChanged(object sender, EventArgs e)
		{
			if (volumeBar.Value != curVolume_)
			{
				view_.SetVolume(volumeBar.Value);
			}
		}

		/// <summary>
		/// Clamped at zero, so a slider value of 4000 ms seeks to 0 rather than -6000.
		/// </summary>
		private void cmBackButton_Click(object sender, EventArgs e)
		{
			// 10秒戻し
			view_.SetPlayPosition(Math.Max(0, seekBar.Value - 10000));
		}

		/// <summary>
		/// Clamped to the slider maximum, so skipping from 10 seconds before the end lands exactly
		/// on the end.
		/// </summary>
		private void cmSkipButton_Click(object sender, EventArgs e)
		{
			// 30秒飛ばし
			view_.SetPlayPosition(Math.Min(seekBar.Value + 30000, seekBar.Maximum));
		}

		private void recSeekBar_SeekRequest(object sender, int time)
		{
			view_.SetPlayPosition(time);
		}

		private void showRCButton_Click(object sender, EventArgs e)
		{
			view_.ShowDataControlPanel();
		}
	}
}
