namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// Represents the type of the tuner.
	/// </summary>
	internal enum TunerType
	{
        /// <summary>
        /// Unknown type
        /// </summary>
		Unknown = 0,

        /// <summary>
        /// DTV tunner
        /// </summary>
		DTV = 1,

        /// <summary>
        /// Unreleased
        /// </summary>
		All = 2,
	}
}
