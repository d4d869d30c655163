namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Playing mode of DTV tuner.
    /// </summary>
    internal enum PlayMode
    {
        /// <summary>
        /// No media is playing.
        /// </summary>
        None,
        /// <summary>
        /// Live stream is playing.
        /// </summary>
        Live
    }

}
