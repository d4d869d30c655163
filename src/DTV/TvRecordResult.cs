namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Represents the result of a TV record
    /// </summary>
    internal enum TvRecordResult
    {
        /// <summary>
        /// Success
        /// </summary>
        Success,
        /// <summary>
        /// Discontinued
        /// </summary>
        Abort,
        /// <summary>
        /// Failed
        /// </summary>
        Failure,
        /// <summary>
        /// Cancelled
        /// </summary>
        Cancel
    }
}
