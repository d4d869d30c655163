// Replacement for the system-services library's NativeMethods: the window message numbers the program reads.
namespace daldenia.SystemServices
{
	public static class NativeMethods
	{
		public const int WM_QUERYENDSESSION = 0x0011;
	}
}
