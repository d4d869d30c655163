namespace daldenia.PSXDTV.DTV
{

    /// <summary>
    /// Represents the size of the TVVideo.
    /// </summary>
    internal enum TVVideoSize
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Interlaced 480
        /// </summary>
        _480i,

        /// <summary>
        /// Progressed 480
        /// </summary>
        _480p,

        /// <summary>
        /// Interlaced 1080
        /// </summary>
        _1080i,

        /// <summary>
        /// Progressed 720
        /// </summary>
        _720p,

        /// <summary>
        /// Progressed 240
        /// </summary>
        _240p
    }
}
