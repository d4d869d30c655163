/*
 * Paints the rows of the reservation list box. It has a fixed column set, a background drawn by
 * ViewListPainter, and an optional notice text. Each row is either a new-reservation row or a
 * ReserveData row whose cells are laid out from the header's column rectangles. One reserve ID can
 * be marked as recording, which switches the repeat icon to its recording variant.
 */
using System.Drawing;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;

namespace daldenia.PSXDTV.Reserve
{
    internal class ReserveItemPainter : PSListBox.ItemPainterBase
    {
        /// <summary>コントロール</summary>
        PSListBox owner_;

        /// <summary>リソースにアクセスするためのショートカット</summary>
        Resource.PSResControls.reserveListControl res_;

        /// <summary>描画領域を保持しているオブジェクト</summary>
        ViewListPainter listPainter_;

        /// <summary>カラム情報を取得します。</summary>
        public static ColumnData[] Columns
        {
            // Builds a new array on each get. The Tag of each column is a ReserveColumnType, and
            // DrawItem switches on it, so every column added here needs such a tag.
            get
            {
                return new ColumnData[]
                {
                    new ColumnData()
                    {
                        Size = 80,
                        Text = "",
                        SortState = ColumnSortState.None,
                        ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.CenterCenter,
                        Tag = ReserveColumnType.RepeatType,
                    },
                    new ColumnData()
                    {
                        Size = 260,
                        Text = Properties.Resources.HdrReserve_Date,
                        SortState = ColumnSortState.None,
                        ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.CenterCenter,
                        Tag = ReserveColumnType.RecordDate,
                    },
                    new ColumnData()
                    {
                        Size = 248,
                        Text = Properties.Resources.HdrReserve_Time,
                        SortState = ColumnSortState.None,
                        ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.CenterCenter,
                        Tag = ReserveColumnType.Time,
                    },
                    new ColumnData()
                    {
                        Size = 400,
                        Text = Properties.Resources.HdrReserve_Service,
                        SortState = ColumnSortState.None,
                        ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.CenterCenter,
                        Tag = ReserveColumnType.Broadcaster,
                    },
                    new ColumnData()
                    {
                        Size = -1,
                        Text = Properties.Resources.HdrReserve_Title,
                        SortState = ColumnSortState.None,
                        ItemTextAlign = PSResourceLib.Controls.ItemTextAlign.CenterCenter,
                        Tag = ReserveColumnType.Title,
                    },
                };
            }
        }

        /// <summary>
        /// Takes the reserve-list resource block from the shared PSResControls instance; fonts,
        /// brushes, icons, margins and item height all come from it.
        /// </summary>
        public ReserveItemPainter(PSListBox owner)
        {
            owner_ = owner;
            res_ = Resource.PSResControls.Instance.reserveList;

            listPainter_ = new ViewListPainter();
        }

        /// <summary>
        /// long.MaxValue means no reservation is recording. Only one ID is held, so a second start
        /// replaces the first.
        /// </summary>
        long recordingReserveId_ = long.MaxValue;


        /// <summary>データが無いときに表示する通知文字列を取得および設定する</summary>
        internal string NotifyMessage { get; set; }


        internal void ReserveRecordingStarted(long reserveId)
        {
            recordingReserveId_ = reserveId;
        }

        internal void ReserveRecordingStopped(long reserveId)
        {
            // Clears only on a matching ID, so a stop for an older reservation does not clear a
            // newer one.
            if (recordingReserveId_ == reserveId)
            {
                recordingReserveId_ = long.MaxValue;
            }
        }


        public override int ItemHeight
        {
            get { return res_.itemHeight; }
        }

        public override PSListBox.PaintOption PaintOption
        {
            get { return listPainter_.PaintOption; }
        }

        public override void DrawBackground(Graphics g, PSListBox.BackgroundPaintData paintData)
        {
            listPainter_.DrawBackground(g, paintData);
        }

        public override void DrawForeground(Graphics g, PSListBox.ForegroundPaintData paintData)
        {
            // Drawn centered over the whole item area whenever the text is non-empty, whether or
            // not the list has items.
            if (!string.IsNullOrEmpty(NotifyMessage))
            {
                g.DrawString(NotifyMessage, res_.notifyFont, res_.notifyTextBrush, paintData.ItemAreaBounds, PSResourceLib.GraphicsLib.StringFormats.MiddleCenter);
            }
        }

