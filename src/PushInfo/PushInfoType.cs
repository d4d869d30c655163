namespace daldenia.PSXDTV.PushInfo
{
    /// <summary>
    /// Represents the information type that PushInfoProvider holds.<br></br>
    /// The count of theses types also represents the number of member objects being held.<br></br>
    /// </summary>
    internal enum PushInfoType
    {
        /// <summary>
        /// -1 keeps None out of the counted range, so it never takes a member slot.
        /// </summary>
        None = -1,

        LiveProgram = 0,

        /// <summary>
        /// Add new types before NumQueryTypes so the count stays right.
        /// </summary>
        LatestRecord,

        /// <summary>
        /// Indicates the total number of PushInfoType
        /// </summary>
        NumQueryTypes
    }
}
