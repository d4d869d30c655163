namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// キーボード入力要求の受け取り用インタフェース
	/// </summary>
	interface IKeyboardRequestReceiver
	{
		/// <summary>
		/// キーボード入力を求める
		/// </summary>
		void OpenKeyboardDialog(string type, bool isPassword, int maxLength, string initVal);
		/// <summary>
		/// 表示中のキーボードダイアログを閉じる
		/// </summary>
		void CloseKeyboardDialog();
	}
}
