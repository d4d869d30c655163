// Stand-in for the tuner SDK's data access (the stored records, reservations and programmes, without the tuner)
// and its contents player, which plays a recorded file of the stand-in stream on the clock: the position
// moves at the play, pause, fast-forward or rewind rate, the length is what the file holds (a file still being
// recorded keeps growing), and the view shows the record's title, the line of the stream at the position and
// the time.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using PxDTVType;
using TVAppUtility;
using Timer = System.Threading.Timer;

namespace Pixela.PxDTVSDK.Info
{
	public class PxDataAccess
	{
		public PxDataAccess(byte[] authenticationData)
		{
		}

		public void Dispose() { }
		public IRecordInfo GetIRecordInfo() { return Store.Instance; }
		public IReservationInfo GetIReservationInfo() { return Store.Instance; }
		public IEPG GetIEPG() { return Store.Instance; }
	}
}

namespace Pixela.PxDTVSDK.Player
{
	public sealed class PxContentsPlayer
	{
		private readonly Contents contents_;

		private PxContentsPlayer(Contents contents)
		{
			contents_ = contents;
		}

		public static PxContentsPlayer Initialize(Control upperView, Control lowerView, string soundDevice,
			DTVEventHandler callback, byte[] authenticationData)
		{
			Tuner.CheckSound(soundDevice);
			return new PxContentsPlayer(new Contents(upperView, callback));
		}

		public void Dispose() { contents_.Dispose(); }
		public IAudioControl GetIAudioControl() { return contents_.Picture; }
		public IBrowser GetIBrowser() { return contents_.Browser; }
		public IComponent GetIComponent() { return contents_.Selection; }
		public IVideoControl GetIVideoControl() { return contents_.Picture; }
		public IPlayer GetIPlayer() { return contents_; }
		public ITrickPlay GetITrickPlay() { return contents_; }
	}

	internal sealed class Contents : IPlayer, ITrickPlay
	{
		private readonly SynchronizationContext ctx_ = SynchronizationContext.Current;
		private DTVEventHandler callback_;
		internal readonly Picture Picture;
		internal readonly Selection Selection;
		internal readonly Browser Browser;
		private readonly Timer clock_;
		/// <summary>The details of the record being played, or null.</summary>
		private XElement rec_;
		/// <summary>The position (ms) at the time at_, moving rate_ ms each ms: 0 paused, below 0 rewinding.</summary>
		private long pos_;
		private DateTime at_;
		private int rate_;

		internal Contents(Control view, DTVEventHandler callback)
		{
			callback_ = callback;
			Picture = new Picture(view);
			Browser = new Browser(id => post(delegate { if (callback_ != null) callback_(this, new DTVEventArgs(id, 0, new object[0])); }), Picture, delegate { return null; });
			Selection = new Selection(delegate { return new[] { rec_, rec_ }; });
			clock_ = new Timer(delegate { post(tick); }, null, 250, 250);
		}

		internal void Dispose()
		{
			callback_ = null;
			clock_.Dispose();
			Picture.Dispose();
		}

		private void post(Action a)
		{
			if (ctx_ != null) ctx_.Post(delegate { a(); }, null);
			else lock (this) a();
		}

		/// <summary>Marks the record watched once it has played, and tells of the end of a file that is no longer
		/// being recorded.</summary>
		private void tick()
		{
			if (rec_ == null || callback_ == null) return;
			long pos = GetPosition();
			if (rate_ != 0 && !rec_.B("watched")) {
				rec_.SetAttributeValue("watched", true);
				Store.Instance.Change(rec_.S("file"), "watched", true);
			}
			// At either end the position waits there (for a file still being recorded, until it grows).
			if (rate_ != 0 && (pos == 0 || pos == GetDuration())) {
				pos_ = pos;
				at_ = DateTime.Now;
			}
			if (rate_ > 0 && pos >= GetDuration() && !Tuner.IsRecording(rec_.S("file"))) {
				move(0);
				DTVEventArgs args = new DTVEventArgs(DTV_EVENT.DTV_EVT_END_OF_FILE, 0, new object[0]);
				callback_(this, args);
			}
			Picture.Invalidate();
		}

