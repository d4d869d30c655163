/*
 * Turns DTV events from the tuner layer into on-screen notices through NotifyManager. Notices that
 * must not pile up keep their ID in a field, where -1 means none is shown; hideNotify removes the
 * old one and resets the field before a replacement is shown. Play-state, language, video and
 * audio notices go to well-known IDs instead, while signal and tuner-sync notices are cleared by
 * hide reason. Recording and reservation failures go to TVLib.RecordingFailureMessage, and the
 * relief flag links OnRecordRelief to the next OnRecordStopped.
 */
using System;

using Pixela.PxDTVSDK.Event;
using daldenia.Util;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Event
{
    /// <summary>
    /// DTVイベントによって通知を行うためのクラス。
    /// </summary>
    internal class DTVEventNotifier : DTVEventReceiver
    {
        private IDTVApp app_;
        private NotifyManager notifyMgr_;

        /// <summary>
        /// Set by OnRecordRelief and kept across the relief recording's start, so that recording's
        /// relief stop is not reported as a failure; a failed stop clears it.
        /// </summary>
        private bool reliefRecordStarted_ = false;

        // 予約開始・終了の通知は２つ以上同時に出ないよう、予約の通知のIDはここで保持しておく。
        private int reserveNotifyId_ = -1;
        // チューナにチャンネルが割り当てられていない時も、通知が複数出過ぎないように通知のIDを保持しておく。
        private int chNotAssignNotifyId_ = -1;

        /// <summary>
        /// Card-state notice shared by the CAS card error codes and hidden when the card becomes
        /// available.
        /// </summary>
        private int icCardStateNotify_ = -1;
        /// <summary>
        /// Notice for CAS errors that have no card-specific message; it is replaced on each CAS
        /// error.
        /// </summary>
        private int casErrorNotify_ = -1;
        private int aribErrorNotify_ = -1;

        internal DTVEventNotifier(IDTVApp app, NotifyManager notify)
        {
            this.app_ = app;
            this.notifyMgr_ = notify;
        }

        internal override void OnTunerSynchronized(uint recorderId)
        {
            // Removes the notices that were shown with the TunerSync hide reason.
            notifyMgr_.HideNotify(NotifyHideReason.TunerSync);
        }

        internal override void OnSignalStateChanged(uint recorderId, bool weak)
        {
            if (weak)
            {
                // The weak-signal error is tagged with SignalStrengthRecover, so the else branch
                // can clear it by reason without keeping an ID.
                notifyMgr_.ShowNotify(
                    NotifyType.Error, NotifyHideReason.SignalStrengthRecover, Resources.ErrTitle_WeakSignal, Resources.ErrMsg_WeakSignal);
            }
            else
            {
                notifyMgr_.HideNotify(NotifyHideReason.SignalStrengthRecover);
            }
        }

        internal override void OnRecordStarted(uint recorderId, RecordStartData rsd)
        {
            // Shown in the PlayState slot, so it replaces the current play-state notice.
            notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.Notify_StartRecording);
        }

        internal override void OnRecordStopped(uint recorderId, RecordStopData rsd)
        {
            notifyMgr_.HideNotify(7);
            // A complete stop is announced in the play-state slot and returns before the flag
            // reset below, so reliefRecordStarted_ keeps its value.
            if (rsd.Status == Pixela.PxDTVSDK.Info.RECORD_STATUS.COMPLETE)
            {
                notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.Notify_StopRecording);
                return;
            }
            else
            {
                // After a relief recording, a relief stop is the expected outcome, so it
                // is not reported as a failure; any other cause is still reported.
                if (!reliefRecordStarted_ || rsd.Description != Pixela.PxDTVSDK.Info.RECORD_STATUS_DESCRIPTION.RECORD_STATUS_DESCRIPTION_RELIEF)
                {
                    TVLib.RecordingFailureMessage(rsd.Status, rsd.Description, false);
                }
            }
            reliefRecordStarted_ = false;
        }

        internal override void OnRecordRelief(uint recorderId)
        {
            // The relief notice is tagged to hide on timeout.
            notifyMgr_.ShowNotify(NotifyType.Notify, NotifyHideReason.Timeout, null, Resources.Notify_RecordRelief);
            reliefRecordStarted_ = true;
        }

        internal override void OnReservePreliminaryNotify(uint recorderId, ReservePreliminaryNotifyData rd)
        {
            try
            {
                // Only the first reservation matching ID, service and broadcast is announced; with
                // no match, nothing is shown.
                foreach (ReserveData rsvData in app_.DataAccess.GetReserveList())
                {
                    // 一致する予約が見つかった場合
                    if (rsvData.ID == rd.ReserveID && rsvData.ServiceID == rd.ServiceID && rsvData.Broadcast == rd.Broadcast)
                    {
                        string title = rsvData.Title;
                        TimeSpan start = rsvData.StartTime.TimeOfDay;
                        // Long titles are cut to 15 characters plus an ellipsis: a 20-character
                        // title becomes its first 15 characters and "...", 18 in all.
                        if (title.Length > 15)
                        {
                            title = title.Substring(0, 15) + "...";
                        }

                        string message = string.Format(Resources.Reserve_PreliminaryNotify,
                            DateTimeLib.GetTimeRangeString(rsvData.StartTime, rsvData.EndTime), title);

                        // Replaces any earlier reservation notice, so at most one is tracked in
                        // reserveNotifyId_.
                        hideNotify(ref reserveNotifyId_);
                        reserveNotifyId_ = notifyMgr_.ShowNotify(NotifyType.Notify, message);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures while reading reservations are logged and swallowed, so the event
                // callback does not throw.
                ErrorTrap.LogException(e);
            }
        }

        internal override void OnReserveStart(uint recorderId, ReserveStartData rd)
        {
            // The preliminary notice is removed before the try, so it goes even when no record
            // data is found or the lookup throws.
            hideNotify(ref reserveNotifyId_);

            try
            {
                TVLivePlayer pl = app_.GetTVLivePlayer(false);
                RecordData rec = pl.LastRecordData;
                if (rec != null)
                {
                    string title = rec.Title;
                    // Start notices allow 25 characters before the ellipsis, more than the 15 of
                    // the preliminary notice.
                    if (title.Length > 25)
                    {
                        title = title.Substring(0, 25) + "...";
                    }
                    string message = string.Format(Resources.Notify_StartReserve, title);
                    reserveNotifyId_ = notifyMgr_.ShowNotify(NotifyType.Notify, message);
                }
            }
            catch (Exception e)
            {
                ErrorTrap.LogException(e);
            }
        }

        internal override void OnReserveStop(uint recorderId, ReserveStopData rd)
        {
            // Clears the start notice; only a complete stop puts a new notice in the slot, while
            // other statuses go to the failure message.
            hideNotify(ref reserveNotifyId_);

            if (rd.Status == Pixela.PxDTVSDK.Info.RECORD_STATUS.COMPLETE)
            {
                reserveNotifyId_ = notifyMgr_.ShowNotify(NotifyType.Notify, Resources.Notify_StopReserve);
            }
            else
            {
                TVLib.RecordingFailureMessage(rd.Status, rd.Description, false);
            }
        }

        internal override void OnVolumeChanged(bool mute, int volume)
        {
            notifyMgr_.ShowVolumeNotify(mute, volume);
        }

        internal override void OnLanguageChanged(LanguageData langData)
        {
            notifyMgr_.ShowNotify(WellKnownNotifyID.Language, string.Format(Resources.Notify_Caption, langData.LanguageName));
        }

        internal override void OnVideoChanged(TVVideoData vidData)
        {
            if (vidData != null)
            {
                // Null event data shows nothing, and a null name falls back to the resource
                // placeholder; OnAudioChanged follows the same rule.
                string vidName = vidData.VideoName != null ? vidData.VideoName : Resources.UnknownVideo;
                notifyMgr_.ShowNotify(WellKnownNotifyID.Video, string.Format(Resources.Notify_Video, vidName));
            }
        }

        internal override void OnAudioChanged(TVAudioData audData)
        {
            if (audData != null)
            {
                string audName = audData.AudioName != null ? audData.AudioName : Resources.UnknownAudio;
                notifyMgr_.ShowNotify(WellKnownNotifyID.Audio, string.Format(Resources.Notify_Audio, audName));
            }
        }

        internal override void OnChannelNotAssigned(int ch)
        {
            hideNotify(ref chNotAssignNotifyId_);
            // Each unassigned-channel event replaces the previous error instead of adding another.
            chNotAssignNotifyId_ = notifyMgr_.ShowNotify(NotifyType.Error, Resources.ErrTitle_NoChannelAssign, Resources.ErrMsg_NoChannelAssign);
        }

        internal override void OnPlayStateChanged(PlayState state, int rate)
        {
            ShowPlayStateNotify(state, rate);
        }

        internal override void OnICCardStateChanged(IcCardState cs)
        {
            // Only becoming available hides the card notice; other states leave it up.
            if (cs == IcCardState.Available)
            {
                hideNotify(ref icCardStateNotify_);
            }
        }

        internal override void OnBrowserError(uint recorderId, DTVErrorEventArgs<BROWSER_ERROR> args)
        {
            notifyMgr_.ShowNotify(NotifyType.Error, args.Title, args.Message);
        }

        internal override void OnCASError(uint recorderId, DTVErrorEventArgs<CAS_ERROR> args)
        {
            // Any previous generic CAS notice is cleared first, even when a card-specific code
            // follows.
            hideNotify(ref casErrorNotify_);

            switch (args.ErrorCode)
            {
                case CAS_ERROR.STATUS_ERROR:
                    // Card codes replace the tracked card notice and leave casErrorNotify_ unset.
                    notifyMgr_.HideNotify(icCardStateNotify_);
                    icCardStateNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, Resources.ICCard_Failure);
                    break;

                case CAS_ERROR.ICC_PERIOD_INVALID:
                    notifyMgr_.HideNotify(icCardStateNotify_);
                    icCardStateNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, Resources.ICCard_Invalid);
                    break;

                case CAS_ERROR.ICC_REPLACE:
                    notifyMgr_.HideNotify(icCardStateNotify_);
                    icCardStateNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, Resources.ICCard_NeedChange);
                    break;

                case CAS_ERROR.ICC_NOT_ACTIVATED:
                    notifyMgr_.HideNotify(icCardStateNotify_);
                    icCardStateNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, Resources.ICCard_NotInserted);
                    break;

                case CAS_ERROR.ICC_NOT_USABLE:
                    notifyMgr_.HideNotify(icCardStateNotify_);
                    icCardStateNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, Resources.ICCard_Unavailable);
                    break;

                default:
                    // END shows nothing, so it only clears the previous generic notice; other
                    // codes are shown with the User hide reason.
                    if (args.ErrorCode != CAS_ERROR.END)
                    {
                        casErrorNotify_ = notifyMgr_.ShowNotify(NotifyType.Message, NotifyHideReason.User, args.Title, args.Message);
                    }
                    break;
            }
        }

        internal override void OnARIBSpecificError(uint recorderId, DTVErrorEventArgs<ARIB_ERROR> args)
        {
            // At most one ARIB error notice is kept, and each new error replaces it.
            hideNotify(ref aribErrorNotify_);
            aribErrorNotify_ = notifyMgr_.ShowNotify(NotifyType.Error, args.Title, args.Message);
        }

        private void hideNotify(ref int notifyId)
        {
            // -1 marks an empty slot, so calling this twice or on a never-used slot does nothing.
            if (notifyId != -1)
            {
                notifyMgr_.HideNotify(notifyId);
                notifyId = -1;
            }
        }

        /// <summary>
        /// Every state shares the PlayState slot, so each notice replaces the last. Fast forward
        /// and rewind put the rate into their format strings, and states not listed show nothing.
        /// </summary>
        internal void ShowPlayStateNotify(PlayState state, int rate)
        {
            switch (state)
            {
                case PlayState.Stopped:
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.PlayState_Stopped);
                    break;
                case PlayState.Paused:
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.PlayState_Paused);
                    break;
                case PlayState.Playing:
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.PlayState_Play);
                    break;
                case PlayState.ChasePlaying:
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.PlayState_ChasePlay);
                    break;
                case PlayState.FrameStep:
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, Resources.PlayState_FrameStep);
                    break;
                case PlayState.FastForward:
                    string ffStr = string.Format(Resources.PlayState_FastForward, rate);
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, ffStr);
                    break;
                case PlayState.Rewind:
                    string rwStr = string.Format(Resources.PlayState_Rewind, rate);
                    notifyMgr_.ShowNotify(WellKnownNotifyID.PlayState, rwStr);
                    break;
            }
        }
    }
}
