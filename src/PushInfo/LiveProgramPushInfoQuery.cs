/*
 * Gathers the programme now on air for each TV service of the TD broadcast and tells the base
 * query how long to wait before asking again. QueryPushInfo reads an EPG window of one second
 * starting now. It adds each service's first event that has data to a new LiveProgramPushInfo and
 * tracks the earliest end time. That inner class keeps its events in a list behind a lock shared
 * by AddEvent, Count, DrawPushInfo and GetTargetObject. It draws each item from a resource layout
 * and turns a chosen item into live-TV parameters.
 */
using System;
using System.Collections.Generic;
using daldenia.PSResourceLib;
using System.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.Util;

namespace daldenia.PSXDTV.PushInfo
{
    class LiveProgramPushInfoQuery : PushInfoQuery
    {
        //=====================================================================
        #region フィールド
        //=====================================================================
        IDTVApp app_;

        #endregion

        //=====================================================================
        #region コンストラクタ
        //=====================================================================
        internal LiveProgramPushInfoQuery(IDTVApp app)
        {
            // Used only to fetch EPG data in QueryPushInfo.
            app_ = app;
        }

        #endregion

        //=====================================================================
        #region 内部型
        //=====================================================================
        class LiveProgramPushInfo : IPushInfo
        {
            //=====================================================================
            #region 内部型
            //=====================================================================
            struct SubCtrls
            {
                /// <summary>
                /// Names of the sub-areas in the resource layout; GetBounds and GetResource look
                /// areas up by these keys.
                /// </summary>
                public static readonly string Image = "image";
                public static readonly string Service = "service";
                public static readonly string Time = "time";
                public static readonly string Title = "title";
            }

            #endregion

            //=====================================================================
            #region フィールド
            //=====================================================================
            ResControl res_;
            /// <summary>
            /// Item indexes used by DrawPushInfo and GetTargetObject are positions in this list, in
            /// the order events were added.
            /// </summary>
            List<EPGEvent> progs_ = new List<EPGEvent>();
            /// <summary>
            /// Every read and write of progs_ in this class takes this lock, so no access sees the
            /// list while it is being changed.
            /// </summary>
            object progsLock_ = new object();
            /// <summary>
            /// Index 0 is the normal brush and index 1 is the selected one, matching how
            /// DrawPushInfo picks them.
            /// </summary>
            Brush[] textBrush_;
            Font upperLineFont_;
            Font lowerLineFont_;
            ItemLayouter itemLayout_;
            ImageElement noImage_;

            #endregion

            //=====================================================================
            #region コンストラクタ
            //=====================================================================
            internal LiveProgramPushInfo()
            {
                res_ = PSResource.Instance.GetControl("TopMenu/pushInfo_LiveProgram");
                itemLayout_ = new ItemLayouter(res_);
                // Layout must run before any GetBounds or GetResource call, since those read the
                // areas it computes.
                itemLayout_.Layout(res_.Bounds);

                textBrush_ = res_.Props.GetBrushArray(
                    "textBrush_nrm", "textBrush_sel");
                upperLineFont_ = (Font)res_.Props.GetFont("upperLineFont");
                lowerLineFont_ = (Font)res_.Props.GetFont("lowerLineFont");
                // May be null; DrawPushInfo then fills the image area with black instead.
                noImage_ = itemLayout_.GetResource(SubCtrls.Image).TryGetImage("noImage");
            }

            #endregion

            //=====================================================================
            #region IPushInfo メンバ
            //=====================================================================
            // 2007-10-29 BS ニュース追加されて稀に PD.DataAccess.GetEPGData() 中に
            // 「コレクションが変更された」という例外が出るので対処
            public void AddEvent(EPGEvent ev)
            {
                lock (progsLock_) {
                    // An event that IsSameEvent matches to one already held is dropped, so each
                    // programme is listed once even if it is added twice.
                    if (progs_.Find(p => p.IsSameEvent(ev)) == null)
                        progs_.Add(ev);
                }
            }

            public int Count
            {
                get
                {
                    lock (progsLock_) {
                        return progs_.Count;
                    }
                }
            }

