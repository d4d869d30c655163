/*
 * Loads a list of application entries from a file read through EncryptStream and answers lookups
 * by name. Load checks a four-byte header and reads a record count. Each record then holds a flag
 * byte, a length, a checksum byte and UTF-8 name bytes. The new list replaces the current one only
 * when every record parses. GetApplicationList and Find read that list, which is empty until a
 * Load succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace daldenia.PSXDTV.DTV
{
	sealed class CaptureAppList
	{
		#region GetApplicationList

		/// <summary>
		/// Returns a new array, so callers cannot add or remove entries in the stored list.
		/// </summary>
		internal CaptureAppData[] GetApplicationList()
		{
			return appList_.ToArray();
		}

		#endregion

		#region Find

		/// <summary>
		/// Only the argument is lowercased; stored names are compared exactly as Load decoded them,
		/// and the first match wins.
		/// </summary>
		internal CaptureAppData Find(string appName)
		{
			appName = appName.ToLower();
			foreach (CaptureAppData data in appList_)
			{
				if (data.Name == appName)
				{
					return data;
				}
			}
			return null;
		}

		#endregion

		#region Load

		internal bool Load(string path)
		{
			if (!File.Exists(path))
			{
				return false;
			}
			List<CaptureAppData> appList = new List<CaptureAppData>();
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			using (daldenia.PSResourceLib.EncryptStream es = new daldenia.PSResourceLib.EncryptStream(fs, Constants.CaptuerAppListEncKey))
			using (BinaryReader rdr = new BinaryReader(es))
			{
				// 識別子
				byte[] header = new byte[4];
				// The four bytes read through EncryptStream must be P, D, C, A; anything else
				// fails the load.
				if (rdr.Read(header, 0, 4) != 4) { return false; }
				if (header[0] != 'P') { return false; }
				if (header[1] != 'D') { return false; }
				if (header[2] != 'C') { return false; }
				if (header[3] != 'A') { return false; }

				// レコード数
				int recordCount;
				if (!readInt(rdr, out recordCount)) { return false; }

				for (int rec = 0; rec < recordCount; rec++)
				{
					// レコード１件
					CaptureAppData data = new CaptureAppData();

					// 属性
					byte flags;
					if (!readByte(rdr, out flags)) { return false; }
					data.Flags = flags;

					// 名前
					int len;
					// A negative length is rejected before ReadBytes, which would throw on it.
					if (!readInt(rdr, out len) || len < 0) { return false; }
					byte checkSum;
					if (!readByte(rdr, out checkSum)) { return false; }
					byte[] nameBuff = rdr.ReadBytes(len);
					// ReadBytes returns a shorter array at end of stream, so a short array means a
					// truncated record.
					if (nameBuff == null || nameBuff.Length < len) { return false; }
					int sum = 0;
					foreach (byte b in nameBuff)
					{
						sum += b;
					}
					// The stored byte must be the low byte of the complement of the byte sum. For
					// example, name bytes 0x61 and 0x62 sum to 0xC3, so the stored byte must be
					// 0x3C; an empty name needs 0xFF.
					if (checkSum != (byte)(~sum & 0xff)) { return false; } // チェックサムのチェック

					data.Name = System.Text.Encoding.UTF8.GetString(nameBuff);
					appList.Add(data);
				}
			}
			// Assigned only after the whole file has parsed, so any failure leaves the previous
			// list in place.
			appList_ = appList;
			return true;
		}

		#endregion

		#region readInt

		/// <summary>
		/// Assembles the four bytes little-endian, so 01 00 00 00 gives 1. Returns false whenever a
		/// single Read call yields fewer than four bytes.
		/// </summary>
		private bool readInt(BinaryReader rdr, out int val)
		{
			byte[] buff = new byte[4];
			val = 0;
			if (rdr.Read(buff, 0, 4) == 4)
			{
				val = (int)(buff[3] << 24 | buff[2] << 16 | buff[1] << 8 | buff[0]);
				return true;
			}
			return false;
		}

		private bool readByte(BinaryReader rdr, out byte val)
		{
			byte[] buff = new byte[1];
			val = 0;
			if (rdr.Read(buff, 0, 1) == 1)
			{
				val = buff[0];
				return true;
			}
			return false;
		}

		#endregion

		private List<CaptureAppData> appList_ = new List<CaptureAppData>();
	}
}
