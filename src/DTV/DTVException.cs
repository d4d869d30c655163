/*
 * Defines DTVException, with an optional inner exception, and CaptureAppRunningException, which
 * takes a message only.
 */
using System;

namespace daldenia.PSXDTV.DTV
{
	class DTVException : Exception
	{
		public DTVException(string msg) : base(msg) { }
		public DTVException(string msg, Exception ex) : base(msg, ex) { }
	}

	class CaptureAppRunningException : ApplicationException
	{
		public CaptureAppRunningException(string msg) : base(msg) { }
	}
}
