namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Result of scanning.
    /// </summary>
    internal enum ScanResult
    {
        /// <summary>
        /// Success.
        /// </summary>
        Success,

        /// <summary>
        /// Fail or never started.
        /// </summary>
        Fail,

        /// <summary>
        /// User cancelled.
        /// </summary>
        Cancel
    }
}
