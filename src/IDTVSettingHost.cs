/*
 * Host for the settings dialog. It exposes the app, tuner player and tuner manager, whether this
 * is the initial setup, and callbacks for its success or failure.
 */
using System.Windows.Forms;

using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// PSXDTVアプリケーション設定ダイアログのホスト用
	/// </summary>
	interface IDTVSettingHost
	{
		void InitialSettingCompleted();
		void InitialSettingFailed();

		IDTVApp DTVApp { get; }
		ITunerPlayer TunerPlayer { get; }
		TunerManager TunerManager { get; }

		bool IsInitialSettings { get; }
	}
}