		public int StartFilePlay(string filePath, VMR_VERSION vmr)
		{
			XElement d = Store.Instance.Details(filePath);
			if (d == null) throw new ArgumentException("Not a record: " + filePath);
			rec_ = d;
			Selection.Reset();
			SetPosition(0);
			move(1);
			Picture.Show(delegate {
				long p = GetPosition();
				return new[] { rec_.S("title"), line(p), time(p) + " / " + time(GetDuration()) };
			});
			return 0;
		}

		public int StopFilePlay()
		{
			rec_ = null;
			Picture.Show(null);
			return 0;
		}

		private static string time(long ms)
		{
			return TimeSpan.FromSeconds(ms / 1000).ToString();
		}

		/// <summary>The line of the stream at a position.</summary>
		private string line(long ms)
		{
			byte[] b = new byte[Store.BytesPerSecond];
			using (FileStream f = new FileStream(rec_.S("file"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				f.Position = Math.Min(ms / 1000 * b.Length, Math.Max(0, f.Length - b.Length));
				return Encoding.UTF8.GetString(b, 0, f.Read(b, 0, b.Length)).Trim();
			}
		}

		public long GetDuration()
		{
			return rec_ == null ? 0 : new FileInfo(rec_.S("file")).Length / Store.BytesPerSecond * 1000;
		}

		/// <summary>Stays between the start and the end of what the file holds.</summary>
		public long GetPosition()
		{
			if (rec_ == null) return 0;
			long p = pos_ + (long)((DateTime.Now - at_).TotalMilliseconds * rate_);
			return Math.Max(0, Math.Min(GetDuration(), p));
		}

		private int move(int rate)
		{
			if (rec_ == null) throw new InvalidOperationException("Nothing is played");
			pos_ = GetPosition();
			at_ = DateTime.Now;
			rate_ = rate;
			Picture.Invalidate();
			return 0;
		}

		public int Play() { return move(1); }
		public int Pause() { return move(0); }
		public int FastForward(int rate) { return move(rate); }
		public int Rewind(int rate) { return move(-rate); }

		public int SetPosition(long msec)
		{
			at_ = DateTime.Now;
			pos_ = Math.Max(0, Math.Min(GetDuration(), msec));
			Picture.Invalidate();
			return 0;
		}

		/// <summary>
		/// A picture of the record: the stand-in stream has none, so a black 1920x1080 PNG, handed over encrypted as
		/// the program reads it: Rijndael with 256-bit block and key, whose key and IV are the SHA-256 of two texts
		/// (UTF-16), A the boot day plus the record's start time of day ("s" format) and B the file name, a dot and
		/// the user name; key A and IV B when the boot day of the month is even, else the other way round.
		/// </summary>
		public int GetPicture(int timeMs, out byte[] picture)
		{
			picture = null;
			if (rec_ == null) return -1;
			DateTime boot = (DateTime.Now - TimeSpan.FromMilliseconds(Environment.TickCount)).Date;
			string a = (boot + rec_.T("begin").TimeOfDay).ToString("s", new CultureInfo("ja-JP"));
			string b = Path.GetFileName(rec_.S("file")) + "." + Environment.UserName;
			using (SHA256 sha = SHA256.Create())
			using (Rijndael r = Rijndael.Create())
			using (Bitmap frame = new Bitmap(1920, 1080))
			using (MemoryStream png = new MemoryStream()) {
				frame.Save(png, ImageFormat.Png);
				byte[] ka = sha.ComputeHash(Encoding.Unicode.GetBytes(a)), kb = sha.ComputeHash(Encoding.Unicode.GetBytes(b));
				r.KeySize = 256;
				r.BlockSize = 256;
				r.Key = boot.Day % 2 == 0 ? ka : kb;
				r.IV = boot.Day % 2 == 0 ? kb : ka;
				using (ICryptoTransform enc = r.CreateEncryptor()) {
					picture = enc.TransformFinalBlock(png.ToArray(), 0, (int)png.Length);
				}
			}
			return 0;
		}
	}
}
