/*
 * Read-only view of one service, covering its broadcast, identifiers, name, channel numbers, event
 * list, logo and physical channel.
 */
namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// サービス(チャンネル)情報
	/// </summary>
	interface IServiceData
	{
		PDBROADCAST Broadcast { get; }
		PDSERVICE_TYPE ServiceType { get; }
		ushort NetworkID { get; }
		ushort ServiceID { get; }
		string ServiceName { get; }
		ThreeDigitNumber ThreeDigitNumber { get; }
		int RemoteChannelNumber { get; }
		EPGEvent[] Events { get; }
		System.Drawing.Bitmap LogoBitmap { get; }
		int PysicalChannel { get; }
	}
}
