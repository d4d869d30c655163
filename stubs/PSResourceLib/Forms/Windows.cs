// Replacement for the UI library's start-up windows and helpers: PSBootstrapWindow (the hidden form the
// message loop runs on, which keeps the main window alive while it sits hidden in the tray),
// SplashWindow and WindowUpdateLock.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	/// <summary>
	/// Hidden as soon as it is shown (a hidden form that Application.Run starts with stalls mono's
	/// loop): then creates the main window, shows it when asked, hides the splash, and ends the
	/// message loop when the main window closes.
	/// </summary>
	public class PSBootstrapWindow : Form
	{
		readonly Form mainForm_;
		readonly bool show_;

		public PSBootstrapWindow(Form mainForm, bool show)
		{
			mainForm_ = mainForm;
			show_ = show;
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(-2000, -2000, 1, 1);
			mainForm_.FormClosed += delegate { Close(); };
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Hide();
			IntPtr mainHandle = mainForm_.Handle;
			if (show_)
				mainForm_.Show();
			SplashWindow.HideSplash();
		}
	}

	/// <summary>A borderless picture in the middle of the screen while the program starts.</summary>
	public static class SplashWindow
	{
		static Form splash_;

		public static void ShowSplash(Image image)
		{
			HideSplash();
			splash_ = new Form {
				FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false,
				TopMost = true, BackgroundImage = image, ClientSize = image.Size,
			};
			splash_.Show();
			splash_.Refresh();
		}

		/// <summary>Closes the splash; does nothing when none is shown.</summary>
		public static void HideSplash()
		{
			if (splash_ != null) {
				splash_.Dispose();
				splash_ = null;
			}
		}
	}

	/// <summary>Holds back the layout of a control for a using block and repaints it at the end.</summary>
	public class WindowUpdateLock : IDisposable
	{
		readonly Control control_;

		public WindowUpdateLock(Control control)
		{
			control_ = control;
			control_.SuspendLayout();
		}

		public void Dispose()
		{
			control_.ResumeLayout();
			control_.Invalidate(true);
		}
	}
}
