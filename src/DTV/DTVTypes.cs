namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// キャプチャアプリケーションのオプション
	/// </summary>
	internal enum CaptureAppOptions : byte
	{
		/// <summary>
		/// Based on byte, so the values must fit in 0 to 255.
		/// </summary>
		NeedTerm = 1,
	}

	/// <summary>
	/// コピー制御モード
	/// </summary>
	internal enum CopyMode
	{
		/// <summary>
		/// Unknown is -1, so 0 means CopyOnce, not unknown.
		/// </summary>
		Unknown		= -1,
		CopyOnce	= 0,
		DubbingTen	= 1,
		CopyFree	= 2,
		EPN			= 3,
	}

	/// <summary>
	/// データ収集状態
	/// </summary>
	internal enum DataCollectionStateType
	{
		/// <summary>
		/// Inactive is the default value 0.
		/// </summary>
		Inactive,
		Stopped,
		Collecting,
		Completed,
	}
}
