namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Represents the type of Disk.
    /// </summary>
    internal enum DiscType
    {
        /// <summary>
        /// DiscBurnFormat takes its values from here, so changing these changes both enums.
        /// </summary>
        Dvd,
        Bd
    }
}
