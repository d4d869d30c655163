/*
 * Runs at most one push-info query at a time, chosen by type, and relays its updates to
 * PushInfoUpdated subscribers. StartQuery stops any previous query, builds a live-program or
 * latest-record query and passes it the private pushInfoUpdated callback. That callback caches the
 * latest push info, which QuerySelected uses to resolve an index to an object that opens a live
 * view or plays a record. StopQuery clears this state and raises one update with null info.
 */
using System;

namespace daldenia.PSXDTV.PushInfo
{
    internal class PushInfoManager
    {
        IDTVApp app_;
        PushInfoQuery pushInfoQuery_;
        IPushInfo curPushInfo_;
        PushInfoType curQueryType_ = PushInfoType.None;

        public event PushInfoUpdateHandler PushInfoUpdated;
        
        internal PushInfoManager(IDTVApp app)
        {
            app_ = app;
        }

        internal bool Running
        {
            get
            {
                return pushInfoQuery_ != null && pushInfoQuery_.Running;
            }
        }
        
        internal void StartQuery(PushInfoType type)
        {
            // Asking for the type already running returns at once, so the cached push info is
            // kept.
            if (type == QueryType)
                return;

            StopQuery();
            curPushInfo_ = null;
            // Any type other than these two leaves pushInfoQuery_ null, so nothing starts and
            // QueryType stays None.
            switch (type)
            {
                case PushInfoType.LiveProgram:
                    pushInfoQuery_ = new LiveProgramPushInfoQuery(app_);
                    break;
                case PushInfoType.LatestRecord:
                    pushInfoQuery_ = new LatestRecordPushInfoQuery(app_);
                    break;
            }

            if (pushInfoQuery_ != null)
            {
                curQueryType_ = type;
                pushInfoQuery_.StartQuery(new PushInfoUpdateHandler(pushInfoUpdated));
            }
        }

        internal void StopQuery()
        {
            if (pushInfoQuery_ != null)
            {
                curPushInfo_ = null;
                curQueryType_ = PushInfoType.None;
                pushInfoQuery_.StopQuery();
                pushInfoQuery_ = null;

                // Subscribers get the null-info update only when a query was actually stopped.
                if (PushInfoUpdated != null)
                {
                    PushInfoUpdated.Invoke(this, new PushInfoUpdateArgs(null));
                }
            }
        }

        public void ReserveStopped()
        {
            // QueryType is LatestRecord only while a query is set, so this call always has a
            // target.
            if (QueryType == PushInfoType.LatestRecord)
            {
                pushInfoQuery_.ReserveStopped();
            }
        }
        
        internal void QuerySelected(int at)
        {
            try
            {
                // Until the first update arrives curPushInfo_ is null, so this throws and the
                // catch reports it.
                var obj = curPushInfo_.GetTargetObject(at);
                if (obj != null)
                {
                    switch (QueryType)
                    {
                        case PushInfoType.LiveProgram:
                            app_.OpenView(TVViewType.TvLive, obj);
                            break;
                        case PushInfoType.LatestRecord:
                            app_.PlayRecord(((RecordPlayParams)obj).Record);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                daldenia.Util.ErrorTrap.ExceptionMessage(ex);
            }
        }

        internal PushInfoType QueryType
        {
            get
            {
                return curQueryType_;
            }
        }

        internal IPushInfo CurrentPushInfo
        {
            get
            {
                return curPushInfo_;
            }
        }

        private void pushInfoUpdated(object sender, PushInfoUpdateArgs args)
        {
            // The info is cached before forwarding, so handlers that read CurrentPushInfo see the
            // new value.
            curPushInfo_ = args.PushInfo;
            if (PushInfoUpdated != null)
            {
                PushInfoUpdated.Invoke(this, args);
            }
        }
    }
}
