/*
 * A list item painter for push information. Backgrounds and item chrome come from a
 * ViewListPainter built from the same resource, and the assigned PushInfo draws each item's
 * content. While PushInfo is null the foreground shows ErrorMessage, or a standard in-query text
 * when that is empty. Font, brush and item height are read from the resource properties once, at
 * construction.
 */
using System;
using System.Drawing;
using daldenia.PSResourceLib;
using static daldenia.PSResourceLib.Controls.PSListBox;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.PushInfo
{
    class PushInfoPainter : ItemPainterBase
    {
        ViewListPainter listPainter_;
        PSResourceLib.Drawing.PSFont msgFont_;
        Brush msgTextBrush_;
        int itemHeight_;

        public IPushInfo PushInfo { get; set; }

        internal PushInfoPainter(ResControl rc)
        {
            listPainter_ = new ViewListPainter(rc);
            msgFont_ = rc.Props.GetFont("msgFont");
            msgTextBrush_ = rc.Props.GetBrush("msgBrush");
            itemHeight_ = rc.Props.GetInt("itemHeight");
        }

        public string ErrorMessage { get; set; }

        #region ItemPainterBase
        public override int ItemHeight
        {
            get
            {
                return itemHeight_;
            }
        }

        public override PaintOption PaintOption
        {
            get
            {
                // Tells the list to draw items one by one through DrawItem.
                return PaintOption.DrawItem;
            }
        }

        public override void DrawBackground(Graphics g, BackgroundPaintData paintData)
        {
            listPainter_.DrawBackground(g, paintData);
        }

        public override void DrawForeground(Graphics g, ForegroundPaintData paintData)
        {
            if (PushInfo == null)
            {
                // A null or empty ErrorMessage falls back to the standard in-query text.
                string msg = string.IsNullOrEmpty(ErrorMessage) ? Resources.PushInfo_InQuery : ErrorMessage;
                g.DrawString(msg, msgFont_, msgTextBrush_, paintData.ItemAreaBounds, daldenia.PSResourceLib.GraphicsLib.StringFormats.MiddleCenter);
                return;
            }
        }

        public override void DrawItem(Graphics g, ItemPaintData pd)
        {
            listPainter_.DrawItem(g, pd);

            if (pd.Item != null)
            {
                PushInfoPaintData ppd = new PushInfoPaintData();
                ppd.Graphics = g;
                ppd.Bounds = pd.ItemBounds;
                // Each list item must be a boxed int; it is passed to PushInfo as the index of the
                // entry to draw.
                ppd.Index = (int)pd.Item;
                ppd.Selected = pd.Selected;

                PushInfo.DrawPushInfo(ppd);
            }
        }
        #endregion
    }
}
