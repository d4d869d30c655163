/*
 * A container that paints its background image and the faces of its visible PSControl children
 * into one off-screen bitmap, then copies that bitmap to the screen in a single call. The bitmap
 * and its Graphics are kept between paints and recreated only when the client size changes;
 * Dispose releases them. Children can be switched to ParentPainting, and PaintBackground serves
 * them by drawing this box's background offset to their position. Only the string constructor,
 * outside design mode, loads the background.
 */
using System.ComponentModel;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using System.Drawing;
using System.Drawing.Imaging;

namespace daldenia.PSXDTV.Controls
{
    class TVControlBox : UserControl, IBackgroundPainter
    {
        #region Members

        private System.ComponentModel.IContainer components;

        private ResControl resCtrl_;

        private ImageElement bkgndImage_;
        
        private Bitmap bufImg_;
        private Graphics bufGraphics_;
        #endregion

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #region Constructor / Destructor

        public TVControlBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the named resource's "backgnd" image; the parameterless constructor leaves
        /// bkgndImage_ unset.
        /// </summary>
        public TVControlBox(string resName)
            : this()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            if (!PSDebug.IsDesignMode)
            {
                if (resCtrl_ == null)
                {
                    resCtrl_ = PSResource.Instance.GetControl(resName);
                }
                bkgndImage_ = resCtrl_.GetImage("backgnd");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (bufImg_ != null)
                {
                    bufImg_.Dispose();
                    bufImg_ = null;
                }
                if (bufGraphics_ != null)
                {
                    bufGraphics_.Dispose();
                    bufGraphics_ = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region PSControl

        /// <summary>
        /// Only affects PSControl children already in Controls, so it must be called after they are
        /// added.
        /// </summary>
        protected void EnableParentPainting()
        {
            // コントロールに対して親コントロールの背景画像を使用する
            foreach (Control cc in this.Controls)
            {
                if (cc is PSControl)
                {
                    ((PSControl)cc).ParentPainting = true;
                }
            }
        }
        #endregion

        #region Overrides


        /// <summary>
        /// Without WS_CLIPCHILDREN the parent's drawing is not clipped out where child windows sit.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;

                // remove WS_CLIPCHILDREN
                cp.Style &= ~(int)0x02000000;

                return cp;
            }
        }

        /// <summary>
        /// Left empty, so the Invalidated event is not raised for this control.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
        }

        /// <summary>
        /// Outside design mode nothing is erased here, since OnPaint covers the whole client area
        /// with the buffer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (PSDebug.IsDesignMode)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                return;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (PSDebug.IsDesignMode)
                return;
            Rectangle rc = ClientRectangle;
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return;
            }
            // The buffer is rebuilt only on a size change; 24bpp has no alpha channel, so the
            // background must cover it fully.
            if (bufImg_ == null || bufImg_.Width != rc.Width || bufImg_.Height != rc.Height)
            {
                if (bufImg_ != null)
                {
                    bufImg_.Dispose();
                }
                if (bufGraphics_ != null)
                {
                    bufGraphics_.Dispose();
                }
                bufImg_ = new Bitmap(rc.Width, rc.Height, PixelFormat.Format24bppRgb);
                bufGraphics_ = Graphics.FromImage(bufImg_);
            }
            GraphicsLib.DrawImage(bufGraphics_, rc, bkgndImage_);
            foreach (Control c in Controls)
            {
                if (c.Visible)
                {
                    // Children outside the client area are skipped, and children that are not
                    // PSControls are not drawn into the buffer.
                    if (!Rectangle.Intersect(rc, c.Bounds).IsEmpty)
                    {
                        if (c is PSControl)
                        {
                            Point pt = c.Location;
                            // Shifts the origin so each child draws in its own coordinates, then
                            // shifts back for the next child.
                            bufGraphics_.TranslateTransform(pt.X, pt.Y);
                            ((PSControl)c).OnPaintFace(bufGraphics_);
                            bufGraphics_.TranslateTransform(-pt.X, -pt.Y);
                        }
                    }
                }
            }
            e.Graphics.DrawImage(bufImg_, 0, 0, rc, GraphicsUnit.Pixel);
        }
        #endregion

        #region IBackgroundPainter

        /// <summary>
        /// rec's location is negated so the background lines up with a child: a child at (30, 10)
        /// gets the image drawn from (-30, -10) at this box's full client size.
        /// </summary>
        public bool PaintBackground(Graphics g, Rectangle rec)
        {
            rec.X = -rec.X;
            rec.Y = -rec.Y;
            rec.Size = ClientSize;
            GraphicsLib.DrawImage(g, rec, bkgndImage_);
            return true;
        }

        #endregion
    }
}
