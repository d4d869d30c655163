namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// The status of blank Media.
    /// </summary>
    internal enum DiscMediaStatus
    {
        /// <summary>
        /// State of the inserted disc, read before burning.
        /// </summary>
        BlankMedia,
        SingleLayerMedia,
        DoubleLayerMedia,
        Unknown
    }
}
