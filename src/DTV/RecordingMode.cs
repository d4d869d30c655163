namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Recording mode of the DTV tuner
    /// </summary>
    internal enum RecordingMode
    {
        /// <summary>
        /// No recording
        /// </summary>
        None,
        /// <summary>
        /// User recording
        /// </summary>
        User,
        /// <summary>
        /// Record reservation
        /// </summary>
        Reserve
    }
}
