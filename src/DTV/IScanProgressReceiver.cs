/*
 * Receives channel-scan notifications in order: a start with step counts, repeated progress steps,
 * then completion with a ScanResult.
 */
namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// チャンネルスキャンの進捗通知を受け取るインタフェース
	/// </summary>
	interface IScanProgressReceiver
	{
		void ScanStarted(ScanType scanType, int numScanStep, int numDuration);
		void ScanProgress(ScanType scanType, int numScanStep, int curScanStep);
		void ScanCompleted(ScanType scanType, ScanResult scanResult);
	}
}
