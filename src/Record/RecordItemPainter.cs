/*
 * Draws rows of the recording list. The base painter reads the row height and the notification
 * font and brush from a resource control. It hands background and row drawing to a shared
 * ViewListPainter, and writes NotifyMessage centred over the item area whenever it is non-empty.
 * The report painter defines five columns, each tagged with a RecordColumnType. It caches the
 * genre icons once in its constructor. When a row is drawn, it lets the base draw first, then
 * overlays the selection fill and, for each header column, that column's field clipped to the
 * column bounds.
 */
using System.Drawing;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using static daldenia.PSResourceLib.GraphicsLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Resource;
using daldenia.PSResourceLib.Utils;

namespace daldenia.PSXDTV.Record {
    /// <summary>
    /// 録画一覧のアイテム描画のベースクラス
    /// </summary>
    class RecordItemPainter : PSListBox.ItemPainterBase {
        private int itemHeight_;
        private PSFont notifyFont_;
        private Brush notifyTextBrush_;
        private ViewListPainter listPainter_;

        /// <summary>
        /// Protected, so only subclasses create painters; the resource values are read once here
        /// and not refreshed later.
        /// </summary>
        protected RecordItemPainter(ResControl rc) {
            listPainter_ = new ViewListPainter();

            // リソース
            itemHeight_ = rc.Props.GetInt("itemHeight");
            notifyFont_ = rc.Props.GetFont("notifyFont");
            notifyTextBrush_ = rc.Props.GetBrush("notifyTextBrush");
        }

        /// <summary>
        /// When null or empty, DrawForeground draws nothing; any other text is drawn over the whole
        /// item area.
        /// </summary>
        internal string NotifyMessage {
            get;
            set;
        }

        /// <summary>
        /// アイテムの高さ
        /// </summary>
        public override int ItemHeight {
            get {
                return itemHeight_;
            }
        }

        /// <summary>
        /// 描画オプション
        /// </summary>
        public override PSListBox.PaintOption PaintOption {
            get {
                return listPainter_.PaintOption;
            }
        }


        /// <summary>
        /// コントロールの背景を描画する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="paintData"></param>
        public override void DrawBackground(Graphics g, PSListBox.BackgroundPaintData paintData) {
            listPainter_.DrawBackground(g, paintData);
        }

        /// <summary>
        /// コントロールの前景を描画する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="paintData"></param>
        public override void DrawForeground(Graphics g, PSListBox.ForegroundPaintData paintData) {
            if (!string.IsNullOrEmpty(NotifyMessage)) {
                g.DrawString(NotifyMessage, notifyFont_, notifyTextBrush_, paintData.ItemAreaBounds, StringFormats.MiddleCenter);
            }
        }

