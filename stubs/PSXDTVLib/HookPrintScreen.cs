// Stand-in for the tuner-support library's HookPrintScreen (blocks screenshots of the video while the
// window is shown): there is no screenshot hook to set here, so the calls change nothing.
using System;

namespace daldenia.PSXDTVLib
{
	public class HookPrintScreen : IDisposable
	{
		public HookPrintScreen(IntPtr hWnd)
		{
		}

		public void SetPreventSnapshot(bool prevent)
		{
		}

		public void Dispose()
		{
		}
	}
}
