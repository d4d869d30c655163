namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Broadcast band.
    /// </summary>
    internal enum PDBROADCAST
    {
        /// <summary>
        /// Terrestrial digital.
        /// </summary>
        TD = 0,

        /// <summary>
        /// BS digital.
        /// </summary>
        BS = 1,

        /// <summary>
        /// CS digital.
        /// </summary>
        CS = 2,

        /// <summary>
        /// Unknown band.
        /// </summary>
        Unknown = -1,
    }
}
