namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Sampling Rate of TVAudioData.<br></br>
    /// Also know as Audio Smoothing Packet.
    /// </summary>
    internal enum TVAudioSamplingRate : byte
    {
        /// <summary>
        /// No Sampling Rate.
        /// </summary>
        FutureUseReserve = 0x00,

        /// <summary>
        /// Sampling Rate : 16kHz.
        /// </summary>
        _16kHz = 0x01,

        /// <summary>
        /// Sampling Rate : 22.05kHz.
        /// </summary>
        _22kHz = 0x02,

        /// <summary>
        /// Sampling Rate : 24kHz.
        /// </summary>
        _24kHz = 0x03,

        /// <summary>
        /// Sampling Rate : 32kHz Reserved for broadcasters.
        /// </summary>
        Reserve = 0x04,

        /// <summary>
        /// Sampling Rate : 32kHz.
        /// </summary>
        _32kHz = 0x05,

        /// <summary>
        /// Sampling Rate : 44.1kHz.
        /// </summary>
        _44kHz = 0x06,

        /// <summary>
        /// Sampling Rate : 48kHz.
        /// </summary>
        _48kHz = 0x07,
    }
}
