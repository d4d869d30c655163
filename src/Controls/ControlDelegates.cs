using System;

namespace daldenia.PSXDTV.Controls
{
	/// <summary>
	/// ドライブの空き容量取得用
	/// </summary>
	internal delegate long DriveFreeSpaceQueryHandler(object sender, string[] drives);
	/// <summary>
	/// シーク要求用
	/// </summary>
	internal delegate void SeekRequestHandler(object sender, int time);

	/// <summary>
	/// ビューオプション
	/// </summary>
	[Flags]
	internal enum ViewOptions
	{
		/// <summary>
		/// Flags, so views can combine options; None is 0.
		/// </summary>
		None			= 0x0000,
		PlayView		= 0x0001,
		SidePlayer		= 0x0002,
		NotifyManager	= 0x0004,
	}
}
