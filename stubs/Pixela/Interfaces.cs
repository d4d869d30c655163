// Stand-in for the tuner SDK's interfaces: what the players and the data access hand out. Results are
// 0 for success unless a member says otherwise.
using System;
using System.Collections.Generic;
using System.Drawing;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;

namespace Pixela.PxDTVSDK.Interface
{
	public interface IChannel
	{
		int ClearEPGData(BROADCAST bc);
		int ClearServiceList(BROADCAST bc);
		ServiceInfo[] GetServiceList(BROADCAST bc);
		ServiceInfo GetServiceInfo(uint recorderId);
		BROADCAST GetBroadcast(uint recorderId);
		BROADCAST GetLastBroadcast(uint recorderId);
		ushort GetLastServiceID(uint recorderId, BROADCAST bc);
		int SetBroadcast(BROADCAST bc);
		int SetChannelServiceID(ushort serviceId);
		int SetChannelRemoteKey(int key);
		int SetChannelDirect(int threeDigitNumber, int branchNumber);
		EPGInformation[] GetEventInformation(BROADCAST bc, ushort serviceId, LOGO_SIZE logo);
		int TDChannelScan(uint recorderId, bool initialScan, bool fullScan, out int numScanStep, out int scanDuration);
		int BSChannelScan(uint recorderId);
		int CSChannelScan(uint recorderId);
		int CancelChannelScan(uint recorderId);
		int EPGScan(uint recorderId, BROADCAST bc, out int numScanStep, out int scanDuration);
		int CancelEPGScan(uint recorderId);
		int ReadySignalMonitor(uint recorderId, BROADCAST bc);
		SignalLevel GetSignalStrength(uint recorderId);
		int EndSignalMonitor(uint recorderId);
		int SetPhysicalChannel(uint recorderId, int physicalChannel);
	}

	public interface IRecorder
	{
		int ActivateRecorder(uint recorderId, VMR_VERSION vmr);
		int ActivateRecorder(uint recorderId, VMR_VERSION vmr, string audioDevice);
		uint GetActiveRecorderID();
		STREAM_MODE GetStreamMode(uint recorderId);
		int InactivateRecorder(uint recorderId);
		int StartRecord();
		int StartRecord(uint recorderId, BROADCAST broadcast, ushort serviceID);
		int StopRecord();
		int StopRecord(uint recorderId);
	}

	public interface IComponent
	{
		EPGInformation[] GetEventInformation(LOGO_SIZE logo);
		byte GetSelectedVideoComponentTag();
		byte GetSelectedAudioComponentTag();
		LANGUAGE GetSelectedSubtitles();
		DUAL_MONO GetDualMono();
		int SwitchVideoComponent();
		int SwitchAudioComponent();
		int SwitchSubtitles();
	}

	public interface IAudioControl
	{
		bool GetMute();
		int SetMute(bool mute);
		int GetVolume();
		int SetVolume(int volume);
	}

	public interface IVideoControl
	{
		int RepaintVideo();
		int SetOverscan(int percent);
	}

	public interface IBrowser
	{
		void SetKeyboardDialogDel(OpenKeyboardDlgDelegate open, CloseKeyboardDlgDelegate close);
		int ActivateBrowser();
		int InactivateBrowser();
		int StartDataCollection();
		int SetKeyDown(KEY_CODE key);
		int SetKeyUp(KEY_CODE key);
		int SetTextInput(string text, bool cancelled);
	}

	public interface IEnvironment
	{
		int ReservationAnnouncementTime { get; set; }
		bool RecordContinuanceMode { get; set; }
		int HDDMinimumSize { get; set; }
		bool DataServiceAutoStart { get; set; }
		string[] HDDPriorityList { get; set; }
		ushort[] RemoteControlAssignmentTD { get; set; }
		ushort[] RemoteControlAssignmentBS { get; set; }
		ushort[] RemoteControlAssignmentCS { get; set; }
		TERRESTRIAL_AREA_CODE TerrestrialAreaCode { get; set; }
		DATA_SERVICE_AREA_CODE DataServiceAreaCode { get; set; }
		string ZipCode { get; set; }
		bool AudioAACOutput { get; set; }
		bool AudioDownmix { get; set; }
		bool SubTitles { get; set; }
		LANGUAGE SubTitlesLanguage { get; set; }
		bool Superimposed { get; set; }
		LANGUAGE SuperimposedLanguage { get; set; }
		bool CommunicationApproval { get; set; }
		bool SecuritySiteAutoConnect { get; set; }
		int ResetNVRAM();
	}

