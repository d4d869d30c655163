/*
 * Plain data holder for one audio stream's type, name, main and bilingual flags, and sampling
 * rate; it has no logic.
 */
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.DTV
{
	class TVAudioData
	{
		/// <summary>音声種別</summary>
		public TVAudioType AudioType;
		/// <summary>音声名</summary>
		public string AudioName;
		/// <summary>主音声かどうか</summary>
		public bool IsMainComponent;
		/// <summary>二カ国語かどうか</summary>
		public bool IsMultiLanguage;
		/// <summary>サンプリングレート</summary>
		public TVAudioSamplingRate SamplingRate;
	}
}
