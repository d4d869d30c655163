/*
 * Plain parameter holders, one for selecting a live TV channel and one for playing a recording.
 */
using System;
using daldenia.PSXDTV.DTV;


namespace daldenia.PSXDTV
{
	internal class TVLiveParams
	{
		public PDBROADCAST Broadcast;
		public ushort ServiceID;
		public Int32 RemoteChannel;
		public ThreeDigitNumber ThreeDigitNumber;
	}

	internal class RecordPlayParams
	{
		public RecordData Record;
	}
}
