/*
 * Gives one object that hands out the SDK tuner's control interfaces, one getter per interface, so
 * callers can reach audio, browser, channel, EPG, mail, recorder, reservation and video functions.
 */
namespace daldenia.PSXDTV.DTV
{
    using Pixela.PxDTVSDK.Interface;

    /// <summary>
    /// Interface to accress parts of Pixela.PxDTVSDK.ITuner.
    /// </summary>
    internal interface ITunerPlayer
    {
        IAudioControl GetIAudioControl();
        IBrowser GetIBrowser();
        IChannel GetIChannel();
        IComponent GetIComponent();
        IEnvironment GetIEnvironment();
        IEPG GetIEPG();
        IMail GetIMail();
        IReceiver GetIReceiver();
        IRecorder GetIRecorder();
        IReservation GetIReservation();
        IReservationInfo GetIReservationInfo();
        IVideoControl GetIVideoControl();
    }
}