	    public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
	    {
            // The row background is drawn first so that the text and icons sit on top of it.
            listPainter_.DrawItem(g, paintData);

            // Cell rectangles come from the header, so with no header only the background is
            // drawn.
            if (paintData.Item == null || owner_.Header == null)
            {
                return;
            }

            // This row ignores the columns and centers one label across the full item bounds.
            if( paintData.Item is NewReserveListItem)
            {
                PSResourceLib.Drawing.PSFont font = res_.itemFont;
                Brush textBrush = paintData.Selected ? res_.addReserveTextBrush_sel : res_.addReserveTextBrush_nrm;

                g.DrawString(daldenia.PSXDTV.Properties.Resources.Reserve_NewReserve, font, textBrush, paintData.ItemBounds, GraphicsLib.StringFormats.MiddleCenter);
            }
            else
            {
                // Every other item is cast to ReserveData; an item of any other type throws
                // InvalidCastException.
                DTV.ReserveData reserveData = (DTV.ReserveData)paintData.Item;
                PSResourceLib.Drawing.PSFont font = res_.itemFont;
                // The selected state takes the _sel brush and the unselected state the _nrm brush,
                // the same as the new-reservation row above.
                Brush textBrush = paintData.Selected ? res_.itemTextBrush_sel : res_.itemTextBrush_nrm;

                // The delegate runs once per header column with that column's rectangle. The
                // rectangle is shrunk by columnMargin and clipped, so long text cannot draw into
                // the next column.
                owner_.Header.EnumColumnBounds(paintData.ItemBounds, delegate(int idx, ColumnData col, Rectangle r)
                {
                    Rectangle textRect = r.AddMargin(res_.columnMargin);

                    using (new GraphicsLib.ClipRegionHolder(g, textRect))
                    {
                        switch ((ReserveColumnType)col.Tag)
                        {
                            case ReserveColumnType.RepeatType:
                                {
                                    PSResourceLib.ImageElement img;
                                    // Any repeat bit set selects the weekly icon, otherwise the
                                    // one-time icon; the _rec variant is used when this row's ID
                                    // is the recording one.
                                    if (reserveData.RepeatDayBits != 0)
                                    {
                                        img = reserveData.ID == recordingReserveId_ ? res_.repeatEveryWeek_rec : res_.repeatEveryWeek;
                                    }
                                    else
                                    {
                                        img = reserveData.ID == recordingReserveId_ ? res_.repeatOnce_rec : res_.repeatOnce;
                                    }
                                    // Centers the image in the cell; for example, a 70-wide cell
                                    // and a 30-wide image give an x offset of 20.
                                    Point pt = new Point(textRect.X + (textRect.Width - img.Image.Width) / 2, textRect.Y + (textRect.Height - img.Image.Height) / 2);
                                    g.DrawImage(img.Image, pt);
                                }
                                break;
                            case ReserveColumnType.RecordDate:
                                g.DrawString(getRecordDateStr(reserveData), font, textBrush, textRect, PSResourceLib.GraphicsLib.StringFormats.MiddleLeft);
                                break;
                            case ReserveColumnType.Time:
                                g.DrawString(DateTimeLib.GetTimeRangeString(reserveData.StartTime, reserveData.EndTime), font, textBrush, textRect, GraphicsLib.StringFormats.MiddleLeft);
                                break;
                            case ReserveColumnType.Broadcaster:
                                g.DrawString(reserveData.ServiceName, font, textBrush, textRect, GraphicsLib.StringFormats.MiddleLeft);
                                break;
                            case ReserveColumnType.Title:
                                g.DrawString(reserveData.Title, font, textBrush, textRect, GraphicsLib.StringFormats.MiddleLeft);
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// With no repeat bits the text is the start time's month and day. Otherwise it is seven
        /// characters, one per bit.
        /// </summary>
        private string getRecordDateStr(DTV.ReserveData reserveData)
        {
            byte repeatDay = reserveData.RepeatDayBits;
            if (repeatDay == 0)
            {
                return DateTimeExtensions.ToMonthDayString(reserveData.StartTime, true);
            }
            else
            {
                string validDay = Properties.Resources.WeekDays;
                string invalidDay = Properties.Resources.WeekDaySpace;
                // Bit n picks character n of WeekDays; bits are emitted in the order 1 to 6 and
                // then 0, and a clear bit emits the first WeekDaySpace character. For example,
                // bits 0 and 1 set give WeekDays[1], five spaces, then WeekDays[0]. Bit 7 is never
                // read.
                int[] weekDays = new int[] { 1, 2, 3, 4, 5, 6, 0 };
                string ret = "";
                for (int i = 0; i < weekDays.Length; i++)
                {
                    ret += (repeatDay & (1 << weekDays[i])) != 0 ? validDay[weekDays[i]] : invalidDay[0];
                }
                return ret;
            }
        }
    }
}
