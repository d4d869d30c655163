namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Components type of each broadcasting service.<br></br>
    /// Corresponds to DtvTuner.COMPONENT_TYPE_TAG_VIDEO/COMPONENT_TYPE_TAG_AUDIO.
    /// </summary>
    internal enum TVComponentTypes : byte
    {
        /// <summary>
        /// Video Component Type.
        /// </summary>
        Video = 0x01,

        /// <summary>
        /// Audio Component Type.
        /// </summary>
        Audio = 0x02,
    }
}
