// Replacement for the Windows API declarations that the disc burner's media watch window uses.
// Only Windows tells of media changes this way; elsewhere registering does nothing (IntPtr.Zero).
using System;
using System.Runtime.InteropServices;

namespace daldenia
{
	public static class WinAPI
	{
		public static readonly IntPtr HWND_DESKTOP = IntPtr.Zero;
		public const int WM_CREATE = 0x0001;
		public const int WM_DEVICECHANGE = 0x0219;
		public const int DBT_DEVICEARRIVAL = 0x8000;
		public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		public const int DBT_DEVTYP_VOLUME = 0x0002;
		public const short DBTF_MEDIA = 0x0001;
		public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

		[StructLayout(LayoutKind.Sequential)]
		public struct DEV_BROADCAST_VOLUME
		{
			public int Size;
			public int Type;
			public int Reserved;
			public uint UnitMask;
			public short Flags;
		}

		public static IntPtr RegisterDeviceNotification(IntPtr hWnd, IntPtr filter, int flags)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
				return IntPtr.Zero;
			}
			return registerDeviceNotification(hWnd, filter, flags);
		}

		[DllImport("user32.dll", EntryPoint = "RegisterDeviceNotification", SetLastError = true)]
		static extern IntPtr registerDeviceNotification(IntPtr hWnd, IntPtr filter, int flags);

		[DllImport("user32.dll")]
		public static extern bool UnregisterDeviceNotification(IntPtr handle);
	}
}
