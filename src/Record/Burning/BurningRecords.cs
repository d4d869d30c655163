/*
 * Stores a record list: SetRecords snapshots the sequence into an array, and Records returns a
 * fresh array copy, starting empty.
 */
using System.Collections.Generic;
using daldenia.PSXDTV.DTV;
using System.Linq;

namespace daldenia.PSXDTV.Record.Burning
{
	class BurningRecords
	{
		RecordData[] records_ = new RecordData[0];

		internal BurningRecords()
		{
		}

		internal void SetRecords(IEnumerable<RecordData> records)
		{
			records_ = records.ToArray();
		}

		internal RecordData[] Records
		{
			get
			{
				return (RecordData[])records_.Clone();
			}
		}
	}
}
