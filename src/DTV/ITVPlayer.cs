/*
 * Declares what a TV player must support. It attaches to a WinForms control, paired with either an
 * event receiver or an IDTVEventProcessor, and can be activated and inactivated. It reports
 * playback, recording, broadcast band and service state, toggles caption, video and audio, and
 * drives the data browser with TVKey input. It also starts data collection. Stops caused by errors
 * are raised through ErrorStop with an ErrorStopReason.
 */
using System;
using System.Windows.Forms;
using daldenia.PSXDTV.Event;

namespace daldenia.PSXDTV.DTV
{
    internal interface ITVPlayer
    {
        event EventHandler<DTVErrorEventArgs<ErrorStopReason>> ErrorStop;

        TVPlayerType PlayerType { get;}
        TVPlayView PlayerView { get;}
        void AttachControlTo(Control ctrl, DTVEventReceiver receiver);
        void AttachControlTo(Control ctrl, IDTVEventProcessor handler);
        /// <summary>
        /// Detaching takes only the control, and the result comes back as a bool rather than an
        /// exception.
        /// </summary>
        bool DetachControlFrom(Control ctrl);

        void Activate();
        void Inactivate();

        bool CaptureProcessFounded();

        void OnPowerSuspend(bool suspend);

        bool IsActive { get;}

        bool IsPlaying { get;}
        PlayMode PlayMode { get;}
        RecordingMode RecordingMode { get;}
        PDBROADCAST LastBroadcast { get;}
        ushort LastService { get;}
        EPGEvent GetCurrentEvent();
        TVVideoData GetCurrentVideoInfo();
        bool Repaint();
        TVEventInfo GetCurrentEventInfo();
        TVAudioData GetCurrentAudioInfo();
        LanguageData GetCurrentLanguageData();
        VolumeControl VolumeControl { get;}

        void ToggleCaption();
        void ToggleVideo();
        void ToggleAudio();

        bool ActivateBrowser();
        bool InactivateBrowser();
        bool RaiseBrowserKeyEvent(TVKey cmd);

        DataCollectionStateType DataCollectionState { get;}
        void StartDataCollection();
    }
}
