/*
 * Wraps the SDK's PxBurningPlayer so that every call goes through a MarshalExecuter bound to a
 * single MarshalThread created for the MTA apartment. The outer Initialize and Dispose pass the
 * names of the private initialize and dispose methods to that executer. initialize builds six
 * nested wrappers, one per SDK interface, each with its own executer on the same thread. Each
 * wrapper method packs its arguments into an object array, calls ExecuteMethod with the member
 * name and casts the boxed result back. Initialize must come first: before it the getters return
 * null, and a second call throws InvalidOperationException.
 */
using System;
using System.Threading;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Player;

namespace daldenia.PSXDTV.Record.Burning
{
    internal class BurningPlayerCW : IDisposable
    {
        public BurningPlayerCW()
        {
            // Created first because the outer executer and every wrapper built later share this
            // one thread.
            marshalThread_ = new MarshalThread(ApartmentState.MTA);
            // This executer targets the outer object itself, so the strings passed to it name its
            // private methods. Renaming initialize or dispose breaks these calls without a compile
            // error.
            marshalExec_ = new MarshalExecuter(marshalThread_, this);
        }

        public void Initialize(
            BURNING_FORMAT format,
            DTVEventHandler callback,
            byte[] authenticationInfo
        ) {
            // Arguments follow the private initialize parameter order: format, callback, then
            // authenticationInfo.
            marshalExec_.ExecuteMethod(
                "initialize",
                new object[] {
                    format,
                    callback,
                    authenticationInfo,
                }
            );
        }

        /// <summary>
        /// The player is released through the executer first, while the thread it is handed to
        /// still exists. The thread is then disposed whether or not Initialize ran.
        /// </summary>
        public void Dispose()
        {
            if (burningPlayer_ != null)
            {
                marshalExec_.ExecuteMethod("dispose", new object[0]);
            }
            marshalThread_.Dispose();
        }

        /// <summary>
        /// This getter and the others return the wrapper built by initialize, or null before
        /// Initialize; none of them goes through the executer.
        /// </summary>
        public IBurning GetIBurning()
        {
            return burning_;
        }

        public IBurningInfo GetIBurningInfo()
        {
            return burningInfo_;
        }

        public IDiscInfo GetIDiscInfo()
        {
            return discInfo_;
        }

        public IDriveInfo GetIDriveInfo()
        {
            return driveInfo_;
        }

        public IPlayList GetIPlayList()
        {
            return playList_;
        }

        public IRecordInfo GetIRecordInfo()
        {
            return recordInfo_;
        }

        // -- private -- //

        private void initialize(
            BURNING_FORMAT format,
            DTVEventHandler callback,
            byte[] authenticationInfo
        ) {
            // A second Initialize throws here, leaving the existing player and wrappers in place.
            if (burningPlayer_ != null) {
                throw new InvalidOperationException();
            }
            burningPlayer_ = PxBurningPlayer.Initialize(format, callback, authenticationInfo);

            // Each wrapper receives the shared marshal thread and the interface object taken from
            // the player. Calls on a wrapper then go through an executer on that thread instead of
            // reaching the SDK object directly.
            burning_ = new BurningCW(marshalThread_, burningPlayer_.GetIBurning());
            burningInfo_ = new BurningInfoCW(marshalThread_, burningPlayer_.GetIBurningInfo());
            discInfo_ = new DiscInfoCW(marshalThread_, burningPlayer_.GetIDiscInfo());
            driveInfo_ = new DriveInfoCW(marshalThread_, burningPlayer_.GetIDriveInfo());
            playList_ = new PlayListCW(marshalThread_, burningPlayer_.GetIPlayList());
            recordInfo_ = new RecordInfoCW(marshalThread_, burningPlayer_.GetIRecordInfo());
        }

        private void dispose()
        {
            // Clearing the field lets a later public Dispose skip the marshalled call.
            if (burningPlayer_ != null)
            {
                burningPlayer_.Dispose();
                burningPlayer_ = null;
            }
        }

