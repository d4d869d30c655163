/*
 * Lets the user choose the broadcast reception area during the initial-setting wizard. The
 * constructor fills the combo box from TVLib.TVAreaMap and preselects the entry whose key equals
 * the exec's current area code. ValidateInput writes the chosen key back to the exec. Moving
 * forward is blocked until an area is chosen, but moving back is always allowed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;
using PSCommands = daldenia.PSResourceLib.PSCommands;

////////////////////////////////////////////////////////////////////////////////
namespace daldenia.PSXDTV.InitSettings {
//==============================================================================
internal partial class TVAreaSelectPage : PSSettingPage {
//==============================================================================

	private InitialSettingExec exec_;
	private InitialSettingPager pager_;

	//==========================================================================
	public TVAreaSelectPage() {
	//==========================================================================
		InitializeComponent();
	}

	//==========================================================================
	public TVAreaSelectPage(InitialSettingExec exec, InitialSettingPager pager) {
	//==========================================================================
		InitializeComponent();
		exec_ = exec;
		pager_ = pager;

		// ====テレビ放送受信地域のComboBox初期化
		Dictionary<int, string> tvAreas = TVLib.TVAreaMap;
		// Each item shows the map value and carries the map key as its Tag.
		foreach (KeyValuePair<int,string> kv in tvAreas) {
			tvAreaCombo.Items.Add(new PSComboBox.ComboBoxItemData(kv.Value, kv.Key));
			// Count - 1 is the index of the item just added: a match on the third entry gives
			// index 2. With no match the index stays at the designer's -1, so nothing is selected.
			if (kv.Key == exec.TVAreaCode)
				tvAreaCombo.SelectedItemIndex = tvAreaCombo.Items.Count - 1;
		}
	}

	//==========================================================================
	// PSSettingPage's members
	//==========================================================================
	public override void EnterPage(EnterPageEventArgs args) {
	//==========================================================================
		if (tvAreaCombo.SelectedItem == null) tvAreaCombo.Focus();
	}

	//==========================================================================
	public override bool ValidateInput(bool next) {
	//==========================================================================
		PSComboBox.ComboBoxItemData sel = tvAreaCombo.SelectedItem;
		// Only forward navigation needs a selection; going back with nothing chosen returns true.
		if (next && sel == null) {
			MessageDialog.Show(Resources.InitStg_NoTVAreaSelection, Resources.AppName, MessageBoxIcon.Warning);
			tvAreaCombo.Focus();
			return false;
		}
		// Any selection is saved in both directions, with the boxed Tag cast back to the int area
		// key.
		if (sel != null) exec_.TVAreaCode = (int)sel.Tag;

		return true;
	}
}
////////////////////////////////////////////////////////////////////////////////
} // End of namespace daldenia.PSXDTV.InitSettings
