using System.Windows.Forms;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// 通知タイプ
	/// </summary>
	internal enum NotifyType
	{
		/// <summary>
		/// Starts at 2, as the inline note says, to stay compatible with earlier values.
		/// </summary>
		Notify = 2,		// 以前からの互換性を考慮
		Error,
		Message,
	}
	/// <summary>
	/// 通知事項の消去理由
	/// </summary>
	internal enum NotifyHideReason
	{
		Undefined = -1,		// no particular reason: the notice times out
		User,				// ユーザー
		Timeout,			// タイムアウト
		/// <summary>
		/// The last two reasons have no inline note.
		/// </summary>
		TunerSync,
		SignalStrengthRecover,
	}

	/// <summary>
	/// 通知固定ID
	/// </summary>
	internal enum WellKnownNotifyID
	{
		/// <summary>
		/// Starts at 1, so 0 is not a defined ID.
		/// </summary>
		Audio = 1,
		Video,
		Aspect,
		Caption,
		Language,
		Angle,
		PlayState,
		ThreeDigitInputError,
		BmlDataCollection,
	}
}
