using System.Collections.Generic;

namespace daldenia.PSXDTV.Record
{

    /// <summary>
    /// Interface the record sorter must implements.
    /// </summary>
    internal interface IRecordSorter : IComparer<RecordListItemData>
    {
        /// <summary>
        /// The key this comparer sorts records by.
        /// </summary>
        RecordSortType SortType { get;}
        string Name { get;}

        /// <summary>
        /// Settable so one sorter can flip the order without a new instance.
        /// </summary>
        bool Ascending { get; set; }
    }
}
