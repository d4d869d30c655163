namespace daldenia.PSXDTV.DTV
{

    /// <summary>
    /// The ScanType of the DTV tuner
    /// </summary>
    internal enum ScanType
    {
        /// <summary>
        /// Scan TD-band for broadcast channel.
        /// </summary>
        CH_TD = 0,

        /// <summary>
        /// Scan BS-band for broadcast channel.
        /// </summary>
        CH_BS,

        /// <summary>
        /// Scan CS-band for broadcast channel.
        /// </summary>
        CH_CS,

        /// <summary>
        /// Scan TD-band for extra informations.
        /// </summary>
        EPG_TD,

        /// <summary>
        /// Scan BS-band for extra informations.
        /// </summary>
        EPG_BS,

        /// <summary>
        /// Scan CS-band for extra informations.
        /// </summary>
        EPG_CS,

        /// <summary>
        /// Scan TDVS-band for broadcast channel.
        /// </summary>
        CH_TDVS
    }
}
