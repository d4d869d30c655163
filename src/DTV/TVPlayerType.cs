namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Represents the type of the TVPlayer.
    /// </summary>
    internal enum TVPlayerType
    {
        /// <summary>
        /// Indicates this instance as the TVPlayer that displaying the live stream.
        /// </summary>
        Live,

        /// <summary>
        /// Indicates this instance as the TVPlayer that playing the recorded file.
        /// </summary>
        RecordPlayer
    }
}
