/*
 * Shows the list of recording reserves, with a side TV player and free-space indicators, and turns
 * remote-control commands, list events and menu picks into create, edit and delete actions on
 * those reserves. The list is rebuilt from the data access layer by resetReserveList_, which two
 * wrappers call: one reselects a reserve by ID and one keeps a clamped row index. Each rebuild
 * also swaps the input info bar between the "new" and "edit" variants. Recording start and stop
 * events reach the view through the nested EventReceiver attached on activation, and update the
 * painter's recording marks. The side-player visibility is mirrored in GlobalVariables so that it
 * carries over between activations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.DTV;
using daldenia.Util;
using daldenia.SystemServices;

namespace daldenia.PSXDTV.Reserve
{
	[System.ComponentModel.ToolboxItem(false)]
	partial class ReserveListView : DTVView
	{
		#region private 変数
		private IDTVApp app_;
		private ReserveItemPainter reserveItemPainter_ ;
		private ViewBackgroundPainter bkgndPainter_;
		private DTVDataAccess dataAccess_;
		/// <summary>
		/// The designer's InnerMapOffset, saved in the constructor so toggleSidePlayer can put it
		/// back after setting the offset to empty.
		/// </summary>
		private Padding viewAreaPadding_;
		#endregion
		#region コンストラクタ
		/// <summary>
		/// Cleared inside the deferred block of the first OnViewActivated, so the initial list load
		/// and its notify message happen once per view instance.
		/// </summary>
		private bool isFirstActivate = true;
		public ReserveListView() : base(ViewOptions.SidePlayer | ViewOptions.NotifyManager)
		{
			InitializeComponent();
		}
		/// <summary>
		/// Chains to the parameterless constructor so the designer controls exist before the
		/// header, painter and data access are wired; viewAreaPadding_ must be read here, before
		/// any toggle changes baseLayout.InnerMapOffset.
		/// </summary>
		public ReserveListView(IDTVApp app, object param)
			: this()
		{
			this.app_ = app;
			reserveHeader.Column = ReserveItemPainter.Columns;
			reserveList.Header = reserveHeader;
			FreezeBounds();
			this.viewAreaPadding_ = baseLayout.InnerMapOffset;
			this.bkgndPainter_ = new ViewBackgroundPainter(this, "reserveListView");
			bkgndPainter_.ShowSideArea = true;
			// Item のペインタをリストボックスに設定する
			reserveItemPainter_ = new ReserveItemPainter(reserveList);
			reserveList.SetItemPainter(reserveItemPainter_);
			dataAccess_ = app.DataAccess;
		}
		#endregion
		#region View のライフサイクルと関連するメソッド
		public override void OnViewActivated()
		{
			base.OnViewActivated();
			// Runs on every activation, so the free-space label and bar are refreshed each time
			// the view is shown.
			ResetFreeSpaceDrives(app_, hddRemainTimeLabel, hddSpaceBar);
			// Brings the button in line with the last saved side-player state; toggleSidePlayer
			// flips the current state, so it is only called when the two differ.
			if (toggleViewAreaButton.Checked != GlobalVariables.LastSidePlayerViewed)
			{
				toggleSidePlayer();
			}
			// A new EventReceiver is attached on each activation; it routes reserve start and stop
			// events to onReserveStart and onReserveStop.
			sideTVPlayer.AttachTVPlayer(app_, new EventReceiver(this, app_, Notify));
			// Stays -1 on later activations, where no notify message is shown.
			int notifyId = -1;
			if (this.isFirstActivate)
			{
				notifyId = Notify.ShowNotify(NotifyType.Message, NotifyHideReason.User, Properties.Resources.Msg_ReserveListQuery, null);
			}
			// 1 フレーム後に予約リストの初期表示を行う
			this.BeginInvoke(new MethodInvoker(() =>
			{
				try
				{
					if (isFirstActivate)
					{
						isFirstActivate = false;
						resetReserveList(0);
					}
					// Reached on every activation, while the list itself is loaded only the first
					// time; later activations just show the list again after OnViewDeactivated hid
					// it.
					reserveList.Visible = true;
					reserveList.Focus();
					long reserveId;
					// recordingReserveId returns long.MaxValue when nothing is being recorded for
					// a reserve.
					if ((reserveId = recordingReserveId()) != long.MaxValue)
					{
						// 録画中の予約があれば記録中アイコンを表示する
						reserveItemPainter_.ReserveRecordingStarted(reserveId);
					}

				}
				catch (Exception ex)
				{
					ErrorTrap.ExceptionMessage(ex);
				}
				finally
				{
					// In finally so the "querying" message is removed even if loading the list
					// throws.
					Notify.HideNotify(notifyId);
				}
			}));
		}
		public override void OnViewDeactivated()
		{
			sideTVPlayer.DetachTVPlayer();
			reserveList.Visible = false;
			base.OnViewDeactivated();
		}
		/// <summary>
		/// Returns true when the command was consumed. Commands not handled here go to the side
		/// player and count as used only if it reports Used. Any exception is logged and the
		/// command is treated as unhandled.
		/// </summary>
		public override bool OnPSCommand(PSCommandEventArgs args)
		{
			try
			{
				switch (args.Command)
				{
					// enter 
					case PSCommands.Input:
						editSelectedItem();
						return true;
					// C+
					case PSCommands.ChannelUp:
					// 予約新規作成
					case PSCommands.Red:
						createNewReserve();
						return true;
					// 予約削除
					case PSCommands.Green:
						deleteSelectedItem();
						return true;
					// SUB.V
					case PSCommands.ToggleSidePlayer:
						toggleSidePlayer();
						return true;
					// MENU
					case PSCommands.Menu:
						showMenu();
						return true;
					default:
						return sideTVPlayer.OnPSCommand(args) == PSCommandResult.Used;
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
			return false;
		}

		private void onReserveStart(long reserveId)
		{
			reserveItemPainter_.ReserveRecordingStarted(reserveId);
			reserveList.Invalidate();
		}

		/// <summary>
		/// Rebuilds the list instead of only invalidating it, because the reload keeps only
		/// reserves whose end time is still ahead. Reselecting by index keeps the cursor near where
		/// it was.
		/// </summary>
		private void onReserveStop(long reserveId)
		{
			reserveItemPainter_.ReserveRecordingStopped(reserveId);
			resetReserveListWithIndex(reserveList.SelectedItemIndex);
		}
		#endregion
		#region 予約リストのリセット
		/// <summary>
		/// Callers pass 0 when no particular reserve should be selected; the selection then stays
		/// at index 0 unless a listed reserve has that ID.
		/// </summary>
		private void resetReserveList(long selReserveId)
		{
			resetReserveList_(selReserveId);
			if (reserveList.SelectedItem is NewReserveListItem)
			{
				inputInfoBar.SetInfo(newReserveInfoBar_);
			}
			else
			{
				inputInfoBar.SetInfo(reserveInfoBar_);
			}
			reserveList.Visible = true;
		}
		private void resetReserveListWithIndex(int selIdx)
		{
			resetReserveList_(0);
			// The list always ends with the new-reserve item, so Count - 1 is at least 0. Example:
			// 3 current reserves make 4 items, and a stale index of 5 becomes Min(Max(0, 5), 3) =
			// 3, the new-reserve row.
			reserveList.SelectedItemIndex = Math.Min(Math.Max(0, selIdx), reserveList.Items.Count - 1);
			if (reserveList.SelectedItem is NewReserveListItem)
			{
				inputInfoBar.SetInfo(newReserveInfoBar_);
			}
			else
			{
				inputInfoBar.SetInfo(reserveInfoBar_);
			}
		}
		private void resetReserveList_(long selReserveId)
		{
			int nReserves = 0;
			try
			{
				reserveList.BeginUpdate();
				reserveList.Items.Clear();
				// Default selection when selReserveId matches no listed reserve.
				reserveList.SelectedItemIndex = 0;
				DateTime now = DateTime.Now;
				foreach (ReserveData rd in dataAccess_.GetReserveList())
				{
					// Reserves that have already ended are left out of the list, but still count
					// toward nothing below.
					if (rd.EndTime > now)
					{
						reserveList.Items.Add(rd);
						nReserves++;
						if (rd.ID == selReserveId)
						{
							reserveList.SelectedItemIndex = (reserveList.Items.Count - 1);
						}
					}
				}
				// 最後に新規予約の項目を追加
				reserveList.Items.Add(new NewReserveListItem());
			}
			finally
			{
				reserveList.EndUpdate();
			}
			// The painter shows the "no reserves" message only when no current reserve was added;
			// the new-reserve row alone does not count.
			if (nReserves == 0)
			{
				reserveItemPainter_.NotifyMessage = Properties.Resources.Reserve_NoReserve;
			}
			else
			{
				reserveItemPainter_.NotifyMessage = string.Empty;
			}
		}
		#endregion
		#region ウィジェットのイベントハンドラ
		private void reserveList_SelectionChanged(object sender, EventArgs e)
		{
			if (reserveList.SelectedItem is NewReserveListItem)
			{
				inputInfoBar.SetInfo(newReserveInfoBar_);
			}
			else
			{
				inputInfoBar.SetInfo(reserveInfoBar_);
			}
		}
		private void reserveList_SelectionDetected(object sender, EventArgs e)
		{
			editSelectedItem();
		}
		#endregion
		#region 予約操作
		/// <summary>
		/// Dispatches on the selected item's type: the trailing row opens a new user reserve, and
		/// user and event reserves open their own dialogs. Any other type does nothing.
		/// </summary>
		private void editSelectedItem()
		{
			try
			{
				object obj = reserveList.SelectedItem;
				if(obj is NewReserveListItem){
					createNewReserve();
				}else if (reserveList.SelectedItem is UserReserveData)
				{
					UserReserveData urd = (UserReserveData)reserveList.SelectedItem;
					showUserReserveDialog(urd);
				}
				else if (reserveList.SelectedItem is EventReserveData)
				{
					EventReserveData erd = (EventReserveData)reserveList.SelectedItem;
					showEventReserveDialog(erd);
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.ExceptionMessage(ex);
			}
		}
		private void createNewReserve()
		{
			showUserReserveDialog(null);
		}
		/// <summary>
		/// A null urd means a new reserve. On OK, a message box is shown only in battery mode. The
		/// list is reloaded whenever the dialog reports ReserveChanged, even if the result was not
		/// OK, selecting the dialog's ReserveID.
		/// </summary>
		private bool showUserReserveDialog(UserReserveData urd)
		{
			UserReserveDialog dlg = new UserReserveDialog(app_, urd);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string message = null;	// 表示メッセージ

				if (SystemPower.IsBatteryMode())
				{
					if (urd != null)
					{
						message = Properties.Resources.Reserve_ReserveModifiedNoAc;
					}
					else
					{
						message = Properties.Resources.Reserve_ReserveCreatedNoAc;
					}
				}

				if (message != null)
				{
					// 変更された旨消えないメッセージ表示する
					MessageDialog.Show(message,
						Properties.Resources.AppName, MessageBoxButtons.OK,
						MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				}
			}
			if (dlg.ReserveChanged)
			{
				// 新規に追加された予約を選択しておく 
				resetReserveList(dlg.ReserveID);
			}
			return dlg.DialogResult == DialogResult.OK;
		}
		/// <summary>
		/// Unlike the user dialog, OK always shows a message; battery mode only changes its text.
		/// </summary>
		private bool showEventReserveDialog(EventReserveData erd)
		{
			if (erd == null)
			{
				throw new ArgumentNullException("EventReserveData is null");
			}
			EventReserveDialog dlg = new EventReserveDialog(app_, erd);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string message;
				if (SystemPower.IsBatteryMode())
				{
					message = Properties.Resources.Epg_ReserveModifiedNoAc;
				}
				else
				{
					message = Properties.Resources.Epg_ReserveModified;
				}
				MessageDialog.Show(message,
					Properties.Resources.AppName, MessageBoxButtons.OK,
					MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			}
			if (dlg.ReserveChanged)
			{
				resetReserveList(dlg.ReserveID);
			}
			return dlg.DialogResult == DialogResult.OK;
		}
		/// <summary>
		/// The row index is captured before any dialog so the rebuilt list can reselect near the
		/// deleted row. The new-reserve row and an empty selection are ignored.
		/// </summary>
		private void deleteSelectedItem()
		{
			object trd = reserveList.SelectedItem;
			int selIdx = reserveList.SelectedItemIndex;

			if (trd != null && !(trd is NewReserveListItem))
			{
				DialogResult result = MessageDialog.Show(Properties.Resources.Reserve_DeleteReserveMsg, 
					Properties.Resources.Reserve_DeleteReserveTitle, MessageBoxButtons.OKCancel,
					MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.OK)
				{
					ReserveData rd = (trd is UserReserveData) ? (ReserveData)(UserReserveData)trd : (EventReserveData)trd;
					long reserveId = rd.ID;
					try
					{
						// A reserve that is recording needs a second confirmation. For a
						// non-repeating reserve this path only stops the recording, while a
						// repeating one (RepeatDayBits != 0) also cancels every reserve in its
						// series.
						if (dataAccess_.IsRecording(reserveId))
						{
							result = MessageDialog.Show(Properties.Resources.Reserve_QueryCancelRecordingReserve,
								Properties.Resources.Reserve_DeleteReserveTitle, MessageBoxButtons.OKCancel,
								MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
							if (result == DialogResult.OK)
							{
								TVLivePlayer lp = app_.GetTVLivePlayer(false);

								// 録画中なら停止
								lp.StopRecord();

								// リピートの情報全て消す
								if (rd.RepeatDayBits != 0)
								{
									IList<ReserveData> reserves = dataAccess_.GetReserveList();
									foreach (ReserveData rd2 in reserves)
									{
										if (rd2.OriginalReserveID == rd.OriginalReserveID)
										{
											// Every reserve sharing this OriginalReserveID is
											// cancelled; the recording one itself ends when its
											// recording stops.
											dataAccess_.CancelReserve(rd2.ID);
										}
									}
								}
								resetReserveListWithIndex(selIdx);
							}
						}
						else
						{
							dataAccess_.CancelReserve(reserveId);
							resetReserveListWithIndex(selIdx);
						}

					}
					catch (Exception ex)
					{
						ErrorTrap.ExceptionMessage(ex,
							Properties.Resources.Reserve_DeleteReserveError + ex.Message, Properties.Resources.AppName);
					}
				}
			}
		}
		/// <summary>
		/// Cancels every reserve returned by the data access layer, including ended ones the list
		/// hides. The default button is No.
		/// </summary>
		private void deleteAllReserve()
		{
			DialogResult result= MessageDialog.Show(Properties.Resources.Reserve_DeleteAllRecord,
				Properties.Resources.Reserve_DeleteReserveTitle, MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			if (result == DialogResult.Yes)
			{
				try
				{
					foreach (ReserveData rd in dataAccess_.GetReserveList())
					{
						dataAccess_.CancelReserve(rd.ID);
					}
					resetReserveList(0);
				}
				catch (Exception ex)
				{
					ErrorTrap.ExceptionMessage(ex,
						Properties.Resources.Reserve_DeleteReserveError + ex.Message, Properties.Resources.AppName);
				}
			}
		}
		#endregion
		#region ポップアップメニュー
		/// <summary>
		/// Edit appears only for a real reserve, and Delete is shown but disabled on the
		/// new-reserve row. The Close entry has no handler.
		/// </summary>
		private void showMenu()
		{
			object selItem = reserveList.SelectedItem;
			bool isNewItem = selItem != null && selItem is NewReserveListItem;
			List<PSMenuItem> menuItems = new List<PSMenuItem>();
			if (selItem != null && !isNewItem)
			{
				menuItems.Add(new PSMenuItem(Properties.Resources.MenuReserve_Edit,
					new EventHandler((sender, args) => editSelectedItem())));
			}
			menuItems.AddRange(new PSMenuItem[]{
				new PSMenuItem(){ Text = Properties.Resources.MenuReserve_New,
					Click = new EventHandler((sender, args) => createNewReserve()) },
				new PSMenuItem(){ Text = Properties.Resources.MenuReserve_Delete,
					Click = new EventHandler((sender, args) => deleteSelectedItem()), Enable = !isNewItem },
			});
			// Ctrl + Shift 押下時のみ全予約削除を表示する
			if ((Control.ModifierKeys & Keys.Control) != 0 && (Control.ModifierKeys & Keys.Shift) != 0)
			{
				PSMenuItem deleteAllItem = new PSMenuItem();
				deleteAllItem.Text = Properties.Resources.MenuReserve_DeleteAllRecords;
				deleteAllItem.Click = new EventHandler((sender, args) => deleteAllReserve());
				menuItems.Add(deleteAllItem);
			}
			menuItems.AddRange(new PSMenuItem[]{
				new PSMenuItem(){ Text = Properties.Resources.Menu_ToggleSidePlayer,
					Click = new EventHandler((sender, args) => toggleSidePlayer()) },
				PSMenuItem.Separator,
				new PSMenuItem(Properties.Resources.Menu_Close, null),
			});
			app_.ShowMenu(menuItems.ToArray());
		}
		// 外部指定メニュー用
		static InputInfoData[] newReserveInfoBar_ = new InputInfoData[]{
			new InputInfoData( RCKeys.BACK_MENU, Properties.Resources.InputInfo_Back ),
            new InputInfoData( RCKeys.ENTER, Properties.Resources.InputInfoReserve_New ),
            new InputInfoData( RCKeys.CHANNEL_UP, Properties.Resources.InputInfoReserve_New ),
            new InputInfoData( RCKeys.Yellow, Properties.Resources.InputInfo_ToggleSidePlayer ),
            new InputInfoData( RCKeys.MENU, Properties.Resources.InputInfo_Menu ),
		};
		/// <summary>
		/// Differs from newReserveInfoBar_ only in the ENTER label; each list rebuild and selection
		/// change picks between the two.
		/// </summary>
		static InputInfoData[] reserveInfoBar_ = new InputInfoData[]{
			new InputInfoData( RCKeys.BACK_MENU, Properties.Resources.InputInfo_Back ),
            new InputInfoData( RCKeys.ENTER, Properties.Resources.InputInfoReserve_Edit ),
            new InputInfoData( RCKeys.CHANNEL_UP, Properties.Resources.InputInfoReserve_New ),
            new InputInfoData( RCKeys.Yellow, Properties.Resources.InputInfo_ToggleSidePlayer ),
            new InputInfoData( RCKeys.MENU, Properties.Resources.InputInfo_Menu ),
		};
		/// <summary>
		/// Passes the clicked entry's command to the app rather than acting on it here.
		/// </summary>
		private void inputInfoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args)
		{
			app_.RaiseCommand(args.Command);
		}
		#endregion
		#region サイドプレイヤーのトグル
		private void toggleViewAreaButton_Click(object sender, EventArgs e)
		{
			toggleSidePlayer();
		}
		#endregion
		#region ユーティリティ
		/// <summary>
		/// long.MaxValue is the "none" result. It is returned when the player is not recording a
		/// reserve, has no LastRecordData, or throws; the exception is only logged.
		/// </summary>
		private long recordingReserveId()
		{
			try
			{
				TVLivePlayer lp = app_.GetTVLivePlayer(false);
				if (lp.RecordingMode == RecordingMode.Reserve)
				{ // 予約が録画中かどうか？
					RecordData rd = lp.LastRecordData;
					if (rd != null)
					{
						return rd.ReservationID;
					}
				}
			}
			catch (Exception ex)
			{
				PSDebug.LogException(ex);
			}
			return long.MaxValue;
		}

		/// <summary>
		/// Hiding the side player sets InnerMapOffset to empty, which frees the 200-pixel right
		/// offset for the list; showing it restores the saved padding. Invalidate(true) repaints
		/// the children as well, since the background painter's side area changed.
		/// </summary>
		private void toggleSidePlayer()
		{
			bool isVisible = !toggleViewAreaButton.Checked;
			toggleViewAreaButton.Checked = isVisible;
			bkgndPainter_.ShowSideArea = isVisible;
			if (!isVisible)
			{
				baseLayout.InnerMapOffset = Padding.Empty;
			}
			else
			{
				baseLayout.InnerMapOffset = viewAreaPadding_;
			}
			GlobalVariables.LastSidePlayerViewed = isVisible; // 次回から見えようにするフラグを更新
			sideTVPlayer.Visible = isVisible;
			Invalidate(true);
		}
		#endregion

		/// <summary>
		/// Lets the base notifier handle each start or stop event first, then passes just the
		/// reserve ID on to the owning view.
		/// </summary>
		class EventReceiver : DTVEventNotifier
		{
			private ReserveListView owner_;

			internal EventReceiver(ReserveListView owner, IDTVApp app, NotifyManager notify)
				: base(app, notify)
			{
				this.owner_ = owner;
			}

			internal override void OnReserveStart(uint recorderId, ReserveStartData rd)
			{
				base.OnReserveStart(recorderId, rd);
				owner_.onReserveStart(rd.ReserveID);
			}

			internal override void OnReserveStop(uint recorderId, ReserveStopData rd)
			{
				base.OnReserveStop(recorderId, rd);
				owner_.onReserveStop(rd.ReserveID);
			}
		}
	}
}