        /// <summary>
        /// Disposed last in Dispose, after any marshalled cleanup.
        /// </summary>
        private MarshalThread marshalThread_;
        private MarshalExecuter marshalExec_;
        /// <summary>
        /// Null until initialize succeeds and again after dispose. The public Dispose checks it to
        /// decide whether a marshalled dispose is needed.
        /// </summary>
        private PxBurningPlayer burningPlayer_;
        private BurningCW burning_;
        private BurningInfoCW burningInfo_;
        private DiscInfoCW discInfo_;
        private DriveInfoCW driveInfo_;
        private PlayListCW playList_;
        private RecordInfoCW recordInfo_;

        // -- class BurningCW -- //
        private class BurningCW : IBurning
        {
            private MarshalExecuter marshalExec_;

            public BurningCW(MarshalThread marshalThread, IBurning burning)
            {
                // The executer is given typeof(IBurning) and the SDK object, so each string below
                // must be the name of an IBurning member.
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IBurning), burning);
            }

            #region BurningCW メンバ

            /// <summary>
            /// Every method here follows one shape. Arguments go into an object array in parameter
            /// order, the member name is passed as a string, and the boxed result is cast back to
            /// the declared return type.
            /// </summary>
            public int AbortBurning()
            {
                return (int)marshalExec_.ExecuteMethod("AbortBurning", new object[0]);
            }

            public int CloseDisc()
            {
                return (int)marshalExec_.ExecuteMethod("CloseDisc", new object[0]);
            }

            public int Eject()
            {
                return (int)marshalExec_.ExecuteMethod("Eject", new object[0]);
            }

            public int FinishBurning()
            {
                return (int)marshalExec_.ExecuteMethod("FinishBurning", new object[0]);
            }

            public TimeSpan GetEstimatedBurningTime(string fileName)
            {
                // The result is unboxed as TimeSpan, so the call must return exactly that type or
                // the cast throws.
                return (TimeSpan)marshalExec_.ExecuteMethod("GetEstimatedBurningTime", new object[] { fileName });
            }

            public int InitializeBurning(string fileName)
            {
                return (int)marshalExec_.ExecuteMethod("InitializeBurning", new object[] { fileName });
            }

            public int NotifySuspendEvent()
            {
                return (int)marshalExec_.ExecuteMethod("NotifySuspendEvent", new object[0]);
            }

