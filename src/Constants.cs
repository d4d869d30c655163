/*
 * Shared settings for the app: the names of its named kernel objects, display and timing values,
 * recording limits, and byte sizes used in disk capacity arithmetic.
 */
using System;
namespace daldenia.PSXDTV {
	static class Constants {
		/// <summary>
		/// The Global\ prefix puts this mutex, and the event below, in the machine-wide Windows
		/// namespace, so every user session sees the same objects.
		/// </summary>
		internal const string StartupMutexName = @"Global\velromex.PureSpaceX.PSXDTV.started";
		internal const string InitializedEventName = @"Global\velromex.PureSpaceX.PSXDTV.initialized";

		internal const int OverscanPercentage = 100;
		internal const string TaskbarAppId = "Velromex.PureSpace.PSXDTV";
		internal const int ReservationAnnouncementTime = 300;		// 300sec
		internal const bool RecordContinuanceMode = true;
		internal readonly static byte[] CaptuerAppListEncKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		internal readonly static byte[] LogEncKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		internal readonly static byte[] PSEncKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		internal readonly static TimeSpan MaxRecHour = new TimeSpan(6, 0, 0);
		internal const string ThumbnailExt = ".pst";


		internal const int HddFreeSpaceSafeMargin = 1;		// 予約時のHDD空き容量に対する余裕[GB]

		/// <summary>
		/// A binary gigabyte of 1073741824 bytes. It is declared long so that products such as 50 *
		/// _1GB = 53687091200 do not overflow int.
		/// </summary>
		internal const long _1GB = 1024L * 1024L * 1024L;
		/// <summary>
		/// A sentinel id at long.MaxValue, kept apart from ordinary reservation ids.
		/// </summary>
		internal const long InvalidReserveId = long.MaxValue;
		internal const long BdDualLayerDiscSize = 50 * _1GB;
		internal const long DvdDualLayerDiscSize = 9169755176L;
		/// <summary>
		/// Evaluated in int as 104857600, which fits, and then widened to long.
		/// </summary>
		internal const long DvdPaddingSize = 100 * 1024 * 1024;			// 100MiB
		internal const long BdPaddingSize = 100 * 1024 * 1024;			// 100MiB
	};
}
