// Stand-in for the tuner device's memory and for the broadcast it receives. The broadcast is the data file
// broadcast.xml beside the program (its format is described in the file). The memory is a set of XML files in
// the folder named by the environment variable PSXDTV_TUNER_DIR, else in "tuner" under the program's settings
// folder: services.xml and epg.xml (what the scans found), environment.xml (settings and the last channel),
// reserves.xml and records.xml (the list of recorded files; each file's details are kept beside it in
// <file>.info). One Store serves every player and PxDataAccess.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Pixela.PxDTVSDK.Player;
using PxDTVType;

namespace Pixela.PxDTVSDK
{
	internal sealed class Store : IEPG, IReservation, IReservationInfo, IRecordInfo
	{
		/// <summary>The stand-in stream: one line of this many bytes for every second recorded.</summary>
		internal const int BytesPerSecond = 256;
		internal static readonly string BroadcastFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "broadcast.xml");
		internal static readonly string Dir = Environment.GetEnvironmentVariable("PSXDTV_TUNER_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"velromex\PureSpace\PSXDTV\tuner");
		internal static readonly Store Instance = new Store();

		internal readonly XElement Services = load("services"), Epg = load("epg"), Env = load("environment"),
			Reserves = load("reserves"), Records = load("records");
		private XElement broadcast_;

		private static XElement load(string name)
		{
			string path = Path.Combine(Dir, name + ".xml");
			return File.Exists(path) ? XElement.Load(path) : new XElement(name);
		}

		internal void Save(XElement e)
		{
			lock (this) {
				Directory.CreateDirectory(Dir);
				e.Save(Path.Combine(Dir, e.Name.LocalName + ".xml"));
			}
		}

		/// <summary>The broadcast being received; without its file there is no tuner.</summary>
		internal XElement Broadcast
		{
			get {
				if (broadcast_ == null) {
					if (!File.Exists(BroadcastFile)) throw new DTVResourceUnavailableException(RESOURCE_TYPE.Tuner);
					broadcast_ = XElement.Load(BroadcastFile);
				}
				return broadcast_;
			}
		}

		internal IEnumerable<XElement> OnAir(BROADCAST bc)
		{
			return Broadcast.Elements("service").Where(s => s.Band() == bc);
		}

		/// <summary>
		/// The programmes of a broadcast service that overlap [from, to]. The file's schedule repeats every day; the
		/// copy of a given day gets the attribute "at" (its start) and the event id of the file plus 0x1000 times
		/// the day number modulo 16, so ids stay the same for a date and differ across the days of the guide.
		/// </summary>
		internal static IEnumerable<XElement> OnAir(XElement svc, DateTime from, DateTime to)
		{
			for (DateTime d = from.Date.AddDays(-1); d <= to.Date; d = d.AddDays(1)) {
				int day = (int)(d - new DateTime(2000, 1, 1)).TotalDays % 16;
				foreach (XElement p in svc.Elements("programme")) {
					DateTime start = d + p.Span("start");
					if (start <= to && start + p.Span("duration") > from) {
						XElement o = new XElement(p);
						o.SetAttributeValue("at", X.Text(start));
						o.SetAttributeValue("event", (p.I("event") + 0x1000 * day) & 0xFFFF);
						yield return o;
					}
				}
			}
		}

		/// <summary>The programme now on air on a service, or null.</summary>
		internal XElement Present(XElement svc)
		{
			DateTime now = DateTime.Now;
			return svc == null ? null : OnAir(svc, now, now).FirstOrDefault();
		}

		/// <summary>A stored service (scanned) or a broadcast one.</summary>
		internal static XElement Find(IEnumerable<XElement> services, BROADCAST bc, int sid)
		{
			return services.FirstOrDefault(s => s.Band() == bc && s.I("sid") == sid);
		}

		/// <summary>A programme as the SDK describes it; svc gives the service's attributes and p the programme's
		/// (a record's details carry both).</summary>
		internal static EPGInformation Info(XElement svc, XElement p)
		{
			string copy = p.S("copy");
			EPGInformation.ProgramBasicInfo basic = new EPGInformation.ProgramBasicInfo {
				EventNameChar = p.S("title") ?? "",
				TextChar = p.S("text") ?? "",
				Contents = new[] { new EPGInformation.ProgramBasicInfo.ContentDescriptor {
					Loops = p.Elements("genre").Select(g => new EPGInformation.ProgramBasicInfo.ContentDescriptor.Loop {
						ContentLargeGenre = (byte)g.I("large"), ContentMiddleGenre = (byte)g.I("middle") }).ToArray() } },
				SharedInfos = new EPGInformation.ProgramBasicInfo.SharedInformation[0],
				// ARIB digital_recording_control_data: 0 copy free, 2 one generation, 3 never.
				DigitalCopyControls = new[] { new EPGInformation.ProgramBasicInfo.DigitalCopyControlDescriptor {
					DigitalRecordingControlData = (byte)(copy == "NEVER" ? 3 : copy == "COPY_ONCE" || copy == "COPY_TEN" ? 2 : 0) } },
				ExtendedEvents = new EPGInformation.ProgramBasicInfo.ExtendedEventDescriptor[0],
			};
			EPGInformation.EpgComponentInfo comp = new EPGInformation.EpgComponentInfo {
				Components = p.Elements("video").Select(v => new EPGInformation.EpgComponentInfo.ComponentDescriptor {
					ComponentTag = (byte)v.I("tag"), ComponentType = (VIDEO_COMPONENT_TYPE)v.I("type") }).ToArray(),
				AudioComponents = p.Elements("audio").Select((a, i) => new EPGInformation.EpgComponentInfo.AudioComponentDescriptor {
					ComponentTag = (byte)a.I("tag"), ComponentType = (AUDIO_COMPONENT_TYPE)a.I("type"),
					MainComponentFlag = (byte)(i == 0 ? 1 : 0), ESMultiLingualFlag = a.S("lang2") != null,
					SamplingRate = (byte)a.I("rate"), ISO639LanguageCode = a.S("lang"), ISO639LanguageCode2 = a.S("lang2") }).ToArray(),
			};
			return new EPGInformation {
				Broadcast = svc.Band(), ServiceType = (SERVICE_TYPE)svc.I("type"), NetworkID = (ushort)svc.I("nid"),
				ServiceID = (ushort)svc.I("sid"), ServiceName = svc.S("name"), ThreeDigitNumber = (ushort)svc.I("number"),
				BranchNumber = (ushort)svc.I("branch"), EventID = (ushort)p.I("event"),
				StartTime = p.S("at") == null ? DateTime.MinValue : p.T("at"),
				Duration = p.S("duration") == null ? TimeSpan.Zero : p.Span("duration"),
				ProgramBasicInfos = new[] { basic }, ComponentInfo = new[] { comp },
			};
		}

		internal static ServiceInfo Service(XElement s)
		{
			return new ServiceInfo {
				ServiceID = (ushort)s.I("sid"), ServiceType = (SERVICE_TYPE)s.I("type"), ThreeDigitNumber = (ushort)s.I("number"),
				BranchNumber = (ushort)s.I("branch"), PhysicalChannel = s.I("channel") };
		}

		/// <summary>Whether a stored element belongs to a band; BSCS stands for both satellites, NONE for none.</summary>
		internal static bool InBand(XElement e, BROADCAST bc)
		{
			BROADCAST b = e.Band();
			return b == bc || bc == BROADCAST.BSCS && (b == BROADCAST.BS || b == BROADCAST.CS);
		}

		internal void Clear(XElement list, BROADCAST bc)
		{
			lock (this) list.Elements().Where(e => InBand(e, bc)).Remove();
			Save(list);
		}

		#region IEPG: the programmes the EPG scans took in
		EPGInformation[] IEPG.GetEPGData(BROADCAST bc, ushort serviceId, ushort eventId, LOGO_SIZE logo)
		{
			lock (this) {
				return (from s in Epg.Elements() where s.Band() == bc && s.I("sid") == serviceId
						from p in s.Elements() where p.I("event") == eventId select Info(s, p)).ToArray();
			}
		}

		EPGInformation[] IEPG.GetEPGData(BROADCAST bc, SERVICE_TYPE type, DateTime start, DateTime end, LOGO_SIZE logo)
		{
			lock (this) {
				return (from s in Epg.Elements() where s.Band() == bc && s.I("type") == (int)type
						from p in s.Elements() let at = p.T("at") where at <= end && at + p.Span("duration") > start
						select Info(s, p)).ToArray();
			}
		}

		string[] IEPG.GetLargeGenreList(BROADCAST bc)
		{
			return names(Broadcast.Element("genres"));
		}

		string[] IEPG.GetMiddleGenreList(BROADCAST bc, byte largeGenre)
		{
			XElement genres = Broadcast.Element("genres");
			return names(genres == null ? null : genres.Elements().FirstOrDefault(g => g.I("id") == largeGenre));
		}

		/// <summary>Names of the child genres, indexed by their ids.</summary>
		private static string[] names(XElement e)
		{
			if (e == null) return null;
			string[] a = new string[e.Elements().Select(g => g.I("id") + 1).DefaultIfEmpty().Max()];
			foreach (XElement g in e.Elements()) a[g.I("id")] = g.S("name");
			return a;
		}

		/// <summary>The broadcast carries no logos.</summary>
		Bitmap IEPG.GetLogoBitmap(BROADCAST bc, ushort serviceId, LOGO_SIZE logo)
		{
			return null;
		}
		#endregion

		#region IReservation, IReservationInfo
		RESERVATION_ERROR IReservation.Reserve(ReservationInfo info, out long reservationId)
		{
			reservationId = 0;
			lock (this) {
				if (info.RecorderID != 0 && info.RecorderID != uint.MaxValue) return RESERVATION_ERROR.INVALID_RECORDER_ID;
				if (Find(Services.Elements(), info.Broadcast, info.ServiceID) == null) return RESERVATION_ERROR.INVALID_SERVICE_ID;
				XElement r = new XElement("reserve", new XAttribute("band", info.Broadcast), new XAttribute("sid", info.ServiceID),
					new XAttribute("drive", info.DriveLetter ?? ""), new XAttribute("days", string.Join(" ", info.days_.Select(d => (int)d))));
				EventReservationInfo eri = info as EventReservationInfo;
				if (eri != null) {
					XElement p = (from s in Epg.Elements() where s.Band() == info.Broadcast && s.I("sid") == info.ServiceID
								  from o in s.Elements() where o.I("event") == eri.EventID select o).FirstOrDefault();
					if (p == null) return RESERVATION_ERROR.INVALID_EVENT_ID;
					if (p.S("copy") == "NEVER") return RESERVATION_ERROR.FORBIDDEN_RECORD;
					info.StartTime = p.T("at");
					info.EndTime = info.StartTime + p.Span("duration");
					r.Add(new XAttribute("event", eri.EventID), new XAttribute("relay", eri.EventRelayIsEnabled),
						new XAttribute("delay", eri.DelayFollowingIsEnabled));
				} else {
					r.Add(new XAttribute("title", ((TimerReservationInfo)info).Title ?? ""));
				}
				if (info.EndTime <= info.StartTime) return RESERVATION_ERROR.INVALID_TIME;
				if (info.EndTime <= DateTime.Now) return RESERVATION_ERROR.NOT_IN_TIME;
				if (Reserves.Elements().Any(o => o.T("begin") < info.EndTime && info.StartTime < o.T("end"))) {
					return RESERVATION_ERROR.OVERLAPPED_TIME;
				}
				reservationId = Math.Max(1, Reserves.I("next"));
				Reserves.SetAttributeValue("next", reservationId + 1);
				r.Add(new XAttribute("id", reservationId), new XAttribute("begin", X.Text(info.StartTime)), new XAttribute("end", X.Text(info.EndTime)));
				Reserves.Add(r);
				info.ReservationID = info.OriginalReservationID = reservationId;
			}
			Save(Reserves);
			return RESERVATION_ERROR.SUCCESS;
		}

		/// <summary>Removes the reservation; a recording of it is stopped by the tuner's clock.</summary>
		int IReservation.Cancel(ReservationInfo info)
		{
			XElement r = FindReserve(info.ReservationID);
			if (r == null) return -1;
			lock (this) r.Remove();
			Save(Reserves);
			return 0;
		}

		internal XElement FindReserve(long id)
		{
			lock (this) return Reserves.Elements().FirstOrDefault(r => r.I("id") == id);
		}

		internal static ReservationInfo Reservation(XElement r)
		{
			ReservationInfo ri;
			if (r.S("event") != null) {
				ri = new EventReservationInfo { EventID = (ushort)r.I("event"), EventRelayIsEnabled = r.B("relay"), DelayFollowingIsEnabled = r.B("delay") };
			} else {
				ri = new TimerReservationInfo { Title = r.S("title") };
			}
			ri.ReservationID = ri.OriginalReservationID = r.I("id");
			ri.Broadcast = r.Band();
			ri.ServiceID = (ushort)r.I("sid");
			ri.StartTime = r.T("begin");
			ri.EndTime = r.T("end");
			ri.DriveLetter = r.S("drive");
			foreach (string d in r.S("days").Split(' ')) {
				if (d != "") ri.AddDayOfWeek((DayOfWeek)int.Parse(d));
			}
			return ri;
		}

		int IReservationInfo.GetNumOfReservation()
		{
			lock (this) return Reserves.Elements().Count();
		}

		ReservationInfo IReservationInfo.GetReservationInfo(long reservationId)
		{
			XElement r = FindReserve(reservationId);
			return r == null ? null : Reservation(r);
		}

		List<ReservationInfo> IReservationInfo.GetReservationList()
		{
			lock (this) return Reserves.Elements().Select(Reservation).ToList();
		}

		ReservationInfo[] IReservationInfo.GetReservationList(SORT sort)
		{
			lock (this) return Reserves.Elements().Select(Reservation).OrderBy(r => r.StartTime).ToArray();
		}
		#endregion

		#region IRecordInfo: the recorded files
		/// <summary>The details kept beside a recorded file, or null for a file that is not in the list.</summary>
		internal XElement Details(string path)
		{
			lock (this) {
				XElement e = Records.Elements().FirstOrDefault(r => string.Equals(r.S("file"), path, StringComparison.OrdinalIgnoreCase));
				return e == null || !File.Exists(e.S("file") + ".info") ? null : XElement.Load(e.S("file") + ".info");
			}
		}

		internal void SaveDetails(XElement d)
		{
			lock (this) d.Save(d.S("file") + ".info");
		}

		internal static RecordInfo Record(XElement d)
		{
			DateTime begin = d.T("begin"), end = d.T("end");
			return new RecordInfo {
				Broadcast = d.Band(), ServiceType = (SERVICE_TYPE)d.I("type"), NetworkID = (ushort)d.I("nid"),
				ServiceID = (ushort)d.I("sid"), ServiceName = d.S("name"), ThreeDigitNumber = (ushort)d.I("number"),
				BranchNumber = (ushort)d.I("branch"), HasWatched = d.B("watched"), Protection = d.B("protect"),
				CopyMode = (COPY_MODE)Enum.Parse(typeof(COPY_MODE), d.S("copy") ?? "COPY_FREE"),
				Starttime = begin, Endtime = end, Duration = (long)(end - begin).TotalMilliseconds,
				EventName = d.S("title") ?? "", EventText = d.S("text") ?? "",
				RecordStatus = (RECORD_STATUS)Enum.Parse(typeof(RECORD_STATUS), d.S("status")),
				RecordStatusDescription = (RECORD_STATUS_DESCRIPTION)Enum.Parse(typeof(RECORD_STATUS_DESCRIPTION), d.S("desc")),
				ReservationID = d.I("reserve"), FilePath = d.S("file"), FileName = Path.GetFileName(d.S("file")),
				classAttrContents = d.Elements("genre").Select(g => new RecordInfo.ClassAttrContent {
					ContentLargeGenre = (byte)g.I("large"), ContentMiddleGenre = (byte)g.I("middle") }).ToArray(),
				videoComponents = d.Elements("video").Select(v => new RecordInfo.VideoComponent {
					VideoAttrComponentTag = (byte)v.I("tag"), VideoAttrComponentType = (VIDEO_COMPONENT_TYPE)v.I("type") }).ToArray(),
				audioComponents = d.Elements("audio").Select(a => new RecordInfo.AudioComponent {
					AudioAttrComponentTag = (byte)a.I("tag"), AudioAttrComponentType = (AUDIO_COMPONENT_TYPE)a.I("type"),
					AudioAttrMulLin = a.S("lang2") != null, AudioAttrLang1 = a.S("lang"), AudioAttrLang2 = a.S("lang2") }).ToArray(),
			};
		}

		RecordInfo[] IRecordInfo.GetRecordList()
		{
			List<string> files;
			lock (this) files = Records.Elements().Select(r => r.S("file")).ToList();
			return files.Select(Details).Where(d => d != null).Select(Record).ToArray();
		}

		RecordInfo[] IRecordInfo.GetRecordList(SORT sort)
		{
			return ((IRecordInfo)this).GetRecordList().OrderBy(r => r.Starttime).ToArray();
		}

		/// <summary>Not written: the program never calls it (it is only forwarded by the burning proxy).</summary>
		RecordInfo[] IRecordInfo.GetRecordList(string freeWord, byte largeGenreCode, byte middleGenreCode, BROADCAST broadcast,
			SERVICE_TYPE type, byte freeCAMode, DateTime startTime, DateTime endTime, SORT sort)
		{
			throw new NotImplementedException();
		}

		RecordInfo IRecordInfo.GetRecordInfo(string fileName)
		{
			XElement d = Details(fileName);
			return d == null ? null : Record(d);
		}

		/// <summary>Deletes a recorded file with its details; refuses a protected one and one being recorded.</summary>
		int IRecordInfo.DeleteRecordFile(string fileName)
		{
			XElement d = Details(fileName);
			if (d == null || d.B("protect") || Tuner.IsRecording(d.S("file"))) return -1;
			File.Delete(d.S("file"));
			File.Delete(d.S("file") + ".info");
			lock (this) Records.Elements().Where(r => r.S("file") == d.S("file")).Remove();
			Save(Records);
			return 0;
		}

		int IRecordInfo.ProtectRecordFile(string fileName, bool protection)
		{
			return Change(fileName, "protect", protection);
		}

		int IRecordInfo.SetTitle(string fileName, string title)
		{
			return Change(fileName, "title", title);
		}

		int IRecordInfo.GetCopyCount(string fileName)
		{
			return Details(fileName).I("copies");
		}

		/// <summary>Changes one of a record's details.</summary>
		internal int Change(string fileName, string name, object value)
		{
			lock (this) {
				XElement d = Details(fileName);
				if (d == null) return -1;
				d.SetAttributeValue(name, value);
				SaveDetails(d);
			}
			return 0;
		}
		#endregion
	}
}
