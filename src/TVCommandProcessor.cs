/*
 * Routes remote-control commands to the player it was built with. A live player handles number
 * keys, channel up/down and info; any other player type is treated as a recording player with
 * play/pause, stop and info. Commands that this player-specific step ignores fall through to
 * volume, mute, audio and caption toggles, which apply only while the player is active. Exceptions
 * are caught here and shown to the user, and the command then counts as Ignored.
 */
using System;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;
using daldenia.Util;

namespace daldenia.PSXDTV
{
    /// <summary>
    /// 番組視聴 (Live/Record) の各コマンド処理．
    /// </summary>
    internal class TVCommandProcessor
    {
        IDTVApp app_;
        ITVPlayer tvPlayer_;

        internal TVCommandProcessor(IDTVApp app, ITVPlayer tvPlayer)
        {
            app_ = app;
            tvPlayer_ = tvPlayer;
        }

        internal PSCommandResult OnPSCommand(PSCommandEventArgs args)
        {
            try {
                PSCommands cmd = args.Command;
                // With no player, every command is Ignored.
                if (tvPlayer_ != null) {
                    PSCommandResult r;
                    switch (tvPlayer_.PlayerType) {
                    case TVPlayerType.Live:
                        r = processLiveTVCommand((TVLivePlayer)tvPlayer_, args);
                        break;

                    // Every player type other than Live is cast to the record player.
                    default:	/* PlayerType.Record: */
                        r = this.processRecordPlayCommand((TVRecordPlayer)tvPlayer_, args);
                        break;
                    }
                    // Any result other than Ignored ends processing here. Only Ignored commands
                    // reach the shared controls below.
                    if (r != PSCommandResult.Ignored) {
                        return r;
                    }

                    if (tvPlayer_.IsActive) {
                        switch (cmd) {
                        case PSCommands.VolUp:
                            tvPlayer_.VolumeControl.Up();
                            return PSCommandResult.Handled;
                        case PSCommands.VolDown:
                            tvPlayer_.VolumeControl.Down();
                            return PSCommandResult.Handled;
                        case PSCommands.VolMute:
                            // Each press flips the current mute state.
                            tvPlayer_.VolumeControl.Mute = !tvPlayer_.VolumeControl.Mute;
                            return PSCommandResult.Handled;
                        case PSCommands.ChangeAudio:
                            tvPlayer_.ToggleAudio();
                            return PSCommandResult.Handled;
                        case PSCommands.ChangeSubtitle:
                            tvPlayer_.ToggleCaption();
                            return PSCommandResult.Handled;
                        }
                    }
                }
            }
            catch (InvalidRecordingOperationException) {
                // An InvalidRecordingOperationException from any player call shows the
                // SidePlayer_NowRecording warning instead of going to the generic error trap.
                MessageDialog.Show(Properties.Resources.SidePlayer_NowRecording, Properties.Resources.AppName, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex) {
                ErrorTrap.ExceptionMessage(ex);
            }
            // Reached for unhandled commands and after either exception, so a failed command is
            // reported as Ignored.
            return PSCommandResult.Ignored;
        }

        PSCommandResult processLiveTVCommand(TVLivePlayer player, PSCommandEventArgs args)
        {
            PSCommands cmd = args.Command;
            // The range test and the offset rely on Num1 through Num12 being consecutive enum
            // values. For example, Num5 gives (Num5 - Num1) + 1 = 5.
            if (PSCommands.Num1 <= cmd && cmd <= PSCommands.Num12) {
                // In Reserve recording mode, channel keys are consumed (Handled) without changing
                // the channel.
                if (player.RecordingMode != RecordingMode.Reserve) {
                    // Unlike channel up/down, a number key both activates an inactive player and
                    // selects the channel in the same press.
                    ensureLiveRecorderIsActive(player);
                    player.SelectRemoteKeyChannel((int)cmd - (int)PSCommands.Num1 + 1);
                }
                return PSCommandResult.Handled;
            }

            switch (args.Command) {
            case PSCommands.ChPlus:
                // On an inactive player, the first press only activates it, because
                // ensureLiveRecorderIsActive returns true. The channel steps only when the player
                // was already active.
                if (player.RecordingMode != RecordingMode.Reserve && !ensureLiveRecorderIsActive(player)) {
                    player.ChannelUp();
                }
                return PSCommandResult.Handled;

            case PSCommands.ChMinus:
                if (player.RecordingMode != RecordingMode.Reserve && !ensureLiveRecorderIsActive(player)) {
                    player.ChannelDown();
                }
                return PSCommandResult.Handled;

            case PSCommands.Info:
                // Details are shown only for an active player with a current event. Otherwise Info
                // is still consumed.
                if (player.IsActive) {
                    EPGEvent e = player.GetCurrentEvent();
                    if (e != null) {
                        var ds = new EPG.EventDetailDialog(app_, e, false);
                        ds.ShowDialog();
                    }
                }
                return PSCommandResult.Handled;
            }
            return PSCommandResult.Ignored;
        }

        /// <summary>
        /// Returns true only when it had to activate the player, so callers can tell a wake-up
        /// press from a normal one.
        /// </summary>
        bool ensureLiveRecorderIsActive(TVLivePlayer tvPlayer)
        {
            if (!tvPlayer.IsActive) {
                tvPlayer.Activate();
                return true;
            }
            return false;
        }

        PSCommandResult processRecordPlayCommand(TVRecordPlayer player, PSCommandEventArgs args)
        {
            PSCommands cmd = args.Command;

            switch (args.Command) {
            case PSCommands.Play:	/* ポーズ の切り替えも */
                // From Stopped, Play restarts the last record at rate 1. Otherwise it toggles the
                // rate between 1 and 0, so any other rate, such as 2, becomes 1.
                if (player.PlayState == PlayState.Stopped) {
                    if (player.PlayingRecord != null) {
                        player.PlayRecord(player.PlayingRecord, 1, true);
                    }
                }
                else {
                    player.PlayRate = (player.PlayRate == 1) ? 0 : 1;
                }
                return PSCommandResult.Handled;

            case PSCommands.Stop:
                player.Stop();
                return PSCommandResult.Handled;

            case PSCommands.Info:
                var rec = player.PlayingRecord;
                // Info with no record loaded is consumed without showing anything.
                if (rec != null) {
                    var ds = new Record.RecordDetailDialog(app_.DataAccess, rec, false, false);
                    ds.ShowDialog();
                }
                return PSCommandResult.Handled;
            }
            // Other commands return Ignored so that OnPSCommand can try the shared volume, audio
            // and caption handling.
            return PSCommandResult.Ignored;
        }
    }
}
