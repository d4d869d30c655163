// Stand-in for the system-services library's ShutdownBlockReson (the reason shown while a window
// holds back shutdown or log-off): there is nothing to hold back here, so the calls change nothing.
using System;

namespace daldenia.SystemServices
{
	public static class ShutdownBlockReson
	{
		public static void Create(IntPtr hWnd, string reason)
		{
		}

		public static void Destroy(IntPtr hWnd)
		{
		}
	}
}
