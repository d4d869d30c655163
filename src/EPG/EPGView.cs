/*
 * Shows a programme guide grid with a service header along the top, a time header on the left, two
 * scrollbars and an optional side TV player. setEPGDate queries the data access layer for a window
 * starting at midnight, optionally keeps only services that have a remote channel number, and
 * hands the result to setEPGData, which pushes it into both headers and the grid. setEPGSize
 * pushes scaled sizes the same way. Both raise lockScrollUpdate_ while pushing and then call
 * updateScroll to copy the grid's size and position into the scrollbars and headers. Moving a
 * scrollbar or a header sets the grid's ViewPosition, and the grid's ViewPositionChanged copies
 * the position back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using daldenia.Util;
using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;

namespace daldenia.PSXDTV.EPG
{
	[ToolboxItem(false)]
	partial class EPGView : DTVView
	{
		#region Constants

		private const int EPG_SIZE_STEP = 8;
		private const int DAY_START_HOUR = 0;
		/// <summary>
		/// Hours covered by one query, counted from stime. A day starting at 00:00 is queried up to
		/// 06:00 on the following day.
		/// </summary>
		private const int DAY_HOUR = 24 + 6;
		/// <summary>
		/// Limits both the date dialog range and how far nextDayButton can advance past today.
		/// </summary>
		private const int MAX_DAYS = 7;
		/// <summary>
		/// Bounds for the zoom value; setEPGSize clamps every request into this range.
		/// </summary>
		private const int MIN_SERVICE_SIZE = 160;
		private const int MAX_SERVICE_SIZE = 400;

		#endregion

		#region Fields

		IDTVApp app_;
		DTVDataAccess dataAccess_;
		PDBROADCAST curBroadcast_;
		DateTime curDate_;
		int curZoomSize_;
		PDSERVICE_TYPE curServiceType_ = PDSERVICE_TYPE.TV;
		Timer dateUpdateTimer_;
		EPGData curEPGData_;
		EPGSizeData curSizeData_;
		/// <summary>
		/// Reference sizes for zoom ratio 1. setEPGSize scales every field of it by requested size
		/// divided by its ServiceSize.
		/// </summary>
		EPGSizeData defSizeData_ = new EPGSizeData(250, 215, 16);
		/// <summary>
		/// Counter, not a flag, so nested pushes stay locked. While it is non-zero, updateScroll
		/// does nothing and grid position changes are not copied to the headers and scrollbars.
		/// </summary>
		int lockScrollUpdate_;
		bool initialized_;
		bool filterRCAssignService_;
		bool isFirstActive_ = true;
		Padding viewAreaPadding_;
		ViewBackgroundPainter bkgndPainter_;

		/// <summary>
		/// Key hints set into the input info bar on every activation. Clicking a hint raises that
		/// key's command through the app.
		/// </summary>
		static InputInfoData[] epgInfoBar_ = new InputInfoData[] {
			new InputInfoData(RCKeys.Back, Properties.Resources.InputInfo_Back),
			new InputInfoData(RCKeys.Enter, Properties.Resources.InputInfoEPG_ProgramInfo),
			new InputInfoData(RCKeys.A, Properties.Resources.InputInfoEPG_DateSelect),
			new InputInfoData(RCKeys.B, Properties.Resources.InputInfoEPG_Zoom),
			new InputInfoData(RCKeys.C, Properties.Resources.InputInfoEPG_OpenReserve),
			new InputInfoData(RCKeys.D, Properties.Resources.InputInfo_ToggleSidePlayer),
			new InputInfoData(RCKeys.Menu, Properties.Resources.InputInfo_Menu)
		};

		#endregion

		#region Constructor

		/// <summary>
		/// Builds the designer controls only. initialized_ stays false here, so ViewPositionChanged
		/// is ignored until the two-argument constructor has run.
		/// </summary>
		public EPGView()
			: base(ViewOptions.SidePlayer | ViewOptions.NotifyManager)
		{
			this.InitializeComponent();
		}

		public EPGView(IDTVApp app, object param)
			: this()
		{
			// The wheel handler is attached here rather than in the designer code. It is used for
			// Ctrl+wheel zoom.
			this.epgViewControl.MouseWheel += new MouseEventHandler(this.epgViewControl_MouseWheel);
			this.app_ = app;

			this.FreezeBounds();
			// Saves the designer's layout offset, which reserves space on the right.
			// toggleSidePlayer restores this value when the side player is shown again.
			this.viewAreaPadding_ = this.baseLayout.InnerMapOffset;
			this.bkgndPainter_ = new ViewBackgroundPainter(this, "epgView");
			this.bkgndPainter_.ShowSideArea = true;

			// Only the zoom value and date are stored here. They are applied on the first
			// activation, when the grid is first loaded.
			this.curZoomSize_ = this.defSizeData_.ServiceSize;
			this.curDate_ = DateTime.Today.AddHours(DAY_START_HOUR);
			this.dataAccess_ = this.app_.DataAccess;

			this.initialized_ = true;
		}
		#endregion

		#region Overrides

		public override void OnViewActivated()
		{
			base.OnViewActivated();

			// Runs on every activation, so disk space readings are refreshed each time the view
			// returns.
			ResetFreeSpaceDrives(this.app_, this.hddRemainTimeLabel, this.hddSpaceBar);

			this.inputInfoBar.SetInfo(epgInfoBar_);

			// toggleSidePlayer flips the button, so a single call when the states differ brings
			// the button and layout in line with the last global choice.
			if (this.toggleViewAreaButton.Checked != GlobalVariables.LastSidePlayerViewed)
			{
				this.toggleSidePlayer();
			}

			this.sideTVPlayer.AttachTVPlayer(this.app_, new EventReceiver(this, this.app_, this.Notify));

			// Deferred so it runs after activation finishes. The timer is started outside the try,
			// so it still runs even if the first size or date load throws.
			this.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					// Activateイベントで守りにくいので、最初のみActivated発生時に実施
					if (this.isFirstActive_)
					{
						this.isFirstActive_ = false;
						this.setEPGSize(this.curZoomSize_);
						this.setEPGDate(this.curDate_.Date.AddHours(DAY_START_HOUR));
					}
					this.epgViewControl.Focus();
				}
				catch (Exception ex)
				{
					ErrorTrap.ExceptionMessage(ex);
				}

				this.dateUpdateTimer_ = new Timer();
				this.dateUpdateTimer_.Tick += this.dateUpdateTimer__Tick;
				// Interval is 10000 ms. A new timer is made on each activation and disposed on
				// deactivation.
				this.dateUpdateTimer_.Interval = 10000;
				this.dateUpdateTimer_.Start();
			});
		}

		public override void OnViewDeactivated()
		{
			this.dateUpdateTimer_.Dispose();
			this.sideTVPlayer.DetachTVPlayer();

			base.OnViewDeactivated();
		}

		private void dateUpdateTimer__Tick(object sender, EventArgs e)
		{
			// The timer ticks every 10 seconds. Once the shown day falls before today, the view
			// jumps to the selected programme's start if it is today or later, else to now.
			if (this.curDate_ < DateTime.Today)
			{
				try
				{
					EPGEvent selEvent = this.epgViewControl.SelectedEvent;
					DateTime selectTime = selEvent != null && selEvent.StartTime >= DateTime.Today ? selEvent.StartTime : DateTime.Now;

					this.setEPGDate(selectTime);
				}
				catch (Exception ex)
				{
					ErrorTrap.LogException(ex);
				}
			}
		}

		/// <summary>
		/// Ctrl changes the flag passed to each move: it is true unless Ctrl is held. Commands not
		/// handled here go to the side player and count as handled only when it reports Success.
		/// Exceptions are logged and the method returns false.
		/// </summary>
		public override bool OnPSCommand(PSCommandEventArgs args)
		{
			try
			{
				switch (args.Command)
				{
					case PSCommands.Left:
						this.epgViewControl.PrevService(!this.isCtrlDown);
						return true;
					case PSCommands.Right:
						this.epgViewControl.NextService(!this.isCtrlDown);
						return true;
					case PSCommands.Up:
						this.epgViewControl.UpTime(!this.isCtrlDown);
						return true;
					case PSCommands.Down:
						this.epgViewControl.DownTime(!this.isCtrlDown);
						return true;
					case PSCommands.Enter:
						this.showEventDetailDialog();
						return true;
					case PSCommands.A:
						this.showDateSelectDialog();
						return true;
					case PSCommands.B:
						this.showZoomDialog();
						return true;
					case PSCommands.C:
						this.app_.OpenView(TVViewType.ReserveList);
						return true;
					case PSCommands.D:
						this.toggleSidePlayer();
						return true;
					case PSCommands.Menu:
						this.showMenu();
						return true;
					default:
						return this.sideTVPlayer.OnPSCommand(args) == PSCommandResult.Success;
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}
			return false;
		}

		bool isCtrlDown
		{
			get { return (ModifierKeys & Keys.Control) == Keys.Control; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Does nothing without a selection. An event without data gets a message instead of the
		/// detail view.
		/// </summary>
		void showEventDetailDialog()
		{
			EPGEvent selEvent = this.epgViewControl.SelectedEvent;
			if (selEvent != null)
			{
				if (!selEvent.HasData)
				{
					MessageDialog.Show(Properties.Resources.Epg_NoEventDetails, Properties.Resources.AppName, MessageBoxIcon.Information);
					return;
				}
				try
				{
					EventDetailView eve = new EventDetailView(this.app_, selEvent);
					this.app_.PushView(eve);
				}
				catch (Exception ex)
				{
					ErrorTrap.ExceptionMessage(ex);
				}
			}
		}

		/// <summary>
		/// The loading notice is hidden in the finally, even when the query throws. curDate_
		/// changes only after the data and button text are set, so a failed query keeps the
		/// previous date. The full date, time included, goes to the time header as its main time.
		/// </summary>
		void setEPGDate(DateTime date)
		{
			// 処理時間がかかるのでローディング表示
			int tag = this.Notify.ShowNotify(NotifyType.Message, NotifyHideReason.User, Properties.Resources.Msg_EPGQuery, null);

			try
			{
				DateTime stime;
				if (date.Hour < 0)
				{
					stime = date.AddDays(-1);
					stime = new DateTime(stime.Year, stime.Month, stime.Day, 0, 0, 0);
				}
				else
				{
					stime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
				}
				DateTime etime = stime.AddHours(DAY_HOUR);
				EPGData epgData = this.dataAccess_.GetEPGData(this.curBroadcast_, this.curServiceType_, stime, etime);
				// The filter keeps services whose RemoteChannelNumber is greater than 0.
				if (this.filterRCAssignService)
				{
					epgData = epgData.FilterService(delegate(IServiceData svc) { return svc.RemoteChannelNumber > 0; });
				}
				this.setEPGData(epgData, date);

				if (date.Date == DateTime.Today)
				{
					this.dateSelectButton.Text = Properties.Resources.Today;
				}
				else
				{
					this.dateSelectButton.Text = date.ToMonthDayString(true);
				}

				this.curDate_ = date;
			}
			finally
			{
				this.Notify.HideNotify(tag);
			}
		}

		/// <summary>
		/// The setter re-filters the loaded data without a new query. Turning it on filters
		/// unfiltered data, and turning it off restores OriginalEPGData. When no data is loaded
		/// yet, only the flag is stored and the next setEPGDate applies it. The view then centres
		/// on the selected event's start, or on now.
		/// </summary>
		bool filterRCAssignService
		{
			get { return this.filterRCAssignService_; }
			set
			{
				if (this.filterRCAssignService_ != value)
				{
					this.filterRCAssignService_ = value;
					if (this.curEPGData_ != null)
					{
						EPGEvent selEvent = this.epgViewControl.SelectedEvent;
						EPGData data = null;
						if (this.filterRCAssignService_)
						{
							if (!this.curEPGData_.IsFiltered)
							{
								data = this.curEPGData_.FilterService(delegate(IServiceData svc) { return !this.filterRCAssignService_ || svc.RemoteChannelNumber > 0; });
							}
						}
						else
						{
							if (this.curEPGData_.IsFiltered)
							{
								data = this.curEPGData_.OriginalEPGData;
							}
						}
						if (data != null)
						{
							DateTime selectTime = selEvent == null ? DateTime.Now : selEvent.StartTime;
							this.setEPGData(data, selectTime);
						}
					}
				}
			}
		}

		/// <summary>
		/// The counter is restored in the finally. updateScroll after it runs only when all three
		/// pushes succeed, because an exception leaves the method first.
		/// </summary>
		void setEPGData(EPGData epgData, DateTime mainTime)
		{
			try
			{
				this.lockScrollUpdate_++;
				this.curEPGData_ = epgData;

				this.epgTimeHeader.SetEPGData(epgData, mainTime);
				this.epgServiceHeader.SetEPGData(epgData);
				this.epgViewControl.SetEPGData(epgData);
			}
			finally
			{
				this.lockScrollUpdate_--;
			}

			this.updateScroll();
		}

		/// <summary>
		/// Example: a request of 130 clamps to 160 and one of 500 clamps to 400. The ratio is the
		/// clamped value over the reference ServiceSize, and ServiceSize and HourSize are cast to
		/// int, truncating.
		/// </summary>
		void setEPGSize(int svcsz)
		{
			svcsz = Math.Max(MIN_SERVICE_SIZE, Math.Min(svcsz, MAX_SERVICE_SIZE));

			EPGSizeData sizeData = new EPGSizeData();
			sizeData.SizeRatio = (float)svcsz / (float)this.defSizeData_.ServiceSize;
			sizeData.ServiceSize = (int)(sizeData.SizeRatio * this.defSizeData_.ServiceSize);
			sizeData.HourSize = (int)(sizeData.SizeRatio * this.defSizeData_.HourSize);
			sizeData.FontSize = sizeData.SizeRatio * this.defSizeData_.FontSize;

			this.curZoomSize_ = svcsz;
			this.curSizeData_ = sizeData;

			try
			{
				this.lockScrollUpdate_++;

				this.epgTimeHeader.SetEPGSize(sizeData);
				this.epgServiceHeader.SetEPGSize(sizeData);
				this.epgViewControl.SetEPGSize(sizeData);
			}
			finally
			{
				this.lockScrollUpdate_--;
			}

			this.updateScroll();
		}

		#endregion

		private void EPGView_Resize(object sender, EventArgs e)
		{
			this.updateScroll();
		}

		/// <summary>
		/// Maximum is the whole guide size and LargeChange is the visible client size. Horizontal
		/// SmallChange is one service column and vertical SmallChange is a quarter hour: an
		/// HourSize of 200 gives 50. Setting Value raises ValueChanged, which writes the same
		/// position back to the grid.
		/// </summary>
		private void updateScroll()
		{
			if (this.lockScrollUpdate_ == 0)
			{
				Size viewSize = this.epgViewControl.EpgSize;
				Point viewPos = this.epgViewControl.ViewPosition;
				Size clntSize = this.epgViewControl.ClientRectangle.Size;

				this.serviceScrollBar.Minimum = 0;
				this.serviceScrollBar.Maximum = viewSize.Width;
				this.serviceScrollBar.SmallChange = this.curSizeData_.ServiceSize;
				this.serviceScrollBar.LargeChange = clntSize.Width;
				this.serviceScrollBar.Value = viewPos.X;

				this.timeScrollBar.Minimum = 0;
				this.timeScrollBar.Maximum = viewSize.Height;
				this.timeScrollBar.SmallChange = this.curSizeData_.HourSize / 4;
				this.timeScrollBar.LargeChange = clntSize.Height;
				this.timeScrollBar.Value = viewPos.Y;

				this.epgServiceHeader.HeaderPosition = viewPos.X;
				this.epgTimeHeader.HeaderPosition = viewPos.Y;
			}
		}

		private void timeScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(this.epgViewControl.ViewPosition.X, e.NewValue);
		}

		/// <summary>
		/// Moves the grid vertically and keeps its horizontal position.
		/// </summary>
		private void timeScrollBar_ValueChanged(object sender, EventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(this.epgViewControl.ViewPosition.X, this.timeScrollBar.Value);
		}

		private void serviceScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(e.NewValue, this.epgViewControl.ViewPosition.Y);
		}

		/// <summary>
		/// Moves the grid horizontally and keeps its vertical position.
		/// </summary>
		private void serviceScrollBar_ValueChanged(object sender, EventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(this.serviceScrollBar.Value, this.epgViewControl.ViewPosition.Y);
		}

		/// <summary>
		/// Dragging the time header scrolls the grid vertically, and the grid then reports back
		/// through ViewPositionChanged.
		/// </summary>
		private void epgTimeHeader_HeaderPositionChanging(object sender, EpgPositionChangeEventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(this.epgViewControl.ViewPosition.X, e.Y);
		}

		private void epgServiceHeader_HeaderPositionChanging(object sender, EpgPositionChangeEventArgs e)
		{
			this.epgViewControl.ViewPosition = new Point(e.X, this.epgViewControl.ViewPosition.Y);
		}

		/// <summary>
		/// Each Value is compared first, so a scrollbar is only set, and its ValueChanged raised,
		/// when the position really moved.
		/// </summary>
		private void epgViewControl_ViewPositionChanged(object sender, EpgPositionChangeEventArgs e)
		{
			if (this.initialized_ && this.lockScrollUpdate_ == 0)
			{
				Point viewPos = this.epgViewControl.ViewPosition;
				this.epgServiceHeader.HeaderPosition = e.X;
				this.epgTimeHeader.HeaderPosition = e.Y;

				if (this.timeScrollBar.Value != viewPos.Y)
				{
					this.timeScrollBar.Value = viewPos.Y;
				}
				if (this.serviceScrollBar.Value != viewPos.X)
				{
					this.serviceScrollBar.Value = viewPos.X;
				}
			}
		}

		private void epgViewControl_SelectedTimeChanged(object sender, EventArgs e)
		{
		}

		private void epgViewControl_SelectedEventDetected(object sender, EventArgs e)
		{
			this.showEventDetailDialog();
		}

		/// <summary>
		/// No selected event passes -1, so the service header gets -1 as its service ID.
		/// </summary>
		private void epgViewControl_SelectedEventChanged(object sender, EventArgs e)
		{
			DateTimeRange selTime = this.epgViewControl.SelectedTime;
			EPGEvent selEvent = this.epgViewControl.SelectedEvent;

			this.epgTimeHeader.SetSelectedTime(selTime.Start, selTime.End);
			this.epgServiceHeader.SetSelectedService(selEvent == null ? -1 : selEvent.Service.ServiceID);
		}

		/// <summary>
		/// The dialog offers today through MAX_DAYS days ahead and preselects the shown day. Only
		/// an OK result reloads the guide.
		/// </summary>
		private void showDateSelectDialog()
		{
			DateSelectDialog dlg = new DateSelectDialog();
			DateTime now = DateTime.Now;
			DateTime start = DateTime.Today;

			// 深夜は前の日付を選択
			if (now.Hour < DAY_START_HOUR)
			{
				start = start.AddDays(-1);
			}
			DateTime last = start.AddDays(MAX_DAYS);

			DateTime selDate = this.curDate_.Date;

			dlg.SetDateRange(start, last, selDate);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.setEPGDate(dlg.SelectedDate.AddHours(DAY_START_HOUR));
			}
		}

		/// <summary>
		/// The step is 30. For example, 170 goes to 140, which setEPGSize clamps to 160. The guard
		/// stops any call once the value reaches the minimum.
		/// </summary>
		private void zoomOut()
		{
			if (this.curZoomSize_ > MIN_SERVICE_SIZE)
			{
				this.setEPGSize(this.curZoomSize_ - 30);
			}
		}

		/// <summary>
		/// Same step upward; 380 becomes 410 and is clamped to 400.
		/// </summary>
		private void zoomIn()
		{
			if (this.curZoomSize_ < MAX_SERVICE_SIZE)
			{
				this.setEPGSize(this.curZoomSize_ + 30);
			}
		}

		/// <summary>
		/// Every ZoomChanged applies the size at once while the dialog is still open, so the grid
		/// follows the slider live.
		/// </summary>
		private void showZoomDialog()
		{
			ZoomDialog dlg = new ZoomDialog();
			dlg.SetValue(MIN_SERVICE_SIZE, MAX_SERVICE_SIZE, this.curZoomSize_, EPG_SIZE_STEP);
			dlg.ZoomChanged += delegate { this.setEPGSize(dlg.Value); };
			dlg.ShowDialog();
		}

		private void showMenu()
		{
			List<PSMenuItem> menuItems = new List<PSMenuItem>(new PSMenuItem[] {
				new PSMenuItem()
				{
					Text = Properties.Resources.MenuEPG_ProgramInfo,
					Click = delegate(object sender, EventArgs args)
					{
						this.showEventDetailDialog();
					}
				},
				new PSMenuItem()
				{
					Text = Properties.Resources.MenuEPG_DateSelect,
					Click = delegate(object sender, EventArgs args)
					{
						this.showDateSelectDialog();
					}
				},
				new PSMenuItem()
				{
					Text = Properties.Resources.MenuEPG_Zoom,
					Click = delegate(object sender, EventArgs args)
					{
						this.showZoomDialog();
					}
				}
			});
			// The filter item is offered only once data is loaded. Its caption shows the state
			// that a click switches to.
			if (this.curEPGData_ != null)
			{
				string caption = this.curEPGData_.IsFiltered ? Properties.Resources.MenuEPG_AllService : Properties.Resources.MenuEPG_RcBindService;
				menuItems.Add(new PSMenuItem(caption, delegate(object sender, EventArgs args) { this.filterRCAssignService = !this.filterRCAssignService; }));
			}
			menuItems.AddRange(new PSMenuItem[] {
				new PSMenuItem()
				{
					Text = Properties.Resources.Menu_ToggleSidePlayer,
					Click = delegate(object sender, EventArgs args)
					{
						this.toggleSidePlayer();
					}
				},
				PSMenuItem.Separator,
				new PSMenuItem()
				{
					Text = Properties.Resources.MenuEPG_TvLive,
					Click = delegate(object sender, EventArgs args)
					{
						this.app_.OpenView(TVViewType.TvLive);
					}
				},
				new PSMenuItem()
				{
					Text = Properties.Resources.MenuEPG_OpenReserve,
					Click = delegate(object sender, EventArgs args)
					{
						this.app_.OpenView(TVViewType.ReserveList);
					}
				},
				PSMenuItem.Separator,
				new PSMenuItem(
					Properties.Resources.Menu_Close,
					null)
			});
			this.app_.ShowMenu(menuItems.ToArray());
		}

		private void inputInfoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args)
		{
			this.app_.RaiseCommand(args.Command);
		}

		/// <summary>
		/// Never moves to a day before today.
		/// </summary>
		private void prevDayButton_Click(object sender, EventArgs e)
		{
			if (this.curDate_.Date > DateTime.Today)
			{
				this.setEPGDate(this.curDate_.Date.AddDays(-1).AddHours(DAY_START_HOUR));
			}
		}

		/// <summary>
		/// The last day reachable is today plus MAX_DAYS, because the check runs before adding one
		/// day.
		/// </summary>
		private void nextDayButton_Click(object sender, EventArgs e)
		{
			if (this.curDate_.Date < DateTime.Today.AddDays(MAX_DAYS))
			{
				this.setEPGDate(this.curDate_.Date.AddDays(1).AddHours(DAY_START_HOUR));
			}
		}

		private void dateSelectButton_Click(object sender, EventArgs e)
		{
			this.showDateSelectDialog();
		}


		/// <summary>
		/// The wheel zooms only with Ctrl held. A positive delta zooms in; zero or negative zooms
		/// out.
		/// </summary>
		private void epgViewControl_MouseWheel(object sender, MouseEventArgs e)
		{
			if ((ModifierKeys & Keys.Control) == Keys.Control)
			{
				if (e.Delta > 0)
				{
					this.zoomIn();
				}
				else
				{
					this.zoomOut();
				}
			}
		}

		private void zoomOutButton_Click(object sender, EventArgs e)
		{
			this.zoomOut();
		}

		private void zoomInButton_Click(object sender, EventArgs e)
		{
			this.zoomIn();
		}

		private void zoomButton_Click(object sender, EventArgs e)
		{
			this.showZoomDialog();
		}

		private void toggleViewAreaButton_Click(object sender, EventArgs e)
		{
			this.toggleSidePlayer();
		}

		/// <summary>
		/// An empty offset gives the guide the full width. updateScroll runs last because the
		/// grid's client size changes with the layout.
		/// </summary>
		void toggleSidePlayer()
		{
			bool show = !this.toggleViewAreaButton.Checked;

			this.toggleViewAreaButton.Checked = show;

			this.bkgndPainter_.ShowSideArea = show;
			if (!show)
			{
				this.baseLayout.InnerMapOffset = Padding.Empty;
			}
			else
			{
				this.baseLayout.InnerMapOffset = this.viewAreaPadding_;
			}

			GlobalVariables.LastSidePlayerViewed = show;
			this.sideTVPlayer.Visible = show;

			this.Invalidate(true);	// バックグラウンドペインター再初期化
			this.updateScroll();
		}

		/// <summary>
		/// Handed to sideTVPlayer on each activation, carrying the app and this view's notify
		/// manager to the base notifier.
		/// </summary>
		class EventReceiver : DTVEventNotifier
		{
			EPGView owner_;

			internal EventReceiver(EPGView owner, IDTVApp app, NotifyManager notify)
				: base(app, notify)
			{
				this.owner_ = owner;
			}
		}
	}
}
