namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Result of Burning.
    /// </summary>
    internal enum DiscBurnResult
    {
        /// <summary>
        /// Final outcome passed to BurnCompleted.
        /// </summary>
        Success,
        Cancelled,
        AbnormalClosed
    }
}
