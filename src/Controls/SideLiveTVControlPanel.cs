/*
 * A strip of four command buttons: channel down, channel up, mute and info. The designer part
 * creates and places them, and subscribes each one to PSCommandEvents, which passes the button's
 * command on to the app given to the constructor. The public methods run the other way: the app
 * calls them to show its state on the buttons, enabling or disabling them and setting the mute
 * check.
 */
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Controls
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    [ToolboxItem(false)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    partial class SideLiveTVControlPanel : PSPanel
    {
        //=====================================================================
        #region フィールド
        //=====================================================================
        IDTVApp app_;

        #endregion

        //=====================================================================
        #region コンストラクタ
        //=====================================================================
        public SideLiveTVControlPanel()
        {
            InitializeComponent();
            Freeze(0.5f);
        }

        public SideLiveTVControlPanel(IDTVApp app)
            : this()
        {
            // Assigned after this() has run InitializeComponent, so the buttons already exist but
            // have no target for their commands until this line.
            app_ = app;
        }

        #endregion

        //=====================================================================
        #region イベントハンドラ
        //=====================================================================
        private void PSCommandEvents(object sender, PSCommandEventArgs arg)
        {
            // Only the command travels on; the sender is ignored, so the app tells the buttons
            // apart by Command alone.
            app_.RaiseCommand(arg.Command);
        }

        #endregion

        //=====================================================================
        #region 公開メソッド
        //=====================================================================
        public void LockChannelChange(bool bl)
        {
            // Passing true disables both channel buttons, and false enables them again; mute and
            // info are left as they are.
            chUpButton.Enabled = !bl;
            chDownButton.Enabled = !bl;
        }

        public void MuteStateChanged(bool mute)
        {
            muteButton.Checked = mute;
        }

        public void PlayerStateChanged(bool active)
        {
            // When the player is inactive, mute and info are disabled but the channel buttons stay
            // as LockChannelChange last left them.
            muteButton.Enabled = active;
            infoButton.Enabled = active;
        }

        #endregion
    }
}
