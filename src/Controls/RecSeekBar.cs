/*
 * A seek bar that draws a recording's length and play position from resource images and turns a
 * left-button drag into one seek request. ResourceChanged loads the images, and they must be
 * present before painting. Half the width of the first knob image is inset from both ends as the
 * value area. While dragging, dragTime_ takes the place of cur_ for the knob, and on release it
 * goes to SeekRequest handlers. When Duration is below MinimumDuration the scale spans
 * MinimumDuration and the recorded range fills only the right end of the bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Controls
{

    [DefaultEvent("SeekRequest")]
    class RecSeekBar : PSControl
    {

        #region Members

        /// <summary>
        /// 再生総時間を秒単位で保持
        /// </summary>
        long dur_;

        /// <summary>
        /// 再生位置を秒単位で保持
        /// </summary>
        long cur_;

        ResControl resCtrl_;
        ImageElement bkgndImg_;
        ImageElement barImg_;
        /// <summary>
        /// Images are, in order, normal, highlighted and pressed knob; OnPaintFullImage picks among
        /// them by that index.
        /// </summary>
        ImageElement[] cursorImg_;    //幅の中心が最初の画像の中心に一致すること
        Padding valOffset_;

        bool cursorDragging_;
        /// <summary>
        /// Time under the pointer during a drag, in the same units as dur_; drawn instead of cur_
        /// and sent on release.
        /// </summary>
        long dragTime_;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Event

        /// <summary>
        /// Raised once per completed left-button drag, with dragTime_ cast to int.
        /// </summary>
        public event SeekRequestHandler SeekRequest;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Shortest span the bar represents; a shorter Duration is drawn right-aligned against this
        /// span rather than stretched to full width.
        /// </summary>
        long minDur_ = 60000;

        public RecSeekBar()
        {
            DefaultResourceName = "RecSeekBar";
            SetControlOption(PSControlOption.BitmapBuffering, true);
            InitializeComponent();
            Selectable = false;
        }


        #endregion

        #region PSControl

        protected override void ResourceChanged(ResControl rc)
        {
            resCtrl_ = rc;
            bkgndImg_ = resCtrl_.GetImage("bkgnd");
            barImg_ = resCtrl_.GetImage("bar");
            cursorImg_ = resCtrl_.GetImages(new string[] { "knob_nrm", "knob_hil", "knob_prs" });
            // Keeps the knob centre inside the control at both ends; a 20 px knob gives 10 px
            // margins left and right.
            valOffset_ = new Padding(cursorImg_[0].Rect.Width / 2, 0, cursorImg_[0].Rect.Width / 2, 0);
        }


        #endregion

        #region Properties

        [DefaultValue(30 * 60000)]
        public long MinimumDuration
        {
            get
            {
                return minDur_;
            }
            set
            {
                if (minDur_ != value)
                {
                    minDur_ = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(0)]
        public long Duration
        {
            get
            {
                return dur_;
            }
            set
            {
                if (value != dur_)
                {
                    dur_ = value;
                    // A shrinking duration pulls the position back so cur_ never exceeds dur_.
                    if (cur_ > dur_)
                    {
                        cur_ = dur_;
                    }
                    if (cursorDragging_)
                    {
                        // The scale depends on dur_, so an ongoing drag re-reads the pointer to
                        // keep dragTime_ on the new scale.
                        dragTime_ = calcPosTime(PointToClient(Cursor.Position).X);
                    }
                    Invalidate();
                }
            }
        }

        [DefaultValue(0)]
        public long Position
        {
            get
            {
                return cur_;
            }
            set
            {
                // Clamped to [0, Duration]: with Duration 100, setting 150 stores 100 and setting
                // -5 stores 0.
                long v = Math.Max(0, Math.Min(value, dur_));
                if (cur_ != v)
                {
                    cur_ = v;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Overrides

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                cursorDragging_ = true;
                dragTime_ = calcPosTime(e.X);
                PSDebug.Log("Drag  time={0}", dragTime_);
                // Capturing the mouse lets move and up events arrive even when the pointer leaves
                // the control; Refresh shows the pressed knob at once.
                Capture = true;
                Refresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (cursorDragging_)
            {
                if (e.Button == MouseButtons.Left)
                {
                    PSDebug.Log("SeekRequest  time={0}", dragTime_);
                    if (SeekRequest != null)
                    {
                        SeekRequest(this, (int)dragTime_);
                    }
                }
                // Any button release ends the drag, but only the left button sends a seek;
                // releasing capture also runs OnMouseCaptureChanged.
                cursorDragging_ = false;
                Capture = false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (cursorDragging_)
            {
                long t = calcPosTime(e.X);
                if (t != dragTime_)
                {
                    dragTime_ = t;
                    PSDebug.Log("Drag  time={0}", dragTime_);
                    Refresh();
                }

            }
        }

        /// <summary>
        /// Losing capture for any reason ends the drag without a seek and redraws the knob at cur_.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            cursorDragging_ = false;
            Refresh();
        }

        /// <summary>
        /// Maps a client x to a time on the inset bar, clamped to [0, dur_]; returns 0 while dur_
        /// is not positive.
        /// </summary>
        private long calcPosTime(int x)
        {
            Rectangle rc = GraphicsLib.AddMargin(ClientRectangle, valOffset_);
            if (dur_ > 0)
            {
                x -= rc.X;
                if (x < 0)
                    x = 0;
                if (x > rc.Width)
                    x = rc.Width;
                long val;
                if (dur_ < minDur_)
                {
                    // Short recording: with width 200, minDur_ 60000 and dur_ 30000, x at the
                    // right end gives 30000, the middle gives 0, and the left half goes negative
                    // and is clamped to 0.
                    val = dur_ - minDur_ * (rc.Width - x) / rc.Width;
                }
                else
                {
                    // Full-width scale: x at the left edge gives 0 and the right edge gives dur_.
                    val = dur_ - dur_ * (rc.Width - x) / rc.Width;
                }
                return Math.Max(0, Math.Min(dur_, val));
            }
            return 0;
        }

        protected override void OnPaintFullImage(System.Drawing.Graphics g, System.Drawing.Rectangle rec)
        {
            Rectangle bar = rec;
            Rectangle xrec = GraphicsLib.AddMargin(rec, valOffset_);

            bar.Y = (bar.Height - bkgndImg_.Height) / 2;
            bar.Height = bkgndImg_.Height;
            GraphicsLib.DrawImage(g, bar, bkgndImg_);
            if (dur_ > 0)
            {
                Rectangle barc;
                int wPX, wBG, Pos;
                // wPX is where the recorded range starts and wBG is its width; Pos is the knob
                // centre, measured back from the right edge by the remaining time.
                if (dur_ < minDur_)
                {
                    // With xrec.Right 210, width 200, dur_ 30000 and minDur_ 60000: wPX = 210 -
                    // 100 = 110 and wBG = 100.
                    wPX = (int)(xrec.Right - xrec.Width * dur_ / minDur_);
                    wBG = xrec.Right - wPX;

                    if (cursorDragging_)
                    {
                        Pos = (int)(xrec.Right - xrec.Width * (dur_ - dragTime_) / minDur_);
                    }
                    else
                    {
                        Pos = (int)(xrec.Right - xrec.Width * (dur_ - cur_) / minDur_);
                    }
                }
                else
                {
                    wPX = 0;
                    wBG = xrec.Width;
                    if (cursorDragging_)
                    {
                        Pos = (int)(xrec.Right - xrec.Width * (dur_ - dragTime_) / dur_);
                    }
                    else
                    {
                        Pos = (int)(xrec.Right - xrec.Width * (dur_ - cur_) / dur_);
                    }
                }
                if (wBG > 0)
                {
                    barc = bar;
                    // The bar image is drawn at full size but clipped from the range start to the
                    // right edge, so only the recorded part shows.
                    barc.X = xrec.Right - wBG;
                    barc.Width = bar.Right - barc.X;

                    using (new GraphicsLib.ClipRegionHolder(g, barc))
                    {
                        GraphicsLib.DrawImage(g, bar, barImg_);
                    }

                }
                ImageElement ie;
                // While dragging the pressed knob is shown, otherwise the highlighted knob when
                // Hilite is set, else the normal one.
                if (cursorDragging_)
                {
                    ie = cursorImg_[2];
                }
                else if (Hilite)
                {
                    ie = cursorImg_[1];
                }
                else
                {
                    ie = cursorImg_[0];
                }
                int px = Pos - ie.Rect.Width / 2 - 1;    //1はずりあがる分
                int py = rec.Top;
                g.DrawImage(ie.Image, px, py, ie.Rect, GraphicsUnit.Pixel);
            }
        }

        #endregion

        /// 使用中のリソースをすべてクリーンアップします。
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
            components = new System.ComponentModel.Container();
        }
    }
}
