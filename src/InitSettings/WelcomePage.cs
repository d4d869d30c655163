/*
 * First page of the initial-setting wizard. While it is shown, the back button carries a cancel
 * label, which is set on entry and reset to the view's original text on leave. Pressing it asks
 * for confirmation, with a different question when the exec reports an app initial setting, and
 * navigation proceeds only on Yes. Moving forward is never blocked.
 */
using System.Windows.Forms;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.InitSettings {
////////////////////////////////////////////////////////////////////////////////

//==============================================================================
internal partial class WelcomePage : Controls.PSSettingPage {
//==============================================================================

	private InitialSettingExec exec_;
	private InitialSettingPager pager_;

	//==========================================================================
	public WelcomePage() {
	//==========================================================================
		InitializeComponent();
	}
	//==========================================================================
	public WelcomePage(InitialSettingExec exec, InitialSettingPager pager) {
	//==========================================================================
		InitializeComponent();

		exec_ = exec;
		pager_ = pager;
	}

	public override void EnterPage(EnterPageEventArgs args) {
		// Overrides the back button label only while this page is current.
		pager_.SetObjectText(PageObjectType.BackButton, Resources.InitStgWelcome_Cancel);
	}

	public override void LeavePage() {
		// Passing null makes the view restore the button's original text.
		pager_.SetObjectText(PageObjectType.BackButton, null);
	}
	
	public override bool ValidateInput(bool next) {
		if (!next) {
			DialogResult result;
			if (exec_.IsAppInitialSetting)
				result = MessageDialog.Show(Resources.InitStg_QueryAppInitCancel, Resources.InitStg_Cancel, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			else
				result = MessageDialog.Show(Resources.InitStg_QueryCancel, Resources.InitStg_Cancel, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			// Only Yes lets the backward move go ahead; No, which is the default button, keeps
			// this page.
			return result == DialogResult.Yes;
		} else
			return true;
	}
}
////////////////////////////////////////////////////////////////////////////////
} // End of namespace daldenia.PSXDTV.InitSettings
