/*
 * Draws a vertical column of hour labels for the program guide's time range, scrolled by a pixel
 * offset, and lets the user drag it to scroll. Hours overlapping the selected time span are
 * painted in the selection colours, and an hour the span only partly covers is split at the exact
 * minute. The data setters store state and invalidate, while setTopPos keeps the scroll offset
 * within range and repaints. Only drag scrolling raises HeaderPositionChanging.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Resource;

namespace daldenia.PSXDTV.EPG
{
	/// <summary>
	/// 番組表時刻表示ヘッダーコントロールクラス
	/// </summary>
	internal class EPGTimeHeader : PSControl
	{
		#region constant field
		/// <summary>
		/// Seconds per hour, used to turn a time offset inside an hour into a pixel offset.
		/// </summary>
		private const int    HOUR_SEC                           = 3600;
		#endregion


		#region private vars
		private IContainer components;

		/// <summary>
		/// When start and end are equal, painting draws only the background.
		/// </summary>
		private DateTime     startTime_;
		private DateTime     endTime_;

		private DateTime     selStartTime_;
		private DateTime     selEndTime_;

		/// <summary>
		/// Unscaled pixel height of one hour; the hourSize property applies SizeRatio to it.
		/// </summary>
		private int          hourSize_;
		/// <summary>
		/// Scroll offset in scaled pixels from startTime_, kept by setTopPos between 0 and the
		/// content height minus the control height.
		/// </summary>
		private int          topPos_;

		private PSResControls.epgTimeHdrControl res_;

		/// <summary>
		/// Screen coordinates, so the drag keeps tracking while the cursor is outside the control.
		/// </summary>
		private Point dragBeginCursorPos_;
		private int dragBeginTopPos_;
		#endregion


		#region disposable
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EPGTimeHeader
			// 
			this.Name = "EPGTimeHeader";
			this.Size = new System.Drawing.Size(50, 205);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EPGTimeHeader_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EPGTimeHeader_MouseDown);
			this.Resize += new System.EventHandler(this.EPGTimeHeader_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EPGTimeHeader_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion


		#region event and external method
		public event EventHandler<EpgPositionChangeEventArgs> HeaderPositionChanging;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EPGTimeHeader()
		{
			InitializeComponent();

			SetControlOption(PSControlOption.ForceComplete, true);
			SetStyle(ControlStyles.Selectable, false);

			// for Designer ////////////////////////
			if ( PSDebug.IsDesignMode == false )
			{
				// リソースフック
				res_ = PSXDTV.Resource.PSResControls.Instance.epgTimeHdr;

				// フォント指定
				this.Font = res_.font;
			}
		}

		/// <summary>
		/// 内部リソース変更時のフックメソッド
		/// </summary>
		protected override void ResourceChanged(ResControl rc)
		{
		}
		#endregion


		#region properties
		/// <summary>
		/// ヘッダーコントロールにセットされているサイズ
		/// </summary>
		internal int TotalSize
		{
			// The cast applies to TotalHours before the multiplication, so partial hours are
			// dropped: 5.5 hours at 60 pixels gives 300.
			get { return (int)( endTime_ - startTime_ ).TotalHours * this.hourSize; }
		}

		/// <summary>
		/// ヘッダーコントロールの開始時刻＋スクロール位置
		/// </summary>
		internal int HeaderPosition
		{
			get { return topPos_; }
			// Does not raise HeaderPositionChanging, so setting the position from outside does not
			// fire the event back.
			set { this.setTopPos(value, false); }
		}
		#endregion


		#region public method
		/// <summary>
		/// EPGDateをセットする。
		/// 開始時刻以前で切れないよう調整を行う。
		/// 終了時刻は上限は無い。(スクロールできなくするのみ。)
		/// </summary>
		/// <param name="epgData">DateData.</param>
		/// <remarks>EPGの最小必要単位で渡すこと。</remarks>
		internal void SetEPGData(EPGData epgData, DateTime mainTime)
		{
			// Only the range is stored; topPos_ is re-clamped on the next setTopPos call, such as
			// a resize.
			startTime_ = epgData.StartTime;
			endTime_ = epgData.EndTime;
			this.Invalidate();
		}

		/// <summary>
		/// EPGHeugeSizeをセットする。
		/// </summary>
		/// <param name="sizeSetting">大きさの設定情報</param>
		internal void SetEPGSize(EPGSizeData sizeData)
		{
			hourSize_ = sizeData.HourSize;
			this.Invalidate();
		}

		/// <summary>
		/// 選択時刻情報を書き込む。
		/// ヘッダー部の描画に使用される。
		/// </summary>
		/// <param name="time">選択時刻</param>
		internal void SetSelectedTime(DateTime startTime, DateTime endTime)
		{
			selStartTime_ = startTime;
			selEndTime_ = endTime;
			this.Invalidate();
		}
		#endregion


		#region private method
		/// <summary>
		/// 時刻ヘッダ部の描画
		/// </summary>
		protected override void OnPaintOverImage(Graphics g, Rectangle rec, float sizeRate)
		{
			if ( startTime_ == endTime_ )
			{
				g.FillRectangle(res_.bkgndBrush_nrm, rec);
				return;
			}

			int hSize = this.hourSize;

			// Time at the top edge, truncated to its hour: topPos_ 150 and hSize 60 give start
			// plus 2.5 hours, so th is start plus 2 hours.
			DateTime t = startTime_.AddHours((double)topPos_ / (double)hSize);
			DateTime th = new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0);

			int currIx = (int)( th - startTime_ ).TotalHours;
			// Only whole hours are drawn, so a trailing partial hour gets no label.
			int maxIx = (int)( endTime_ - startTime_ ).TotalHours;
			Rectangle curRec = new Rectangle(0, 0, rec.Width, hSize);
			// The first row starts partly above the top: 150 % 60 puts it at -30.
			curRec.Y = - ( topPos_ % hSize );

			// Twice as wide so one hour is drawn in normal colours on the left half and in
			// selected colours on the right half; slices of each are then copied.
			using ( Bitmap cache = new Bitmap(rec.Width * 2, hSize) )
			{
				using ( Graphics cg = Graphics.FromImage(cache) )
				{
					// 文字位置情報保持
					StringFormat sf = new StringFormat();
					sf.LineAlignment = StringAlignment.Near;
					sf.Alignment = StringAlignment.Far;

					// 描画設定とキャッシュ設定をアンチエイリアスにする
					g.TextRenderingHint = cg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

					// 選択範囲内だけ反転描画する
					for ( ; currIx < maxIx; currIx++)
					{
						DateTime nextDt = th.AddHours(1);
						string strHH = th.Hour.ToString();

						// The hour ends at or before the selection start, or starts after the
						// selection end.
						if ( (nextDt <= selStartTime_) || (selEndTime_ < th) )
						{	// 選択範囲外の場合
							// 通常表示
							g.FillRectangle(res_.bkgndBrush_nrm, curRec.AddMargin(res_.bkgndMargin));
							g.DrawString(strHH, SizedFont, res_.textBrush_nrm, curRec.AddMargin(res_.textOffset), sf);
						}
						else if ( (selStartTime_ <= th) && (nextDt <= selEndTime_) )
						{
							// 全体が選択範囲内の場合
							// 選択色表示
							g.FillRectangle(res_.bkgndBrush_sel, curRec.AddMargin(res_.bkgndMargin));
							g.DrawString(strHH, SizedFont, res_.textBrush_sel, curRec.AddMargin(res_.textOffset), sf);
						}
						else
						{
							// 透過色単色でキャッシュをクリア
							cg.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
							// SourceCopy makes the transparent fill replace pixels; with
							// SourceOver it would leave the previous hour's drawing.
							cg.FillRectangle(Brushes.Transparent, new Rectangle(0, 0, cache.Width, cache.Height));

							// 一部反転の場合
							// 通常色で描画
							cg.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
							Rectangle nrmRec = new Rectangle(0, 0, rec.Width, cache.Height);
							Rectangle selRec = new Rectangle(rec.Width, 0, rec.Width, cache.Height);

							cg.FillRectangle(res_.bkgndBrush_nrm, nrmRec.AddMargin(res_.bkgndMargin));
							cg.DrawString(strHH, SizedFont, res_.textBrush_nrm, nrmRec.AddMargin(res_.textOffset), sf);
							// 反転色で描画
							cg.FillRectangle(res_.bkgndBrush_sel, selRec.AddMargin(res_.bkgndMargin));
							cg.DrawString(strHH, SizedFont, res_.textBrush_sel, selRec.AddMargin(res_.textOffset), sf);

							// 描画
							// 選択描画開始位置算出
							int selStart;
							if ( selStartTime_ > th)
							{
								// Pixel row where the selection begins inside this hour: 20
								// minutes is 1200 s, and 60 * 1200 / 3600 = 20.
								selStart = (hSize * (int)(selStartTime_ - th).TotalSeconds)
										 / HOUR_SEC;
							}
							else
							{
								selStart = 0;
							}
							// 選択描画終了位置算出
							int selEnd;
							if ( selEndTime_ < nextDt)
							{
								// Same scaling for the end; if the selection ends after this hour,
								// the full height is used.
								selEnd = (hSize * (int)(selEndTime_ - th).TotalSeconds)
									   / HOUR_SEC;
							}
							else
							{
								selEnd = hSize;
							}

							// 通常色部分
							if (selStart > 0)
							{
								Rectangle copyRec = nrmRec;
								copyRec.Height = selStart;
								// Copies the unselected top slice from the normal half.
								g.DrawImage(cache, curRec.X, curRec.Y, copyRec, GraphicsUnit.Pixel);
							}
							// 反転色部分
							Rectangle selCopyRec = selRec;
							selCopyRec.Y = selStart;
							selCopyRec.Height = selEnd - selStart;
							// Copies the selected middle slice from the right half at the same
							// height.
							g.DrawImage(cache, curRec.X, curRec.Y + selStart, selCopyRec, GraphicsUnit.Pixel);
							// 通常色部分2
							if (selEnd < hSize)
							{
								Rectangle copyRec = nrmRec;
								copyRec.Y = selEnd;
								copyRec.Height = hSize - selEnd;
								// Copies the unselected bottom slice when the selection ends
								// inside the hour.
								g.DrawImage(cache, curRec.X, curRec.Y + selEnd, copyRec, GraphicsUnit.Pixel);
							}
						}
						// カレントＹ位置を更新
						curRec.Offset(0, hSize);

						// 可視範囲外なら終了
						if (curRec.Y >= rec.Height)
						{
							// Stops once the next row would start below the visible area.
							break;
						}

						// 次へ
						th = nextDt;
					}
				}
			}
		}

		private void EPGTimeHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Capture keeps mouse events coming to this control during the drag.
			this.Capture = true;
			dragBeginCursorPos_ = Cursor.Position;
			dragBeginTopPos_ = topPos_;
		}

		private void EPGTimeHeader_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.Capture)
			{
				// Moving the cursor up raises topPos, scrolling to later hours, measured from
				// where the drag began.
				setTopPos(dragBeginTopPos_ + dragBeginCursorPos_.Y - Cursor.Position.Y, true);
			}
		}

		private void EPGTimeHeader_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.Capture)
			{
				// Ends the drag, so later moves stop scrolling.
				this.Capture = false;
			}
		}

		private void EPGTimeHeader_Resize(object sender, EventArgs e)
		{
			// Re-clamps the offset because the maximum depends on the control height.
			setTopPos(topPos_, false);
		}

		/// <summary>トップ位置を、時間で指定する。</summary>
		private void setTopTime(DateTime t, bool raiseEvent)
		{
			// Converts a time to pixels from startTime_ at the scaled hour size.
			setTopPos((int) (hourSize * (t - startTime_).TotalHours), raiseEvent);
		}

		/// <summary>トップ位置を、ピクセルで指定する。</summary>
		private void setTopPos(int topPos, bool raiseEvent)
		{
			// Maximum is the whole-hour content height minus the control height: 24 hours at 60
			// pixels with Height 205 gives 1235; a negative maximum becomes 0.
			int i = Math.Max(0, Math.Min(topPos, hourSize * (int) (endTime_ - startTime_).TotalHours - this.Height));
			// An unchanged value neither raises the event nor repaints.
			if (i != topPos_)
			{
				topPos_ = i;
				if (raiseEvent && (HeaderPositionChanging != null))
				{
					HeaderPositionChanging(this, new EpgPositionChangeEventArgs(new Point(0, i)));
				}
				// Refresh repaints at once, so the header follows the drag without waiting.
				this.Refresh();
			}
		}

		private int hourSize
		{
			// Truncated after scaling, so painting and clamping use the same integer hour height.
			get { return (int) (hourSize_ * SizeRatio); }
		}
		#endregion
	}
}
