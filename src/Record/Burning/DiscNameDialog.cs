/*
 * A dialog for entering a disc name. OK and Cancel each set DialogResult and close the form, and
 * callers read the entered text from the public nameEdit field.
 */
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Record.Burning
{
    internal partial class DiscNameDialog : daldenia.PSResourceLib.Controls.PSDialog
    {
        public DiscNameDialog()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void DiscNameDialog_Load(object sender, System.EventArgs e)
        {

        }
    }
}
