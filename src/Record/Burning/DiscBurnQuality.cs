namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Speed and Quality of Burning.
    /// </summary>
    internal enum DiscBurnQuality
    {
        /// <summary>
        /// Values give speed and quality together; higher means faster and better.
        /// </summary>
        High = 9600,
        Mid = 4800,
        Low = 2400
    }
}
