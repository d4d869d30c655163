using Pixela.PxDTVSDK;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// State of IC Card in the DTV tuner.
    /// </summary>
    internal enum IcCardState
    {
        
        /// <summary>
        /// Values are explicit, so stored or compared numbers stay stable if members are reordered.
        /// </summary>
        Idle = 0,

        Available = 1,

        Unavailable = 2,

        Invalid = 3,
    }

}
