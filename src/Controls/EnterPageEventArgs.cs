using System;

namespace daldenia.PSXDTV.Controls
{
	/// <summary>
	/// Passed to PSSettingPage.EnterPage: the type of the page shown before this one, or null.
	/// </summary>
	internal class EnterPageEventArgs : EventArgs
	{
		public Type PreviewPageType { get; set; }
	}
}
