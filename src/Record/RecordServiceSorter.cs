/*
 * Orders record list items by their service's three-digit number, then by title, then by start
 * time with the newest first. It sorts ascending by default. Ascending flips the final result, so
 * turning it off also reverses the tie-breakers.
 */
using System;
using System.Collections.Generic;

namespace daldenia.PSXDTV.Record
{
    /// <summary>
    /// 録画ソート順をサービスにするクラス
    /// </summary>
    class RecordServiceSorter : IRecordSorter
    {
        #region IRecordSorter メンバ

        /// <summary>
        /// ソートの種類
        /// </summary>
        public RecordSortType SortType
        {
            get { return RecordSortType.TDN; }
        }

        /// <summary>
        /// ソート名称
        /// </summary>
        public string Name
        {
            get { return Properties.Resources.RecordSort_TDN; }
        }

        /// <summary>
        /// 昇順ならtrue
        /// </summary>
        public bool Ascending { get; set; }

        #endregion

        internal RecordServiceSorter()
        {
            Ascending = true;
        }

        #region IComparer<RecordListItemData> メンバ

        public int Compare(RecordListItemData lhs, RecordListItemData rhs)
        {
            int result = lhs.RecordData.Service.ThreeDigitNumber.CompareTo(rhs.RecordData.Service.ThreeDigitNumber);
            if (result == 0)
            {
                result = lhs.RecordData.Title.CompareTo(rhs.RecordData.Title);
                if (result == 0)
                {
                    // The operands are swapped here, so within the same service and title, later
                    // recordings sort first when ascending.
                    result = rhs.RecordData.StartTime.CompareTo(lhs.RecordData.StartTime);
                }
            }
            // Negating the result inverts every key at once, including the start-time tie-break.
            return (Ascending == true) ? result : -result;
        }

        #endregion
    }
}
