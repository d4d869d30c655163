/*
 * Live-TV control box for use without timeshift: its buttons forward their commands to the app,
 * and the owner pushes channel, recording, volume and recorded-time state in through the
 * overrides. Every command button in InitializeComponent routes through PSCommandEventRaised to
 * app_.RaiseCommand. The volume bar reports user changes back to view_. curVolume_ holds the last
 * value pushed in, so the bar's changed event can tell user changes from ones set by code.
 * lastRecDur_ and lastPlayTime_ cache the last displayed times, so unchanged updates skip
 * relabelling and repainting.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

using daldenia.PSXDTV;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;


namespace daldenia.PSXDTV.LiveView {
    /// <summary>
    /// ライブTV時のコントロールボックスをあらわすコントロールです。
    /// </summary>
    internal partial class TVLiveControlBoxNoTimeshift : TVLiveControlBox {
        //data
        private PSCommandImageCheckButton[] numberButtons_;

        private TVLiveView view_;
        private IDTVApp app_;

        private int curVolume_;
        private bool nowRecording_;
        private PlayState playState_ = PlayState.Stopped;
        private TimeSpan lastRecDur_ = new TimeSpan();
        private TimeSpan lastPlayTime_ = new TimeSpan();


        //member
        #region constructor
        internal TVLiveControlBoxNoTimeshift() {
            InitializeComponent();

            // Index i holds the button for channel i + 1, which OnChannelChanged and
            // SetServiceName rely on.
            this.numberButtons_ = new PSCommandImageCheckButton[] { ch1Button, ch2Button, ch3Button, ch4Button, ch5Button, ch6Button, ch7Button, ch8Button, ch9Button, ch10Button, ch11Button, ch12Button };
        }

        internal TVLiveControlBoxNoTimeshift(TVLiveView view, IDTVApp app)
            : this() {
            this.showRCButton.Visible = BuildOptions.SupportDataBroadcast;

            // Without the RC button, the mute button moves up into its row, and the volume bar is
            // centred on it; with mute at top 6 and height 24 and a bar height of 12, the bar goes
            // to 6 + (24 - 12) / 2 = 12.
            if (!BuildOptions.SupportDataBroadcast) {
                this.showRCButton.Visible = false;
                this.showRCButton.Enabled = false;
                this.muteButton.Top = this.showRCButton.Top;
                this.volumeBar.Top = this.muteButton.Top + (this.muteButton.Height - this.volumeBar.Height) / 2;
            }

            this.EnableParentPainting();
            this.view_ = view;
            this.app_ = app;
            this.curVolume_ = 0;

            this.volumeBar.Minimum = VolumeControl.MinVolume;
            this.volumeBar.Maximum = VolumeControl.MaxVolume;
            this.volumeBar.Value = 0;
        }

        #endregion

        #region base

        // イベントハンドラ
        internal override void OnChannelChanged(int ch) {
            // Only the button for ch is checked; a ch outside 1..12 leaves every channel button
            // unchecked.
            for (int i = 0; i < 12; i++)
                this.numberButtons_[i].Checked = (i == ch - 1);
            this.timeLabel.Visible = false;
        }

        internal override void OnRecStateChanged(RecordingMode recMode, bool canTimeshift) {
            bool rec = (recMode != RecordingMode.None);

            Array.ForEach<PSCommandImageCheckButton>(this.numberButtons_,
                delegate(PSCommandImageCheckButton ctrl) { ctrl.Enabled = !rec; });
            this.chUpButton.Enabled = this.chDownButton.Enabled = !rec;
            this.recButton.Checked = rec;
            // Reserve mode leaves the rec button checked but unclickable, while other recording
            // modes keep it enabled.
            this.recButton.Enabled = (recMode != RecordingMode.Reserve);
            nowRecording_ = rec;

            if (recMode == RecordingMode.User && !timeLabel.Visible) {
                // MaxValue makes sure the next SetRecPosition call differs from the cache and
                // always rewrites the label.
                lastRecDur_ = TimeSpan.MaxValue;
                lastPlayTime_ = TimeSpan.MaxValue;
                timeLabel.Text = "0:00:00";

                timeLabel.Visible = true;
            }
        }

        internal override void SetPlayState(PlayState state, int rate) {
        }
        
        internal override void SetRecPosition(TimeSpan recDur, TimeSpan playTime) {
            // 通常の再生状態遷移では有り得ないが、万一TSファイルが途中から記録され始めた場合は考慮が必要。
            Debug.Assert(recDur >= playTime);

            if (this.playState_ == PlayState.Stopped) {
                if (recDur == lastRecDur_)
                    return;
                // {0,2} pads hours to width two, so 1h 2m 3s shows as " 1:02:03".
                this.timeLabel.Text = string.Format("{0,2}:{1:D2}:{2:D2}", recDur.Hours, recDur.Minutes, recDur.Seconds);
            } else {
                if (recDur == lastRecDur_ && playTime == lastPlayTime_)
                    return;
                // 余りに長い場合は省略すべきだが、そのときはそもそもここのレイアウトはおかしくなるわけで…
                this.timeLabel.Text = string.Format("{0,2}:{1:D2}:{2:D2}/{3,2}:{4:D2}:{5:D2}", playTime.Hours, playTime.Minutes, playTime.Seconds, recDur.Hours, recDur.Minutes, recDur.Seconds);
            }

            lastRecDur_ = recDur;
            lastPlayTime_ = playTime;

            this.Invalidate();
        }

        internal override void SetVolume(bool mute, int vol) {
            // curVolume_ is set before the bar's Value, so the ValueChanged handler sees equal
            // values and doesn't send the volume back to the view.
            this.curVolume_ = vol;
            this.volumeBar.Value = vol;
            this.volumeBar.SoftDisable = mute;
            this.muteButton.Checked = mute;
        }

        protected override void SetServiceName(int ch, string svcName) {
            if (BuildOptions.SupportServiceTooltip) {
                // ch is 1-based, and a value outside 1..12 throws when indexing the array.
                this.numberButtons_[ch - 1].ToolTipText = svcName;
            }
        }

        #endregion

        #region private - event
        private void PSCommandEventRaised(Object sender, PSCommandEventArgs arg) {
            this.app_.RaiseCommand(arg.Command);
        }

        private void volumeBar_ValueChanged(object sender, EventArgs e) {
            // Only a value that differs from the last one pushed in, that is a user drag, is
            // passed on to the view.
            if (this.volumeBar.Value != this.curVolume_)
                view_.SetVolume(this.volumeBar.Value);
        }

        private void showRCButton_Click(object sender, EventArgs e) {
            this.view_.ShowDataControlPanel();
        }
        #endregion
    }
}
