// Stand-in for the tuner SDK's disc writer: one writer whose disc is a folder, the one named by the environment
// variable PSXDTV_DISC_DIR, else "disc" in the tuner's memory folder. No folder, no disc; Eject renames the folder
// (the written disc leaves the writer). Writing copies a recorded file into the folder on a thread of its own and
// raises the start, progress, finalize and finish events (or the user-abort event) there; leaving the disc closed
// finalizes it (file "FINALIZED"), after which it takes no more.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Pixela.PxBurningPlayer;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Exceptions;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using PxDTVType;

namespace Pixela.PxDTVSDK.Player
{
	public sealed class PxBurningPlayer
	{
		private readonly Burner burner_;

		private PxBurningPlayer(Burner burner)
		{
			burner_ = burner;
		}

		public static PxBurningPlayer Initialize(BURNING_FORMAT format, DTVEventHandler callback, byte[] authenticationData)
		{
			return new PxBurningPlayer(new Burner(format, callback));
		}

		public void Dispose() { burner_.AbortBurning(); }
		public IBurning GetIBurning() { return burner_; }
		public IBurningInfo GetIBurningInfo() { return burner_; }
		public IDiscInfo GetIDiscInfo() { return burner_; }
		public IDriveInfo GetIDriveInfo() { return burner_; }
		public IPlayList GetIPlayList() { return burner_; }
		public IRecordInfo GetIRecordInfo() { return Store.Instance; }
	}
}

namespace Pixela.PxDTVSDK.Exceptions
{
	internal static class Check
	{
		internal static void Disc(bool ok, DISC_ERROR error)
		{
			if (!ok) throw new DTVDiscAccessException(error);
		}
	}
}

namespace Pixela.PxBurningPlayer
{
	internal sealed class Burner : IBurning, IBurningInfo, IDiscInfo, IDriveInfo, IPlayList
	{
		internal static readonly string Disc = Environment.GetEnvironmentVariable("PSXDTV_DISC_DIR") ?? Path.Combine(Store.Dir, "disc");
		private readonly BURNING_FORMAT format_;
		private readonly DTVEventHandler callback_;
		/// <summary>The record being written, its title on the disc, and how far it is.</summary>
		private string source_;
		private byte[] title_;
		private volatile bool abort_;

		internal Burner(BURNING_FORMAT format, DTVEventHandler callback)
		{
			format_ = format;
			callback_ = callback;
		}

		private void raise(DTV_EVENT id, params object[] parameters)
		{
			callback_(this, new DTVEventArgs(id, 0, parameters));
		}

		private static bool finalized
		{
			get { return File.Exists(Path.Combine(Disc, "FINALIZED")); }
		}

		private long freeDiscSpace()
		{
			Check.Disc(Directory.Exists(Disc), DISC_ERROR.DISC_ERROR_NO_DISC);
			long total = format_ == BURNING_FORMAT.BURN_FORMAT_BD ? 25000000000L : 4700000000L;
			return finalized ? 0 : total - new DirectoryInfo(Disc).GetFiles().Sum(f => f.Length);
		}

		#region IDriveInfo
		public int GetNumOfDrives() { return 1; }
		public string GetDriveName(int index) { return "Stand-in writer (" + Disc + ")"; }
		public int SelectDrive(int index) { return index == 0 ? 0 : -1; }

		/// <summary>The writer holds a key once it has been downloaded.</summary>
		public KEY_STATUS GetKeyStatus(KEY_TYPE type)
		{
			lock (Store.Instance) return Store.Instance.Env.S("Key" + type) == "true" ? KEY_STATUS.KEY_STATUS_OK : KEY_STATUS.KEY_STATUS_NO_KEY;
		}

		/// <summary>Takes the key in; the result event follows from another thread.</summary>
		public int DownloadKeyPatch(KEY_TYPE type)
		{
			lock (Store.Instance) Store.Instance.Env.SetAttributeValue("Key" + type, true);
			Store.Instance.Save(Store.Instance.Env);
			new Thread(() => raise(DTV_EVENT.DTV_EVT_BURNING_DOWNLOAD_KEY_PACHT_RESULT, DOWNLOAD_KEY_RESULT.DL_SUCCESS)).Start();
			return 0;
		}
		#endregion

		#region IDiscInfo
		public ExDiscInfo GetExDiscInfo()
		{
			return new ExDiscInfo { FreeDiscSpace = freeDiscSpace(), Formattable = true, Type = (int)format_ };
		}

