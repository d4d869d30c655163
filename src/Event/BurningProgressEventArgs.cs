/*
 * Event payload with burning state, percent done and file position.
 */
using System;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.Event
{
	class BurningProgressEventArgs : EventArgs
	{
		public BurningProgressState State;
		public int Percent;
		public long FilePosition;
	}
}
