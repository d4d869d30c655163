namespace daldenia.PSXDTV.Record
{
    /// <summary>
    /// Sort key of the record list.
    /// </summary>
    internal enum RecordSortType
    {
        /// <summary>
        /// Starts at 0, so the values can be used as list indexes.
        /// </summary>
        StartTime = 0,
        Title,
        TDN
    }
}