            public void DrawPushInfo(PushInfoPaintData pd)
            {
                Rectangle bounds = pd.Bounds;
                EPGEvent ev = null;
                lock (progsLock_) {
                    // An out-of-range index leaves ev null and nothing is drawn. The event is
                    // copied out under the lock and drawn outside it, so the lock is held only
                    // briefly.
                    if (0 <= pd.Index && pd.Index < progs_.Count)
                        ev = progs_[pd.Index];
                }
                if (ev != null) {
                    Graphics g = pd.Graphics;

                    // Sub-area bounds are relative to the layout and are shifted here to this
                    // item's position.
                    bounds = itemLayout_.GetBounds(SubCtrls.Image, pd.Bounds.Location);
                    if (ev.Service.LogoBitmap != null) {
                        Image image = ev.Service.LogoBitmap;
                        Rectangle sourceRect = new Rectangle(0, 0, 
                            image.Width, image.Height);
                        // The whole logo bitmap is drawn into the rectangle CalcFitRectangle
                        // derives from the image area and the logo size.
                        bounds = GraphicsLib.CalcFitRectangle(
                            bounds, sourceRect);
                        g.DrawImage(image, bounds, sourceRect,
                            GraphicsUnit.Pixel);
                    } else if (noImage_ != null) {
                        // The placeholder is drawn into the full image area without the fitting
                        // applied to logos.
                        g.DrawImage((Image)noImage_.Image, bounds,
                            new Rectangle(0, 0, noImage_.Width, noImage_.Height),
                            GraphicsUnit.Pixel);
                    } else {
                        g.FillRectangle(Brushes.Black, bounds);
                    }

                    Brush brush = textBrush_[pd.Selected ? 1 : 0];

                    bounds = itemLayout_.GetBounds(SubCtrls.Service, pd.Bounds.Location);
                    g.DrawString(ev.Service.ServiceName, upperLineFont_, brush, bounds, GraphicsLib.StringFormats.MiddleLeft);

                    string timeRange = DateTimeLib.GetTimeRangeString(
                        ev.StartTime, ev.EndTime);

                    bounds = itemLayout_.GetBounds(SubCtrls.Time, pd.Bounds.Location);
                    // The time range shares the upper line and font with the service name,
                    // right-aligned so the two sit at opposite ends.
                    g.DrawString(timeRange, upperLineFont_, brush, bounds, GraphicsLib.StringFormats.MiddleRight);

                    bounds = itemLayout_.GetBounds(SubCtrls.Title, pd.Bounds.Location);
                    g.DrawString(ev.EventName, lowerLineFont_, brush, bounds, GraphicsLib.StringFormats.MiddleLeft);
                }
            }

            public object GetTargetObject(int at)
            {
                EPGEvent ev = null;
                lock (progsLock_) {
                    if (0 <= at && at < progs_.Count)
                        ev = progs_[at];
                }
                if (ev != null) {
                    // Only the broadcast and service ID are returned, so the target names the
                    // service, not the particular programme.
                    return new TVLiveParams() {
                        Broadcast = ev.Service.Broadcast,
                        ServiceID = ev.Service.ServiceID,
                    };
                } else {
                    return null;
                }
            }

            #endregion
        }

        #endregion

        //=====================================================================
        #region PushInfoQuery メンバ
        //=====================================================================
        protected override IPushInfo QueryPushInfo(out int sleepTime)
        {
            try {
                // A fresh object each round, so events from earlier queries never carry over.
                LiveProgramPushInfo info = new LiveProgramPushInfo(); 

                // 放送中のプログラムには即追加
                DateTime now = DateTime.Now;
                // Starts at MaxValue so that the first event's end time always replaces it.
                DateTime lastChangeTime = DateTime.MaxValue;
                // A window from now to one second later returns only programmes airing at this
                // moment.
                EPGData epg = app_.DataAccess.GetEPGData(
                    PDBROADCAST.TD, PDSERVICE_TYPE.TV, now, now.AddSeconds(1));
                foreach (IServiceData s in epg.Services) {
                    if (s.Events != null && s.Events.Length > 0) {
                        EPGEvent ev = s.Events[0];
                        // Events without data are neither listed nor counted toward the wait.
                        if (ev.HasData) {
                            info.AddEvent(ev);
                            if (ev.EndTime < lastChangeTime)
                                lastChangeTime = ev.EndTime;
                        }
                    }
                }
                // The wait runs until the earliest programme among those listed ends, plus one
                // second so the next query sees the following programme. If no service has a
                // current programme, lastChangeTime stays MaxValue and the unchecked cast gives a
                // negative time, which PushInfoQuery waits as one minute.
                sleepTime = (int)(lastChangeTime - now).TotalMilliseconds + 1000;

                return info;
            } catch (Exception ex) {
                ErrorTrap.LogException(ex);

                // On any failure the error is logged, no info is returned and the next attempt
                // comes after one minute.
                sleepTime = 60000;
                return null;
            }
        }

        #endregion
    }
}
