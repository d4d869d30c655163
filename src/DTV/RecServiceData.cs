/*
 * Adapts a recording's stored RecordInfo to IServiceData so it can be read like a service. Values
 * the record carries are read through on every access. Remote channel number and physical channel
 * always return 0, and events and logo always return null.
 */
using Pixela.PxDTVSDK.Data;

namespace daldenia.PSXDTV.DTV
{
	internal class RecServiceData : IServiceData
	{
		#region コンストラクタ		//=====================
		internal RecServiceData(RecordInfo ri)
		{
			recInfo_ = ri;
		}
		#endregion

		#region IServiceData メンバー	//=====================
		public PDBROADCAST Broadcast { get { return (PDBROADCAST)recInfo_.Broadcast; } }
		public PDSERVICE_TYPE ServiceType {
			// The SDK value is narrowed to byte before the enum cast.
			get { return (PDSERVICE_TYPE)(byte)recInfo_.ServiceType; } }
		public ushort NetworkID { get { return recInfo_.NetworkID; } }
		public ushort ServiceID { get { return recInfo_.ServiceID; } }
		public string ServiceName { get { return recInfo_.ServiceName; } }
		public ThreeDigitNumber ThreeDigitNumber {
			// A new ThreeDigitNumber is built on every read from the record's number and branch
			// number.
			get { return new ThreeDigitNumber(recInfo_.ThreeDigitNumber, recInfo_.BranchNumber); }
		}
		public int RemoteChannelNumber { get { return 0; } }
		public EPGEvent[] Events { get { return null; } }
		public System.Drawing.Bitmap LogoBitmap { get { return null; } }
		public int PysicalChannel { get { return 0; } }
		#endregion

		#region プライベートデータ	//=====================
		private Pixela.PxDTVSDK.Data.RecordInfo	recInfo_;
		#endregion
	}
}
