using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;

namespace daldenia.PSXDTV.Controls
{
    /// <summary>
    /// Side preview of the guide, reservation list and record list: the picture of the active TV
    /// player, with the live or the record-play control panel below it.
    /// </summary>
    [ToolboxItem(false)]
    class SideTVPlayer : PSPanel
    {
        private Panel viewPanel_;
        private Control ctrlPanel_;
        private ITVPlayer player_;
        private TVCommandProcessor cmdProcessor_;

        public SideTVPlayer()
        {
            viewPanel_ = new Panel();
            viewPanel_.BackColor = Color.Black;
            Controls.Add(viewPanel_);
        }

        /// <summary>
        /// The player shown, or null while none is attached.
        /// </summary>
        internal ITVPlayer TVPlayer
        {
            get { return player_; }
        }

        /// <summary>
        /// Shows the app's active player here. Its events go to a receiver of this panel first
        /// and then to notifier.
        /// </summary>
        internal void AttachTVPlayer(IDTVApp app, DTVEventNotifier notifier)
        {
            DetachTVPlayer();
            try
            {
                player_ = app.GetActiveTVPlayer();
                if (player_.PlayerType == TVPlayerType.Live)
                {
                    SideLiveTVControlPanel live = new SideLiveTVControlPanel(app);
                    live.MuteStateChanged(VolumeControl.LastMute);
                    live.PlayerStateChanged(player_.IsActive);
                    live.LockChannelChange(player_.RecordingMode != RecordingMode.None);
                    ctrlPanel_ = live;
                }
                else
                {
                    SideRecordPlayControlPanel rec = new SideRecordPlayControlPanel(app);
                    rec.MuteStateChanged(VolumeControl.LastMute);
                    rec.SetPlayState(((TVRecordPlayer)player_).PlayState);
                    ctrlPanel_ = rec;
                }
                Controls.Add(ctrlPanel_);
                layoutChildren();
                player_.AttachControlTo(viewPanel_, new DTVEventProcessor(new Receiver(this), new DTVEventProcessor(notifier)));
                cmdProcessor_ = new TVCommandProcessor(app, player_);
            }
            catch (Exception ex)
            {
                // As in the top menu, a failed attach leaves the panel without a player.
                ErrorTrap.LogException(ex);
                DetachTVPlayer();
            }
        }

        internal void DetachTVPlayer()
        {
            if (player_ != null)
            {
                player_.DetachControlFrom(viewPanel_);
                player_ = null;
            }
            if (ctrlPanel_ != null)
            {
                Controls.Remove(ctrlPanel_);
                ctrlPanel_.Dispose();
                ctrlPanel_ = null;
            }
            cmdProcessor_ = null;
        }

        /// <summary>
        /// Runs the player commands (channel, play, volume, info...) on the attached player.
        /// </summary>
        internal PSCommandResult OnPSCommand(PSCommandEventArgs args)
        {
            return cmdProcessor_ != null ? cmdProcessor_.OnPSCommand(args) : PSCommandResult.Ignored;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            layoutChildren();
        }

        /// <summary>
        /// The picture takes the full width at 16:9; the control panel is centred below it.
        /// </summary>
        private void layoutChildren()
        {
            Size cs = ClientSize;
            viewPanel_.Bounds = new Rectangle(0, 0, cs.Width, cs.Width * 9 / 16);
            if (ctrlPanel_ != null)
                ctrlPanel_.Location = new Point((cs.Width - ctrlPanel_.Width) / 2, viewPanel_.Bottom + 4);
        }

        /// <summary>
        /// Keeps the control panel in step with the player.
        /// </summary>
        private class Receiver : DTVEventReceiver
        {
            private SideTVPlayer owner_;

            internal Receiver(SideTVPlayer owner)
            {
                owner_ = owner;
            }

            internal override void OnVolumeChanged(bool mute, int volume)
            {
                if (owner_.ctrlPanel_ is SideLiveTVControlPanel)
                    ((SideLiveTVControlPanel)owner_.ctrlPanel_).MuteStateChanged(mute);
                else if (owner_.ctrlPanel_ is SideRecordPlayControlPanel)
                    ((SideRecordPlayControlPanel)owner_.ctrlPanel_).MuteStateChanged(mute);
            }

            internal override void OnPlayStateChanged(PlayState state, int rate)
            {
                if (owner_.ctrlPanel_ is SideRecordPlayControlPanel)
                    ((SideRecordPlayControlPanel)owner_.ctrlPanel_).SetPlayState(state);
            }

            internal override void OnTvActiveStateChanged(uint recorderId, bool activate)
            {
                if (owner_.ctrlPanel_ is SideLiveTVControlPanel)
                    ((SideLiveTVControlPanel)owner_.ctrlPanel_).PlayerStateChanged(activate);
            }

            internal override void OnRecordStarted(uint recorderId, RecordStartData rsd) { recordingChanged(); }
            internal override void OnRecordStopped(uint recorderId, RecordStopData rsd) { recordingChanged(); }
            internal override void OnReserveStart(uint recorderId, ReserveStartData rd) { recordingChanged(); }
            internal override void OnReserveStop(uint recorderId, ReserveStopData rd) { recordingChanged(); }

            /// <summary>
            /// The channel cannot be changed while the live player records.
            /// </summary>
            private void recordingChanged()
            {
                if (owner_.ctrlPanel_ is SideLiveTVControlPanel && owner_.player_ != null)
                    ((SideLiveTVControlPanel)owner_.ctrlPanel_).LockChannelChange(owner_.player_.RecordingMode != RecordingMode.None);
            }
        }
    }
}
