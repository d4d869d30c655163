/*
 * A start and end time pair whose duration is End minus Start.
 */
using System;

namespace daldenia.PSXDTV.EPG
{
	struct DateTimeRange
	{
		public DateTime Start;
		public DateTime End;

		public TimeSpan Duration
		{
			get
			{
				return End - Start;
			}
		}
	}
}
