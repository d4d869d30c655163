using System.Windows.Forms;

namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// Recieve event of Disc Burning.
    /// </summary>
    internal interface IDiscBurnEventReceiver
    {
        /// <summary>
        /// Called once when the burn ends, with its final outcome.
        /// </summary>
        void BurnCompleted(DiscBurnResult result);

        /// <summary>
        /// per is the percent done; msg describes the current status.
        /// </summary>
        void StatusChanged(DiscBurnStatus status, string msg, int per);

        /// <summary>
        /// Raised when the burner moves to another recording.
        /// </summary>
        void RecordChanged(DTV.RecordData rec);

        /// <summary>
        /// Shows Message of current work.
        /// </summary>
        /// <param name="title">Title of MessageBox.</param>
        /// <param name="msg">Message String.</param>
        /// <param name="buttons">buttons of MessageBox.</param>
        /// <param name="icon">icon of MessageBox.</param>
        /// <param name="defButton">Default invoke button.</param>
        /// <returns>Result value pressed by user.</returns>
        DialogResult ShowMessage(string title, string msg,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defButton);
    }
}
