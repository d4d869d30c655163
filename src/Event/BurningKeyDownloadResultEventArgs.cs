/*
 * Event payload carrying the result of a burning key download.
 */
using System;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.Event
{
	class BurningKeyDownloadResultEventArgs : EventArgs
	{
		public DOWNLOAD_KEY_RESULT DownloadKeyResult;
	}
}