	public interface IEPG
	{
		EPGInformation[] GetEPGData(BROADCAST bc, ushort serviceId, ushort eventId, LOGO_SIZE logo);
		EPGInformation[] GetEPGData(BROADCAST bc, SERVICE_TYPE type, DateTime start, DateTime end, LOGO_SIZE logo);
		string[] GetLargeGenreList(BROADCAST bc);
		string[] GetMiddleGenreList(BROADCAST bc, byte largeGenre);
		Bitmap GetLogoBitmap(BROADCAST bc, ushort serviceId, LOGO_SIZE logo);
	}

	public interface IReceiver
	{
		ICCardInfo GetICCardInfo();
		bool GetAttenaterStatus(BROADCAST bc);
		int SetAttenaterStatus(BROADCAST bc, bool on);
		bool GetLNAStatus(BROADCAST bc);
		int SetLNAStatus(BROADCAST bc, bool on);
		string GetFWVersion();
		string GetSDKVersion();
		DateTime GetTOTTime();
	}

	public interface IReservation
	{
		RESERVATION_ERROR Reserve(ReservationInfo info, out long reservationId);
		int Cancel(ReservationInfo info);
	}

	public interface IReservationInfo
	{
		int GetNumOfReservation();
		ReservationInfo GetReservationInfo(long reservationId);
		List<ReservationInfo> GetReservationList();
		ReservationInfo[] GetReservationList(SORT sort);
	}

	public interface IRecordInfo
	{
		int DeleteRecordFile(string fileName);
		int GetCopyCount(string fileName);
		RecordInfo GetRecordInfo(string fileName);
		RecordInfo[] GetRecordList();
		RecordInfo[] GetRecordList(SORT sort);
		RecordInfo[] GetRecordList(string freeWord, byte largeGenreCode, byte middleGenreCode, BROADCAST broadcast,
			SERVICE_TYPE type, byte freeCAMode, DateTime startTime, DateTime endTime, SORT sort);
		int ProtectRecordFile(string fileName, bool protection);
		int SetTitle(string fileName, string title);
	}

	// Handed out but never used by the program; the stand-in receives no mail.
	public interface IMail { }

	public interface IPlayer
	{
		int StartFilePlay(string filePath, VMR_VERSION vmr);
		int StopFilePlay();
		int GetPicture(int timeMs, out byte[] picture);
	}

	public interface ITrickPlay
	{
		int Play();
		int Pause();
		int FastForward(int rate);
		int Rewind(int rate);
		long GetPosition();
		int SetPosition(long msec);
		long GetDuration();
	}

	public interface IBurning
	{
		int AbortBurning();
		int Eject();
		int FinishBurning();
		int InitializeBurning(string fileName);
		int ResumeBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen);
		int SetBitrate(int rate);
		int StartBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen);
	}

	public interface IBurningInfo
	{
	}

	public interface IDiscInfo
	{
		ExDiscInfo GetExDiscInfo();
		int SetDiscTitle(byte[] titleASCII, STRING_CODE code, byte[] title);
	}

	public interface IDriveInfo
	{
		int DownloadKeyPatch(KEY_TYPE type);
		string GetDriveName(int index);
		KEY_STATUS GetKeyStatus(KEY_TYPE type);
		int GetNumOfDrives();
		int SelectDrive(int index);
	}

	public interface IPlayList
	{
		int SetOriginalPlayList(byte[] titleASCII, STRING_CODE code, byte[] title, long[] chapterList);
	}
}
