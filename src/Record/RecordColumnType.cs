using System;

namespace daldenia.PSXDTV.Record
{

    /// <summary>
    /// Type of Record Colmuns.<br></br>
    /// Result of ".ToString()" must be same as Resource Strings.
    /// </summary>
    internal enum RecordColumnType
    {
        /// <summary>
        /// Names must match resource string keys, so renaming a member breaks its column title.
        /// </summary>
        RecordDate = 0,
        Start,
        Broadcaster,
        Genre,
        Title
    }
}
