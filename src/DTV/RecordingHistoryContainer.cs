/*
 * Declares two exception types that have only parameterless constructors; the second derives from
 * InvalidOperationException, so handlers for that type also catch it.
 */
using System;

namespace daldenia.PSXDTV.DTV
{
	internal class RecorderNotRunningException : Exception
	{
		public RecorderNotRunningException() : base() { }
	}

	internal class InvalidRecordingOperationException : InvalidOperationException
	{
		public InvalidRecordingOperationException() : base() { }
	}
}
