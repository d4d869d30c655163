/*
 * Lists the results the application can report when it runs. Success is 0, OtherAppStarted is the
 * one positive value, and every failure is negative, down to ProductNotMatch at -100.
 */
namespace daldenia.PSXDTV
{
	/// <summary>
	/// アプリケーション実行結果
	/// </summary>
	internal enum AppResult
	{
		Success						= 0,
		OtherAppStarted				= 1,
		DoubleStartup				= -1,
		InInitializingOrTerminating	= -2,
		RunningOnOtherUser			= -3,
		TooManyApps					= -4,
		AppCommFailed				= -5,
		UnexpectedTermination		= -6,
		UnknownCommand				= -7,
		AppTermTimeout				= -8,
		AppNotFounded				= -9,
		DeviceUnusable				= -10,
		ServiceNotRunning			= -11,
		ProductNotMatch				= -100,
	}
}
