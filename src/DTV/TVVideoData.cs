/*
 * Plain data holder pairing a video size and aspect ratio with a display name.
 */
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.DTV
{
	class TVVideoData
	{
		/// <summary>映像画面サイズ</summary>
		public TVVideoSize VideoSize;
		/// <summary>映像アスペクト比</summary>
		public TVAspectRatio AspectRatio;
		/// <summary>映像画面サイズ名</summary>
		public string VideoName;
	}
}
