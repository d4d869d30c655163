/*
 * Paints a scrollable program guide in which each column is a service and the vertical axis is
 * time measured from the EPG start, and turns clicks, drags and wheel turns into selection or
 * scrolling. Pixel geometry comes from unscaled per-hour and per-service sizes multiplied by
 * SizeRatio. The ViewPosition setter clamps every scroll and keeps an unscaled copy so that
 * rescaling keeps the same place. SelectEvent finds the event under a service and time, cuts a
 * selection window out of it and scrolls it into view through VisibleSelectedEvent. Painting runs
 * from OnPaintOverImage through drawEPG and drawEvent to drawRect, and the colour set depends on
 * selection, end time and genre.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Resource;
using daldenia.PSXDTV.DTV;
using daldenia.Util;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.EPG
{
	#region EPGViewControl

	internal class EPGViewControl : PSControl
	{
		#region	Members

		private const int		HOUR_SEC			= 60*60;
		private IContainer		components;
		private EPGData			epgData_;
		/// <summary>
		/// Set by SetEPGData when it gets null data or data without services; drawEPG then shows
		/// the "empty" message over the empty background.
		/// </summary>
		private bool			noEPGData_;

		/// <summary>
		/// hourSize and serviceSize multiply these by SizeRatio; SetEPGSize is the only code shown
		/// that assigns them.
		/// </summary>
		private int				orgHourSize_;		// 本来の1時間あたりのピクセル数
		private int				orgServiceSize_;	// 本来の1サービスあたりのピクセル数

		private Point			topPos_;			// 表示中の左上隅の位置（ピクセル指定）
		/// <summary>
		/// topPos_ divided by SizeRatio, so OnSizeRatioChanged can rebuild topPos_ for a new ratio:
		/// (300,600) at ratio 1.5 is stored as (200,400).
		/// </summary>
		private Point			orgTopPos_;

		private EPGEvent		selEvent_;
		/// <summary>
		/// The selected slice of selEvent_, which can be shorter than the event for long programs;
		/// UpTime and DownTime step from its edges.
		/// </summary>
		private DateTimeRange	selTime_;
		/// <summary>
		/// Selection start saved when updateCenterTime is true; moves between services reuse it so
		/// the chosen time row stays put when switching columns.
		/// </summary>
		private DateTime		selBasisTime_;

		private PSResControls.epgControl	res_;
		private EventDrawObj	noDataDrawObj_;
		private EventDrawObj	selEventDrawObj_;
		private EventDrawObj	unkGenreDrawObj_;				// ジャンル不明のイベントに使用する描画オブジェクト
		private EventDrawObj	endEventDrawObj_;				// 放送終了済みのイベントに使用する描画オブジェクト
		/// <summary>
		/// Indexed directly by EventGenre; genre 0xFF or any value past the array's end falls back
		/// to unkGenreDrawObj_.
		/// </summary>
		private EventDrawObj[]	genreDrawObj_;					// インデックス→ジャンル名のマップに使う配列
		private PSSizedFont		timeFont_;
		private PSSizedFont		eventFont_;
		private PSSizedFont		descFont_;
		private PSSizedFont		emptyFont_;
		private StringFormat	eventStrFmt_;

		/// <summary>
		/// Groups the fill, border, title and description brushes used to paint one event box.
		/// </summary>
		private struct EventDrawObj
		{
			public Brush	Brush;
			public Pen		Pen;
			public Brush	TextBrush;
			public Brush	DescBrush;

			public EventDrawObj(Brush brush, Pen pen, Brush textBrush, Brush descBrush)
			{
				Brush		= brush;
				Pen			= pen;
				TextBrush	= textBrush;
				DescBrush	= descBrush;
			}
		}

		private bool			epgDragging_;
		/// <summary>
		/// ViewPosition at the moment the middle button went down; OnMouseMove offsets from it.
		/// </summary>
		private Point			epgDragViewPoint_;
		/// <summary>
		/// Mouse location at the middle-button press, in control coordinates.
		/// </summary>
		private Point			epgDragOffset_;

		/// <summary>
		/// Selects which layout drawEPG uses in the leftmost visible column for an event linked
		/// across several services.
		/// </summary>
		private bool			showInPartialService_;

		/// <summary>
		/// Ticks every 60 seconds and calls Update(); OnPaintOverImage switches it off while
		/// painting and then restores its previous state.
		/// </summary>
		private Timer			updateTimer_;

		#endregion

		#region イベント

		/** 表示位置が変更された */
		public event EventHandler<EpgPositionChangeEventArgs> ViewPositionChanged;

		/** 選択イベントが変更された */
		public event EventHandler SelectedEventChanged;

		/** 選択中のイベントがクリックされた */
		public event EventHandler SelectedEventDetected;

		#endregion

		#region	コンストラクタ

		/** デザイナーサポート用 */
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EPGViewControl
			// 
			this.Name = "EPGViewControl";
			this.Size = new System.Drawing.Size(254, 207);
			this.ResumeLayout(false);
		}
		
		/** コンストラクタ */
		public EPGViewControl()
		{
			InitializeComponent();

			SetControlOption(PSControlOption.HadResource, true);

			try
			{
				// In the designer no resources are loaded and the drawing fields stay unset; any
				// exception while loading is logged rather than thrown, so construction goes on.
				if (!PSDebug.IsDesignMode)
				{
					res_				= PSResControls.Instance.epg;
					noDataDrawObj_		= new EventDrawObj(res_.noDataBkgnd,
															res_.noDataBorder,
															res_.noDataTitleBrush,
															res_.noDataDescBrush);

					unkGenreDrawObj_	= new EventDrawObj(res_.unkNibbleBkgnd,
															res_.unkNibbleBorder,
															res_.nrmEventTitleBrush,
															res_.nrmEventDescBrush);

					endEventDrawObj_	= new EventDrawObj(res_.endEventBkgnd,
															res_.endEventBorder,
															res_.endEventTitleBrush,
															res_.endEventDescBrush);

					selEventDrawObj_	= new EventDrawObj(res_.selEventBkgnd,
															res_.selEventBorder,
															res_.selEventTitleBrush,
															res_.selEventDescBrush);

					timeFont_			= new PSSizedFont(this, res_.timeFont);
					eventFont_			= new PSSizedFont(this, res_.eventFont);
					descFont_			= new PSSizedFont(this, res_.descFont);
					emptyFont_			= new PSSizedFont(this, res_.emptyFont);

					// Text starts at the top left, '&' is not treated as a hotkey prefix, and
					// trimming works by character. NoClip lets text run past its box, which is why
					// drawEvent sets a clip for short boxes.
					eventStrFmt_		= new StringFormat();
					eventStrFmt_.Alignment		= StringAlignment.Near;
					eventStrFmt_.LineAlignment	= StringAlignment.Near;
					eventStrFmt_.HotkeyPrefix	= HotkeyPrefix.None;
					eventStrFmt_.Trimming		= StringTrimming.Character;
					eventStrFmt_.FormatFlags					= StringFormatFlags.NoClip;

					Brush eventTitleBrush	= res_.nrmEventTitleBrush;
					Brush eventDescBrush	= res_.nrmEventDescBrush;

					// Sixteen styles, for genre values 0 to 15, differ only in background and
					// border; all of them share the normal title and description brushes.
					genreDrawObj_		= new EventDrawObj[]
					{
						new EventDrawObj(res_.nibbleBkgnd1,
										res_.nibbleBorder1,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd2,
										res_.nibbleBorder2,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd3,
										res_.nibbleBorder3,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd4,
										res_.nibbleBorder4,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd5,
										res_.nibbleBorder5,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd6,
										res_.nibbleBorder6,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd7,
										res_.nibbleBorder7,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd8,
										res_.nibbleBorder8,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd9,
										res_.nibbleBorder9,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd10,
										res_.nibbleBorder10,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd11,
										res_.nibbleBorder11,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd12,
										res_.nibbleBorder12,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd13,
										res_.nibbleBorder13,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd14,
										res_.nibbleBorder14,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd15,
										res_.nibbleBorder15,
										eventTitleBrush,
										eventDescBrush),
						new EventDrawObj(res_.nibbleBkgnd16,
										res_.nibbleBorder16,
										eventTitleBrush,
										eventDescBrush)
					};
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.LogException(ex);
			}

			// Created outside the design-mode check, so Dispose and OnPaintOverImage always find a
			// timer.
			updateTimer_	= new Timer();
			updateTimer_.Tick		+= delegate(object sender, EventArgs args)
				{
					Update();
				};
			updateTimer_.Interval			= 60 * 1000;
		}

		/** デストラクタ */
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (updateTimer_ != null)
				{
					updateTimer_.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region リソース処理

		/// <summary>
		/// Resources are read once in the constructor, so a resource change does nothing here.
		/// </summary>
		protected override void ResourceChanged(PSResourceLib.ResControl rc) {}

		#endregion

		#region	プロパティ

		/** 表示中の左上隅の位置（ピクセル指定） */
		internal Point ViewPosition
		{
			get {
				return topPos_;
			}
			// Clamps X to 0..EpgSize.Width-Width and Y likewise; with a 1000 px wide grid and
			// Width 254, X stays within 0..746, and a grid narrower than the control pins X to 0.
			// The event fires and a synchronous Refresh runs only when the clamped value differs
			// from the current one.
			set
			{
				Point newPos = value;
				Size sz = EpgSize;
				newPos.X = Math.Max(0, Math.Min(newPos.X, (sz.Width - Width)));
				newPos.Y = Math.Max(0, Math.Min(newPos.Y, (sz.Height - Height)));

				if (newPos != topPos_)
				{
					topPos_ = newPos;
					orgTopPos_ = new Point((int) (newPos.X / SizeRatio), (int) (newPos.Y / SizeRatio));

					if (ViewPositionChanged != null)
					{
						ViewPositionChanged(this, new EpgPositionChangeEventArgs(newPos));
					}

					Refresh();
				}
			}
		}

		/** EPG領域の幅（＝現在のサービス数・1サービスのピクセル幅）と高さ（＝1時間のピクセル高さ・時間数）を返す */
		internal Size EpgSize
		{
			// Width is columns times scaled service width, height is scaled hour height times EPG
			// hours: 10 services at 120 px over 24 h at 180 px gives 1200 x 4320.
			get
			{
				if (epgData_ == null)		return Size.Empty;

				return new Size(serviceSize * epgData_.Services.Length,
								(int) (hourSize * (epgData_.EndTime - epgData_.StartTime).TotalHours));
			}
		}

		/// <summary>
		/// The same extent computed from the unscaled sizes, without SizeRatio.
		/// </summary>
		internal Size innerEpgSize
		{
			get
			{
				if (epgData_ == null)		return Size.Empty;

				return new Size(orgServiceSize_ * epgData_.Services.Length,
								(int) (orgHourSize_ * (epgData_.EndTime - epgData_.StartTime).TotalHours));
			}
		}
		#endregion

		#region	移動操作メソッド

		/** 選択を次のサービスへ移動する */
		internal void NextService()
		{
			NextService(true);
		}

		/// <summary>
		/// With moveSelection it selects the neighbouring service at selBasisTime_ without
		/// resetting that basis. Otherwise it scrolls to the next column boundary: serviceSize 100
		/// and X 250 give X 300.
		/// </summary>
		internal void NextService(bool moveSelection)
		{
			if (moveSelection)
			{
				if (selEvent_ != null)
				{
					int index = getServiceIndex((int) selEvent_.Service.ServiceID);
					if (index != -1 && index < (epgData_.Services.Length - 1))
					{
						SelectEvent((int) epgData_.Services[index + 1].ServiceID, selBasisTime_, false);
						VisibleSelectedEvent();
					}
				}
			}
			else
			{
				Point pos = ViewPosition;
				ViewPosition = new Point(((pos.X / serviceSize) + 1) * serviceSize, pos.Y);
			}
		}

		/** 選択を前のサービスへ移動する */
		internal void PrevService()
		{
			PrevService(true);
		}

		/// <summary>
		/// Scrolling snaps left: from X 250 it goes to the column edge 200, and from an exact edge
		/// at 200 it moves a whole column to 100.
		/// </summary>
		internal void PrevService(bool moveSelection)
		{
			if (moveSelection)
			{
				if (selEvent_ != null)
				{
					int index = getServiceIndex((int)selEvent_.Service.ServiceID);
					if (index != -1 && index > 0)
					{
						SelectEvent((int)epgData_.Services[index - 1].ServiceID, selBasisTime_, false);
						VisibleSelectedEvent();
					}
				}
			}
			else
			{
				Point pos = ViewPosition;
				if (pos.X % serviceSize == 0)
				{
					ViewPosition = new Point(pos.X - serviceSize, pos.Y);
				}
				else
				{
					ViewPosition = new Point(pos.X - (pos.X % serviceSize), pos.Y);
				}
			}
		}

		/** 選択を選択時間の開始の１分前へ移動する */
		internal void UpTime()
		{
			UpTime(true);
		}

		/// <summary>
		/// Selecting the minute before selTime_.Start lands in the previous window of a long event
		/// or in the previous event, and resets the basis time. Scrolling snaps up to an hour
		/// boundary the same way PrevService snaps columns.
		/// </summary>
		internal void UpTime(bool moveSelection)
		{
			if (moveSelection)
			{
				if (selEvent_ != null)
				{
					SelectEvent((int) selEvent_.Service.ServiceID, selTime_.Start.AddMinutes(-1), true);
					VisibleSelectedEvent();
				}
			}
			else
			{
				Point pos = ViewPosition;
				if (pos.Y % hourSize == 0)
				{
					ViewPosition = new Point(pos.X, pos.Y - hourSize);
				}
				else
				{
					ViewPosition = new Point(pos.X, pos.Y - (pos.Y % hourSize));
				}
			}
		}

		/** 選択を選択時間の終了時刻へ移動する */
		internal void DownTime()
		{
			DownTime(true);
		}

		/// <summary>
		/// selTime_.End is the first moment after the window, and events match on start &lt;= t
		/// &lt; end, so this selects the next window or event. Scrolling goes to the next hour
		/// boundary below.
		/// </summary>
		internal void DownTime(bool moveSelection)
		{
			if (moveSelection)
			{
				if (selEvent_ != null)
				{
					SelectEvent((int) selEvent_.Service.ServiceID, selTime_.End, true);
					VisibleSelectedEvent();
				}
			}
			else
			{
				ViewPosition = new Point(ViewPosition.X, ((ViewPosition.Y / hourSize) + 1) * hourSize);
			}
		}

		/** 選択イベントが表示領域に入らない場合、入る位置まで表示を移動する */
		internal void VisibleSelectedEvent()
		{
			// Scrolls horizontally just enough to bring the selected column fully into view,
			// aligning it to the left or right edge. Then it compares selTime_ with the time span
			// the view covers and moves vertically only if the selection lies outside it.
			if (selEvent_ != null)
			{
				int index = getServiceIndex((int) selEvent_.Service.ServiceID);
				if (index == -1)		return;

				// 選択イベントのサービスの横幅が表示内に入る位置まで移動
				int newServiceStart = serviceSize * index;
				Point p = ViewPosition;
				if (newServiceStart < p.X)
				{
					p.X = newServiceStart;
				}
				else if ((newServiceStart + serviceSize) >= (p.X + Width))
				{
					p.X = newServiceStart + serviceSize - Width;
				}

				// 選択時間が表示内に入る位置まで移動
				DateTime newTimeBegin			= epgData_.StartTime.AddHours((double) p.Y / (double) hourSize);
				DateTime newTimeEnd				= epgData_.StartTime.AddHours((double) (p.Y + Height) / (double) hourSize);
				DateTime newTime				= newTimeBegin;
				// Visible span in hours: Height 540 with hourSize 180 gives 3.
				double viewTime		= (double) Height / (double) hourSize;
				
				// Selection below the view. A window shorter than an hour is placed with its end
				// at the bottom; a longer one gets its start viewTime-1 hours below the top, so
				// its first hour is visible. With viewTime 3, a 2 h window from 15:00 puts the top
				// at 13:00.
				if (selTime_.Start > (newTimeEnd.AddHours(-1)) && selTime_.End > newTimeEnd)
				{
					if (selTime_.Duration.TotalHours < 1)
					{
						newTime					= selTime_.End.AddHours(-viewTime);
					}
					else
					{
						newTime					= selTime_.Start.AddHours(-(viewTime - 1));
					}
				}
				else if (selTime_.End < (newTimeBegin.AddHours(1)) && selTime_.Start < newTimeBegin)
				{
					if (selTime_.Duration.TotalHours < 1)
					{
						newTime = selTime_.Start;
					}
					else
					{
						newTime = selTime_.End.AddHours(-1);
					}
				}
				// If neither case applied, newTime is still the current top time, so Y is rebuilt
				// from it, with Ceiling rounding; the setter then clamps the result.
				p.Y = (int) Math.Ceiling(hourSize * (newTime - epgData_.StartTime).TotalHours);
				ViewPosition = p;
			}
		}
		#endregion

		#region 描画、描画関連処理

		/**
			現在選択中のイベント

			選択イベント上で処理を実行した場合は、このプロパティで現在選択中のイベントを使うこと。
			マウスイベント等でマウスの現在位置から直接取得しないこと。
		*/
		internal EPGEvent SelectedEvent
		{
			get { return selEvent_; }
		}

		internal DateTimeRange SelectedTime
		{
			get
			{
				return selTime_;
			}
		}

		/**
			指定したイベントを選択状態にする

			SelectEvent(int svcId, DateTime time)
		 */
		internal bool SelectEvent(int svcId, DateTime time, bool updateCenterTime)
		{
			if (epgData_ != null)
			{
				return	SelectEvent(svcId, time - epgData_.StartTime.Date, updateCenterTime);
			}
			return false;
		}

		/**
			指定したイベントを選択状態にする

			SelectEvent(int svcId, TimeSpan time)

			timeはEPG開始日の0時からの相対時間。
			サービスIDに該当するサービスがない場合は先頭のサービスを使う。

			updateCenterTimeがtrueのときは選択時間の開始をselBasisTime_に保存する。
			サービス間の移動ではfalseとし、基準時刻を保ったまま移動する。
		 */
		internal bool SelectEvent(int svcId, TimeSpan time, bool updateCenterTime)
		{
			TimeSpan oneHour = new TimeSpan(1, 0, 0);
			if (epgData_ == null)
			{
				selEvent_ = null;

				Refresh();
				return false;
			}

			// SetEPGData only stores data with at least one service, so this first entry exists
			// whenever epgData_ is set.
			IServiceData svcData = epgData_.Services[0];
			foreach (IServiceData svcInfo in epgData_.Services)
			{
				if (svcInfo.ServiceID == svcId)
				{
					svcData = svcInfo;
					break;
				}
			}
			
			if (svcData.Events == null)
			{
				selEvent_ = null;
				
				return false;
			}

			// The upper limit is the later of the last event's start and one hour before the EPG
			// end. If the EPG ends at 06:00 the next day and the last event starts at 05:30, the
			// limit is 05:30, stored as 29:30 after start-date midnight.
			DateTime basisTime = epgData_.StartTime.Date;
			// EPG開始日0時からのEPG開始時刻
			TimeSpan epgFirstTime = epgData_.StartTime - basisTime;
			// EPG開始日0時からの選択可能な最終時刻
			TimeSpan epgLastTime = DateTimeLib.Max(
				svcData.Events[svcData.Events.Length - 1].StartTime,
				epgData_.EndTime - new TimeSpan(1, 0, 0)) - basisTime;
			EPGEvent nextEvent = null;

			// 指定値をEPG時間範囲内に収める
			if (time < epgFirstTime)
			{
				time = epgFirstTime;
			}
			else if (time > epgLastTime)
			{
				time = epgLastTime;
			}

			// 指定時刻の番組を探す
			DateTime nextTime = basisTime + time;
			foreach (EPGEvent curEvent in svcData.Events)
			{
				if (curEvent.StartTime <= nextTime && nextTime < curEvent.EndTime)
				{
					nextEvent = curEvent;
					break;
				}
			}
			TimeSpan newStartTime = nextEvent.StartTime - basisTime;
			TimeSpan newEndTime = nextEvent.EndTime - basisTime;
			
			// The window starts as the whole hour holding time, so 20:40 gives 20:00-21:00, and is
			// then cut to the event's bounds.
			TimeSpan newSelTimeStart = new TimeSpan((int) time.TotalHours, 0, 0);
			TimeSpan newSelTimeEnd = newSelTimeStart.Add(oneHour);

			if (newSelTimeStart < newStartTime)
			{
				newSelTimeStart = newStartTime;
			}
			if (newSelTimeEnd > newEndTime)
			{
				newSelTimeEnd = newEndTime;
			}

			// 90分未満の番組は番組全体を選択する
			if ((newEndTime - newStartTime).TotalMinutes < 90)
			{
				newSelTimeStart	= newStartTime;
				newSelTimeEnd	= newEndTime;
			}
			else
			{
				// Long events: a window starting within 15 minutes of the event start is pulled
				// back to it. For an event 20:50-23:00 picked at 20:55, the hour 20:00-21:00 is
				// cut to 20:50-21:00; it lasts 10 minutes, which is 15 or fewer, and more than 60
				// minutes remain, so it grows to 20:50-22:00.
				if ((newSelTimeStart - newStartTime).TotalMinutes <= 15)
				{
					newSelTimeStart	= newStartTime;
				}

				if ((newSelTimeEnd - newSelTimeStart).TotalMinutes <= 15)
				{
					if ((newEndTime - newSelTimeEnd).TotalMinutes > 60)
						newSelTimeEnd = newSelTimeEnd.Add(oneHour);
				}

				// A leftover of 15 minutes or less is added to the window: for an event
				// 19:00-21:10 picked at 20:30, the window 20:00-21:00 becomes 20:00-21:10.
				if (((newEndTime - newSelTimeEnd).TotalMinutes <= 15))
				{
					newSelTimeEnd	= newEndTime;
				}
			}

			selTime_.Start = basisTime + newSelTimeStart;
			selTime_.End = basisTime + newSelTimeEnd;
			if (updateCenterTime)
			{
				selBasisTime_ = selTime_.Start;
			}

			// Listeners see the new selection before the view scrolls; Invalidate defers the
			// repaint, unlike Refresh elsewhere.
			selEvent_ = nextEvent;
			if (SelectedEventChanged != null)
			{
				SelectedEventChanged(this, EventArgs.Empty);
			}

			VisibleSelectedEvent();
			Invalidate();
			return true;
		}

		/** EPG情報設定 */
		internal void SetEPGData(EPGData epgData)
		{
			EPGData oldEpgData = epgData_;

			if (epgData == null || epgData.Services.Length == 0)
			{
				this.noEPGData_ = true;
				this.Refresh();
				return;
			}

			if (epgData_ != epgData)
			{
				epgData_ = epgData;
				if (epgData == null || epgData.Services.Length == 0)
				{
					SelectEvent(-1, DateTime.Now, true);
				}
				else
				{
					TimeSpan newTime;
					int svcId;					

					if (selEvent_ != null)
					{
						// 選択時間の中央時刻を求める。
						newTime = selTime_.Start.AddTicks(((selTime_.End - selTime_.Start).Ticks / 2))
							- oldEpgData.StartTime.Date;
						svcId = selEvent_.Service.ServiceID;
					}
					else
					{
						newTime = DateTime.Now - DateTime.Today;
						svcId = -1;
					}

					SelectEvent(svcId, newTime, true);
				}


				if (selEvent_ != null)
				{
					DateTime topTime = selTime_.Start;

					if (topTime < epgData_.StartTime)
						topTime = epgData_.StartTime;

					// 正時に合わせる
					topTime = new DateTime(topTime.Year, topTime.Month,
						topTime.Day, topTime.Hour, 0, 0);

					Point newViewPos = ViewPosition;
					newViewPos.Y = (int)(hourSize * ((topTime - epgData.StartTime).TotalHours));
					ViewPosition = newViewPos;
					
					VisibleSelectedEvent();
				}
			}

			Refresh();
		}

		/**
			EPGサイズ設定

			1時間あたりの高さ、1サービスあたりの横幅の設定値を変更する
			なるべくその時間に見ている場所を変えないように動く
		*/
		internal void SetEPGSize(EPGSizeData sz)
		{
			Point newTopPos = Point.Empty;
			
			if (epgData_ != null)
			{
				double selTopTime		= (selTime_.Start - epgData_.StartTime).TotalHours;
				double selLastTime		= (selTime_.End - epgData_.StartTime).TotalHours;

				float viewMidTime		= (float) selTopTime;
				double topTime			= (epgData_.EndTime - epgData_.StartTime).TotalHours * ViewPosition.Y / EpgSize.Height;
				double lastTime			= (epgData_.EndTime - epgData_.StartTime).TotalHours * (ViewPosition.Y + Height) / EpgSize.Height;

				if (selLastTime < topTime || selTopTime > lastTime)
				{
					viewMidTime = (float) selTopTime;
				}
				else
				{
					if (selTopTime < topTime)
						selTopTime = topTime;
				
					if (selTopTime > lastTime)
						selTopTime = lastTime;

					if (selLastTime < topTime)
						selLastTime = topTime;

					if (selLastTime > lastTime)
						selLastTime = lastTime;


					viewMidTime			= (float) (selTopTime + selLastTime) / 2;
				}

				int leftServiceX		= orgTopPos_.X;
				int rightServiceX		= orgTopPos_.X + Width;

				int selSvcIndex			= (selEvent_ == null) ? 0 : getServiceIndex((int)selEvent_.Service.ServiceID);
				int selSvcViewX			= selSvcIndex * orgServiceSize_;
				float viewMidService;
				if ((selSvcViewX + orgServiceSize_) < leftServiceX || selSvcViewX > rightServiceX)
				{
					viewMidService		= (float) leftServiceX;
				}
				else
				{
					viewMidService		= Math.Max(leftServiceX, Math.Min(selSvcIndex * orgServiceSize_, rightServiceX));
				}

				PSDebug.Log("{0}", viewMidService);


				// Time example: focus 2 h, old 100 px/h, new 150 px/h, unscaled top 150. The focus
				// was 50 px below the top at pixel 200, lies at 300 now, so the top becomes 250,
				// then multiplied by SizeRatio.
				float newServiceMid		= sz.ServiceSize * viewMidService / orgServiceSize_;
				float serviceMidToLeft	= viewMidService - orgTopPos_.X;

				float newHourMid		= orgHourSize_ * viewMidTime;
				float newMidTime		= sz.HourSize * viewMidTime;
				float newTimeToTop		= newHourMid - orgTopPos_.Y;


				newTopPos.X				= (int) ((newServiceMid - serviceMidToLeft) * SizeRatio);
				newTopPos.Y				= (int) ((newMidTime - newTimeToTop) * SizeRatio);
			}
			// The sizes change only after the old ones were used above, and before ViewPosition so
			// that clamping uses the new EpgSize.
			this.orgHourSize_		= sz.HourSize;
			this.orgServiceSize_	= sz.ServiceSize;
			
			ViewPosition			= newTopPos;
			// The event font takes FontSize, and the time and description fonts scale by the same
			// ratio: resource event size 9 with FontSize 12 gives 1.33, so a 9 pt time font
			// becomes 12 pt.
			float fontRate			= (float) sz.FontSize / res_.eventFont.Size;
			timeFont_				= new PSSizedFont(this, new PSFont(res_.timeFont, res_.timeFont.Size * fontRate));
			eventFont_				= new PSSizedFont(this, new PSFont(res_.eventFont, sz.FontSize));
			descFont_				= new PSSizedFont(this, new PSFont(res_.descFont, res_.descFont.Size * fontRate));
			
			Refresh();
		}

		/// <summary>
		/// Linear search by ServiceID; returns -1 when there is no data or no match.
		/// </summary>
		private int getServiceIndex(int svcId)
		{
			if (epgData_ != null)
			{
				for (int i = 0; i < epgData_.Services.Length; i++)
				{
					if (epgData_.Services[i].ServiceID == svcId)
						return i;
				}
			}
			return -1;
		}
#region Control

		/// <summary>
		/// Scaled sizes are truncated to whole pixels; drawEPG draws nothing but the empty
		/// background when either one is zero.
		/// </summary>
		int hourSize {
			get {
				return (int) (orgHourSize_ * SizeRatio);
			}
		}
		int serviceSize {
			get {
				return (int) (orgServiceSize_ * SizeRatio);
			}
		}
		
		/////////////////////////////////////////////////////////////////
		// PSControl の実装

		protected override void OnSizeRatioChanged() {
			timeFont_.Update();
			eventFont_.Update();
			descFont_.Update();
			emptyFont_.Update();

			ViewPosition = new Point((int) (orgTopPos_.X * SizeRatio), (int) (orgTopPos_.Y * SizeRatio));
		}
		/// <summary>
		/// A point is moved into grid coordinates by adding the scroll offset. A left click inside
		/// the selected event's box raises SelectedEventDetected; anywhere else it selects the
		/// event under the column and time at that point, ignoring columns past the last service.
		/// The middle button starts a drag and captures the mouse.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e){
			if (epgData_ != null)
			{
				if (e.Button == MouseButtons.Left)
				{
					Point mp = e.Location + new Size(ViewPosition);
					
					if (getEventBounds(selEvent_).Contains(mp))
					{
						if (SelectedEventDetected != null)
							SelectedEventDetected(this, EventArgs.Empty);
					}
					else
					{
						int serviceIndex = mp.X / serviceSize;
						DateTime eventTime = epgData_.StartTime.AddHours((double) mp.Y / (double) hourSize);
						if (0 <= serviceIndex && serviceIndex < epgData_.Services.Length)
						{
							// クリックした位置のイベントへ選択状態を移動する。
							SelectEvent((int) epgData_.Services[serviceIndex].ServiceID, eventTime, true);
						}
					}
				}

				if (e.Button == MouseButtons.Middle)
				{
					epgDragViewPoint_	= ViewPosition;
					epgDragOffset_		= e.Location;
					epgDragging_		= true;

					Capture		= true;
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Returns the event's box in grid coordinates, or Rectangle.Empty when the event is null,
		/// its service is absent or it lies outside the EPG range; the empty box contains no point,
		/// so such clicks fall through to selection.
		/// </summary>
		private Rectangle getEventBounds(EPGEvent ev)
		{
			if (ev != null && epgData_ != null)
			{
				int serviceIndex = getServiceIndex((int) ev.Service.ServiceID);
				if (serviceIndex != -1 && ev.EndTime > epgData_.StartTime && ev.StartTime < epgData_.EndTime)
				{
					Rectangle evRec = new Rectangle();
					evRec.X = serviceIndex * serviceSize;
					evRec.Y = (int) (hourSize * (ev.StartTime - epgData_.StartTime).TotalHours);
					evRec.Width = serviceSize;
					evRec.Height = (int) (hourSize * (ev.EndTime - ev.StartTime).TotalHours);
					return evRec;
				}
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// The view moves against the pointer: dragging down 30 px from the press moves the view up
		/// 30 px from where it started, and the setter clamps the result.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{

			if (e.Button == MouseButtons.Middle)
			{
				Point newPoint = new Point();
				newPoint.X	= epgDragViewPoint_.X + epgDragOffset_.X - e.X;
				newPoint.Y	= epgDragViewPoint_.Y + epgDragOffset_.Y - e.Y;

				ViewPosition = newPoint;
			}
			base.OnMouseMove(e);
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Middle)
			{
				epgDragging_	= false;

				Capture			= false;
			}
			base.OnMouseUp(e);
		}
		/// <summary>
		/// Losing capture for any reason ends the drag, so wheel scrolling works again.
		/// </summary>
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			epgDragging_		= false;
			Capture				= false;
			base.OnMouseCaptureChanged(e);
		}

		/// <summary>
		/// Each 120-unit notch scrolls a sixth of an hour; with hourSize 180 that is 30 px.
		/// Wheel-up gives a positive Delta, which the negative divisor turns into an upward scroll.
		/// The division by 6 truncates before multiplying.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel (e);

			// ホイール押下してたらドラッグ中なのでホイール回転処理を行わない
			if (!epgDragging_ && Control.ModifierKeys == Keys.None) {
				Point newViewPos = ViewPosition;
				newViewPos.Y += hourSize / 6 * e.Delta / -120;
				ViewPosition = newViewPos;
			}
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Reassigning the same value clamps it again against the new client size.
			ViewPosition = ViewPosition;
		}

		protected override void OnPaintOverImage(Graphics g, Rectangle rec, float sizeRate)
		{
			g.TextRenderingHint = TextRenderingHint.AntiAlias;

			bool isTimerEnabled = updateTimer_.Enabled;
			updateTimer_.Enabled = false;

			drawEPG(g, rec);

			updateTimer_.Enabled = isTimerEnabled;
		}

		/// <summary>
		/// Draws only the visible columns and, inside each, the events that overlap the visible
		/// time span. Each box starts at the previous box's bottom so truncated pixels leave no
		/// gaps. A selected event too short to read is drawn last at one line's height.
		/// </summary>
		private void drawEPG(Graphics g, Rectangle rec)
		{
			if (epgData_ == null || serviceSize == 0 || hourSize == 0)
			{
				g.FillRectangle(res_.emptyBkgndBrush, rec);
				if (noEPGData_)
				{
					g.DrawString(Resources.Epg_EmptyAll, emptyFont_.Font, res_.emptyMsgBrush, rec, GraphicsLib.StringFormats.MiddleCenter);
				}
				return;
			}
			IServiceData[] svc			= epgData_.Services;
			DateTime now				= DateTime.Now;
			Point viewPos				= ViewPosition;

			// X 250, width 254 and serviceSize 100 give columns 2 through 5, since the end index
			// is ceil(504/100) = 6, exclusive.
			int	sttServiceIndex			= viewPos.X / serviceSize;
			int	endServiceIndex			= (int) Math.Ceiling((double)(viewPos.X + rec.Width) / (double) serviceSize);

			DateTime	sttTime			= epgData_.StartTime.AddHours((double) viewPos.Y / (double) hourSize);
			DateTime	endTime			= epgData_.StartTime.AddHours((double) (viewPos.Y + rec.Height )/ (double) hourSize);

			// One line of event text plus the vertical inner margin; boxes this tall or shorter
			// are clipped when drawn.
			int lineHeight				= (int) Math.Ceiling((double) eventFont_.Font.GetHeight())
				+ res_.eventInnerMargin.Vertical;

			sttServiceIndex				= Math.Min(sttServiceIndex, svc.Length);
			endServiceIndex				= Math.Min(endServiceIndex, svc.Length);

			// 高さが足りない選択イベントは最後に描画する
			bool		selExist		= false;
			Rectangle	selExistRec		= Rectangle.Empty;

			for(int si = sttServiceIndex; si < endServiceIndex; si++){
				IServiceData	svcData		=	svc[si];
				EPGEvent[]		eventData	=	svcData.Events;
				int				prevEndPos			= int.MinValue;		// 前イベントのY座標終点

				for (int j = 0; j < eventData.Length; j++)
				{
					EPGEvent ev = eventData[j];

					if (ev.EndTime > sttTime && ev.StartTime < endTime)
					{
						// Whole minutes scaled left to right: hourSize 180 and a start 90 minutes
						// in give 270, less the scroll offset.
						int yStart	=	hourSize * (int) (ev.StartTime - epgData_.StartTime).TotalMinutes / 60 - viewPos.Y;
						int yEnd	=	hourSize * (int) (ev.EndTime - epgData_.StartTime).TotalMinutes / 60 - viewPos.Y;
						// 番組の開始時刻がEPG開始時刻より前の場合は上端の外から描く
						if (ev.StartTime < epgData_.StartTime)	yStart	=	-2;

						Rectangle evRec = new Rectangle();
						evRec.X = si * serviceSize - viewPos.X;
						evRec.Y = 0;
						evRec.Width = serviceSize;
						evRec.Height = yEnd - yStart;

						Rectangle evDrawRec = evRec;
						// 前イベントの終点から続けて描く
						if (prevEndPos == int.MinValue)
						{
							evDrawRec.Y = yStart;
						}
						else
						{
							evDrawRec.Y = prevEndPos;
						}

						int linkCount = ev.LinkCount;
						int linkIndex = ev.LinkIndex;

						bool drawable			= true;

						// 複数サービスにまたがるイベント
						if (linkCount > 1)
						{
							if (si == sttServiceIndex) {
								// 表示左端のサービスでは、まとめて描画する
								if (showInPartialService_)
								{
									evDrawRec.Width *= linkCount - linkIndex;

									if (evDrawRec.Right > serviceSize)
									{
										evDrawRec.Width = Math.Max(serviceSize, evDrawRec.Right);
										evDrawRec.X = 0;
									}
									else
									{
										evDrawRec.X = evDrawRec.Right - serviceSize;
										evDrawRec.Width = serviceSize;
									}
								}
								else
								{
									// Index 1 of 3 moves the box one column left and makes it
									// three columns wide.
									evDrawRec.X		= (si - linkIndex) * serviceSize - viewPos.X;
									evDrawRec.Width	= linkCount * serviceSize;
								}
							}
							else
							{
								// 先頭のブロックでのみ描画する
								if(linkIndex == 0)	evDrawRec.Width *= linkCount - linkIndex;
								else				drawable	= false;

								if (showInPartialService_)
								{
									if (evDrawRec.Right > rec.Width)
									{
										evDrawRec.Width = Math.Max(serviceSize, rec.Width - evDrawRec.X);
									}
								}
							}
						}

						if (drawable)
						{
							// Events of every service are compared by EventID with the selection,
							// when a selection exists.
							if (selEvent_ == null || ev.EventID != selEvent_.EventID)
							{
								drawEvent(g, evDrawRec, ev, now, lineHeight);
							}
							else if (evDrawRec.Height > lineHeight)
							{
								drawEvent(g, evDrawRec, ev, now, lineHeight);
							}
							// 高さが足りない選択イベントは後で１行分の高さで描く
							else
							{
								selExist		= true;
								selExistRec		= evDrawRec;
							}
						}
						// The next event in this column starts exactly at this bottom edge.
						prevEndPos = evDrawRec.Bottom;
					}
				}
			}

			// 選択イベントを最後に描画
			if (selExist)
			{
				// Drawn last at one line's height, so it lies over the following events and its
				// text stays readable.
				selExistRec.Height  = lineHeight;
				drawEvent(g, selExistRec, selEvent_, now, lineHeight);
			}
		}

		/// <summary>
		/// Short boxes get a clip limited to themselves, since eventStrFmt_ does not clip text; the
		/// previous clip region is restored afterwards.
		/// </summary>
		private void drawEvent(Graphics g, Rectangle evRec, EPGEvent ev, DateTime now, int lineLimit)
		{
			if (evRec.Height > lineLimit)
			{
				drawEvent_(g, evRec, ev, now);
			}
			else
			{
				Region regClip = g.Clip;
				g.Clip = new Region(evRec);
				drawEvent_(g, evRec, ev, now);
				g.Clip = regClip;
			}
		}

		/// <summary>
		/// Insets the box by the inner margin; if it starts above the view the text moves to y 0
		/// and shows full hour and minutes, so 19:05 reads "19:05" instead of "05".
		/// </summary>
		private void drawEvent_(Graphics g, Rectangle evRec, EPGEvent ev, DateTime now)
		{
			// マージン
			Rectangle textRec = evRec.AddMargin(res_.eventInnerMargin);

			bool adjusted = false;
			if (textRec.Y < 0)
			{
				textRec.Height	+= textRec.Y;
				textRec.Y		= 0;
				adjusted = true;
			}

			string timeText;
			if (adjusted || ev.StartTime < epgData_.StartTime)
			{
				timeText = string.Format("{0}:{1:D2}", ev.StartTime.Hour, ev.StartTime.Minute);
			}
			else
			{
				timeText = string.Format("{0:D2}", ev.StartTime.Minute);
			}

			SizeF timeSize	= g.MeasureString(timeText, timeFont_.Font);
			const int timeMargin = 4;
			
			// 番組情報がないイベント
			if (!ev.HasData)
			{
				EventDrawObj evDrawObj;
				// Events without data choose between the selected, ended and no-data styles only,
				// never a genre style.
				if (selEvent_ == ev)
				{
					evDrawObj	= selEventDrawObj_;
				}
				else if (ev.EndTime < now)
				{
					evDrawObj	= endEventDrawObj_;
				}
				else
				{
					evDrawObj = noDataDrawObj_;
				}
				drawRect(g, evRec, evDrawObj.Brush, null);

				if (textRec.Height > 0)
				{
					Rectangle tr				= textRec;

					g.DrawString(timeText, timeFont_.Font, evDrawObj.DescBrush, textRec, eventStrFmt_);

					tr.X						+= (int) (timeSize.Width + timeMargin);
					tr.Width					-= (int) (timeSize.Width + timeMargin);

					g.DrawString(Resources.Epg_EmptyEvent, eventFont_.Font, evDrawObj.TextBrush, tr, eventStrFmt_);
				}
				drawRect(g, evRec, null, evDrawObj.Pen);
				return;
			}

			byte evGenre				= ev.EventGenre;
			EventDrawObj evDraw;
			// 選択されたイベントである
			if (ev.IsLinkedEvent(selEvent_))
			{
				evDraw		= selEventDrawObj_;
			}
			// 放送終了イベントである
			else if (ev.EndTime < now)
			{
				evDraw		= endEventDrawObj_;
			}
			// ジャンル不明
			else if (evGenre == 0xFF || evGenre >= genreDrawObj_.Length)
			{
				evDraw		= unkGenreDrawObj_;
			}
			else
			{
				evDraw		= genreDrawObj_[evGenre];
			}
			
			// 背景を塗る
			drawRect(g, evRec, evDraw.Brush, null);

			/**	番組描画 */
			if (textRec.Height > 0)
			{
				string msgName = ev.EventName;

				Rectangle tr				= textRec;
				// 開始時刻
				g.DrawString(timeText, timeFont_.Font, evDraw.DescBrush, textRec, eventStrFmt_);
				// 時刻の右へずらす
				tr.X						+= (int) (timeSize.Width + timeMargin);
				// 残りの幅
				tr.Width					-= (int) (timeSize.Width + timeMargin);

				// Measured with wrapping at the text width so the description can start below the
				// taller of the time and the title, plus 1 px.
				SizeF eventSize = g.MeasureString(msgName, eventFont_.Font, tr.Width);
				g.DrawString(msgName, eventFont_.Font, evDraw.TextBrush, tr, eventStrFmt_);

				// 説明
				string descr = ev.Description;

				if (!string.IsNullOrEmpty(descr))
				{
					int ystep = (int) Math.Max(timeSize.Height, eventSize.Height) + 1;
					tr.Y += ystep;
					tr.Height -= ystep;

					if (tr.Height > 0)
					{
						g.DrawString(descr, descFont_.Font, evDraw.DescBrush, tr, eventStrFmt_);
					}
				}

			}

			// The border is drawn after the text, so it lies on top of any text overflow.
			drawRect(g, evRec, null, evDraw.Pen);
		}


		/// <summary>
		/// Boxes of 1 px or less are skipped. The fill sits 1 px inside the border, and the border
		/// uses Width-1 and Height-1 because DrawRectangle covers one extra pixel: for a 100x50 box
		/// the fill is 98x48 and the border covers exactly 100x50.
		/// </summary>
		private void drawRect(Graphics g, Rectangle evRec, Brush brush, Pen pen)
		{
			if ((evRec.Width <= 1) || (evRec.Height <= 1))
			{
				return;
			}

			if ((evRec.Width > 2) && (evRec.Height > 2) && (brush != null))
			{
				Rectangle fillRec = new Rectangle();
				fillRec.X				= evRec.X + 1;
				fillRec.Y				= evRec.Y + 1;
				fillRec.Width			= evRec.Width - 2;
				fillRec.Height			= evRec.Height - 2;
				g.FillRectangle(brush, fillRec);
			}

			if (pen != null)
			{
				Rectangle penRec = new Rectangle();
				penRec.X					= evRec.X;
				penRec.Y					= evRec.Y;
				penRec.Width				= evRec.Width - 1;
				penRec.Height				= evRec.Height - 1;
				g.DrawRectangle(pen, penRec);
			}
		}
#endregion

		#endregion
	}

	#endregion

}
