/*
 * Holds one loaded application entry: a flag byte and its name.
 */
using System;

namespace daldenia.PSXDTV.DTV
{
	class CaptureAppData
	{
		public byte Flags;
		public string Name;
	}
}
