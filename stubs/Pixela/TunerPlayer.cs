// Stand-in for the tuner SDK's tuner player: one recorder that tunes the services of the broadcast file and
// shows the tuned one on the view given at Initialize, scans channels and programmes, keeps the receiver's
// settings, records into the first usable drive of the HDD list and runs the reservations on the clock.
// Events go to the callback given at Initialize, posted to the thread that called Initialize (the UI thread).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Pixela.PxDTVSDK.CAS;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using PxDTVType;
using TVAppUtility;
using Timer = System.Threading.Timer;

namespace Pixela.PxDTVSDK.Player
{
	public sealed class PxTunerPlayer
	{
		private readonly Tuner tuner_;

		private PxTunerPlayer(Tuner tuner)
		{
			tuner_ = tuner;
		}

		/// <summary>Opens the tuner; there is one, so a second player while one is open finds it busy.</summary>
		public static PxTunerPlayer Initialize(Control upperView, Control lowerView, uint recorderId, VMR_VERSION vmr,
			string soundDevice, DTVEventHandler callback, byte[] authenticationData)
		{
			Tuner.CheckSound(soundDevice);
			return new PxTunerPlayer(Tuner.Open(upperView, callback));
		}

		public void Dispose() { tuner_.Close(); }
		public IAudioControl GetIAudioControl() { return tuner_.Picture; }
		public IBrowser GetIBrowser() { return tuner_.Browser; }
		public IChannel GetIChannel() { return tuner_; }
		public IComponent GetIComponent() { return tuner_.Selection; }
		public IEnvironment GetIEnvironment() { return tuner_; }
		public IEPG GetIEPG() { return Store.Instance; }
		public IMail GetIMail() { return tuner_; }
		public IReceiver GetIReceiver() { return tuner_; }
		public IRecorder GetIRecorder() { return tuner_; }
		public IReservation GetIReservation() { return Store.Instance; }
		public IReservationInfo GetIReservationInfo() { return Store.Instance; }
		public IVideoControl GetIVideoControl() { return tuner_.Picture; }
	}

	internal sealed class Tuner : IChannel, IRecorder, IEnvironment, IReceiver, IMail
	{
		/// <summary>The open tuner, if any.</summary>
		internal static Tuner Current;
		private const int StepMs = 50;

		private readonly Store st_ = Store.Instance;
		private readonly SynchronizationContext ctx_ = SynchronizationContext.Current;
		private DTVEventHandler callback_;
		internal readonly Picture Picture;
		internal readonly Selection Selection;
		internal readonly Browser Browser;
		private readonly Timer clock_;
		private Timer scan_;
		private DTV_EVENT scanDone_;
		private bool active_;
		private string recFile_;
		private long recReserve_, recLines_;
		private DateTime recBegin_;
		private BROADCAST monitor_ = BROADCAST.NONE;
		private int monChannel_, shownEvent_ = -1;
		private readonly HashSet<long> announced_ = new HashSet<long>();

		private Tuner(Control view, DTVEventHandler callback)
		{
			callback_ = callback;
			Picture = new Picture(view);
			Browser = new Browser(id => raise(id), Picture, delegate { return onAir; });
			Selection = new Selection(delegate { XElement s = onAir; return new[] { s, st_.Present(s) }; });
			clock_ = new Timer(delegate { post(tick); }, null, 1000, 1000);
			raise(DTV_EVENT.DTV_EVT_IC_CARD_STATE_CHANGED, Card.State);
		}

		internal static Tuner Open(Control view, DTVEventHandler callback)
		{
			if (Current != null) throw new DTVResourceUnavailableException(RESOURCE_TYPE.Tuner);
			// Without the broadcast file there is no tuner: this throws.
			Store.Instance.Broadcast.ToString();
			return Current = new Tuner(view, callback);
		}

