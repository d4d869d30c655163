namespace daldenia.PSXDTV.DTV
{
    using Pixela.PxDTVSDK.Info;


    /// <summary>
    /// Playing state of DTV tuner.
    /// </summary>
    internal enum PlayState
    {
        /// <summary>
        /// No media is playing.
        /// </summary>
        Stopped,

        /// <summary>
        /// Media rendering is paused.
        /// </summary>
        Paused,

        /// <summary>
        /// Media is playing.
        /// </summary>
        Playing,

        /// <summary>
        /// Media is playing with chasing contents.
        /// </summary>
        ChasePlaying,

        /// <summary>
        /// Media is stepped frame by frame.
        /// </summary>
        FrameStep,

        /// <summary>
        /// Media is fast-forwarded.
        /// </summary>
        FastForward,

        /// <summary>
        /// Media is rewound.
        /// </summary>
        Rewind,
    }
}
