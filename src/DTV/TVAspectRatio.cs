namespace daldenia.PSXDTV.DTV
{

    /// <summary>
    /// Represents the Aspect Ratio of the video.
    /// </summary>
    internal enum TVAspectRatio
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Ratio 4 : 3
        /// </summary>
        _4_3,

        /// <summary>
        /// Ratio 16 : 9 distinguished using the pan vector
        /// </summary>
        _16_9_PanVector,

        /// <summary>
        /// Ratio 16 : 9 in wide
        /// </summary>
        _16_9,

        /// <summary>
        /// Ratio greater than 16 : 9
        /// </summary>
        _16_9_Greater
    }
}