		internal static void CheckSound(string device)
		{
			if (!string.IsNullOrEmpty(device) && Array.IndexOf(PxDeviceInfo.GetSoundDeviceList(), device) < 0) {
				throw new ArgumentException("No sound device " + device);
			}
		}

		internal static bool IsRecording(string file)
		{
			Tuner t = Current;
			return t != null && string.Equals(t.recFile_, file, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Closes the tuner; a recording ends with it, and no more events are sent.</summary>
		internal void Close()
		{
			if (Current != this) return;
			callback_ = null;
			if (recFile_ != null) stopRec(RECORD_STATUS.COMPLETE, RECORD_STATUS_DESCRIPTION.COMMON_ERROR_APPLICATION_CLOSE);
			clock_.Dispose();
			if (scan_ != null) scan_.Dispose();
			scan_ = null;
			Picture.Dispose();
			Current = null;
		}

		private void post(Action a)
		{
			if (ctx_ != null) ctx_.Post(delegate { a(); }, null);
			else lock (this) a();
		}

		private void raise(DTV_EVENT id, params object[] parameters)
		{
			DTVEventArgs args = new DTVEventArgs(id, 0, parameters);
			post(delegate {
				DTVEventHandler cb = callback_;
				if (cb != null) cb(this, args);
			});
		}

		#region settings kept in environment.xml
		private string get(string name)
		{
			lock (st_) return st_.Env.S(name);
		}

		private void set(string name, object value)
		{
			lock (st_) st_.Env.SetAttributeValue(name, value);
			st_.Save(st_.Env);
		}

		private bool flag(string name, bool def)
		{
			string v = get(name);
			return v == null ? def : v == "true";
		}

		private int num(string name, int def)
		{
			string v = get(name);
			return v == null ? def : int.Parse(v);
		}

		private LANGUAGE lang(string name)
		{
			string v = get(name);
			return v == null ? LANGUAGE.None : (LANGUAGE)Enum.Parse(typeof(LANGUAGE), v);
		}

		/// <summary>The services on remote keys 1 to 12 of a band; 0xFFFF for none.</summary>
		private ushort[] keys(BROADCAST bc)
		{
			string v = get("Keys" + bc);
			return v == null ? Enumerable.Repeat((ushort)0xFFFF, 12).ToArray() : v.Split(' ').Select(ushort.Parse).ToArray();
		}

		private void setKeys(BROADCAST bc, ushort[] value)
		{
			set("Keys" + bc, string.Join(" ", value));
		}

		public int ReservationAnnouncementTime { get { return num("ReservationAnnouncementTime", 300); } set { set("ReservationAnnouncementTime", value); } }
		public bool RecordContinuanceMode { get { return flag("RecordContinuanceMode", false); } set { set("RecordContinuanceMode", value); } }
		/// <summary>Gigabytes a drive must have free to be recorded on.</summary>
		public int HDDMinimumSize { get { return num("HDDMinimumSize", 1); } set { set("HDDMinimumSize", value); } }
		public bool DataServiceAutoStart { get { return flag("DataServiceAutoStart", true); } set { set("DataServiceAutoStart", value); } }
		/// <summary>Drives to record on, in order: a letter ("C" stands for C:\) or a folder.</summary>
		public string[] HDDPriorityList
		{
			get { string v = get("HDDPriorityList"); return string.IsNullOrEmpty(v) ? new string[0] : v.Split('|'); }
			set { set("HDDPriorityList", string.Join("|", value)); }
		}
		public ushort[] RemoteControlAssignmentTD { get { return keys(BROADCAST.Terrestrial); } set { setKeys(BROADCAST.Terrestrial, value); } }
		public ushort[] RemoteControlAssignmentBS { get { return keys(BROADCAST.BS); } set { setKeys(BROADCAST.BS, value); } }
		public ushort[] RemoteControlAssignmentCS { get { return keys(BROADCAST.CS); } set { setKeys(BROADCAST.CS, value); } }
		public TERRESTRIAL_AREA_CODE TerrestrialAreaCode { get { return (TERRESTRIAL_AREA_CODE)num("TerrestrialAreaCode", 0); } set { set("TerrestrialAreaCode", (int)value); } }
		public DATA_SERVICE_AREA_CODE DataServiceAreaCode { get { return (DATA_SERVICE_AREA_CODE)num("DataServiceAreaCode", 0); } set { set("DataServiceAreaCode", (int)value); } }
		public string ZipCode { get { return get("ZipCode") ?? ""; } set { set("ZipCode", value); } }
		public bool AudioAACOutput { get { return flag("AudioAACOutput", false); } set { set("AudioAACOutput", value); } }
		public bool AudioDownmix { get { return flag("AudioDownmix", false); } set { set("AudioDownmix", value); } }
		public bool SubTitles { get { return flag("SubTitles", false); } set { set("SubTitles", value); } }
		public LANGUAGE SubTitlesLanguage { get { return lang("SubTitlesLanguage"); } set { set("SubTitlesLanguage", value); } }
		public bool Superimposed { get { return flag("Superimposed", false); } set { set("Superimposed", value); } }
		public LANGUAGE SuperimposedLanguage { get { return lang("SuperimposedLanguage"); } set { set("SuperimposedLanguage", value); } }
		public bool CommunicationApproval { get { return flag("CommunicationApproval", false); } set { set("CommunicationApproval", value); } }
		public bool SecuritySiteAutoConnect { get { return flag("SecuritySiteAutoConnect", false); } set { set("SecuritySiteAutoConnect", value); } }

		/// <summary>Forgets the settings and the last channel.</summary>
		public int ResetNVRAM()
		{
			lock (st_) st_.Env.RemoveAttributes();
			st_.Save(st_.Env);
			return 0;
		}
		#endregion

		#region IChannel
		private List<XElement> stored()
		{
			lock (st_) return st_.Services.Elements().ToList();
		}

		private BROADCAST band
		{
			get { string v = get("LastBroadcast"); return v == null ? BROADCAST.NONE : (BROADCAST)Enum.Parse(typeof(BROADCAST), v); }
		}

		/// <summary>The stored service last tuned, or null.</summary>
		private XElement tuned
		{
			get { return Store.Find(stored(), band, GetLastServiceID(0, band)); }
		}

		/// <summary>The tuned service as the broadcast has it, or null when it is not on the air.</summary>
		private XElement onAir
		{
			get { XElement t = tuned; return t == null ? null : Store.Find(st_.Broadcast.Elements("service"), t.Band(), t.I("sid")); }
		}

		public int ClearEPGData(BROADCAST bc) { st_.Clear(st_.Epg, bc); return 0; }
		public int ClearServiceList(BROADCAST bc) { st_.Clear(st_.Services, bc); return 0; }

		public ServiceInfo[] GetServiceList(BROADCAST bc)
		{
			return stored().Where(s => s.Band() == bc).Select(Store.Service).ToArray();
		}

		public ServiceInfo GetServiceInfo(uint recorderId)
		{
			XElement s = tuned;
			return s == null ? null : Store.Service(s);
		}

		public BROADCAST GetBroadcast(uint recorderId) { return band; }
		public BROADCAST GetLastBroadcast(uint recorderId) { return band; }
		public ushort GetLastServiceID(uint recorderId, BROADCAST bc) { return (ushort)num("LastService" + bc, 0xFFFF); }

		public int SetBroadcast(BROADCAST bc)
		{
			busy();
			set("LastBroadcast", bc);
			return 0;
		}

		public int SetChannelServiceID(ushort serviceId)
		{
			tune(band, serviceId);
			return 0;
		}

		public int SetChannelRemoteKey(int key)
		{
			BROADCAST bc = band == BROADCAST.NONE ? BROADCAST.Terrestrial : band;
			ushort[] k = keys(bc);
			if (key < 1 || key > k.Length || k[key - 1] == 0xFFFF) throw new ArgumentException("No service on remote key " + key);
			tune(bc, k[key - 1]);
			return 0;
		}

		/// <summary>Tunes by three-digit and branch number, looking in the current band first.</summary>
		public int SetChannelDirect(int threeDigitNumber, int branchNumber)
		{
			XElement s = stored().OrderBy(e => e.Band() != band)
				.FirstOrDefault(e => e.I("number") == threeDigitNumber && e.I("branch") == branchNumber);
			if (s == null) throw new ArgumentOutOfRangeException("threeDigitNumber");
			tune(s.Band(), s.I("sid"));
			return 0;
		}

		private void busy()
		{
			if (recFile_ != null) throw new InvalidOperationException("The tuner is recording");
		}

		private void tune(BROADCAST bc, int sid)
		{
			busy();
			if (Store.Find(stored(), bc, sid) == null) throw new ArgumentOutOfRangeException("serviceId");
			lock (st_) {
				st_.Env.SetAttributeValue("LastBroadcast", bc);
				st_.Env.SetAttributeValue("LastService" + bc, sid);
			}
			st_.Save(st_.Env);
			Selection.Reset();
			XElement s = onAir;
			if (s == null) raise(DTV_EVENT.DTV_EVT_ARIB_ERROR, ARIB_ERROR.ERR_NOT_EXIST_SERVICE);
			else if (st_.Present(s) == null) raise(DTV_EVENT.DTV_EVT_ARIB_ERROR, ARIB_ERROR.ERR_NONBROADCASTING_TS_SERVICE);
			else raise(DTV_EVENT.DTV_EVT_TUNER_SYNCHRONIZED);
			Browser.Collect();
			shownEvent_ = -2;
			presentChanged();
		}

		/// <summary>Tells of a new present programme on the tuned service.</summary>
		private void presentChanged()
		{
			XElement p = st_.Present(onAir);
			int ev = p == null ? -1 : p.I("event");
			if (ev != shownEvent_) {
				shownEvent_ = ev;
				raise(DTV_EVENT.DTV_EVT_TS_CURRENT_EVENT_UPDATED);
				Picture.Invalidate();
			}
		}

		/// <summary>The programme now on air on a service of the broadcast.</summary>
		public EPGInformation[] GetEventInformation(BROADCAST bc, ushort serviceId, LOGO_SIZE logo)
		{
			XElement s = Store.Find(st_.Broadcast.Elements("service"), bc, serviceId), p = st_.Present(s);
			return p == null ? new EPGInformation[0] : new[] { Store.Info(s, p) };
		}

		/// <summary>A full terrestrial scan tries every UHF channel (13 to 62), the other only those the broadcast uses.</summary>
		public int TDChannelScan(uint recorderId, bool initialScan, bool fullScan, out int numScanStep, out int scanDuration)
		{
			int[] channels = fullScan ? Enumerable.Range(13, 50).ToArray() : channelsOf(BROADCAST.Terrestrial);
			numScanStep = channels.Length;
			scanDuration = Math.Max(1, channels.Length * StepMs / 1000);
			return channelScan(BROADCAST.Terrestrial, channels);
		}

		public int BSChannelScan(uint recorderId) { return channelScan(BROADCAST.BS, channelsOf(BROADCAST.BS)); }
		public int CSChannelScan(uint recorderId) { return channelScan(BROADCAST.CS, channelsOf(BROADCAST.CS)); }

		private int[] channelsOf(BROADCAST bc)
		{
			return st_.OnAir(bc).Select(s => s.I("channel")).Distinct().OrderBy(c => c).ToArray();
		}

		/// <summary>Finds the services on the channels and, if any, stores them in place of the band's, with their
		/// remote keys.</summary>
		private int channelScan(BROADCAST bc, int[] channels)
		{
			List<XElement> found = new List<XElement>();
			return scan(DTV_EVENT.DTV_EVT_CS_PROGRESS, DTV_EVENT.DTV_EVT_CS_COMPLETE, channels.Length,
				i => found.AddRange(st_.OnAir(bc).Where(s => s.I("channel") == channels[i]).Select(s => new XElement("service", s.Attributes()))),
				delegate {
					if (found.Count == 0) return false;
					st_.Clear(st_.Services, bc);
					lock (st_) st_.Services.Add(found);
					st_.Save(st_.Services);
					ushort[] k = Enumerable.Repeat((ushort)0xFFFF, 12).ToArray();
					foreach (XElement s in found.Where(s => s.I("remote") >= 1 && s.I("remote") <= 12)) k[s.I("remote") - 1] = (ushort)s.I("sid");
					setKeys(bc, k);
					return true;
				});
		}

		/// <summary>Takes in, for each stored service of the band, its programmes from today for eight days.</summary>
		public int EPGScan(uint recorderId, BROADCAST bc, out int numScanStep, out int scanDuration)
		{
			List<XElement> services = stored().Where(s => s.Band() == bc).ToList(), found = new List<XElement>();
			numScanStep = services.Count;
			scanDuration = Math.Max(1, services.Count * StepMs / 1000);
			DateTime from = DateTime.Today, to = from.AddDays(8);
			return scan(DTV_EVENT.DTV_EVT_EPGS_PROGRESS, DTV_EVENT.DTV_EVT_EPGS_COMPLETE, services.Count,
				delegate(int i) {
					XElement s = Store.Find(st_.Broadcast.Elements("service"), bc, services[i].I("sid"));
					if (s != null) found.Add(new XElement("service", s.Attributes(), Store.OnAir(s, from, to)));
				},
				delegate {
					st_.Clear(st_.Epg, bc);
					lock (st_) st_.Epg.Add(found);
					st_.Save(st_.Epg);
					return found.Count > 0;
				});
		}

		/// <summary>Runs a scan on the clock, one step each StepMs with a progress event [steps, step done], then
		/// the completion event [SCAN_RESULT]. -1 while the tuner scans or records.</summary>
		private int scan(DTV_EVENT progress, DTV_EVENT done, int steps, Action<int> step, Func<bool> finish)
		{
			if (scan_ != null || recFile_ != null) return -1;
			int cur = 0;
			Timer t = null;
			t = scan_ = new Timer(delegate {
				post(delegate {
					if (scan_ != t) return;
					if (cur < steps) {
						step(cur++);
						raise(progress, steps, cur);
					} else {
						endScan(finish() ? SCAN_RESULT.Success : SCAN_RESULT.Fail);
					}
				});
			}, null, StepMs, StepMs);
			scanDone_ = done;
			return 0;
		}

		private void endScan(SCAN_RESULT result)
		{
			scan_.Dispose();
			scan_ = null;
			raise(scanDone_, result);
		}

		public int CancelChannelScan(uint recorderId) { return CancelEPGScan(recorderId); }

		public int CancelEPGScan(uint recorderId)
		{
			if (scan_ == null) return -1;
			endScan(SCAN_RESULT.Cancel);
			return 0;
		}

		public int ReadySignalMonitor(uint recorderId, BROADCAST bc)
		{
			if (scan_ != null || recFile_ != null) return -1;
			monitor_ = bc;
			monChannel_ = 0;
			return 0;
		}

		public int SetPhysicalChannel(uint recorderId, int physicalChannel)
		{
			monChannel_ = physicalChannel;
			return 0;
		}

		/// <summary>The C/N (attribute "cn") of the monitored channel, 10 lower with the attenuator on.</summary>
		public SignalLevel GetSignalStrength(uint recorderId)
		{
			int cn = st_.OnAir(monitor_).Where(s => s.I("channel") == monChannel_).Select(s => s.I("cn")).DefaultIfEmpty().Max();
			return new SignalLevel { CNData = (uint)Math.Max(0, cn - (GetAttenaterStatus(monitor_) ? 10 : 0)) };
		}

		public int EndSignalMonitor(uint recorderId)
		{
			monitor_ = BROADCAST.NONE;
			return 0;
		}
		#endregion

		#region IReceiver
		public ICCardInfo GetICCardInfo() { return Card.Info(); }
		public bool GetAttenaterStatus(BROADCAST bc) { return flag("Attenater" + bc, false); }
		/// <summary>Returns -1 (true) when set.</summary>
		public int SetAttenaterStatus(BROADCAST bc, bool on) { set("Attenater" + bc, on); return -1; }
		public bool GetLNAStatus(BROADCAST bc) { return flag("LNA" + bc, false); }
		/// <summary>Returns -1 (true) when set.</summary>
		public int SetLNAStatus(BROADCAST bc, bool on) { set("LNA" + bc, on); return -1; }
		public string GetFWVersion() { return GetSDKVersion(); }
		public string GetSDKVersion() { return typeof(Tuner).Assembly.GetName().Version.ToString(); }
		/// <summary>The broadcast runs on the local clock.</summary>
		public DateTime GetTOTTime() { return DateTime.Now; }
		#endregion

		#region IRecorder
		public int ActivateRecorder(uint recorderId, VMR_VERSION vmr)
		{
			return ActivateRecorder(recorderId, vmr, "");
		}

		/// <summary>Shows the tuned service: its number and name, the present programme, and REC while recording,
		/// DATA and its text while the data screen is shown.</summary>
		public int ActivateRecorder(uint recorderId, VMR_VERSION vmr, string audioDevice)
		{
			CheckSound(audioDevice);
			active_ = true;
			Picture.Show(delegate {
				XElement t = tuned, p = st_.Present(onAir);
				return new[] { t == null ? "" : t.I("number").ToString("000") + " " + t.S("name"), p.S("title"), (recFile_ == null ? "" : "REC ") + Browser.Screen };
			});
			return 0;
		}

		public uint GetActiveRecorderID() { return active_ ? 0 : uint.MaxValue; }

		public STREAM_MODE GetStreamMode(uint recorderId)
		{
			if (active_) return recFile_ == null ? STREAM_MODE.Stopped : STREAM_MODE.RecordAndLive;
			return recFile_ == null ? STREAM_MODE.Deactivated : STREAM_MODE.RecordStateStart;
		}

		public int InactivateRecorder(uint recorderId)
		{
			active_ = false;
			Picture.Show(null);
			return 0;
		}

		public int StartRecord()
		{
			busy();
			if (tuned == null) throw new InvalidOperationException("No service tuned");
			return startRec(0, "");
		}

		public int StartRecord(uint recorderId, BROADCAST broadcast, ushort serviceID)
		{
			tune(broadcast, serviceID);
			return startRec(0, "");
		}

		public int StopRecord() { return StopRecord(0); }

		public int StopRecord(uint recorderId)
		{
			if (recFile_ == null) return -1;
			stopRec(RECORD_STATUS.COMPLETE, RECORD_STATUS_DESCRIPTION.COMMON_ERROR_STOP_BY_USER);
			return 0;
		}

		/// <summary>The record folder DTVApp on a drive of the HDD list, or null when it cannot be made or the drive
		/// has less than HDDMinimumSize gigabytes free.</summary>
		private string folderOn(string drive)
		{
			try {
				string root = drive.Length == 1 && char.IsLetter(drive[0]) ? drive + @":\" : drive;
				string folder = Directory.CreateDirectory(Path.Combine(root, "DTVApp")).FullName;
				return new DriveInfo(Path.GetPathRoot(folder)).AvailableFreeSpace >= HDDMinimumSize * (1L << 30) ? folder : null;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) {
				return null;
			}
		}

		/// <summary>Records the tuned service into a new file (the reservation's drive first, then the HDD list) and
		/// lists it at once; raises the start, or the stop with FAILURE when it cannot record.</summary>
		private int startRec(long reserve, string drive)
		{
			XElement svc = tuned, p = st_.Present(onAir);
			RECORD_STATUS_DESCRIPTION why = RECORD_STATUS_DESCRIPTION.COMMON_ERROR_COPY_NEVER;
			string folder = null;
			if (p.S("copy") != "NEVER") {
				why = RECORD_STATUS_DESCRIPTION.COMMON_ERROR_LOW_HDD_CAPACITY;
				folder = new[] { drive }.Concat(HDDPriorityList).Where(d => !string.IsNullOrEmpty(d)).Select(folderOn).FirstOrDefault(f => f != null);
			}
			if (folder == null) {
				stopped("", reserve, RECORD_STATUS.FAILURE, why);
				return -1;
			}
			recBegin_ = DateTime.Now;
			recFile_ = Path.Combine(folder, recBegin_.ToString("yyyyMMdd-HHmmss") + "-" + svc.I("sid") + ".ts");
			recReserve_ = reserve;
			recLines_ = 0;
			File.WriteAllBytes(recFile_, new byte[0]);
			st_.SaveDetails(new XElement("record", svc.Attributes(), p == null ? null : p.Attributes(), p == null ? null : p.Elements(),
				new XAttribute("file", recFile_), new XAttribute("begin", X.Text(recBegin_)), new XAttribute("end", X.Text(recBegin_)),
				new XAttribute("status", RECORD_STATUS.COMPLETE), new XAttribute("desc", RECORD_STATUS_DESCRIPTION.NONE),
				new XAttribute("reserve", reserve)));
			lock (st_) st_.Records.Add(new XElement("record", new XAttribute("file", recFile_)));
			st_.Save(st_.Records);
			if (reserve != 0) raise(DTV_EVENT.DTV_EVT_RESERVE_START_NOTIFY, svc.Band(), (ushort)svc.I("sid"), reserve);
			else raise(DTV_EVENT.DTV_EVT_RECORD_START, recFile_);
			raise(DTV_EVENT.COMPONENT_LIVE_RECORD_STARTED);
			Picture.Invalidate();
			return 0;
		}

		/// <summary>Appends one line per second recorded: the time, the service and the programme on the air.</summary>
		private void writeRec()
		{
			XElement t = tuned, p = st_.Present(onAir);
			long due = (long)(DateTime.Now - recBegin_).TotalSeconds;
			try {
				using (FileStream f = new FileStream(recFile_, FileMode.Append)) {
					for (; recLines_ < due; recLines_++) {
						byte[] line = Enumerable.Repeat((byte)' ', Store.BytesPerSecond).ToArray();
						byte[] text = Encoding.UTF8.GetBytes(string.Format("{0:HH:mm:ss} {1} {2}", recBegin_.AddSeconds(recLines_), t.S("name"), p.S("title")));
						Array.Copy(text, line, Math.Min(text.Length, line.Length - 1));
						line[line.Length - 1] = (byte)'\n';
						f.Write(line, 0, line.Length);
					}
				}
				st_.Change(recFile_, "end", X.Text(recBegin_.AddSeconds(recLines_)));
			} catch (IOException) {
				stopRec(RECORD_STATUS.ABORT, RECORD_STATUS_DESCRIPTION.III_FILE_WRITE);
			}
		}

		private void stopRec(RECORD_STATUS status, RECORD_STATUS_DESCRIPTION desc)
		{
			if (desc != RECORD_STATUS_DESCRIPTION.III_FILE_WRITE) writeRec();
			string file = recFile_;
			long reserve = recReserve_;
			if (file == null) return;
			recFile_ = null;
			recReserve_ = 0;
			st_.Change(file, "status", status);
			st_.Change(file, "desc", desc);
			stopped(file, reserve, status, desc);
			XElement r = st_.FindReserve(reserve);
			if (r != null) done(r);
			Picture.Invalidate();
		}

		private void stopped(string file, long reserve, RECORD_STATUS status, RECORD_STATUS_DESCRIPTION desc)
		{
			if (reserve != 0) raise(DTV_EVENT.DTV_EVT_RESERVE_STOP_NOTIFY, file, status, desc, reserve);
			else raise(DTV_EVENT.DTV_EVT_RECORD_STOP, file, status, desc);
		}
		#endregion

		#region the clock: recording, reservations, present programme
		private void tick()
		{
			if (callback_ == null) return;
			DateTime now = DateTime.Now;
			if (recFile_ != null) writeRec();
			if (recFile_ != null && recReserve_ != 0) {
				XElement r = st_.FindReserve(recReserve_);
				if (r == null) stopRec(RECORD_STATUS.COMPLETE, RECORD_STATUS_DESCRIPTION.COMMON_ERROR_RESERVATION_CANCELED);
				else if (now >= r.T("end")) stopRec(RECORD_STATUS.COMPLETE, RECORD_STATUS_DESCRIPTION.NONE);
			}
			List<XElement> reserves;
			lock (st_) reserves = st_.Reserves.Elements().ToList();
			foreach (XElement r in reserves) {
				long id = r.I("id");
				if (recFile_ != null && recReserve_ == id) continue;
				if (now >= r.T("end")) {
					done(r);
				} else if (now >= r.T("begin")) {
					startReserve(r);
				} else if (now >= r.T("begin").AddSeconds(-ReservationAnnouncementTime) && announced_.Add(id)) {
					raise(DTV_EVENT.DTV_EVT_RESERVE_PRELIMINARY_NOTIFY, r.Band(), (ushort)r.I("sid"), id);
				}
			}
			if (tuned != null) presentChanged();
		}

		/// <summary>Starts a reservation: a user recording gives way, recorder 0 is tuned and records.</summary>
		private void startReserve(XElement r)
		{
			long id = r.I("id");
			if (recFile_ != null) stopRec(RECORD_STATUS.COMPLETE, RECORD_STATUS_DESCRIPTION.COMMON_ERROR_START_NEXT_RESERVATION);
			raise(DTV_EVENT.DTV_EVT_RESERVE_START_TUNING_NOTIFY, r.Band(), (ushort)r.I("sid"));
			try {
				tune(r.Band(), r.I("sid"));
			} catch (ArgumentOutOfRangeException) {
				stopped("", id, RECORD_STATUS.FAILURE, RECORD_STATUS_DESCRIPTION.NONE);
				done(r);
				return;
			}
			if (startRec(id, r.S("drive")) != 0) done(r);
		}

		/// <summary>A reservation that has ended goes, or moves to its next repeat day.</summary>
		private void done(XElement r)
		{
			int[] days = r.S("days").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			announced_.Remove(r.I("id"));
			lock (st_) {
				if (days.Length == 0) {
					r.Remove();
				} else {
					DateTime b = r.T("begin"), e = r.T("end");
					do {
						b = b.AddDays(1);
						e = e.AddDays(1);
					} while (!days.Contains((int)b.DayOfWeek) || e <= DateTime.Now);
					r.SetAttributeValue("begin", X.Text(b));
					r.SetAttributeValue("end", X.Text(e));
					// An event reservation follows the programme of that day.
					XElement o = (from s in st_.Epg.Elements() where s.Band() == r.Band() && s.I("sid") == r.I("sid")
								  from p in s.Elements() where p.T("at") == b select p).FirstOrDefault();
					if (r.S("event") != null && o != null) r.SetAttributeValue("event", o.I("event"));
				}
			}
			st_.Save(st_.Reserves);
		}
		#endregion
	}
}
