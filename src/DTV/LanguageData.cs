using Pixela.PxDTVSDK.Info;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// 言語データ
	/// </summary>
	class LanguageData
	{
		/// <summary>言語コード</summary>
		public uint Language;
		/// <summary>言語名</summary>
		public string LanguageName;
	}
}
