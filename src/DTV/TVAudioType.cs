namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// The Audio Type.
    /// </summary>
    internal enum TVAudioType : byte
    {
        /// <summary>
        /// 1-channel (single channel) or centre channel in Format_3-1 or Format_3-2.
        /// </summary>
        SingleMono = 0x01,

        /// <summary>
        /// 2-channels (dual channel).
        /// </summary>
        DualMono = 0x02,

        /// <summary>
        /// 2-channels (dual channel) stereo.
        /// </summary>
        Stereo = 0x03,

        /// <summary>
        /// Mode2/1
        /// </summary>
        Mode2_1 = 0x04,

        /// <summary>
        /// Mode3/0
        /// </summary>
        Mode3_0 = 0x05,

        /// <summary>
        /// Mode2/2
        /// </summary>
        Mode2_2 = 0x06,

        /// <summary>
        /// Mode3/1
        /// </summary>
        Mode3_1 = 0x07,

        /// <summary>
        /// Mode3/2
        /// </summary>
        Mode3_2 = 0x08,

        /// <summary>
        /// Mode3/2+LFE
        /// </summary>
        Mode3_2_LFE = 0x09,

        /// <summary>
        /// Reserved broadcasting
        /// </summary>
        VisualHandicapExplanation = 0x40,

        /// <summary>
        /// Reserved broadcasting
        /// </summary>
        VisualHandicap = 0x41
    }
}
