/*
 * Kinds of TV view the application can show.
 */
namespace daldenia.PSXDTV
{
	/// <summary>
	/// TVビューの種類
	/// </summary>
	internal enum TVViewType
	{
		None,
		TopMenu,
		TvLive,
		Epg,
		ReserveList,
		RecordList,
		Setting,
		InitialSetting,
		RecordPlay,
		Help,
	}
}
