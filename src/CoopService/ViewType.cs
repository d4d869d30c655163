// The view a cooperation request asks for. None (the default) shows the window as it is, or the top menu.
namespace daldenia.PSXDTV.CoopService
{
	public enum ViewType
	{
		None,
		TopMenu,
		TvLive,
		Epg,
		RecordList,
		ReserveList,
	}
}
