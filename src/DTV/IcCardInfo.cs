/*
 * Plain data holder whose public fields stay null until assigned.
 */
namespace daldenia.PSXDTV.DTV
{
	class IcCardInfo
	{
		/// <summary>ICカードID</summary>
		public string CardID;
		/// <summary>ICカード種別</summary>
		public string CardType;
		/// <summary>契約者グループID一覧</summary>
		public string[] GroupID;
	}
}
