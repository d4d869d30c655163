namespace daldenia.PSXDTV.Settings
{
    /// <summary>
    /// Result of SignalStrength Checking.
    /// </summary>
    internal struct SignalCheckData
    {
        /// <summary>
        /// Gets sigal strength result.
        /// </summary>
        public uint Level;
    }

    /// <summary>
    /// Handler for the result of Signal Checking.
    /// </summary>
    /// <param name="scd">Result of signal checking.</param>
    internal delegate void SignalCheckHandler(SignalCheckData scd);
}
