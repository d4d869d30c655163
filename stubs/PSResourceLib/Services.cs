// Replacement for the UI library's services: PSDebug (a plain-text log file), ApplicationSettings
// (saves and loads settings objects with BinaryFormatter), MessageDialog (a MessageBox) and the
// painting contracts IBackgroundPainter and IPSFreezableObject.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace daldenia.PSResourceLib
{
	public static class PSDebug
	{
		static readonly object lock_ = new object();
		static StreamWriter log_;

		/// <summary>True only inside a forms designer.</summary>
		public static bool IsDesignMode
		{
			get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
		}

		/// <summary>Starts the log at path (appending); the key is not used, the log is plain text.</summary>
		public static void CreateLogFile(string path, byte[] key)
		{
			lock (lock_) {
				CloseLogFile();
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
				log_ = new StreamWriter(path, true, Encoding.UTF8) { AutoFlush = true };
			}
		}

		public static void CloseLogFile()
		{
			lock (lock_) {
				if (log_ != null) {
					log_.Dispose();
					log_ = null;
				}
			}
		}

		/// <summary>Writes one timestamped line; args fill the format like string.Format.</summary>
		public static void Log(string format, params object[] args)
		{
			lock (lock_) {
				if (log_ != null)
					log_.WriteLine("{0:yyyy/MM/dd HH:mm:ss.fff} {1}", DateTime.Now,
						args == null || args.Length == 0 ? format : string.Format(format, args));
			}
		}

		public static void LogException(Exception ex)
		{
			Log("{0}", ex);
		}

		public static void LogException(string message, Exception ex)
		{
			Log("{0}: {1}", message, ex);
		}
	}

	public static class ApplicationSettings
	{
		/// <summary>The object saved at path, or null when there is no such file.</summary>
		public static object Load(string path)
		{
			if (!File.Exists(path))
				return null;
			using (FileStream fs = File.OpenRead(path))
				return new BinaryFormatter().Deserialize(fs);
		}

		public static void Save(string path, object data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			using (FileStream fs = File.Create(path))
				new BinaryFormatter().Serialize(fs, data);
		}
	}

	public static class MessageDialog
	{
		public static DialogResult Show(string text, string caption, MessageBoxIcon icon)
		{
			return Show(text, caption, MessageBoxButtons.OK, icon);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(text, caption, buttons, icon, defaultButton);
		}

		/// <summary>The last flag has no counterpart in a message box and is not used.</summary>
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton, bool flag)
		{
			return Show(text, caption, buttons, icon, defaultButton);
		}
	}

	/// <summary>A parent that paints the background behind a child at rec (in the parent's coordinates).</summary>
	public interface IBackgroundPainter
	{
		bool PaintBackground(Graphics g, Rectangle rec);
	}

	/// <summary>A control laid out at design size and scaled by SizeRatio.</summary>
	public interface IPSFreezableObject
	{
		Rectangle BaseBounds { get; set; }
		bool Freezed { get; }
		float SizeRatio { get; set; }
		void Freeze(float sizeRatio);
	}
}