        /// <summary>
        /// アイテムを描画する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="paintData"></param>
        public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData) {
            // Row drawing starts with the shared list painter; the report painter calls this first
            // and then draws on top of it.
            listPainter_.DrawItem(g, paintData, false);
        }
    }

    /// <summary>
    /// 録画一覧（リポート形式）のアイテム描画
    /// </summary>
    class RecordItemPainterReport : RecordItemPainter {
        #region カラム情報
        /// <summary>
        /// A new array is built on each get, so a caller may change SortState or other fields
        /// without affecting later callers. Each Tag holds the RecordColumnType that DrawItem
        /// switches on to decide what the column shows.
        /// </summary>
        public static ColumnData[] Columns {
            get {
                ColumnData[] cols = {
                    new ColumnData {Size = 256, Text = Properties.Resources.HdrRecordList_Date, SortState = ColumnSortState.None, ItemTextAlign = ItemTextAlign.Center, Tag = RecordColumnType.RecordDate},
                    new ColumnData {Size = 140, Text = Properties.Resources.HdrRecordList_StartTime, SortState = ColumnSortState.None, ItemTextAlign = ItemTextAlign.Center, Tag = RecordColumnType.Start},
                    new ColumnData {Size = 400, Text = Properties.Resources.HdrRecordList_Service, SortState = ColumnSortState.None, ItemTextAlign = ItemTextAlign.Center, Tag = RecordColumnType.Broadcaster},
                    new ColumnData {Size = 80, Text = Properties.Resources.HdrRecordList_Genre, SortState = ColumnSortState.None, ItemTextAlign = ItemTextAlign.Center, Tag = RecordColumnType.Genre},
                    new ColumnData {Size = -1, Text = Properties.Resources.HdrRecordList_Title, SortState = ColumnSortState.None, ItemTextAlign = ItemTextAlign.Near, Tag = RecordColumnType.Title},
                };
                return cols;
            }
        }
        #endregion

        /// <summary>
        /// The list box whose Header supplies the column bounds for each row.
        /// </summary>
        PSListBox owner_;
        PSResControls.recordList_ReportControl res_;
        /// <summary>
        /// Twelve icons loaded in the constructor; the icon at index n is used when a record's
        /// EventGenre equals n.
        /// </summary>
        ImageElement[] genreIcons_;
        /// <summary>
        /// Used for any EventGenre of 12 or more.
        /// </summary>
        ImageElement unknownGenreIcons_;


        /// <summary>
        /// 録画一覧（リポート形式）のアイテム描画クラスを作成する
        /// </summary>
        public RecordItemPainterReport(PSListBox owner)
            : base(PSResControls.Instance.recordList_Report.ResControl) {
            this.owner_ = owner;
            // The same resource set whose ResControl was passed to the base constructor, so both
            // classes read one resource source.
            this.res_ = PSResControls.Instance.recordList_Report;

            // ジャンルアイコンのキャッシュを作る
            this.genreIcons_ = this.res_.ResControl.GetImages(
                            "genre01", "genre02", "genre03", "genre04", "genre05", "genre06",
                            "genre07", "genre08", "genre09", "genre10", "genre11", "genre12"
                        );
            this.unknownGenreIcons_ = this.res_.ResControl.GetImage("unknownGenre");
        }

        /// <summary>
        /// レイアウトを更新する
        /// </summary>
        /// <param name="viewRec">ビューの大きさ</param>
        public override void Layout(Rectangle viewRec) {
        }

        /// <summary>
        /// アイテムを描画する
        /// </summary>
        /// <param name="g">描画先のグラフィックス</param>
        /// <param name="paintData">描画データ</param>
        public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData) {
            // The base draws first so that the selection fill and the text below are painted over
            // it, not under it.
            base.DrawItem(g, paintData);

            // The casts to object force plain reference comparisons with null, bypassing any
            // overloaded == operator. Rows without an item, or a list without a header, get only
            // the base drawing.
            if ((object)paintData.Item != null && (object)owner_.Header != null) {
                // Every item in this list must be a RecordListItemData; any other item type makes
                // this cast throw.
                RecordData rd = ((RecordListItemData)paintData.Item).RecordData;

                // 描画オブジェクト準備
                PSFont font = res_.itemFont;
                Brush textBrush;
                StringFormat sfLeft = StringFormats.MiddleLeft;
                StringFormat sfCenter = StringFormats.MiddleCenter;

                // Only selected rows get a fill; a record that cannot be played uses the recFail
                // selection brush instead of the normal one.
                if (paintData.Selected) {
                    if (rd.Playable)
                        g.FillRectangle(res_.itemBrush_sel, paintData.ItemBounds);
                    else
                        g.FillRectangle(res_.recFail_sel, paintData.ItemBounds);
                }

                // Four cases: playable and selected uses itemTextBrush_sel, playable alone uses
                // itemTextBrush_nrm, unplayable and selected uses recFailBrush_sel, and unplayable
                // alone uses recFailBrush_nrm.
                if (rd.Playable) {
                    textBrush = paintData.Selected ? res_.itemTextBrush_sel : res_.itemTextBrush_nrm;
                } else {
                    textBrush = paintData.Selected ? res_.recFailBrush_sel : res_.recFailBrush_nrm;
                }
                // The header calls this delegate once per column with that column's rectangle
                // inside the row, so the cells follow the current column widths.
                owner_.Header.EnumColumnBounds(paintData.ItemBounds, (int idx, ColumnData col, Rectangle r) => {
                    Rectangle r2 = r;
                    RecordColumnType rct = (RecordColumnType)col.Tag;
                    // The genre cell gets no margin, so its icon is centred in the full cell.
                    if (rct != RecordColumnType.Genre) {
                        r2 = r2.AddMargin(res_.columnMargin);
                    }
                    // Clipping to the cell keeps long text from spilling into the next column; the
                    // clip is released when the using block ends.
                    using (new ClipRegionHolder(g, r2)) {
                        switch (rct) {
                            case RecordColumnType.RecordDate:
                                g.DrawString(rd.StartTime.ToMonthDayString(true), font, textBrush, r2, sfCenter);
                                break;

                            case RecordColumnType.Start:
                                g.DrawString(rd.StartTime.ToShortTimeString(), font, textBrush, r2, sfCenter);
                                break;

                            case RecordColumnType.Broadcaster:
                                g.DrawString(rd.Service.ServiceName, font, textBrush, r2, sfLeft);
                                break;

                            case RecordColumnType.Genre:
                                // The icon is chosen by EventGenre. For example, a value of 3
                                // picks the fourth cached icon ("genre04"), and a value of 12 or
                                // more picks unknownGenre.
                                ImageElement stdImg = rd.EventGenre < genreIcons_.Length ? genreIcons_[rd.EventGenre] : unknownGenreIcons_;
                                if (stdImg != null) {
                                    // Centres the icon in the cell. For an 80-pixel-wide cell and
                                    // a 32-pixel icon, x is r2.X + (80 - 32) / 2 = r2.X + 24; the
                                    // same is done for the height.
                                    Point gp = new Point(r2.X + (r2.Width - stdImg.Image.Width) / 2, r2.Y + (r2.Height - stdImg.Image.Height) / 2);
                                    g.DrawImage(stdImg.Image, gp);
                                }
                                break;

                            case RecordColumnType.Title:
                                g.DrawString(rd.Title, font, textBrush, r2, sfLeft);
                                break;
                        }
                    }
                });

            }
        }

    }
}
