using System;
using System.Windows.Forms;

namespace daldenia.PSXDTV.InitSettings
{
    /// <summary>
    /// Result of Settings.
    /// </summary>
    internal enum SettingResult
    {
        /// <summary>
        /// State not completed wizard.
        /// </summary>
        NotCompleted,
        /// <summary>
        /// State completed wizard.
        /// </summary>
        Completed,
        /// <summary>
        /// Not used.
        /// </summary>
        Failed
    }

    /// <summary>
    /// Type of WizardPage Operation objects.
    /// </summary>
    internal enum PageObjectType
    {
        /// <summary>
        /// Wizard navigation buttons a settings page can refer to.
        /// </summary>
        BackButton,
        NextButton
    }
}
