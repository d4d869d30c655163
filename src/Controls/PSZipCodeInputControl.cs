using System.ComponentModel;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Controls
{
    /// <summary>
    /// Edit box for a postal code of seven digits, written without the hyphen.
    /// </summary>
    [ToolboxItem(false)]
    class PSZipCodeInputControl : PSEditBox
    {
        public PSZipCodeInputControl()
        {
            MaxLength = 7;
        }

        /// <summary>
        /// The code as typed; the page's exec checks its length and digits.
        /// </summary>
        [DefaultValue("")]
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
