namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// The handler for VolumeChanged event
    /// </summary>
    /// <param name="mute">The mute status</param>
    /// <param name="volume">The volume level</param>
    internal delegate void VolumeChangeHandler(bool mute, int volume);
}
