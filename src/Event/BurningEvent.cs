using System;

using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.Event
{
    /// <summary>
    /// Reason to Burning Interrupted
    /// </summary>
    internal enum BurningInterruptReson
    {
        /// <summary>
        /// Why burning stopped before all content fit on the current disc.
        /// </summary>
        DiscFull,
        SplitPoint,
        OriginalPlayitemMax,
        UserDefinedPlayitemMax,
        TotalPlayitemMaxOnDisc
    }

    /// <summary>
    /// State of Burning Progress.
    /// </summary>
    internal enum BurningProgressState
    {
        /// <summary>
        /// Steps reported while a burn is in progress.
        /// </summary>
        PhysicalFormat,
        LogicalFormat,
        Reopen,
        Burning,
        Blank,
        Close
    }

}
