// Replacement for the system-services library's SystemPower: tells whether the PC runs on battery.
using System;
using System.IO;
using System.Windows.Forms;

namespace daldenia.SystemServices
{
	public static class SystemPower
	{
		/// <summary>
		/// True when the PC runs on battery: on Windows when AC power is off line, elsewhere when a
		/// battery in /sys/class/power_supply is discharging. False where the OS tells nothing.
		/// </summary>
		public static bool IsBatteryMode()
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline;
			}
			try {
				foreach (string dir in Directory.GetDirectories("/sys/class/power_supply")) {
					string status = Path.Combine(dir, "status");
					if (File.Exists(status) && File.ReadAllText(status).Trim() == "Discharging") {
						return true;
					}
				}
			} catch (IOException) {
			} catch (UnauthorizedAccessException) {
			}
			return false;
		}
	}
}
