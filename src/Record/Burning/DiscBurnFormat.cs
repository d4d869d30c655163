namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Format of DiscBurner.
    /// </summary>
    internal enum DiscBurnFormat
    {
        /// <summary>
        /// Tied to DiscType values, so casting between the two enums keeps the same disc.
        /// </summary>
        DVD = DiscType.Dvd,
        BD = DiscType.Bd
    }
}
