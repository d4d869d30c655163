/*
 * Commands the application can be started with.
 */
namespace daldenia.PSXDTV
{
	/// <summary>
	/// 起動コマンド
	/// </summary>
	internal enum StartupCommands
	{
		Startup,
		Terminate,
		TerminateForce,
		Clean,
		CleanAll,
		ShowVersion,
	}
}
