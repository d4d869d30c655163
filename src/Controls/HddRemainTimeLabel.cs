/*
 * Shows remaining recording time as "h:mm" for a set of drives. It gets the drives' free space
 * from a handler the caller supplies and turns it into minutes. The text refreshes when Drives is
 * set, when the label becomes visible, and every 30 seconds while it stays visible. With no drives
 * or no handler it shows 0:00.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using daldenia.PSResourceLib.Controls;

using daldenia.Util;

namespace daldenia.PSXDTV.Controls
{
	internal class HddRemainTimeLabel : PSLabel
	{
		#region コンストラクタ	//==========================
		public HddRemainTimeLabel()
		{
			Text = " 0:00";
			updateTimer_ = new Timer();
			updateTimer_.Interval = 30000;	// 30s
			updateTimer_.Tick += delegate(object sender, EventArgs args) {
				UpdateNow();
			};
		}
		#endregion

		#region Disposable	//==========================
		protected override void Dispose(bool disposing)
		{
			if(disposing && updateTimer_ != null) {
				updateTimer_.Dispose();
				updateTimer_ = null;
			}
			base.Dispose(disposing);
		}
		#endregion

		#region メンバ	//==========================
		[DefaultValue(null)]
		public string[] Drives {
			get { return drives_; }
			set {
				drives_ = value;
				UpdateNow();
			}
		}
		public void SetDriveFreeSpaceQueryHandler(DriveFreeSpaceQueryHandler handler)
		{
			freeSpaceQueryProc_ = handler;
		}
		#endregion

		#region メソッド	//==========================
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The timer runs only while the label is visible, and becoming visible refreshes at
			// once instead of waiting up to 30 s for the next tick.
			updateTimer_.Enabled = Visible;
			if(Visible)
				UpdateNow();
		}
		public void UpdateNow()
		{
			if(Drives == null || Drives.Length == 0 || freeSpaceQueryProc_ == null) {
				Text = " 0:00";
				return;
			}
			long size = 0;

			size = freeSpaceQueryProc_(this, Drives);

			// Integer division truncates at each step: a size of 2278031 × 60 × 90 gives t = 90. A
			// negative result from the handler is clamped to 0.
			int t = (int)((size / 2278031) / 60);	// mins
			if(t < 0)
				t = 0;
			// t = 90 formats as " 1:30": hours are right-aligned in two places and minutes are
			// zero-padded.
			Text = String.Format("{0,2}:{1:D2}", t / 60, t % 60);
		}
		#endregion
		#region プライベート	//==========================
		Timer updateTimer_;
		string[] drives_;
		DriveFreeSpaceQueryHandler freeSpaceQueryProc_;
		#endregion
	}
}
