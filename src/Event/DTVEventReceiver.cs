/*
 * Base receiver for events from the DTV service, the disc burner and the main controller: every
 * handler is a virtual method, and a subclass overrides only the ones it handles. Most defaults do
 * nothing, but a few return answers to the caller. A CA substitution notice returns
 * AutoSubstitutionFollow. Parental authentication returns null. A security site connect request is
 * accepted with true. A system security error logs and then ends the whole process. Events with no
 * dedicated handler arrive at OnUnhandledDTVEvent.
 */
using System;

using Pixela.PxDTVSDK.Event;
using Pixela.PxBurningPlayer;

using daldenia.PSXDTV.Settings;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.Event {
    /// <summary>
    /// DTVからのイベントを受信する。
    /// </summary>
    class DTVEventReceiver {
        /// <summary>
        /// The answer the default OnCASubstitutionNotify gives, so a caller can switch automatic
        /// following on or off without subclassing. A subclass that overrides that handler ignores
        /// this value unless it reads it itself.
        /// </summary>
        public bool AutoSubstitutionFollow { get; set; }

        #region サービスからのイベント
        internal virtual void OnEndOfFile() { }
        internal virtual void OnTunerSynchronized(uint recorderId) { }
        internal virtual void OnCurrentEventInfoUpdated(uint recorderId) { }
        internal virtual void OnServiceEventInfoUpdated(uint recorderId, UInt16 svcId) { }
        internal virtual void OnProgramMapTableUpdated(uint recorderId) { }
        internal virtual void OnSelectionInfoTableUpdated(uint recorderId) { }
        internal virtual void OnVideoFormatChanged(uint recorderId) { }
        internal virtual void OnSignalStateChanged(uint recorderId, bool weak) { }
        internal virtual void OnICCardStateChanged(IcCardState cs) { }
        /// <summary>
        /// Returns the AutoSubstitutionFollow setting unchanged. The substitution data is not
        /// examined here, so every notice gets the same answer until the property is changed.
        /// </summary>
        internal virtual bool OnCASubstitutionNotify(uint recorderId, daldenia.PSXDTV.Event.CASubstitutionData cd) {
            return AutoSubstitutionFollow;
        }
        internal virtual void OnClearCASRestriction(uint recorderId) { }
        /// <summary>
        /// By default no parental authentication string is supplied, so the caller receives null.
        /// </summary>
        internal virtual String OnParentalAuthentication(uint recorderId) {
            return null;
        }
        /// <summary>
        /// Likewise supplies no CAS location info and returns null.
        /// </summary>
        internal virtual String OnLocationInfoRequest(uint recorderId) {
            return null;
        }
        internal virtual void OnChannelScanProgress(uint recorderId, int numScanStep, int curScanStep) { }
        internal virtual void OnChannelScanCompleted(uint recorderId, ScanResult result) { }
        internal virtual void OnEPGScanProgress(uint recorderId, int numScanStep, int curScanStep) { }
        internal virtual void OnEPGScanCompleted(uint recorderId, ScanResult result) { }
        internal virtual void OnRecordStarted(uint recorderId, RecordStartData rsd) { }
        internal virtual void OnRecordStopped(uint recorderId, RecordStopData rsd) { }
        internal virtual void OnRecordRelief(uint recorderId) { }
        internal virtual void OnReservePreliminaryNotify(uint recorderId, ReservePreliminaryNotifyData rd) { }
        internal virtual void OnReserveStartTuning(uint recorderId, ReserveTuningData rd) { }
        internal virtual void OnReserveStart(uint recorderId, ReserveStartData rd) { }
        internal virtual void OnReserveStop(uint recorderId, ReserveStopData rd) { }
        internal virtual void OnReserveStartDelayFollowing(uint recorderId, long reserveId) { }
        internal virtual void OnReserveCancelByDelayFollowing(uint recorderId, long cancelReserveId, long delayFollowReserveId) { }
        internal virtual void OnReserveDelayFollowingTimeout(uint recorderId, long reserveId) { }
        internal virtual void OnReserveEventRelay(uint recorderId, ReserveEventRelayData rd) { }
        internal virtual void OnBrowserServiceChangeRequest(uint recorderId, ServiceChangeRequestData scrd) { }
        internal virtual void OnBMLDateCollectionStateChanged(uint recorderId, DataCollectionStateType state) { }
        /// <summary>
        /// By default every security site connect request is accepted; an override returns false to
        /// refuse it.
        /// </summary>
        internal virtual bool OnSecuritySiteConnectRequest(uint recorderId) { return true; }
        internal virtual void OnCommStartConnection(uint recorderId) { }
        internal virtual void OnCommStopConnection(uint recorderId) { }
        internal virtual void OnBrowserStartUnlink(uint recorderId) { }
        internal virtual void OnBrowserStopUnlink(uint recorderId) { }
        internal virtual void OnDownloadGetInfo(uint recorderId) { }
        internal virtual void OnDownloadClearInfo(uint recorderId) { }
        internal virtual void OnMailGetNew(uint recorderId) { }
        internal virtual void OnMailClearNew(uint recorderId) { }
        internal virtual void OnBurningDownloadKeyPatchResult(BurningKeyDownloadResultEventArgs args) { }
        internal virtual void OnBurningStartBurn(EventArgs args) { }
        internal virtual void OnBurningFlushInformation(EventArgs args) { }
        internal virtual void OnBurningFinalizedDisc(EventArgs args) { }
        internal virtual void OnBurningTaskFinish(EventArgs args) { }
        internal virtual void OnBurningTaskAbnormalClose(EventArgs args) { }
        internal virtual void OnBurningTaskUserAbort(EventArgs args) { }
        internal virtual void OnBurningInterrupted(BurningInterruptEventArgs args) { }
        internal virtual void OnBurningProgress(BurningProgressEventArgs args) { }

        internal virtual void OnBrowserError(uint recorderId, DTVErrorEventArgs<BROWSER_ERROR> args) {
        }
        internal virtual void OnCASError(uint recorderId, DTVErrorEventArgs<CAS_ERROR> args) {
        }
        internal virtual void OnARIBSpecificError(uint recorderId, DTVErrorEventArgs<ARIB_ERROR> args) {
        }
        internal virtual void OnErrorStop(uint recorderId, DTVErrorEventArgs<ErrorStopReason> args) {
        }
        /// <summary>
        /// Logs the event and then calls Process.Kill on the current process. This ends the process
        /// at once, so no later code, finally block or shutdown handling in this process runs. An
        /// override that does not call the base keeps the process alive.
        /// </summary>
        internal virtual void OnSystemSecurityError() {
            PSDebug.Log("SecurityError");
            System.Diagnostics.Process pc = System.Diagnostics.Process.GetCurrentProcess();
            pc.Kill();
        }

        /// <summary>
        /// 上記以外のイベント
        /// </summary>
        /// <param name="args"></param>
        internal virtual void OnUnhandledDTVEvent(DTVEventArgs args) { }
        internal virtual void OnTvActiveStateChanged(uint recorderId, bool activate) { }
        #endregion

        #region MainController からのイベント
        /// <summary>
        /// These handlers are raised by the main controller for player state rather than by the DTV
        /// service, so they carry no recorder id.
        /// </summary>
        internal virtual void OnVolumeChanged(bool mute, int volume) { }
        internal virtual void OnLanguageChanged(LanguageData langData) { }
        internal virtual void OnVideoChanged(TVVideoData vidData) { }
        internal virtual void OnAudioChanged(TVAudioData audData) { }
        internal virtual void OnChannelNotAssigned(int ch) { }
        internal virtual void OnPlayStateChanged(PlayState state, int rate) { }
        #endregion
    }
}
