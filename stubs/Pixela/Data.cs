// Stand-in for the tuner SDK's data classes: services, programmes (shaped like the broadcast's event
// descriptors), reservations, records, signal level, IC card and disc information.
using System;
using System.Collections.Generic;
using System.Drawing;
using Pixela.PxDTVSDK.Info;

namespace Pixela.PxDTVSDK.Data
{
	public class ServiceInfo
	{
		public ushort ServiceID;
		public SERVICE_TYPE ServiceType;
		public ushort ThreeDigitNumber;
		public ushort BranchNumber;
		public int PhysicalChannel;
	}

	public class SignalLevel
	{
		public uint CNData;
	}

	public class ICCardInfo
	{
		public string CardID;
		public string CardType;
		public string[] GroupID;
	}

	public class EPGInformation
	{
		public BROADCAST Broadcast;
		public SERVICE_TYPE ServiceType;
		public ushort NetworkID;
		public ushort ServiceID;
		public string ServiceName;
		public ushort ThreeDigitNumber;
		public ushort BranchNumber;
		public ushort EventID;
		public DateTime StartTime;
		public TimeSpan Duration;
		public Bitmap LogoBitmap;
		public ProgramBasicInfo[] ProgramBasicInfos;
		public EpgComponentInfo[] ComponentInfo;

		public class ProgramBasicInfo
		{
			public string EventNameChar;
			public string TextChar;
			public ContentDescriptor[] Contents;
			public SharedInformation[] SharedInfos;
			public DigitalCopyControlDescriptor[] DigitalCopyControls;
			public ExtendedEventDescriptor[] ExtendedEvents;

			public class ContentDescriptor
			{
				public Loop[] Loops;
				public class Loop { public byte ContentLargeGenre; public byte ContentMiddleGenre; }
			}
			public class SharedInformation
			{
				public EVENT_GROUP_TYPE GroupType;
				public Loop[] Loops;
				public class Loop { public ushort ServiceId; public ushort EventId; }
			}
			public class DigitalCopyControlDescriptor
			{
				public byte DigitalRecordingControlData;
			}
			public class ExtendedEventDescriptor
			{
				public Item[] Items;
				public class Item { public string ItemDescriptionChar; public string ItemChar; }
			}
		}

		public class EpgComponentInfo
		{
			public ComponentDescriptor[] Components;
			public AudioComponentDescriptor[] AudioComponents;

			public class ComponentDescriptor
			{
				public VIDEO_COMPONENT_TYPE ComponentType;
				public byte ComponentTag;
			}
			public class AudioComponentDescriptor
			{
				public AUDIO_COMPONENT_TYPE ComponentType;
				public byte ComponentTag;
				public byte MainComponentFlag;
				public bool ESMultiLingualFlag;
				public byte SamplingRate;
				public string ISO639LanguageCode;
				public string ISO639LanguageCode2;
			}
		}
	}

	public class ReservationInfo
	{
		public long ReservationID;
		public long OriginalReservationID;
		public uint RecorderID;
		public BROADCAST Broadcast;
		public ushort ServiceID;
		public DateTime StartTime;
		public DateTime EndTime;
		public string DriveLetter;
		internal List<DayOfWeek> days_ = new List<DayOfWeek>();

		public DayOfWeek[] RepeatDays { get { return days_.ToArray(); } }

		public void AddDayOfWeek(DayOfWeek dow)
		{
			if (!days_.Contains(dow)) days_.Add(dow);
		}

		/// <summary>Bytes the recording will take: the stand-in stream writes Store.BytesPerSecond.</summary>
		public long GetEstimatedFileSize()
		{
			return (long)(EndTime - StartTime).TotalSeconds * Store.BytesPerSecond;
		}
	}

	public class EventReservationInfo : ReservationInfo
	{
		public ushort EventID;
		public bool EventRelayIsEnabled;
		public bool DelayFollowingIsEnabled;
	}

	public class TimerReservationInfo : ReservationInfo
	{
		public string Title;
	}

	public class RecordInfo
	{
		public BROADCAST Broadcast;
		public SERVICE_TYPE ServiceType;
		public ushort NetworkID;
		public ushort ServiceID;
		public string ServiceName;
		public ushort ThreeDigitNumber;
		public ushort BranchNumber;
		public bool HasWatched;
		public bool Protection;
		public COPY_MODE CopyMode;
		public DateTime Starttime;
		public DateTime Endtime;
		public long Duration;
		public string EventName;
		public string EventText;
		public RECORD_STATUS RecordStatus;
		public RECORD_STATUS_DESCRIPTION RecordStatusDescription;
		public long ReservationID;
		public string FileName;
		public string FilePath;
		public ClassAttrContent[] classAttrContents;
		public VideoComponent[] videoComponents;
		public AudioComponent[] audioComponents;

		public class ClassAttrContent { public byte ContentLargeGenre; public byte ContentMiddleGenre; }
		public class VideoComponent
		{
			public byte VideoAttrComponentTag;
			public VIDEO_COMPONENT_TYPE VideoAttrComponentType;
			public string NodeOfVideo;
		}
		public class AudioComponent
		{
			public byte AudioAttrComponentTag;
			public AUDIO_COMPONENT_TYPE AudioAttrComponentType;
			public bool AudioAttrMulLin;
			public string NodeOfAudio;
			public string AudioAttrLang1;
			public string AudioAttrLang2;
		}
	}

	public class ExDiscInfo
	{
		public bool FormatRequired;
		public bool Formattable;
		public int Type;
		public long FreeDiscSpace;
	}

	// Named only in the signatures of members the program forwards and never calls.
	public class DiscInfo { }
	public class FormatStatus { }
	public class CutItem { }
	public class PlayItem { }
}
