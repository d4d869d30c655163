/*
 * Holds an ordered list of recordings and treats them as one continuous timeline. Offsets from the
 * start of the group are mapped to a recording and a position within it. The last recording's
 * length comes from the linked TVLivePlayer: while it is still recording, the time elapsed since
 * its start is used instead of its stored Duration. Recording is a plain flag set by callers and
 * is not derived from the list.
 */
using System;
using System.Collections.Generic;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// 一連の録画グループを定義するクラス
    /// </summary>
    /// <remarks>非スレッドセーフ</remarks>
    internal class RecordGroup
    {
        /// <summary>
        /// TVLivePlayerのインスタンス
        /// </summary>
        private TVLivePlayer livePlayer_;

        /// <summary>
        /// 録画情報リスト
        /// </summary>
        private List<DTV.RecordData> records_ = new List<RecordData>();

        /// <summary>
        /// RecordGroupのインスタンスを生成する
        /// </summary>
        /// <param name="livePlayer">結びつけるTVLivePlayerのインスタンス</param>
        internal RecordGroup(TVLivePlayer livePlayer)
        {
            // TotalDuration and GetRecordIndex call IsRecording on this instance whenever the list
            // is non-empty, so it must not be null by then.
            livePlayer_ = livePlayer;
        }

        /// <summary>
        /// 録画情報リストから、RecordGroupを作成
        /// </summary>
        /// <param name="recs">録画情報のリスト</param>
        public void SetRecords(RecordData[] recs)
        {
            // The array is copied into a new list, so later changes to the caller's array do not
            // affect the group.
            records_ = new List<RecordData>(recs);
        }

        /// <summary>
        /// リストにRecordDataを追加する
        /// </summary>
        /// <param name="rd">追加するRecordDataのインスタンス</param>
        public void AddRecord(RecordData rd)
        {
            // Duplicates are not checked; if two entries share a FilePath, UpdateRecord replaces
            // only the first one.
            records_.Add(rd);
        }

        /// <summary>
        /// リスト内のRecordDataを更新する（ファイルパスが一致する録画情報を新情報で置き換える）
        /// </summary>
        /// <param name="newRecord">新情報</param>
        public void UpdateRecord(RecordData newRecord)
        {
            int index;
            // The path match is exact and case-sensitive. When nothing matches, the list is left
            // unchanged and the new record is not added.
            if ((index = records_.FindIndex(delegate(RecordData r) { return r.FilePath == newRecord.FilePath; })) != -1)
            {
                records_[index] = newRecord;
            }
        }
        
        /// <summary>
        /// リストの項目数を取得する
        /// </summary>
        public int Count
        {
            get { return records_.Count; }
        }

        /// <summary>
        /// 録画中のレコードが含まれているかどうか
        /// </summary>
        public bool Recording
        {
            get;
            set;
        }
        
        /// <summary>
        /// 合計時間
        /// </summary>
        public TimeSpan TotalDuration
        {
            get
            {
                TimeSpan sum = TimeSpan.Zero;
                if (records_.Count > 0)
                {
                    // Every recording except the last contributes its stored Duration.
                    for (int i = 0; i < records_.Count - 1; ++i)
                    {
                        sum += records_[i].Duration;
                    }

                    // 最後の録画だけは仮Durationが入っている可能性もあるので
                    // livePlayer_負託を行う
                    RecordData lastRecord = records_[records_.Count - 1];
                    // Example: durations of 30, 20 and 15 minutes, with the last still recording
                    // and started 10 minutes ago, give 30 + 20 + 10 = 60 minutes.
                    if (livePlayer_.IsRecording(lastRecord))
                    {
                        // 録画中
                        sum += DateTime.Now - lastRecord.StartTime;
                    }
                    else
                    {
                        // 録画終了
                        sum += lastRecord.Duration;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// 任意のインデックス番号の録画を取得する
        /// </summary>
        /// <param name="at">インデックス番号</param>
        /// <returns>RecordData</returns>
        public RecordData this[int at]
        {
            get { return GetRecord(at); }
        }

        /// <summary>
        /// 指定の録画がグループの先頭から何時間後に始まるかを取得する
        /// </summary>
        /// <param name="rd">対象の録画</param>
        /// <returns>先頭からのオフセット時間。見つからなければ0</returns>
        public TimeSpan GetRecordOffset(RecordData rd)
        {
            TimeSpan offset = TimeSpan.Zero;
            for (int i = 0; i < records_.Count; ++i)
            {
                // This comparison is case-sensitive, unlike the one in GetNextRecord. Example:
                // with durations of 30, 20 and 15 minutes, the third recording returns 50 minutes.
                // Only stored durations before the match are summed.
                if (String.Compare(rd.FilePath, records_[i].FilePath) == 0)
                {
                    return offset;
                }
                offset += records_[i].Duration;
            }
            // A recording that is not found also yields zero, which is the same value the first
            // recording gets.
            return TimeSpan.Zero;
        }

        /// <summary>
        /// 次の録画が取得できるか。取得できる場合は要素の参照が返される。
        /// </summary>
        /// <param name="rd">現在の録画</param>
        /// <returns></returns>
        public RecordData GetNextRecord(RecordData rd)
        {
            int index;
            // Matches paths ignoring case. Returns null when the recording is not found or is the
            // last one.
            if ((index = records_.FindIndex(r => String.Compare(r.FilePath, rd.FilePath, true) == 0)) != -1)
            {
                if (index < records_.Count - 1)
                {
                    return records_[index + 1];
                }
            }
            return null;
        }

        /// <summary>
        /// 任意のインデックス番号の録画を取得する
        /// </summary>
        /// <param name="at">インデックス番号</param>
        /// <returns>RecordData</returns>
        public RecordData GetRecord(int at)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the list
            // indexer.
            return records_[at];
        }

        /// <summary>
        /// 指定のタイムスパンまで進めた時の録画を取得する
        /// </summary>
        /// <param name="offset">時間ズレ</param>
        /// <param name="recordOffset">取得した録画での進行時間</param>
        /// <returns>取得した録画</returns>
        public RecordData GetRecord(TimeSpan offset, out TimeSpan recordOffset)
        {
            int index;
            // Returns null only when the group is empty, because GetRecordIndex returns -1 only in
            // that case.
            if ((index = GetRecordIndex(offset, out recordOffset)) != -1)
            {
                return records_[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 録画情報のインデックス
        /// </summary>
        /// <param name="offset">時間のズレ</param>
        /// <param name="recordOffset">求めた録画の中でのオフセット時間</param>
        /// <returns>時間からモノを求める</returns>
        public int GetRecordIndex(TimeSpan offset, out TimeSpan recordOffset)
        {
            // A negative offset is rejected before any lookup.
            if (offset < TimeSpan.Zero) throw new ArgumentException();

            if (records_.Count == 0)
            {
                recordOffset = TimeSpan.Zero;
                return -1;
            }

            // Each recording's stored Duration is subtracted until the offset falls inside one of
            // them. Example: with durations of 30, 20 and 15 and an offset of 45, the remaining 15
            // is less than 20, so the result is index 1 with recordOffset 15.
            for (int i = 0; i < records_.Count - 1; ++i)
            {
                RecordData cur = records_[i];
                if (offset < cur.Duration)
                {
                    recordOffset = offset;
                    return i;
                }
                offset -= cur.Duration;
            }

            // An offset past all earlier recordings always lands on the last one, whatever its
            // size.
            RecordData current = records_[records_.Count - 1];
                        
            TimeSpan duration;
            if (livePlayer_.IsRecording(current))
            {
                duration = DateTime.Now - current.StartTime;
            }
            else
            {
                duration = current.Duration;
            }

            // The position is clamped to the last recording's length. Example: with durations of
            // 30, 20 and 15 (not recording) and an offset of 70, the remaining 20 is clamped to
            // 15, giving index 2.
            recordOffset = (offset < duration) ? offset : duration;
            return records_.Count - 1;
        }
    }
}
