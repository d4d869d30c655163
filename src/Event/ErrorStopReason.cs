namespace daldenia.PSXDTV.Event
{
    /// <summary>
    /// Represents the type of the error that was stopped.
    /// </summary>
    internal enum ErrorStopReason
    {
        /// <summary>
        /// Why playback was forced to stop; sent with the ErrorStop event of ITVPlayer.
        /// </summary>
        COPPError,

        SCMSError,

        DXVAInternalError,

        LNBPowerShort,

        DisplayModeChanged,

        /// <summary>
        /// Set when playback stopped because of a remote desktop session.
        /// </summary>
        RemoteDesktop,

        UACElevation,

        UserSessionChanged
    }
}
