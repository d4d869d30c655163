using System;

namespace daldenia.PSXDTV.Reserve
{

    /// <summary>
    /// Type of Reserve Colmuns.<br></br>
    /// Result of ".ToString()" must be same as Resource Strings.
    /// </summary>
    internal enum ReserveColumnType
    {
        /// <summary>
        /// Names must match resource string keys, so renaming a member breaks its column title.
        /// </summary>
        RepeatType = 0,

        RecordDate,

        Time,

        Broadcaster,

        Title
    }
}