		public int SetDiscTitle(byte[] titleASCII, STRING_CODE code, byte[] title)
		{
			if (!Directory.Exists(Disc) || finalized) return -1;
			File.WriteAllBytes(Path.Combine(Disc, "TITLE"), title);
			return 0;
		}
		#endregion

		#region IPlayList
		public int SetOriginalPlayList(byte[] titleASCII, STRING_CODE code, byte[] title, long[] chapterList)
		{
			title_ = title;
			return 0;
		}
		#endregion

		#region IBurning
		/// <summary>Takes a recorded file that may still be copied: copy-once once, ten-copy ten times.</summary>
		public int InitializeBurning(string fileName)
		{
			RecordInfo r = ((IRecordInfo)Store.Instance).GetRecordInfo(fileName);
			if (r == null) return -1;
			int copies = Store.Instance.Details(fileName).I("copies");
			if (r.CopyMode == COPY_MODE.COPY_ONCE && copies >= 1 || r.CopyMode == COPY_MODE.COPY_TEN && copies >= 10) return -1;
			source_ = fileName;
			title_ = null;
			return 0;
		}

		/// <summary>The stand-in writes the stream as it is, whatever the rate.</summary>
		public int SetBitrate(int rate) { return 0; }

		/// <summary>Starts writing the record on a thread of its own; erasing first empties the disc.</summary>
		public int StartBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen)
		{
			Check.Disc(Directory.Exists(Disc), DISC_ERROR.DISC_ERROR_NO_DISC);
			if (eraseDisc) {
				foreach (string f in Directory.GetFiles(Disc)) File.Delete(f);
			}
			Check.Disc(!finalized, DISC_ERROR.DISC_ERROR_WRITE_PROTECT);
			Check.Disc(freeDiscSpace() >= new FileInfo(source_).Length, DISC_ERROR.DISC_ERROR_DISC_FULL);
			abort_ = false;
			new Thread(() => write(leaveDiscOpen)).Start();
			return 0;
		}

		private void write(bool leaveDiscOpen)
		{
			string target = Path.Combine(Disc, Path.GetFileName(source_));
			raise(DTV_EVENT.DTV_EVT_BURNING_START_BURN);
			try {
				using (FileStream from = new FileStream(source_, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (FileStream to = new FileStream(target, FileMode.Create)) {
					// A hundredth of the record every 20 ms, so the progress moves as on a real writer.
					byte[] buffer = new byte[Math.Max(1, from.Length / 100)];
					long position = 0;
					int n;
					while (!abort_ && (n = from.Read(buffer, 0, buffer.Length)) > 0) {
						to.Write(buffer, 0, n);
						position += n;
						raise(DTV_EVENT.DTV_EVT_BURNING_PROGRESS_BURNING, (int)(position * 100 / Math.Max(1, from.Length)), position);
						Thread.Sleep(20);
					}
				}
				if (abort_) {
					File.Delete(target);
					raise(DTV_EVENT.DTV_EVT_BURNING_TASK_USER_ABORT);
					return;
				}
				if (title_ != null) File.WriteAllBytes(target + ".title", title_);
				raise(DTV_EVENT.DTV_EVT_BURNING_FLUSH_INFORMATION);
				if (!leaveDiscOpen) {
					File.WriteAllText(Path.Combine(Disc, "FINALIZED"), "");
					raise(DTV_EVENT.DTV_EVT_BURNING_FINALIZED_DISC);
				}
				Store.Instance.Change(source_, "copies", Store.Instance.Details(source_).I("copies") + 1);
				raise(DTV_EVENT.DTV_EVT_BURNING_TASK_FINISH);
			} catch (IOException) {
				raise(DTV_EVENT.DTV_EVT_BURNING_TASK_ABNORMAL_CLOSE);
			}
		}

		/// <summary>Writes the record again, onto the disc now in the writer.</summary>
		public int ResumeBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen)
		{
			return StartBurning(eraseDisc, ejectDisc, leaveDiscOpen);
		}

		public int AbortBurning()
		{
			abort_ = true;
			return 0;
		}

		public int FinishBurning()
		{
			source_ = null;
			return 0;
		}

		/// <summary>The disc leaves the writer: its folder is renamed with the time.</summary>
		public int Eject()
		{
			if (!Directory.Exists(Disc)) return -1;
			Directory.Move(Disc, Disc + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
			return 0;
		}
		#endregion
	}
}
