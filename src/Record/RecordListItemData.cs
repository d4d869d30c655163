/*
 * Pairs a RecordData with per-row list state: a check flag, a thumbnail, and whether that
 * thumbnail has already been requested.
 */
using System.Drawing;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.Record
{
    class RecordListItemData
    {
        public RecordData RecordData
        {
            get; private set;
        }

        public bool Checked { get; set; }

        public Image Image { get; set; }

        public bool ImageQueried { get; set; }

        internal RecordListItemData(RecordData rd)
        {
            this.RecordData = rd;
        }
    }
}
