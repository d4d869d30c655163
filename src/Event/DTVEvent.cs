/*
 * Declares the callback contract for DTV events and the plain structs that carry event payloads.
 * The payloads cover CA substitution, service change requests, reservation tuning, preliminary
 * notice, event relay, reservation start and stop, and recorder start and stop. The structs hold
 * only public fields and contain no logic.
 */
namespace daldenia.PSXDTV.Event
{
    using System;

    using Pixela.PxDTVSDK.Event;
    using Pixela.PxDTVSDK.Info;

    using daldenia.PSResourceLib;
    using daldenia.PSXDTV.DTV;
    using daldenia.PSXDTV.Record;

    /// <summary>
    /// Interface of DTV Event Processsor
    /// </summary>
    internal interface IDTVEventProcessor
    {
        void OnDTVEvent(object sender, DTVEventArgs args);
        void OnTvActiveStateChanged(uint recorderId, bool activate);

        void OnVolumeChanged(bool mute, int volume);
        void OnLanguageChanged(LanguageData langData);
        void OnVideoChanged(TVVideoData vidData);
        void OnAudioChanged(TVAudioData audData);

        void OnChannelNotAssigned(int ch);

        void OnPlayStateChanged(PlayState state, int rate);
    }

    /// <summary>
    /// Services are identified by the triple of network ID, transport stream ID and service ID.
    /// </summary>
    internal struct CASubstitutionData
    {
        public ushort NetworkID;
        public ushort TSID;
        public ushort ServiceID;
        public string Message;
    }

    internal struct ServiceChangeRequestData
    {
        public ushort NetworkID;
        public ushort TSID;
        public ushort ServiceID;
    }

    /// <summary>
    /// Reservation payloads identify a service by broadcast band plus service ID, without the
    /// network and TSID triple.
    /// </summary>
    internal struct ReserveTuningData
    {
        public PDBROADCAST Broadcast;
        public ushort ServiceID;
    }

    internal struct ReservePreliminaryNotifyData
    {
        public PDBROADCAST Broadcast;
        public ushort ServiceID;
        public long ReserveID;
    }

    internal struct ReserveEventRelayData
    {
        public PDBROADCAST Broadcast;
        public ushort ServiceID;
        public DateTime EventRelayTime;
    }

    internal struct ReserveStartData
    {
        public PDBROADCAST Broadcast;
        public ushort ServiceID;
        public long ReserveID;
    }

    /// <summary>
    /// A reservation stop is keyed by ReserveID, while RecordStopData is keyed by RecorderID; both
    /// carry the file name, status and description.
    /// </summary>
    internal struct ReserveStopData
    {
        public string RecordFileName;
        public RECORD_STATUS Status;
        public RECORD_STATUS_DESCRIPTION Description;
        public long ReserveID;
    }

    internal struct RecordStartData
    {
        public uint RecorderID;
        public string RecordFileName;
    }

    internal struct RecordStopData
    {
        public uint RecorderID;
        public string RecordFileName;
        public RECORD_STATUS Status;
        public RECORD_STATUS_DESCRIPTION Description;
    }
}
