/*
 * Persists the settings record and a table of per-file resume positions as two files under
 * Program.SettingDir. PDSetting holds one shared instance of each. Load reads both files and Save
 * writes both, and failures are reported through ErrorTrap rather than thrown. ResumeData keys
 * every position by the lowercased file path, so callers may pass any letter case.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;
using daldenia.PureSpace.Cooperator;
using daldenia.Util;
using ApplicationSettings=daldenia.PSResourceLib.ApplicationSettings;
using Resources=daldenia.PSXDTV.Properties.Resources;

namespace daldenia.PSXDTV
{
	[Serializable]
	internal class PDSettingData
	{
		public bool InitialSettingCompleted;
		public DateTime LastTDScanTime;
		public int DVDBurningBitrate;
		public WindowBoundsData LastWindowData;
		public int LastVolume;
		public bool LastMute;
		public string SoundDevice;
		public bool ResumePlay;

		/// <summary>
		/// Defaults for when no stored record loads: the window opens maximized with empty bounds,
		/// volume starts at VolumeControl.MaxVolume and the scan time is DateTime.MinValue.
		/// </summary>
		public PDSettingData()
		{
			LastTDScanTime = DateTime.MinValue;
			DVDBurningBitrate = 9600;
			WindowBoundsData data = new WindowBoundsData();
			data.Maximized = true;
			data.Bounds = Rectangle.Empty;
			LastWindowData = data;
			LastVolume = VolumeControl.MaxVolume;
		}
	}

	internal class ResumeData
	{
		internal void Load(string path)
		{
			try
			{
				if (File.Exists(path))
				{
					// A missing file or a read failure leaves the table as it was, initially
					// empty; the failure is only logged.
					resumeData_ = (Dictionary<string, TimeSpan>)ApplicationSettings.Load(path);
				}
			}
			catch (Exception exp)
			{
				PSDebug.LogException(exp);
			}
		}

		internal void Save(string path)
		{
			if (resumeData_ != null)
			{
				ApplicationSettings.Save(path, resumeData_);
			}
		}

		internal TimeSpan GetResumePoint(string filePath)
		{
			TimeSpan offset = TimeSpan.Zero;
			// Yields TimeSpan.Zero when there is no table or the lowercased path has no entry.
			if (resumeData_ != null && !resumeData_.TryGetValue(filePath.ToLower(), out offset))
			{
				offset = TimeSpan.Zero;
			}
			return offset;
		}

		internal void SetResumePoint(string filePath, TimeSpan offset)
		{
			PSDebug.Log(
				"ResumeData.SetResumePoint {0}  {1}:{2}", filePath,
				(int)offset.TotalMinutes, offset.Seconds);
			if (resumeData_ == null)
			{
				resumeData_ = new Dictionary<string, TimeSpan>();
			}
			// Lowercasing here and in every lookup makes "C:\A.ts" and "c:\a.ts" share one entry.
			filePath = filePath.ToLower();
			// Zero means no resume point, so the entry is removed rather than stored; e.g. an
			// offset of 0 deletes the key, while 90 seconds adds it or overwrites it.
			if (offset == TimeSpan.Zero)
			{
				if (resumeData_.ContainsKey(filePath))
				{
					resumeData_.Remove(filePath);
				}
			}
			else
			{
				if (resumeData_.ContainsKey(filePath))
				{
					resumeData_[filePath] = offset;
				}
				else
				{
					resumeData_.Add(filePath, offset);
				}
			}
		}

		internal void DeleteResumePoint(string filePath)
		{
			if (resumeData_ == null)
			{
				return;
			}
			filePath = filePath.ToLower();
			if (resumeData_.ContainsKey(filePath))
			{
				resumeData_.Remove(filePath);
			}
		}

		private Dictionary<string, TimeSpan> resumeData_ =
			new Dictionary<string, TimeSpan>();
	}

	internal static class PDSetting
	{
		internal static void Load()
		{
			try
			{
				// If this throws, stgData_ keeps its prior value, which the field initializer
				// makes a default record, so Settings stays non-null after a failed load.
				stgData_ = (PDSettingData)ApplicationSettings.Load(settingFilePath);
				if (stgData_ == null)
				{
					stgData_ = new PDSettingData();
				}
				// A stored bitrate of zero is replaced by the same 9600 default the constructor
				// uses.
				if (stgData_.DVDBurningBitrate == 0)
				{
					stgData_.DVDBurningBitrate = 9600;
				}
				// Skipped when the settings read throws, because it shares the try block.
				resumeData_.Load(resumeFilePath);
			} catch (Exception exp)
			{
				ErrorTrap.ExceptionMessage(
					exp, Resources.SettingLoadFailed, Resources.AppName);
			}
		}

		internal static void Save()
		{
			try
			{
				if (stgData_ != null)
				{
					ApplicationSettings.Save(settingFilePath, stgData_);
				}
				resumeData_.Save(resumeFilePath);
			} catch (Exception exp)
			{
				ErrorTrap.ExceptionMessage(
					exp, Resources.SettingSaveFailed, Resources.AppName);
			}
		}

		internal static PDSettingData Settings
		{
			get { return stgData_; }
		}

		internal static ResumeData ResumeData
		{
			get { return resumeData_; }
		}

		internal static void Delete()
		{
			deleteFile(settingFilePath);
			deleteFile(resumeFilePath);
		}

		/// <summary>
		/// Called once per file, so a failure on the first file is logged and the second is still
		/// deleted.
		/// </summary>
		private static void deleteFile(string path)
		{
			try
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
			} catch (Exception exp)
			{
				PSDebug.LogException(exp);
			}
		}

		private static string settingFilePath
		{
			get
			{
				return Path.Combine(Program.SettingDir, "PSXDTV.psg");
			}
		}

		private static string resumeFilePath
		{
			get
			{
				return Path.Combine(Program.SettingDir, "resume.psg");
			}
		}

		private static PDSettingData stgData_ = new PDSettingData();
		private static ResumeData resumeData_ = new ResumeData();
	}
}
