/*
 * DTVException thrown with message "TimeshiftNotSupported" when the device has no timeshift
 * support.
 */
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.LiveView
{
	/// <summary>
	/// タイムシフト未対応機器の時の例外
	/// </summary>
	internal class TimeshiftNotSupportedException : DTVException
	{
		internal TimeshiftNotSupportedException() : base("TimeshiftNotSupported")
		{
		}
	}
}
