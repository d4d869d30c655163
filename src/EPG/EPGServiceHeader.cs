/*
 * Horizontal, scrollable strip of service headers for the programme guide, each drawn as a
 * fixed-width cell with logo, channel numbers and name. SetEPGSize gives the unscaled cell width
 * and SetEPGData the service list. topPos_ is a pixel scroll offset that setTopPos keeps clamped,
 * and painting starts from the cell it falls in. Mouse drags scroll the strip and raise
 * HeaderPositionChanging, while position sets and resizes reclamp silently. Layout rectangles from
 * the resource object are scaled by SizeRatio into the bounds fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Resource;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.EPG
{
    internal partial class EPGServiceHeader : PSControl
    {
        /// <summary>
        /// Unscaled width of one service cell; the serviceSize property applies SizeRatio.
        /// </summary>
        private int serviceSize_;   // ピクセル単位
        /// <summary>
        /// Horizontal scroll offset in scaled pixels, kept by setTopPos between 0 and TotalSize
        /// minus the control width.
        /// </summary>
        private int topPos_;
        private int selServiceId_;

        // FontSourceをコントロールで専有しているので、RuntimeObjectはDispose呼び出し不要。
        private PSSizedFont tdnFont_;
        private PSSizedFont svcNameFont_;

        private IServiceData[] services_;
        private PSResControls.epgServiceHdrControl res_;

        #region Bounds of objects
        private Rectangle chBounds_;
        private Rectangle logoBounds_;
        private Rectangle svcNameBounds_;
        private Rectangle tdnBounds_;
        #endregion

        public event EventHandler<EpgPositionChangeEventArgs> HeaderPositionChanging;

        public EPGServiceHeader()
        {
            InitializeComponent();
            SetControlOption(PSControlOption.Transparent | PSControlOption.OriginalFocusHandling, true);
            SetStyle(ControlStyles.Selectable, false);

            if (!PSDebug.IsDesignMode)
            {
                // Resources and fonts load only outside design mode, so res_ and both fonts stay
                // null in the designer.
                res_ = PSResControls.Instance.epgServiceHdr;
                svcNameFont_ = new PSSizedFont(this, res_.svcNameFont);
                tdnFont_ = new PSSizedFont(this, res_.tdnFont);
            }
        }
        protected override void ResourceChanged(ResControl rc)
        {
        }

        /// <summary>
        /// ヘッダ全体のサイズをピクセル単位で返す。
        /// </summary>
        internal int TotalSize
        {
            get
            {
                if (services_ != null)
                {
                    // Uses the scaled size: for example, 10 services at 150 pixels and ratio 1.5
                    // give 10 times 225 = 2250.
                    return services_.Length * this.serviceSize;
                }
                return 0;
            }
        }

        /// <summary>
        /// ヘッダの位置をピクセル単位で設定／取得する。
        /// </summary>
        internal int HeaderPosition
        {
            get { return topPos_; }
            // Setting through this property clamps the value but never raises
            // HeaderPositionChanging; only drags do.
            set { setTopPos(value, false); }
        }

        /// <summary>
        /// EPGデータを設定する。
        /// </summary>
        /// <param name="epgData"></param>
        internal void SetEPGData(EPGData epgData)
        {
            // topPos_ is not reclamped here; that happens on the next setTopPos call.
            this.services_ = epgData.Services;
            this.Invalidate();
        }

        internal void SetEPGSize(EPGSizeData sizeData)
        {
            serviceSize_ = sizeData.ServiceSize;
            updateObjectBounds();
            this.Invalidate();
        }

        protected override void OnSizeRatioChanged()
        {
            // Bounds and fonts are recomputed whenever the scale ratio changes, since both depend
            // on SizeRatio.
            updateObjectBounds();
            tdnFont_.Update();
            svcNameFont_.Update();
        }

        private void updateObjectBounds()
        {
            this.chBounds_ = calcObjectBounds(res_.chRec, false);
            this.logoBounds_ = calcObjectBounds(res_.logoRec, false);
            this.svcNameBounds_ = calcObjectBounds(res_.svcNameRec, true);
            this.tdnBounds_ = calcObjectBounds(res_.tdnRec, false);
        }

        private Rectangle calcObjectBounds(Rectangle rec, bool resizeWidth)
        {
            return rec.Multiply(SizeRatio);
        }

        internal bool SetSelectedService(int serviceId)
        {
            // Reselecting the current service succeeds without repainting; an ID absent from
            // services_ returns false and leaves the selection unchanged.
            if (selServiceId_ == serviceId)
            {
                return true;
            }

            if (getServiceIndex(serviceId) != -1)
            {
                selServiceId_ = serviceId;
                Refresh();
                return true;
            }
            return false;
        }

        private int getServiceIndex(int serviceId)
        {
            if (services_ != null)
            {
                for (int i = 0; i < services_.Length; i++)
                {
                    // Linear search; the first match wins, and -1 means the ID is absent or there
                    // is no data.
                    if (services_[i].ServiceID == serviceId)
                        return i;
                }
            }
            return -1;
        }

        protected override void OnPaintOverImage(Graphics g, Rectangle rec, float sizeRate)
        {
            if (services_ == null)
            {
                g.FillRectangle(res_.bkgndBrush_nrm, rec);
                return;
            }

            int svcSize = this.serviceSize;
            // First visible cell and how far it overhangs the left edge: with a cell of 225 and
            // topPos_ 500, index 2 is drawn from x = -50. serviceSize must be nonzero here, since
            // topPos_ is divided by it.
            int svcIdx = (topPos_ / svcSize);
            int selSvcIdx = getServiceIndex(selServiceId_);

            Rectangle pasRec = new Rectangle(0, 0, svcSize, rec.Height);
            pasRec.X = -(topPos_ % svcSize);
            // One offscreen bitmap the size of a cell is reused for every service and disposed
            // after the loop.
            Bitmap svcImage = new Bitmap(svcSize, rec.Height);
            Graphics ig = Graphics.FromImage(svcImage);
            Rectangle svcImageRec = new Rectangle(0, 0, svcSize, rec.Height);
            ig.TextRenderingHint = TextRenderingHint.AntiAlias;

            while (svcIdx < services_.Length)
            {
                // ひとつのサービスを描画
                // まず背景を描く
                ig.CompositingMode = CompositingMode.SourceCopy;
                // SourceCopy makes the transparent fill replace the previous cell's pixels; under
                // SourceOver a transparent brush would leave them in place.
                ig.FillRectangle(Brushes.Transparent, svcImageRec);
                ig.CompositingMode = CompositingMode.SourceOver;
                // The background fills the cell rectangle adjusted by bkgndMargin, and the
                // selected service gets its own brush.
                ig.FillRectangle(svcIdx == selSvcIdx ? res_.bkgndBrush_sel : res_.bkgndBrush_nrm,
                    svcImageRec.AddMargin(res_.bkgndMargin));
                drawServiceInfo(ig, svcImageRec, services_[svcIdx], svcIdx == selSvcIdx);

                g.DrawImage(svcImage, pasRec, svcImageRec, GraphicsUnit.Pixel);

                pasRec.Offset(svcSize, 0);

                // Stops once the next cell would start past the right edge, or when the services
                // run out.
                if (pasRec.X > rec.Width)
                    break;

                svcIdx++;
            }
            ig.Dispose();
            svcImage.Dispose();
        }

        private void drawServiceInfo(Graphics g, Rectangle svcImageRec, IServiceData svc, bool selected)
        {
            Rectangle svcInnerRec = svcImageRec;
            svcInnerRec.X += res_.svcInnerMargin.Left;
            svcInnerRec.Y += res_.svcInnerMargin.Top;
            svcInnerRec.Width -= res_.svcInnerMargin.Horizontal;
            svcInnerRec.Height -= res_.svcInnerMargin.Vertical;
            Rectangle rec;

            if (svc.LogoBitmap != null)
            {
                rec = calcBounds(svcInnerRec, logoBounds_);
                Bitmap img = svc.LogoBitmap;
                if (img.Width <= rec.Width && img.Height <= rec.Height)
                {
                    g.DrawImage(img, new Point(rec.Left + ((rec.Width - img.Width) / 2), rec.Top + ((rec.Height - img.Height) / 2)));
                }
                else
                {
                    float ratioWidth = (float)img.Width / (float)rec.Width;
                    float ratioHeight = (float)img.Height / (float)rec.Height;
                    Size newSize = new Size();
                    // Otherwise the side that overflows more is fitted and the other is scaled to
                    // keep the aspect ratio: a 200x100 logo in 100x80 gives ratios 2 and 1.25, so
                    // it is drawn at 100x50, 15 pixels down.
                    if (ratioWidth > ratioHeight)
                    {
                        newSize.Width = rec.Width;
                        newSize.Height = rec.Width * img.Height / img.Width;
                    }
                    else
                    {
                        newSize.Width = rec.Height * img.Width / img.Height;
                        newSize.Height = rec.Height;
                    }
                    g.DrawImage(
                        img,
                        new Rectangle(rec.Left + (rec.Width - newSize.Width) / 2, rec.Top + (rec.Height - newSize.Height) / 2, newSize.Width, newSize.Height),
                        new Rectangle(0, 0, img.Width, img.Height),
                        GraphicsUnit.Pixel);
                }
            }

            Brush textBrush = selected ? res_.textBrush_sel : res_.textBrush_nrm;

            // The remote-control number is drawn only when positive, while the three-digit number
            // and the name are always drawn.
            if (svc.RemoteChannelNumber > 0)
            {
                rec = calcBounds(svcInnerRec, chBounds_);
                g.DrawString(svc.RemoteChannelNumber.ToString(), tdnFont_.Font, textBrush, rec, GraphicsLib.StringFormats.MiddleRight);
            }

            rec = calcBounds(svcInnerRec, tdnBounds_);
            g.DrawString(svc.ThreeDigitNumber.ToString(), tdnFont_.Font, textBrush, rec, GraphicsLib.StringFormats.MiddleRight);

            rec = calcBounds(svcInnerRec, svcNameBounds_);
            // The shared format is cloned before NoWrap is set, so the common MiddleLeft instance
            // stays unchanged.
            using (StringFormat strFmt = (StringFormat)GraphicsLib.StringFormats.MiddleLeft.Clone())
            {
                strFmt.FormatFlags = StringFormatFlags.NoWrap;
                g.DrawString(svc.ServiceName, svcNameFont_.Font, textBrush, rec, strFmt);
            }
        }

        private Rectangle calcBounds(Rectangle ir, Rectangle r)
        {
            Rectangle res = new Rectangle();
            // A non-negative X or Y is an offset from the inner rectangle's left or top, and a
            // negative one is measured from its right or bottom; a negative width or height stops
            // that far short of the right or bottom edge. For example, inner X 10 and width 200
            // with r.X -60 and r.Width -10 give X 150 and width 50.
            res.X = (r.X >= 0) ? ir.X + r.X : ir.Right + r.X;
            res.Y = (r.Y >= 0) ? ir.Y + r.Y : ir.Bottom + r.Y;
            res.Width = (r.Width >= 0) ? r.Width : ir.Right + r.Width - res.X;
            res.Height = (r.Height >= 0) ? r.Height : ir.Bottom + r.Height - res.Y;
            return res;
        }

        Point dragBeginCursorPos_;
        int dragBeginTopPos_;
        private void EPGServiceHeader_MouseDown(object sender, MouseEventArgs e)
        {
            this.Capture = true;
            // Captures the mouse and records the screen cursor position and scroll offset at the
            // press; MouseMove scrolls relative to these.
            dragBeginCursorPos_ = Cursor.Position;
            dragBeginTopPos_ = topPos_;
        }

        private void EPGServiceHeader_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Capture)
            {
                // Moving the cursor left scrolls right: a start offset of 100 with the cursor
                // going from 400 to 350 requests 150, which setTopPos then clamps.
                setTopPos(dragBeginTopPos_ + dragBeginCursorPos_.X - Cursor.Position.X, true);
            }
        }

        private void EPGServiceHeader_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.Capture)
            {
                this.Capture = false;
            }
        }

        private void EPGServiceHeader_Resize(object sender, EventArgs e)
        {
            // Reclamps the offset for the new width without raising the event.
            setTopPos(topPos_, false);
        }

        private void setTopPos(int topPos, bool raiseEvent)
        {
            int newPos;
            if (services_ != null)
            {
                // Min caps the offset at the last full window, and Max applied last keeps 0 when
                // all services fit; for example, a total of 2250 and a width of 800 allow 0 to
                // 1450.
                newPos = Math.Max(0, Math.Min(topPos, this.serviceSize * services_.Length - this.Width));
            }
            else
            {
                newPos = 0;
            }
            // If the clamped value equals the current one, nothing happens: no event and no
            // repaint.
            if (newPos != topPos_)
            {
                topPos_ = newPos;
                if (raiseEvent && HeaderPositionChanging != null)
                    HeaderPositionChanging(this, new EpgPositionChangeEventArgs(new Point(newPos, 0)));
                Refresh();
            }
        }

        /// <summary>
        /// 最終的なサイズ指定でのサービスヘッダ１つ分の大きさ
        /// </summary>
        private int serviceSize
        {
            get
            {
                // Truncated to an int: 150 at ratio 1.33 gives 199.
                return (int)(serviceSize_ * this.SizeRatio);
            }
        }
    }
}
