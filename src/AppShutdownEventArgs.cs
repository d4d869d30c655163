/*
 * Carries an application shutdown command together with the reason the app is closing. The Cancel
 * flag starts false, and a handler can set it to true.
 */
using System.Windows.Forms;
using daldenia.Util;
using daldenia.PSXDTV;
using daldenia.PSXDTV.PushInfo;
using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;


namespace daldenia.PSXDTV
{
    internal class AppShutdownEventArgs : PSCommandEventArgs
    {
        internal AppShutdownEventArgs(CloseReason closeReason)
        {
            Command = daldenia.PSResourceLib.PSCommands.ApplicationShutdown;
            CloseReason = closeReason;
            Cancel = false;
        }

        internal CloseReason CloseReason
        {
            get;
            private set;
        }

        internal bool Cancel
        {
            get;
            set;
        }
    }
}
