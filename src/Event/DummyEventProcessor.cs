/*
 * Implements the DTV event processor interface with handlers that ignore every notification. A
 * single shared instance is created on first use.
 */
using Pixela.PxDTVSDK.Event;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.Event
{
    class DummyEventProcessor : IDTVEventProcessor
    {
        private static DummyEventProcessor instance_;
        public static DummyEventProcessor Instance
        {
            get
            {
                // The instance is created on the first read of Instance, and later reads return
                // that same object.
                if (instance_ == null)
                {
                    instance_ = new DummyEventProcessor();
                }
                return instance_;
            }
        }

        internal DummyEventProcessor()
        {
        }

        /// <summary>
        /// Each handler has an empty body, so events passed here are discarded and nothing is
        /// returned or raised.
        /// </summary>
        public void OnDTVEvent(object sender, DTVEventArgs args) { }
        public void OnTvActiveStateChanged(uint recorderId, bool activate) { }
        public void OnVolumeChanged(bool mute, int volume) { }
        public void OnLanguageChanged(LanguageData langData) { }
        public void OnVideoChanged(TVVideoData audData) { }
        public void OnAudioChanged(TVAudioData audData) { }
        public void OnChannelNotAssigned(int ch) { }
        public void OnPlayStateChanged(PlayState state, int rate) { }
    }
}
