/*
 * Base view for the TV screens, set up by a bit-flag options value passed to the protected
 * constructor. The flags decide three things: whether the view plays video, whether resizing skips
 * the update lock, and whether the view owns a notification manager. When a manager exists, it is
 * hidden on deactivation and released on dispose. Derived views reach it through Notify and
 * override the request, playability and power-resume hooks.
 */
using System;
using System.Windows.Forms;

using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Controls
{
    internal class DTVView : PSView
    {
        NotifyManager notifyMgr_;

        private DTVView() { }

        protected DTVView(ViewOptions viewOption)
        {
            // Each option is a bit flag tested by masking. For example, PlayView | NotifyManager
            // sets IsPlayView and creates a manager, while NoResizeUpdateLock stays false.
            IsPlayView = (viewOption & ViewOptions.PlayView) == ViewOptions.PlayView;
            this.NoResizeUpdateLock = (viewOption & ViewOptions.SidePlayer) == ViewOptions.SidePlayer;
            if ((viewOption & ViewOptions.NotifyManager) == ViewOptions.NotifyManager) {
                notifyMgr_ = new NotifyManager(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            PSDebug.Log(this.GetType().Name + ".Dispose  " + disposing);

            // Only a managed dispose releases the manager. Clearing the field afterwards means
            // Notify returns null and OnViewDeactivated skips the hide call.
            if (disposing && notifyMgr_ != null) {
                notifyMgr_.Dispose();
                notifyMgr_ = null;
            }
            base.Dispose(disposing);
        }

        #region View management
        public override void OnViewActivated()
        {
            base.OnViewActivated();
        }

        public override void OnViewDeactivated()
        {
            // Views built without the NotifyManager option have no manager, so this check is
            // required.
            if (notifyMgr_ != null) {
                notifyMgr_.HideAllNotify();
            }
            base.OnViewDeactivated();
        }

        public virtual void OnViewRequest(Object param) { }
        #endregion View management

        internal bool IsPlayView { get; private set; }

        /// <summary>
        /// Defaults to IsPlayView. Derived views may override it with their own rule.
        /// </summary>
        internal virtual bool IsPlayable
        {
            get {
                return this.IsPlayView;
            }
        }

        protected NotifyManager Notify { get { return notifyMgr_; } }

        /// <summary>
        /// Points both widgets at TVLib's free-space queries, then gives them the same
        /// recording-drive list from the application environment.
        /// </summary>
        protected void ResetFreeSpaceDrives(IDTVApp app, HddRemainTimeLabel timeLabel, PSHddSpaceBar spaceBar)
        {
            spaceBar.SetDriveFreeSpaceRatioQueryHandler(TVLib.CalcHddFreeSpaceRatio);
            timeLabel.SetDriveFreeSpaceQueryHandler(TVLib.CalcHddFreeSpace);

            spaceBar.Drives = timeLabel.Drives = app.Environment.RecordingDrives;
        }

        #region Events
        internal virtual void OnPowerResumed() { }
        #endregion Events
    }
}
