/*
 * Wraps the resource library's notify manager for the app. It owns one program-info panel and one
 * volume panel, registered at construction, and builds message panels on demand. It re-raises the
 * inner manager's NotifyClosed as its own event. Every show method first checks the lock flag and
 * does nothing while it is set, returning InvalidNotifyId wherever an id is expected. Ids returned
 * by show calls can be passed to HideNotify(int). HideNotify(NotifyHideReason) removes notifies by
 * the reason they were shown with. Dispose disposes only the inner manager.
 */
using System;
using daldenia.Util;
using daldenia.PSResourceLib.Notify;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	class NotifyManager : IDisposable
	{
		public const int InvalidNotifyId = -1;

		daldenia.PSResourceLib.Notify.NotifyManager notifyMgr_;
		ProgramInfoPanel progInfoPanel_;
		VolumeNotifyPanel volumeNotifyPanel_;
		private bool lockNotify_;

		public event EventHandler NotifyClosed;

		public NotifyManager(PSView notifyParent)
		{
			progInfoPanel_ = new ProgramInfoPanel();
			volumeNotifyPanel_ = new VolumeNotifyPanel(VolumeControl.MinVolume, VolumeControl.MaxVolume);
			notifyMgr_ = new daldenia.PSResourceLib.Notify.NotifyManager(notifyParent);
			// The sender passed on is the inner manager's sender, not this wrapper.
			notifyMgr_.NotifyClosed += delegate(object sender, EventArgs args)
				{
					if (NotifyClosed != null)
					{
						NotifyClosed(sender, args);
					}
				};
			notifyMgr_.SetProgramNotify(progInfoPanel_);
			notifyMgr_.SetVolumeNotify(volumeNotifyPanel_);
		}

		public void Dispose()
		{
			notifyMgr_.Dispose();
		}

		public bool LockNotify
		{
			get { return lockNotify_; }

			set
			{
				// Only the change to true hides anything. Unlocking does not bring back notifies
				// that were hidden.
				if (value != lockNotify_)
				{
					lockNotify_ = value;
					if (lockNotify_)
						HideAllNotify();
				}
			}
		}

		public void HideAllNotify()
		{
			notifyMgr_.HideAllNotify();
		}

		public void ShowProgramInfo(TVEventInfo pi)
		{
			if (lockNotify_)
				return;
			// The same panel is reused each time; its content is updated before it is shown.
			progInfoPanel_.SetProgramInfo(pi);
			notifyMgr_.ShowNotify(notifyMgr_.ProgramNotify);
		}
		
		public void ShowVolumeNotify(bool mute, int vol)
		{
			if (lockNotify_)
				return;
			volumeNotifyPanel_.SetVolume(mute, vol);
			notifyMgr_.ShowNotify(volumeNotifyPanel_);
		}

		public int ShowNotify(WellKnownNotifyID knownID, string msg)
		{
			return ShowNotify(knownID, null, msg);
		}
		
		public int ShowNotify(WellKnownNotifyID knownID, string title, string msg)
		{
			if (lockNotify_)
				return InvalidNotifyId;
			// If a panel is already registered under this well-known id, its message is updated in
			// place. Otherwise a new panel of type Undefined is built.
			NotifyPanel nPanel = notifyMgr_.GetNotify((int)knownID);
			if (nPanel != null)
			{
				((MessageNotifyPanel)nPanel).SetMessage(null, msg);
			}
			else
			{
				nPanel = new MessageNotifyPanel(daldenia.PSResourceLib.Notify.NotifyType.Undefined, msg);
			}
			return notifyMgr_.ShowNotify((int)knownID, nPanel, (int)NotifyHideReason.Undefined);
		}
		
		public int ShowNotify(NotifyType type, string msg)
		{
			if (lockNotify_)
				return InvalidNotifyId;
			// Converts this app's NotifyType to the library's enum by numeric value, so the
			// members of the two enums must keep matching values.
			MessageNotifyPanel mNotifyPanel = new MessageNotifyPanel((daldenia.PSResourceLib.Notify.NotifyType)type, msg);
			return notifyMgr_.ShowNotify(mNotifyPanel, (int)NotifyHideReason.Undefined);
		}

		public int ShowNotify(NotifyType type, string title, string msg)
		{
			if (lockNotify_)
				return InvalidNotifyId;
			MessageNotifyPanel mNotifyPanel = new MessageNotifyPanel((daldenia.PSResourceLib.Notify.NotifyType)type, msg, title);
			return notifyMgr_.ShowNotify(mNotifyPanel, (int)NotifyHideReason.Undefined);
		}

		public int ShowNotify(NotifyType type, NotifyHideReason notifyHideReason, string msg)
		{
			return ShowNotify(type, notifyHideReason, null, msg);
		}

		public int ShowNotify(NotifyType type, NotifyHideReason notifyHideReason, 
								string title, string msg)
		{
			if (lockNotify_)
				return InvalidNotifyId;
			MessageNotifyPanel mNotifyPanel = new MessageNotifyPanel((daldenia.PSResourceLib.Notify.NotifyType)type, msg, title);
			// Passing a specific reason lets a later HideNotify(reason) remove this message along
			// with any others shown under that reason.
			return notifyMgr_.ShowNotify(mNotifyPanel, (int)notifyHideReason);
		}
		
		public void HideNotify(NotifyHideReason reason)
		{
			// The hide calls ignore the lock, so they work whether or not notifies are locked.
			notifyMgr_.HideNotifyByReason((int)reason);
		}

		public void HideNotify(int notifyId)
		{
			notifyMgr_.HideNotify(notifyId);
		}

		public void UpdateLayout()
		{
			notifyMgr_.UpdateLayout();
		}
	}
}
