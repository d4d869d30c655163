/*
 * Event payload carrying the burning interruption reason and a message.
 */
using System;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.Event
{
	class BurningInterruptEventArgs : EventArgs
	{
		public BurningInterruptReson Reason;
		public string Message;
	}
}
