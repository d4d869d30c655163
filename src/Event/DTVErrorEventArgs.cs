/*
 * Error payload with a caller-chosen code type, title and message.
 */
using System;

namespace daldenia.PSXDTV.Event
{
	class DTVErrorEventArgs<ErrorCodeType> : EventArgs
	{
		public ErrorCodeType ErrorCode;
		public string Title;
		public string Message;
	}
}
