/*
 * A list box that shows recording entries read from a data access object, narrowed by a filter and
 * ordered by an optional sorter. It leaves out the file the live player is recording right now.
 * SetDataAccess must run before any refresh, because getFilteredRecordItems uses both the app and
 * the data access object. Each refresh rebuilds Items and the parallel curRecords_ array together.
 * It tries to keep the previous selection by matching file path, then calls VisibleSelection. The
 * checkbox helpers walk Items to report which rows are checked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Record
{
    /// <summary>
    /// 录画一覧コントロール
    /// </summary>
    internal class RecordList : PSListBox
    {
        /// <summary>
        /// IDTVApp
        /// </summary>
        private IDTVApp app_;

        /// <summary>
        /// 录画一覧设定时に使用する录画データ取得クラス
        /// </summary>
        private daldenia.PSXDTV.DTV.DTVDataAccess dataAccess_;

        /// <summary>
        /// 録画一覧のソート条件
        /// </summary>
        private IRecordSorter recordSorter_;

        /// <summary>
        /// 录画データとリスト表示を対応させる为の录画データ配列
        /// nullの场合は录画データなし
        /// </summary>
        private RecordData[] curRecords_;

        /// <summary>
        /// 录画一覧の絞り込み搜索条件
        /// </summary>
        private RecordFilter recordFilter_ = new RecordAllFilter();

        #region - コンストラクタ -

        /// <summary>
        /// RecordList 本体
        /// </summary>
        public RecordList()
            : base()
        {
        }

        #endregion

        #region - DataAccess -

        /// <summary>
        /// 録画一覧データのデータを取得するクラスを设定します
        /// </summary>
        /// <param name="app"></param>
        /// <param name="dataAccess"></param>
        internal void SetDataAccess(IDTVApp app, daldenia.PSXDTV.DTV.DTVDataAccess dataAccess)
        {
            // Only stores the references and does not refresh anything. ResetRecordList and
            // SetRecordFilter read both values through getFilteredRecordItems, so this call must
            // come before them.
            app_ = app;
            dataAccess_ = dataAccess;
        }

        #endregion

        #region - 录画一覧ソート条件 -

        /// <summary>
        /// 現在の録画一覧ソート条件
        /// </summary>
        internal IRecordSorter RecordSorter
        {
            get { return recordSorter_; }
        }

        /// <summary>
        /// 录画一覧のソート条件を設定します
        /// </summary>
        /// <param name="sorter"></param>
        /// <param name="resetRecords"></param>
        internal void SetRecordSorter(IRecordSorter sorter, bool resetRecords)
        {
            // With resetRecords false, the rows already shown keep their order until the next
            // reset. The sorter is later cast to IComparer<RecordListItemData>, so an object that
            // does not implement that interface makes the cast throw InvalidCastException.
            recordSorter_ = sorter;

            if (resetRecords)
            {
                ResetRecordList();
            }
        }

        #endregion

        #region - 录画一覧搜索条件 -

        /// <summary>
        /// 录画一覧の表示条件
        /// </summary>
        internal RecordFilter RecordFilter
        {
            get { return recordFilter_; }
        }

        /// <summary>
        /// 録画一覧の搜索条件を设定する
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="resetRecords"></param>
        internal bool SetRecordFilter(RecordFilter filter, bool resetRecords)
        {
            // The candidate filter is tried before it is adopted. If no record matches,
            // recordFilter_ stays as it was, the list is not touched and the method returns false.
            List<RecordListItemData> recordItems = getFilteredRecordItems(filter);
            if (recordItems.Count > 0)
            {
                recordFilter_ = filter;

                if (!resetRecords)
                {
                    return true;
                }

                // The current selection is captured before Items is cleared, so resetRecordList
                // can find the same recording again in the rebuilt list.
                RecordListItemData curItem = SelectedItem;
                RecordData curRecord = (curItem != null ? curItem.RecordData : null);
                // recordItems is already known to be non-empty here, so resetRecordList returns
                // true.
                if (resetRecordList(recordItems, curRecord))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 今选択されている录画情报(表示)を取得します
        /// </summary>
        /// <returns></returns>
        internal new RecordListItemData SelectedItem
        {
            get
            {
                // The as cast yields null both when nothing is selected and when the selected
                // entry is not a RecordListItemData.
                return base.SelectedItem as RecordListItemData;
            }
        }

        /// <summary>
        /// 指定された位置の录画一覧を更新します
        /// </summary>
        /// <param name="idx"></param>
        internal bool ResetRecordListWithIndex(int idx)
        {
            RecordData curSelectRecord = null;
            // An index outside Items leaves curSelectRecord null, so the rebuilt list selects its
            // first row.
            if (0 <= idx && idx < Items.Count)
            {
                RecordListItemData rec = (RecordListItemData)Items[idx];
                curSelectRecord = rec.RecordData;
            }

            return ResetRecordList(curSelectRecord);
        }

        /// <summary>
        /// 录画一覧列表を更新します
        /// </summary>
        internal bool ResetRecordList()
        {
            RecordListItemData curItem = SelectedItem;
            return ResetRecordList(curItem != null ? curItem.RecordData : null);
        }

        /// <summary>
        /// 录画一覧列表を更新します
        /// </summary>
        /// <param name="selRecord"></param>
        internal bool ResetRecordList(RecordData selRecord)
        {
            // The record source is queried again on every call, so newly added or removed
            // recordings appear here.
            List<RecordListItemData> recordItems = getFilteredRecordItems(recordFilter_);
            return resetRecordList(recordItems, selRecord);
        }

        /// <summary>
        /// 录画一覧列表を更新します
        /// </summary>
        /// <param name="recordItems"></param>
        /// <param name="selRecord"></param>
        private bool resetRecordList(List<RecordListItemData> recordItems, RecordData selRecord)
        {
            try
            {
                // Stays 0 when no row matches the previous selection, which selects the first row.
                int selected = 0;

                // BeginUpdate is paired with EndUpdate in the finally block, so drawing resumes
                // even if sorting or adding throws.
                BeginUpdate();
                Items.Clear();

                if (recordItems.Count == 0)
                {
                    // null, not an empty array, marks an empty list, and the Records property
                    // passes that null on to its callers.
                    curRecords_ = null;
                }
                else
                {
                    SelectedItemIndex = 0;

                    // The previous selection is matched by FilePath rather than by reference, so
                    // it is found again even though the list items are newly created wrappers.
                    string selRecordFilePath = (selRecord != null ? selRecord.FilePath : "");
                    List<daldenia.PSXDTV.DTV.RecordData> records = new List<daldenia.PSXDTV.DTV.RecordData>();

                    if (recordSorter_ != null)
                    {
                        // The list is sorted in place before it is copied, so Items and
                        // curRecords_ end up in the same order.
                        recordItems.Sort((IComparer<RecordListItemData>)recordSorter_);
                    }

                    for (int i = 0; i < recordItems.Count; i++)
                    {
                        Items.Add(recordItems[i]);
                        records.Add(recordItems[i].RecordData);

                        // No break here, so if several rows share the path the last one wins. For
                        // example, with paths A, B, A and A selected, selected becomes 2.
                        if (recordItems[i].RecordData.FilePath == selRecordFilePath)
                        {
                            selected = i;
                        }
                    }

                    // Index i of curRecords_ holds the RecordData of row i in Items.
                    curRecords_ = records.ToArray();
                }

                if (recordItems.Count > 0)
                {
                    SelectedItemIndex = selected;
                }
            }
            finally
            {
                EndUpdate();
            }
            // This runs only after the try block completes, so it is skipped when an exception
            // escapes.
            VisibleSelection();

            // True exactly when at least one row is shown.
            return recordItems.Count > 0;
        }

        /// <summary>
        /// 现在の録画一覧設定から条件に合致する録画データを取得します
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private List<RecordListItemData> getFilteredRecordItems(RecordFilter filter)
        {
            daldenia.PSXDTV.DTV.RecordData[] source = dataAccess_.GetRecordList();
            // The source length is the upper bound on the result, so it serves as the initial
            // capacity.
            List<RecordListItemData> items = new List<RecordListItemData>(source.Length);
            TVLivePlayer player = app_.GetTVLivePlayer(false);

            daldenia.PSXDTV.DTV.RecordData recordingData = null;
            // Only while the player reports a recording mode is its LastRecordData treated as the
            // file in progress. That file is excluded by path in the loop below.
            if (player.RecordingMode != RecordingMode.None)
            {
                recordingData = player.LastRecordData;
            }

            foreach (daldenia.PSXDTV.DTV.RecordData record in source)
            {
                // 录画中は列表示しない
                if (recordingData == null || recordingData.FilePath != record.FilePath)
                {
                    // 絞り込み条件に合致する录画データのみ列表示する
                    if (filter.IsListup(record))
                    {
                        items.Add(new RecordListItemData(record));
                    }
                }
            }

            return items;
        }

        #endregion

        #region - チェックボックス -

        /// <summary>
        /// Get録画一覧列表の录画データ配列
        /// </summary>
        internal ReadOnlyCollection<RecordData> Records
        {
            get
            {
                // Callers must expect null rather than an empty collection when no rows are shown.
                if (curRecords_ == null)
                {
                    return null;
                }
                // A new read-only wrapper over the current array is made on each access.
                return new ReadOnlyCollection<RecordData>(curRecords_);
            }
        }

        /// <summary>
        /// チェック状態にされている录画データを返します
        /// </summary>
        /// <returns></returns>
        internal List<RecordListItemData> GetCheckedItems()
        {
            List<RecordListItemData> items = new List<RecordListItemData>();

            // Entries that are not RecordListItemData are skipped. Checked rows come back in
            // display order.
            foreach (object o in Items)
            {
                RecordListItemData data = o as RecordListItemData;
                if (data != null)
                {
                    if (data.Checked)
                    {
                        items.Add(data);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// チェック状態にされている录画データを返します
        /// </summary>
        /// <returns></returns>
        internal List<RecordData> GetCheckedRecords()
        {
            List<RecordData> records = new List<RecordData>();

            foreach (object o in Items)
            {
                RecordListItemData data = o as RecordListItemData;
                if (data != null)
                {
                    if (data.Checked)
                    {
                        // Same walk as GetCheckedItems, but this returns the underlying RecordData
                        // of each checked row.
                        records.Add(data.RecordData);
                    }
                }
            }

            return records;
        }

        /// <summary>
        /// チェック状態になっている数を返します
        /// </summary>
        internal int CheckedItemCount
        {
            get
            {
                // Counts in a single pass without building a list, using a direct cast on every
                // item.
                int checkedItems = 0;

                foreach (object o in Items)
                {
                    RecordListItemData data = (RecordListItemData)o;
                    if (data.Checked)
                    {
                        checkedItems++;
                    }
                }

                return checkedItems;
            }
        }

        #endregion
    }
}
