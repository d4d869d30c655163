/*
 * A DTV top-menu view that shows a column of menu buttons beside a live-TV panel and a tabbed list
 * of push info. Activation attaches the active TV player to liveOwnerPanel through an
 * EventReceiver, starts the live-program query and returns focus to the last used button;
 * deactivation undoes each of these steps. PushInfoManager updates are posted to the UI thread
 * with BeginInvoke and loaded into the list as item indices, which PushInfoPainter resolves
 * against the current data. The code casts freely between the tab index and PushInfoType, so the
 * tab order must match the enum order.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.PushInfo;

namespace daldenia.PSXDTV.TopMenu
{
	[System.ComponentModel.ToolboxItem(false)]
	partial class TopMenuView : DTVView
	{
		/// <summary>
		/// Runs the base notifier's reserve-stop handling first, then tells the owning view so its
		/// push info can react.
		/// </summary>
		private class EventReceiver : daldenia.PSXDTV.Event.DTVEventNotifier
		{
			TopMenuView owner_;
			internal EventReceiver(TopMenuView owner, IDTVApp app, NotifyManager notify) : base(app, notify)
			{
				owner_ = owner;
			}
			internal override void OnReserveStop(uint recorderId, Event.ReserveStopData rd)
			{
				base.OnReserveStop (recorderId, rd);
				owner_.onReserveStop(rd.ReserveID);
			}
		}

		private IDTVApp app_;
		/// <summary>
		/// Set only while the view is active; it is null after deactivation or after a failed
		/// attach.
		/// </summary>
		private ITVPlayer tvPlayer_;
		/// <summary>
		/// The menu button that last had focus or was clicked; focus goes back to it on
		/// reactivation and whenever focus leaves the push list.
		/// </summary>
		private PSButton lastButton_;
		private ViewBackgroundPainter bkgndPainter_;
		private PushInfoManager pushInfoManager_;
		private PushInfoPainter pushInfoPainter_;
		/// <summary>
		/// Built on each activation with the player current at that time, and cleared on
		/// deactivation.
		/// </summary>
		private TVCommandProcessor cmdProcessor_;

        public TopMenuView()
            : base(ViewOptions.SidePlayer | ViewOptions.NotifyManager)
        {
            InitializeComponent();
        }
		public TopMenuView(IDTVApp app, object param)
			: this()
		{
			app_ = app;
			// Defaults to the live button, so the first activation focuses it.
			lastButton_ = tvLiveBut;

			FreezeBounds();

			bkgndPainter_ = new ViewBackgroundPainter(this, PSResource.Instance.GetControl("topMenuView"));
			liveOwnerPanel.NoPaint = true;

			
			// Tab 0 is the live list and tab 1 the latest recordings, in line with the casts to
			// PushInfoType.
			pushInfoTab.Tabs = new TabInfo[]{
				new TabInfo(){
					Text = Properties.Resources.PushInfoTab_Live},
				new TabInfo(){
					Text = Properties.Resources.PushInfoTab_LatestRecord}
			};
			pushInfoManager_ = new PushInfoManager(app);
			pushInfoManager_.PushInfoUpdated += new PushInfoUpdateHandler(pushInfoManager__PushInfoUpdated);
			ResControl pushListRC = PSResource.Instance.GetControl("TopMenu/pushInfoList");
			pushInfoView.Resource = pushListRC;
			// The list and the painter share the same resource control, so item layout and
			// painting agree.
			pushInfoPainter_ = new PushInfoPainter(pushListRC);
			pushInfoView.SetItemPainter(pushInfoPainter_);
		}

		/// <summary>
		/// The query is stopped whether or not disposing is true, before the components and the
		/// base are released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			PSDebug.Log("TopMenuView.Dispose");
			if (pushInfoManager_ != null) pushInfoManager_.StopQuery();
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		public override void OnViewActivated()
		{
			base.OnViewActivated();

			// If getting or attaching the player fails, the exception is logged, tvPlayer_ ends up
			// null, and the rest of activation still runs.
			try
			{
				tvPlayer_ = app_.GetActiveTVPlayer();
				tvPlayer_.AttachControlTo(
					liveOwnerPanel,
					new EventReceiver(
						this,
						app_,
						this.Notify)
					);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.LogException(ex);
				if (tvPlayer_ != null)
				{
					tvPlayer_.DetachControlFrom(this);
					tvPlayer_ = null;
				}
			}

			// Even with an unchanged type, setQueryInfo restarts the query when the manager is not
			// running, which is the case after OnViewDeactivated stopped it.
			pushInfoTab.SelectedIndex = 0;
			setQueryInfo(PushInfoType.LiveProgram);

			ActiveControl = lastButton_ ?? tvLiveBut;
			ActiveControl.Focus();

			// Volume keys stay disabled while this menu is shown; OnViewDeactivated enables them
			// again.
			app_.SetCommandEnable(PSCommands.VolumePlus, false);
			app_.SetCommandEnable(PSCommands.VolumeMinus, false);

			cmdProcessor_ = new TVCommandProcessor(app_, tvPlayer_);
		}

		public override void OnViewDeactivated()
		{
			app_.SetCommandEnable(PSCommands.VolumePlus, true);
			app_.SetCommandEnable(PSCommands.VolumeMinus, true);

			pushInfoManager_.StopQuery();

			if (tvPlayer_ != null)
			{
				tvPlayer_.DetachControlFrom(liveOwnerPanel);
				tvPlayer_ = null;
			}
			cmdProcessor_ = null;

			base.OnViewDeactivated();
		}

		private void onReserveStop(long reserveId)
		{
			pushInfoManager_.ReserveStopped();
		}

		/// <summary>
		/// Wraps horizontal focus between backPSBut and tvLiveBut; every other move uses the base
		/// handling.
		/// </summary>
		protected override void OnMoveFocus(PSCommands cmd)
		{
			if (backPSBut.Focused && cmd == PSCommands.CursorLeft)
			{
				tvLiveBut.Focus();
				return;
			}
			else if (tvLiveBut.Focused && cmd == PSCommands.CursorRight)
			{
				backPSBut.Focus();
				return;
			}
			base.OnMoveFocus(cmd);
		}

		/// <summary>
		/// Focus leaving the push list is redirected to lastButton_ and the method returns true; in
		/// all other cases it returns false.
		/// </summary>
		protected override bool FocusControlChanging(Control oldFocusControl, Control newFocucsControl)
		{
			if (oldFocusControl == pushInfoView && lastButton_ != null)
			{
				ActiveControl = lastButton_;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks run in order: channel keys, digit keys, the command processor, then push-list
		/// cursor keys. Any exception is logged and the command falls through to the base handler.
		/// </summary>
		public override bool OnPSCommand(PSCommandEventArgs e)
		{
			try{
				if (e.Command == PSCommands.ChannelPlus || e.Command == PSCommands.ChannelMinus)
				{
					app_.OpenView(TVViewType.TvLive);
					return true;
				}
				// Digit keys are always consumed, even when no live player is attached. Key1
				// selects channel 1, and each following key selects one channel higher.
				if (PSCommands.Key1 <= e.Command && e.Command <= PSCommands.Key0)
				{
					// 一時的に:TVLiveViewが存在しない状態でNoSignalPlayerを使っているため、TVLiveのショートカットキーが有効なのはTVLiveが起動している場合のみ
					if (tvPlayer_.PlayerType == DTV.TVPlayerType.Live)
					{
						var player = (TVLivePlayer)tvPlayer_;
						player.Activate();
						player.SelectRemoteKeyChannel((int)(e.Command - PSCommands.Key1 + 1));
						return true;
					}
					return true;
				}

				if (cmdProcessor_ != null)
				{
					if (cmdProcessor_.OnPSCommand(e) == PSCommandResult.Processed)
						return true;
				}
				
				// Up on the list moves back one tab; on the first tab it is not consumed here.
				if (e.Command == PSCommands.CursorUp)
				{
					if (pushInfoView.Focused && pushInfoManager_.QueryType > PushInfoType.LiveProgram)
					{
						pushInfoTab.SelectedIndex = (int)(pushInfoManager_.QueryType - 1);
						return true;
					}
				}
				else if (e.Command == PSCommands.CursorDown)
				{
					if (!pushInfoView.Focused)
					{
						pushInfoView.Focus();
						pushInfoTab.SelectedIndex = 0;
						pushInfoView.SelectedItemIndex = 0;
					}
					else if (pushInfoManager_.QueryType < PushInfoType.LatestRecord)
					{
						pushInfoTab.SelectedIndex = (int)(pushInfoManager_.QueryType + 1);
					}
					return true;
				}

			}catch(Exception ex ) {
				Util.ErrorTrap.LogException(ex);
			}
			
			return base.OnPSCommand(e);

		}

		private void livePanelParent_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Each click handler records its button and then opens a view; failures are shown to the
		/// user with ExceptionMessage.
		/// </summary>
		private void tvLiveBut_Click(object sender, EventArgs e)
		{
			try
			{
				lastButton_ = (PSButton)sender;
				app_.PushView(TVViewType.TvLive);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void epgBut_Click(object sender, EventArgs e)
		{
			try
			{
				lastButton_ = (PSButton)sender;

				app_.PushView(TVViewType.Epg);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void tvRecordBut_Click(object sender, EventArgs e)
		{
			try
			{
				lastButton_ = (PSButton)sender;
				app_.PushView(TVViewType.RecordList);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void tvReserveBut_Click(object sender, EventArgs e)
		{
			try
			{
				lastButton_ = (PSButton)sender;
				app_.PushView(TVViewType.ReserveList);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void settingBut_Click(object sender, EventArgs e)
		{
			try
			{
				lastButton_ = (PSButton)sender;
				app_.PushView(TVViewType.Setting);
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}

		private void backPSBut_Click(object sender, EventArgs e)
		{
			try
			{
				// The TV view is closed before control returns to the main menu.
				lastButton_ = (PSButton)sender;
				// TVViewを切って MainMenuに戻る
				app_.OpenView(TVViewType.None);
				app_.RevertToMainMenu();
			}
			catch (Exception ex)
			{
				Util.ErrorTrap.ExceptionMessage(ex);
			}
		}


		/// <summary>
		/// Enter handlers keep lastButton_ up to date; focusing settingBut or backPSBut leaves it
		/// unchanged, and only a click on them updates it.
		/// </summary>
		private void tvLiveBut_Enter(object sender, EventArgs e)
		{
			lastButton_ = (PSButton)sender;
		}

		private void epgBut_Enter(object sender, EventArgs e)
		{
			lastButton_ = (PSButton)sender;
		}

		private void tvRecordBut_Enter(object sender, EventArgs e)
		{
			lastButton_ = (PSButton)sender;
		}

		private void tvReserveBut_Enter(object sender, EventArgs e)
		{
			lastButton_ = (PSButton)sender;
		}

		private void backPSBut_Enter(object sender, EventArgs e)
		{
		}

		private void pushInfoTab_SelectedIndexChanged(object sender, EventArgs e)
		{
			setQueryInfo((PushInfoType)pushInfoTab.SelectedIndex);
		}

		/// <summary>
		/// Setting SelectedIndex can raise SelectedIndexChanged and re-enter this method; the
		/// type/running check keeps that from restarting the query. Example: with LiveProgram
		/// already running, a call with LiveProgram only selects the tab.
		/// </summary>
		private void setQueryInfo(PushInfoType queryType)
		{
			pushInfoTab.SelectedIndex = (int)queryType;
			if (queryType != pushInfoManager_.QueryType || !pushInfoManager_.Running)
			{
				pushInfoView.BeginUpdate();
				
				pushInfoView.Items.Clear();
				pushInfoView.SelectedItemIndex = -1;
				// Clears any error text left by the previous query before a new one starts.
				pushInfoPainter_.ErrorMessage = "";
				if (queryType != PushInfoType.None)
				{
					pushInfoManager_.StartQuery(queryType);
				}
				else
				{
					pushInfoManager_.StopQuery();
				}

				pushInfoView.ResetLayout();
				pushInfoView.EndUpdate();
			}
		}
		/// <summary>
		/// Calls are dropped once the handle is gone or the view is disposed; a failing BeginInvoke
		/// is only logged.
		/// </summary>
		void pushInfoManager__PushInfoUpdated(object sender, PushInfoUpdateArgs args)
		{
			MethodInvoker callback = null;
			try
			{
				if (Created && !IsDisposed)
				{
					if (callback == null)
					{
						callback = delegate() { pushInfoUpdated(args); };
					}
					BeginInvoke(callback);
				}
			}catch(Exception ex) {
				Util.ErrorTrap.LogException(ex);
			}
		}

		void pushInfoUpdated(PushInfoUpdateArgs args)
		{
			// Checked again because the view can be destroyed between posting and running.
			if (Created)
			{
				pushInfoView.BeginUpdate();
				try
				{
					int sel = pushInfoView.SelectedItemIndex;

					// ItemsはView側とアプリケーション側で同時に使えないので
					// Viewにはindexの配列を渡してIPainterで値を取得するようにする

					pushInfoView.Items.Clear();
					// A null PushInfo leaves the list empty.
					pushInfoPainter_.PushInfo = args.PushInfo;
					if (args.PushInfo != null)
					{
						for (int i = 0; i < args.PushInfo.Count; i++)
							pushInfoView.Items.Add(i);
						// The clamp keeps the index from going below zero, including when sel was
						// -1, unless the list is empty. Example: sel 7 with 5 new items gives the
						// last index 4.
						if(pushInfoView.Focused)
							pushInfoView.SelectedItemIndex = Math.Min(Math.Max(0, sel), pushInfoView.Items.Count - 1);
						else
							pushInfoView.SelectedItemIndex = -1;
					}
				}catch(Exception ex ) {
					Util.ErrorTrap.LogException(ex);
				}
				finally
				{
					pushInfoView.EndUpdate();
				}
			}
		}

		/// <summary>
		/// The item value is the index into the painter's push info, which the manager receives.
		/// </summary>
		private void pushInfoView_SelectionDetected(object sender, EventArgs e)
		{
			if (pushInfoView.SelectedItem != null)
			{
				pushInfoManager_.QuerySelected((int)(pushInfoView.SelectedItem));
			}
		}

		/// <summary>
		/// On the live tab only the selection is cleared; any other tab switches back to live and
		/// restarts that query.
		/// </summary>
		private void pushInfoView_Leave(object sender, EventArgs e)
		{
			if (pushInfoManager_.QueryType == PushInfoType.LiveProgram)
			{
				pushInfoView.BeginUpdate();
				pushInfoView.SelectedItemIndex = -1;
				pushInfoView.VisibleSelection();
				pushInfoView.EndUpdate();
			}
			else
			{
				setQueryInfo(PushInfoType.LiveProgram);
			}
		}
	}
}
