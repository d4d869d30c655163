using System;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Controls;


namespace daldenia.PSXDTV
{
	/// <summary>
	/// PSXDTVアプリケーションインタフェース
	/// </summary>
	interface IDTVApp
	{
		#region メンバ	//===========================
		/// <summary>
		/// アプリケーション終了
		/// </summary>
		void ShutdownApp();
		/// <summary>
		/// メインフォーム
		/// </summary>
		Form MainForm { get; }
		/// <summary>
		/// マウスイベント
		/// </summary>
		event MouseEventRaisedHandler OnMouseEventRaised;
		/// <summary>
		/// マウスカーソル表示状態
		/// </summary>
		bool IsMouseControlShown { get; }

		/// <summary>
		/// 利用可能レコーダー数
		/// </summary>
		uint NumRecorder { get; }

		/// <summary>
		/// サウンドデバイスはレコーダ共通
		/// </summary>
		string SoundDevice { get; set; }

		/// <summary>
		/// Names of the available sound devices.
		/// </summary>
		string[] SoundDeviceList { get; }

		/// <summary>
		/// PDCAにアクセスするオブジェクト
		/// </summary>
		DTVDataAccess DataAccess { get; }
		/// <summary>
		/// DTVのデータ環境にアクセスするオブジェクト
		/// </summary>
		DTVEnvironment Environment { get; }

		/// <summary>
		/// TVLivePlayerインターフェースを取得する
		/// </summary>
		TVLivePlayer GetTVLivePlayer(bool inactiveOther);
		/// <summary>
		/// TVRecordPlayerインターフェースを取得する
		/// </summary>
		TVRecordPlayer GetTVRecordPlayer(bool inactiveOther);
		/// <summary>
		/// アクティブプレイヤーのTVPlayerインターフェースを取得する
		/// </summary>
		ITVPlayer GetActiveTVPlayer();
		/// <summary>
		/// 録画データを再生
		/// </summary>
		void PlayRecord(RecordData record);
		/// <summary>
		/// 指定ビューがアクティブビューか
		/// </summary>
		bool IsActiveView(DTVView view);

		#region TVビュー制御
		/// <summary>
		/// TVビューを開く
		/// </summary>
		bool OpenView(TVViewType viewType);
		/// <summary>
		/// The param object is passed on to the view being opened.
		/// </summary>
		bool OpenView(TVViewType viewType, object param);
		/// <summary>
		/// TVビューを開く。現在のビューは保持され、戻るときに復帰可能
		/// </summary>
		bool PushView(TVViewType viewType);
		bool PushView(TVViewType viewType, object param);
		/// <summary>
		/// Pushes a view object that has already been created.
		/// </summary>
		bool PushView(DTVView view);
		/// <summary>
		/// 直前のビューに戻る
		/// </summary>
		void PopView();
		/// <summary>
		/// 録画アクションを終了してトップメニューに戻る
		/// </summary>
		bool RevertToMainMenu();
		#endregion

		#region コマンド制御
		// PSCommand用
		bool IsCommandEnabled(PSCommands cmd);
		/// <summary>
		/// Sets whether a PSCommand is enabled.
		/// </summary>
		void SetCommandEnable(PSCommands cmd, bool bl);
		/// <summary>
		/// Returns bool, like the other command members.
		/// </summary>
		bool RaiseCommand(PSCommands cmd);
		#endregion

		#region メニュー操作
		/// <summary>
		/// 指定メニューを表示する
		/// </summary>
		void ShowMenu(PSMenuItem[] mi);
		/// <summary>
		/// メニューを表示している場合クローズする
		/// </summary>
		void CloseMenu();
		#endregion
		#endregion
	}
}
