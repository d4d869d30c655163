/*
 * Funnels exceptions to PSDebug logging and, for the ExceptionMessage overloads, to a message
 * dialog. The shorter overloads fill in defaults and pass to the four-argument form.
 */
using System;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSXDTV.Properties;

namespace daldenia.Util
{
	/// <summary>
	/// <para>エラートラップ用の</para>
	/// </summary>
	internal static class ErrorTrap
	{
		#region 例外メッセージハンドラ	//===================
		internal static void LogException(Exception ex)
		{
			PSDebug.LogException(ex);
		}

		internal static void LogException(string title, Exception ex)
		{
			PSDebug.LogException(title, ex);
		}

		internal static void ExceptionMessage(Exception ex)
		{
			// The dialog text defaults to the exception's own message.
			ExceptionMessage(ex, ex != null? ex.Message: null, null, MessageBoxIcon.Exclamation);
		}

		internal static void ExceptionMessage(Exception ex, string msg)
		{
			ExceptionMessage(ex, msg, null, MessageBoxIcon.Exclamation);
		}

		internal static void ExceptionMessage(Exception ex, string msg, string title)
		{
			ExceptionMessage(ex, msg, title, MessageBoxIcon.Exclamation);
		}

		internal static void ExceptionMessage(Exception ex, string msg, string title, MessageBoxIcon icon)
		{
			// With no exception, UnknownError stands in for a missing message, both in the log and
			// in the dialog.
			if(ex == null) {
				PSDebug.LogException((msg == null)? Resources.UnknownError: msg, ex);
				MessageDialog.Show((msg == null)? Resources.UnknownError: msg, title == null? Resources.AppName: title, icon);
				return;
			}

			// When an exception is given, a null msg is passed through to the log and dialog
			// unchanged; only the title falls back to AppName.
			PSDebug.LogException(msg, ex);

			if(title == null)
				title = Resources.AppName;
			MessageDialog.Show(msg, title, icon);
		}
		#endregion
	}
}