            public int ResumeBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen)
            {
                return (int)marshalExec_.ExecuteMethod("ResumeBurning", new object[] { eraseDisc, ejectDisc, leaveDiscOpen });
            }

            public int SetAudioStream(byte componentTag, DUAL_MONO dualMono)
            {
                // componentTag stays a byte when boxed, so the call receives the argument types
                // this signature declares.
                return (int)marshalExec_.ExecuteMethod("SetAudioStream", new object[] { componentTag, dualMono });
            }

            public int SetBitrate(int rate)
            {
                return (int)marshalExec_.ExecuteMethod("SetBitrate", new object[] { rate });
            }

            public int SetSplitPoint(long splitPoint)
            {
                return (int)marshalExec_.ExecuteMethod("SetSplitPoint", new object[] { splitPoint });
            }

            public int StartBurning(bool eraseDisc, bool ejectDisc, bool leaveDiscOpen)
            {
                return (int)marshalExec_.ExecuteMethod("StartBurning", new object[] { eraseDisc, ejectDisc, leaveDiscOpen });
            }

            #endregion
        }

        // -- class BurningInfoCW -- //
        private class BurningInfoCW : IBurningInfo
        {
            private MarshalExecuter marshalExec_;

            public BurningInfoCW(MarshalThread marshalThread, IBurningInfo burningInfo)
            {
                // Same pattern as BurningCW, keyed to IBurningInfo; all three calls take no
                // arguments and return a long.
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IBurningInfo), burningInfo);
            }

            #region BurningInfoCW メンバ

            public long GetEstimatedOutputSize()
            {
                return (long)marshalExec_.ExecuteMethod("GetEstimatedOutputSize", new object[0]);
            }

            public long GetPosition()
            {
                return (long)marshalExec_.ExecuteMethod("GetPosition", new object[0]);
            }

            public long GetSourceFileSize()
            {
                return (long)marshalExec_.ExecuteMethod("GetSourceFileSize", new object[0]);
            }

            #endregion
        }

        // -- class DiscInfoCW -- //
        private class DiscInfoCW : IDiscInfo
        {
            private MarshalExecuter marshalExec_;

            public DiscInfoCW(MarshalThread marshalThread, IDiscInfo discInfo)
            {
                // Bound to IDiscInfo; every member except GetDiscTitle is forwarded by name.
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IDiscInfo), discInfo);
            }

            #region DiscInfoCW メンバ

            public DiscInfo GetDiscInfo()
            {
                return (DiscInfo)marshalExec_.ExecuteMethod("GetDiscInfo", new object[0]);
            }

            public int GetDiscTitle(out byte[] titleASCII, out STRING_CODE code, out byte[] title)
            {
                // GetDiscTitle has out parameters and is not forwarded. Any caller gets
                // NotSupportedException, and the outputs are never assigned.
                throw new NotSupportedException();
            }

            public ExDiscInfo GetExDiscInfo()
            {
                return (ExDiscInfo)marshalExec_.ExecuteMethod("GetExDiscInfo", new object[0]);
            }

            public bool GetExtendedFileEntry(string path)
            {
                return (bool)marshalExec_.ExecuteMethod("GetExtendedFileEntry", new object[] { path });
            }

            public FormatStatus GetFormatStatus()
            {
                return (FormatStatus)marshalExec_.ExecuteMethod("GetFormatStatus", new object[0]);
            }

            public long GetFreeDiscSpace()
            {
                return (long)marshalExec_.ExecuteMethod("GetFreeDiscSpace", new object[0]);
            }

            public int GetMaxWritingSpeed()
            {
                return (int)marshalExec_.ExecuteMethod("GetMaxWritingSpeed", new object[0]);
            }

            public int GetNumOfChapters()
            {
                return (int)marshalExec_.ExecuteMethod("GetNumOfChapters", new object[0]);
            }

            public int GetNumOfPlayItems()
            {
                return (int)marshalExec_.ExecuteMethod("GetNumOfPlayItems", new object[0]);
            }

            public int GetNumOfPlayLists()
            {
                return (int)marshalExec_.ExecuteMethod("GetNumOfPlayLists", new object[0]);
            }

            public long GetTotalDiscSpace()
            {
                return (long)marshalExec_.ExecuteMethod("GetTotalDiscSpace", new object[0]);
            }

            public int SetDiscTitle(byte[] titleASCII, STRING_CODE code, byte[] title)
            {
                // The two byte arrays and the string code are passed through unchanged, in
                // parameter order.
                return (int)marshalExec_.ExecuteMethod("SetDiscTitle", new object[] { titleASCII, code, title });
            }

            #endregion
        }

        // -- class DriveInfoCW -- //
        private class DriveInfoCW : IDriveInfo
        {
            private MarshalExecuter marshalExec_;

            public DriveInfoCW(MarshalThread marshalThread, IDriveInfo driveInfo)
            {
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IDriveInfo), driveInfo);
            }

            #region DriveInfoCW メンバ

            public int DownloadKeyPatch(KEY_TYPE type)
            {
                return (int)marshalExec_.ExecuteMethod("DownloadKeyPatch", new object[] { type });
            }

            /// <summary>
            /// index is boxed as an int and the result is cast to string, so a null result comes
            /// back as null.
            /// </summary>
            public string GetDriveName(int index)
            {
                return (string)marshalExec_.ExecuteMethod("GetDriveName", new object[] { index });
            }

            public KEY_STATUS GetKeyStatus(KEY_TYPE type)
            {
                return (KEY_STATUS)marshalExec_.ExecuteMethod("GetKeyStatus", new object[] { type });
            }

            public int GetNumOfDrives()
            {
                return (int)marshalExec_.ExecuteMethod("GetNumOfDrives", new object[0]);
            }

            public int SelectDrive(int index)
            {
                return (int)marshalExec_.ExecuteMethod("SelectDrive", new object[] { index });
            }

            public int SetProxyAuthInfo(string userID, string password)
            {
                // The user ID and password are forwarded in that order, with no check here.
                return (int)marshalExec_.ExecuteMethod("SetProxyAuthInfo", new object[] { userID, password });
            }

            #endregion
        }

        // -- class PlayListCW -- //
        private class PlayListCW : IPlayList
        {
            private MarshalExecuter marshalExec_;

            public PlayListCW(MarshalThread marshalThread, IPlayList playList)
            {
                // Bound to IPlayList. SetOriginalPlayList has two overloads that send the same
                // member name and differ only in argument count: four, or five with cutItemList.
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IPlayList), playList);
            }

            #region PlayListCW メンバ

            public int SetOriginalPlayList(byte[] titleASCII, STRING_CODE code, byte[] title, long[] chapterList)
            {
                return (int)marshalExec_.ExecuteMethod("SetOriginalPlayList", new object[] { titleASCII, code, title, chapterList });
            }

            public int SetOriginalPlayList(byte[] titleASCII, STRING_CODE code, byte[] title, long[] chapterList, CutItem[] cutItemList)
            {
                return (int)marshalExec_.ExecuteMethod("SetOriginalPlayList", new object[] { titleASCII, code, title, chapterList, cutItemList });
            }

            public int SetUserDefinedPlayList(byte[] titleASCII, STRING_CODE code, byte[] title, long[] chapterList, PlayItem[] playItemList)
            {
                // playItemList comes fifth, after the chapter list, matching the parameter order.
                return (int)marshalExec_.ExecuteMethod("SetUserDefinedPlayList", new object[] { titleASCII, code, title, chapterList, playItemList });
            }

            #endregion
        }

        // -- RecordInfoCW -- //
        private class RecordInfoCW : IRecordInfo
        {
            private MarshalExecuter marshalExec_;

            public RecordInfoCW(MarshalThread marshalThread, IRecordInfo recordInfo)
            {
                // Bound to IRecordInfo. Three GetRecordList overloads send the same name, with
                // zero, one and nine arguments.
                marshalExec_ = new MarshalExecuter(marshalThread, typeof(IRecordInfo), recordInfo);
            }

            #region RecordInfoCW メンバ

            public int DeleteRecordFile(string fileName)
            {
                return (int)marshalExec_.ExecuteMethod("DeleteRecordFile", new object[] { fileName });
            }

            public int GetCopyCount(string fileName)
            {
                return (int)marshalExec_.ExecuteMethod("GetCopyCount", new object[] { fileName });
            }

            public RecordInfo GetRecordInfo(string fileName)
            {
                return (RecordInfo)marshalExec_.ExecuteMethod("GetRecordInfo", new object[] { fileName });
            }

            public RecordInfo[] GetRecordList()
            {
                return (RecordInfo[])marshalExec_.ExecuteMethod("GetRecordList", new object[0]);
            }

            public RecordInfo[] GetRecordList(SORT sort)
            {
                return (RecordInfo[])marshalExec_.ExecuteMethod("GetRecordList", new object[] { sort });
            }

            public RecordInfo[] GetRecordList(
                string freeWord,
                byte largeGenreCode,
                byte middleGenreCode,
                BROADCAST broadcast,
                SERVICE_TYPE type,
                byte freeCAMode,
                DateTime startTime,
                DateTime endTime,
                SORT sort)
            {
                // The nine filter values are packed in parameter order, from freeWord to sort;
                // moving one would change which argument the SDK call receives.
                return (RecordInfo[])marshalExec_.ExecuteMethod("GetRecordList", new object[] { freeWord, largeGenreCode, middleGenreCode, broadcast, type, freeCAMode, startTime, endTime, sort });
            }

            public int ProtectRecordFile(string fileName, bool protection)
            {
                // The protection flag follows the file name, as in the signature.
                return (int)marshalExec_.ExecuteMethod("ProtectRecordFile", new object[] { fileName, protection });
            }

            public int SetTitle(string fileName, string title)
            {
                return (int)marshalExec_.ExecuteMethod("SetTitle", new object[] { fileName, title });
            }

            #endregion
        }
    }
}
