namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Current state of Burning.
    /// </summary>
    internal enum DiscBurnStatus
    {
        /// <summary>
        /// Stages in order; Completed and Failed end the run.
        /// </summary>
        Prepare,
        KeyDownloading,
        Burning,
        Finalizing,
        Completed,
        Failed
    }
}
