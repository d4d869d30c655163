/*
 * Orders record list items by start time, with the record's three-digit number as the tie-breaker.
 * It is descending by default, so the newest recordings come first. Turning Ascending on reverses
 * both keys together.
 */
using System;
using System.Collections.Generic;

namespace daldenia.PSXDTV.Record
{
    /// <summary>
    /// 録画ソート順を開始日時にするクラス
    /// </summary>
    class RecordStartTimeSorter : IRecordSorter
    {
        #region IRecordSorter メンバ

        /// <summary>
        /// ソートの種類
        /// </summary>
        public RecordSortType SortType
        {
            get { return RecordSortType.StartTime; }
        }

        /// <summary>
        /// ソート名称
        /// </summary>
        public string Name
        {
            get { return Properties.Resources.RecordSort_StartTime; }
        }

        /// <summary>
        /// 昇順ならtrue
        /// </summary>
        public bool Ascending { get; set; }

        #endregion

        internal RecordStartTimeSorter()
        {
            Ascending = false;
        }

        #region IComparer<RecordListItemData> メンバ

        public int Compare(RecordListItemData lhs, RecordListItemData rhs)
        {
            int result = lhs.RecordData.StartTime.CompareTo(rhs.RecordData.StartTime);
            if (result == 0)
            {
                result = lhs.RecordData.ThreeDigitNumber.CompareTo(rhs.RecordData.ThreeDigitNumber);
            }

            // When descending, equal start times are ordered by three-digit number from high to
            // low, because the negation also applies to the tie-break.
            return (Ascending == true) ? result : -result;
        }

        #endregion
    }
}
