// Replacement for the system-services library's ProductRestriction: the check that the PC is one of
// the maker's, made on the PC's real SMBIOS product name. Where that name cannot be read it answers false.
using System;
using System.IO;
using Microsoft.Win32;

namespace daldenia.SystemServices
{
	public static class ProductRestriction
	{
		/// <summary>
		/// True when the SMBIOS product name contains one of the names.
		/// </summary>
		public static bool ContainSmbiosProductName(string[] names, bool ignoreCase)
		{
			string product = null;
			try {
				if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
					product = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName", null) as string;
				} else if (File.Exists("/sys/class/dmi/id/product_name")) {
					product = File.ReadAllText("/sys/class/dmi/id/product_name");
				}
			} catch (Exception) {
			}
			if (String.IsNullOrEmpty(product)) {
				return false;
			}
			StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			foreach (string name in names) {
				if (product.IndexOf(name, cmp) >= 0) {
					return true;
				}
			}
			return false;
		}
	}
}
