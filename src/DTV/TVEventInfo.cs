/*
 * Holds public fields only, with no constructor logic or checks, so each field stays null or
 * default until a caller sets it.
 */
using System.Drawing;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// イベントリレー情報を保持するクラス
	/// </summary>
	internal class TVEventInfo
	{
		public ThreeDigitNumber ThreeDigitNumber;
		public string BroadcastType;
		public string StationName;
		public string ProgName;
		public string Description;
		public Bitmap ServiceIcon;
	}
}
