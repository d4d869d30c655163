/*
 * Holds one process-wide static flag, initially true, with no synchronization around it.
 */
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	static class GlobalVariables
	{
		/// <summary>
		/// LastSidePlayerViewedは、
		/// LDTVPlayerTVのPSXDTV_INITIALに入っていて、録画予約の結果表示を表示する際
		/// そこに戻るためのもの
		/// </summary>
		internal static bool LastSidePlayerViewed = true;
	}
}
