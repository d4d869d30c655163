/*
 * Runs the TV initial-setting wizard as one view that shows one setting page at a time in
 * settingPagePanel, with a title and back/next buttons around it. The constructor creates an
 * InitialSettingExec, a pager built on this view and that exec, and an event processor whose
 * receiver sends scan and error events to the exec and reservation-start events back to this view.
 * OnViewActivated refuses to run while a recording player exists, then attaches the processor to
 * the tuner manager and disables the app's Back, PageUp, PageDown, Menu and Exit commands.
 * Completion, failure and an outside reservation start re-enable them, and deactivation detaches
 * the handler and disposes the pager.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Event;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Properties;
using PSCommands = daldenia.PSResourceLib.PSCommands;
using daldenia.Util;

////////////////////////////////////////////////////////////////////////////////
namespace daldenia.PSXDTV.InitSettings {
//==============================================================================
[ToolboxItem(false)]
internal partial class InitialSettingView : DTVView {
//==============================================================================

	//--------------------------------------------------------------------------
	private InitialSettingExec exec_;
	private InitialSettingPager pager_;
	private IDTVSettingHost stgHost_;
	/// <summary>
	/// The page now hosted in settingPagePanel; SetPage replaces it, and its Text becomes the
	/// title.
	/// </summary>
	private PSSettingPage curPage_;
	/// <summary>
	/// The designer texts of both buttons, captured in the constructor so SetObjectText can restore
	/// them when given null or an empty string.
	/// </summary>
	private string orgBackButtonText_;
	private string orgNextButtonText_;
	private ViewBackgroundPainter bkgndPainter_;
	private DTVEventProcessor eventProcessor_;
	/// <summary>
	/// True while lockCommands has the app commands disabled; it starts false, so an early
	/// lockCommands(false) changes nothing.
	/// </summary>
	private bool cmdLocked_;

	//==========================================================================
	private class EventReceiver : DTVEventReceiver {
	//==========================================================================
		private InitialSettingView owner_;
		/// <summary>
		/// Scan-progress, scan-completion and error events go to this exec; only OnReserveStart
		/// goes to the owning view, because it may move away from the wizard.
		/// </summary>
		private InitialSettingExec exec_;

		internal EventReceiver(InitialSettingView owner, InitialSettingExec exec) {
			owner_ = owner;
			exec_ = exec;
		}

		internal override void OnReserveStart(uint recorderId, ReserveStartData rd) {
			owner_.onReserveStart();
		}
		
		internal override void OnChannelScanProgress(uint recorderId, int numScanStep, int curScanStep) {
			exec_.OnChannelScanProgress(recorderId, numScanStep, curScanStep);
		}
		
		internal override void OnChannelScanCompleted(uint recorderId, ScanResult result) {
			exec_.OnChannelScanCompleted(recorderId, result);
		}

		internal override void OnEPGScanProgress(uint recorderId, int numScanStep, int curScanStep) {
			exec_.OnEPGScanProgress(recorderId, numScanStep, curScanStep);
		}
		
		internal override void OnEPGScanCompleted(uint recorderId, ScanResult result) {
			exec_.OnEPGScanCompleted(recorderId, result);
		}
		
		internal override void OnARIBSpecificError(uint recorderId, DTVErrorEventArgs<ARIB_ERROR> args) {
			exec_.OnARIBSpecificError(recorderId, args.ErrorCode, args.Title, args.Message);
		}
		
		internal override void OnErrorStop(uint recorderId, DTVErrorEventArgs<ErrorStopReason> args) {
			exec_.OnErrorStop(recorderId, args.ErrorCode, args.Title, args.Message);
		}
	}

	//==========================================================================
	public InitialSettingView() : base(ViewOptions.None) {
	//==========================================================================
		InitializeComponent();
	}
	//==========================================================================
	// ctor
	//==========================================================================
	public InitialSettingView(IDTVSettingHost stgHost) : this() {
	//==========================================================================
		PSDebug.Log("InitialSettingView.ctor");

		// Any construction failure is logged and rethrown, so the caller still gets the exception.
		try {
			FreezeBounds();

			// ======メンバ変数の初期化
			stgHost_ = stgHost;

			// The exec is created first because both the pager and the event receiver take it.
			exec_ = new InitialSettingExec(stgHost);
			pager_ = new InitialSettingPager(this, exec_);
			
			// The processor is only built here; it receives no DTV events until OnViewActivated
			// subscribes it to the tuner manager.
			eventProcessor_ = new DTVEventProcessor(new EventReceiver(this, exec_));
			
			bkgndPainter_ = new ViewBackgroundPainter(this, "initSettingView");

			// Saved before the first page is set, so these are the designer texts and not any
			// page's override.
			orgBackButtonText_ = backButton.Text;
			orgNextButtonText_ = nextButton.Text;

			// ======最初のページ
			pager_.SetPage(0);

		} catch (Exception e) {
			ErrorTrap.LogException(e);
			throw;
		}
	}

	//==========================================================================
	public override void OnViewActivated() {
	//==========================================================================
		base.OnViewActivated();

		PSDebug.Log("InitialSettingView.OnViewActivated");

		// The check runs before the subscription and the command lock, so a refused activation
		// leaves no handler attached and no commands disabled.
		if (stgHost_.TunerManager.HasRecordingPlayer())
			throw new DTVException(Resources.InitStg_NowRecording);
		
		stgHost_.TunerManager.DTVEvent += eventProcessor_.OnDTVEvent;
		// From here until WizardCompleted, WizardFailed or onReserveStart unlocks them, the app's
		// Back, PageUp, PageDown, Menu and Exit commands are disabled.
		lockCommands(true);
	}

	//==========================================================================
	public override void OnViewDeactivated() {
	//==========================================================================
		stgHost_.TunerManager.DTVEvent -= eventProcessor_.OnDTVEvent;
		
		// The handler is removed before the pager is disposed, reversing the order in which
		// OnViewActivated attached it.
		PSDebug.Log("InitialSettingView.OnViewDeactivated");

		pager_.Dispose();
		base.OnViewDeactivated();
	}

	//==========================================================================
	public override bool OnPSCommand(PSCommands cmd) {
	//==========================================================================
		if (cmd == PSCommands.Back) {
			// Back steps the pager back one page and is consumed here; it never reaches the base
			// handler.
			pager_.BackPage();
			
			return true;

		} else if (cmd == PSCommands.Exit && exec_.SettingResult == SettingResult.NotCompleted) { 
			// Exit asks only while the result is still NotCompleted; answering No consumes the command
			// so the view stays.
			DialogResult result = MessageDialog.Show(Resources.InitStg_QueryCancel, Resources.InitStg_Cancel,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			if (result == DialogResult.No) return true;
		}
		// All other commands reach the base handler, as does Exit once it is confirmed with Yes or
		// the result is no longer NotCompleted.
		return base.OnPSCommand(cmd);
	}

	//==========================================================================
	internal void SetPage(PSSettingPage page, bool next) {
	//==========================================================================
		if (curPage_ != null) {
			// The outgoing page is only removed from the panel, not disposed here.
			settingPagePanel.Controls.Remove(curPage_);
			curPage_ = null;
		}
		
		curPage_ = page;
		curPage_.Visible = true;
		curPage_.Freeze(0.5f);
		// The new page takes this view's SizeRatio before it is added, so it appears at the view's
		// current scale.
		curPage_.SizeRatio = SizeRatio;
		settingPagePanel.Controls.Add(curPage_);
		titleLabel.Text = curPage_.Text;

		// If the page set no focus of its own, focus goes to the button for the direction of
		// travel: nextButton when moving forward, backButton when moving back.
		if (curPage_.ActiveControl == null) {
			if (next) nextButton.Focus(); else backButton.Focus();
		}
	}
	//==========================================================================
	internal void SetObjectState(PageObjectType objType, bool enable) {
	//==========================================================================
		switch (objType) {
		case PageObjectType.BackButton: backButton.Enabled = enable; break;
		case PageObjectType.NextButton: nextButton.Enabled = enable; break;
		// Only the two buttons are valid targets; any other PageObjectType throws
		// ArgumentException.
		default: throw new ArgumentException();
		}
	}
	//==========================================================================
	internal void SetObjectText(PageObjectType objType, string text) {
	//==========================================================================
		switch (objType) {
		// An empty or null text restores the saved label; for example WelcomePage sets a cancel
		// label on entry and passes null on leave to get the original back.
		case PageObjectType.BackButton: backButton.Text = String.IsNullOrEmpty(text) ? orgBackButtonText_ : text; break;
		case PageObjectType.NextButton: nextButton.Text = String.IsNullOrEmpty(text) ? orgNextButtonText_ : text; break;
		default: throw new ArgumentException();
		}
	}

	//==========================================================================
	internal void WizardCompleted() {
	//==========================================================================
		PSDebug.Log("InitialSettingView.WizardCompleted");

		// Commands are unlocked before control passes to the host, so whatever the host shows next
		// has them enabled.
		lockCommands(false);
		stgHost_.InitialSettingCompleted();
	}
	
	//==========================================================================
	internal void WizardFailed() {
	//==========================================================================
		PSDebug.Log("InitialSettingView.WizardFailed");

		lockCommands(false);
		// In initial-settings mode the host is told of the failure; otherwise the wizard view is
		// simply popped.
		if (stgHost_.IsInitialSettings)
			stgHost_.InitialSettingFailed();
		else
			stgHost_.DTVApp.PopView();
	}
	
	//==========================================================================
	private void lockCommands(bool lockcmd) {
	//==========================================================================
		if (lockcmd != cmdLocked_) {
			bool enable = !lockcmd;

			stgHost_.DTVApp.SetCommandEnable(PSCommands.Back, enable);
			stgHost_.DTVApp.SetCommandEnable(PSCommands.PageUp, enable);
			stgHost_.DTVApp.SetCommandEnable(PSCommands.PageDown, enable);
			stgHost_.DTVApp.SetCommandEnable(PSCommands.Menu, enable);
			stgHost_.DTVApp.SetCommandEnable(PSCommands.Exit, enable);
			cmdLocked_ = lockcmd;
		}
	}

	#region 制御イベント----------------------------------------------------------
	//==========================================================================
	private void backButton_Click(object sender, EventArgs e) {
	//==========================================================================
		pager_.BackPage();
	}

	//==========================================================================
	private void nextButton_Click(object sender, EventArgs e) {
	//==========================================================================
		pager_.NextPage();
	}

	//==========================================================================
	internal void onReserveStart() {
	//==========================================================================
		// --- サーバントモード時以外で予約実行開始を受信した場合 ---
		if (!stgHost_.IsInitialSettings) {
			// The current page is read before any view change; while a ScanPage is showing,
			// nothing is done.
			PSSettingPage curPage = pager_.Current;

			if (!(curPage is ScanPage)) {
				// Commands are unlocked before leaving for the top menu.
				lockCommands(false);
				// A warning is shown only when the top menu actually opened, and its wording
				// depends on the type of page that was showing.
				if (stgHost_.DTVApp.OpenView(TVViewType.TopMenu)) {
					if (curPage is ScanPage || curPage is ErrorPage)
						MessageDialog.Show(Resources.InitStg_MoveByRecording, Resources.AppName, MessageBoxIcon.Warning);
					else
						MessageDialog.Show(Resources.InitStg_CancelByRecording, Resources.AppName, MessageBoxIcon.Warning);
				}
			}
		}
	}
	#endregion
}
////////////////////////////////////////////////////////////////////////////////
} // End of namespace daldenia.PSXDTV.InitSettings
