namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// Values of the tuner's service types that have no enum of their own.
	/// </summary>
	internal static class TVPSType
	{
		/// <summary>
		/// Service ID meaning "no service"; the tuner's last-service query answers with it when none
		/// has been tuned.
		/// </summary>
		internal const ushort PDSERVICE_INVALID = 0xFFFF;
	}
}
