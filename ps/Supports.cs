// PSXDTV.ps: the build switches that BuildOptions.Initialize loads from beside the exe.
namespace daldenia.PSXDTV
{
	/// <summary>
	/// Every switch is a getter that returns a constant, so its value is fixed when the code is
	/// compiled and nothing can change it at run time.
	/// </summary>
	public static class Supports
	{
		public static bool SupportDataBroadcast { get { return true; } }
		public static bool SupportAutoReserve { get { return true; } }
		public static bool SupportDvdWritting { get { return true; } }
		public static bool SupportBdWritting { get { return true; } }
		public static bool SupportLiveTimeshift { get { return true; } }
		public static bool SupportFfRew { get { return true; } }
		public static bool SupportRecordplayInRecording { get { return true; } }
		public static bool SupportOpenEventHp { get { return true; } }
		public static bool SupportServiceTooltip { get { return true; } }
		/// <summary>
		/// Unlike the switches above, this one is off.
		/// </summary>
		public static bool UseEvr { get { return false; } }
		public static string Configuration { get { return "Release"; } }
	}
}
