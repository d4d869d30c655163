/*
 * Orders record list items by title, with ties broken by start time with the newest first. It
 * sorts ascending by default. Turning Ascending off negates the whole result, which also puts the
 * oldest first among equal titles.
 */
using System;
using System.Collections.Generic;

namespace daldenia.PSXDTV.Record
{
    /// <summary>
    /// 録画ソート順をタイトル名にするクラス
    /// </summary>
    class RecordTitleSorter : IRecordSorter
    {
        #region IRecordSorter メンバ

        /// <summary>
        /// ソートの種類
        /// </summary>
        public RecordSortType SortType
        {
            get { return RecordSortType.Title; }
        }

        /// <summary>
        /// ソート名称
        /// </summary>
        public string Name
        {
            get { return Properties.Resources.RecordSort_TitleName; }
        }

        /// <summary>
        /// 昇順ならtrue
        /// </summary>
        public bool Ascending { get; set; }

        #endregion

        internal RecordTitleSorter()
        {
            Ascending = true;
        }

        #region IComparer<RecordListItemData> メンバ

        public int Compare(RecordListItemData lhs, RecordListItemData rhs)
        {
            int result = lhs.RecordData.Title.CompareTo(rhs.RecordData.Title);
            if (result == 0)
            {
                // Comparing rhs to lhs puts later recordings first among equal titles when
                // ascending.
                result = rhs.RecordData.StartTime.CompareTo(lhs.RecordData.StartTime);
            }

            return (Ascending == true) ? result : -result;
        }

        #endregion
    }
}
