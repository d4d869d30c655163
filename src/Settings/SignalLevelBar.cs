/*
 * Draws a horizontal signal-strength bar from two resource images: the background across the whole
 * control, and the bar image clipped to a width proportional to Value, read as a percentage. The
 * control is not selectable and repaints only when Value actually changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Settings
{
    public class SignalLevelBar : PSControl
    {
        private ImageElement bkgndImg_;
        private ImageElement barImg_;
        private int value_;

        public SignalLevelBar()
        {
            // Images load only when the resource system is initialized; otherwise both stay null.
            if (PSResource.Initialized)
            {
                Selectable = false;
                ResControl res = PSResource.Instance.GetControl("signalStrengthBar");
                bkgndImg_ = res.GetImage("bkgnd");
                barImg_ = res.GetImage("bar");
             }
        }

        public int Value
        {
            get { return value_; }
            set
            {
                if (value_ != value)
                {
                    value_ = value;
                    Refresh();
                }
            }
        }

        protected override void OnPaintFullImage(Graphics g, Rectangle rec)
        {
            // Integer math truncates: an area 200 pixels wide with Value 45 gives 90 pixels, and
            // Value 0 draws no bar.
            Int32 barWidth = rec.Width * value_ / 100;
            GraphicsLib.DrawImage(g, rec, bkgndImg_);
            if (barWidth > 0)
            {
                Rectangle barRec = rec;
                barRec.Width = barWidth;
                // The bar image is drawn over the full rectangle and clipped, so it is revealed
                // from the left rather than stretched.
                using(new GraphicsLib.ClipRegionHolder(g,barRec))
                {
                    GraphicsLib.DrawImage(g, rec, barImg_);
                }
            }
        }
    }
}
