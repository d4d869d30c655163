/*
 * The page shown when initial setup fails. On entry it uses the pager to disable the back button,
 * enables the next button labelled as exit, and marks the exec's result as Failed. SetErrorMessage
 * fills the message label.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;

namespace daldenia.PSXDTV.InitSettings
{
    internal partial class ErrorPage : PSSettingPage
    {
        private InitialSettingExec exec_;

        private InitialSettingPager pager_;

        /// <summary>
        /// This constructor leaves exec_ and pager_ null, so EnterPage only works on instances
        /// built with the two-argument constructor.
        /// </summary>
        public ErrorPage()
        {
            InitializeComponent();
        }

        public ErrorPage(InitialSettingExec exec, InitialSettingPager pager)
        {
            InitializeComponent();
            exec_ = exec;
            pager_ = pager;
        }

        /// <summary>
        /// ページへ入った際に呼び出されます。
        /// </summary>
        public override void EnterPage(EnterPageEventArgs args)
        {
            pager_.SetObjectState(PageObjectType.BackButton, false);
            pager_.SetObjectState(PageObjectType.NextButton, true);
            pager_.SetObjectText(PageObjectType.NextButton, Properties.Resources.InitStgErr_Exit);

            exec_.SettingResult = SettingResult.Failed;
        }

        /// <summary>
        /// エラーメッセージを追加する
        /// </summary>
        /// <param name="msg">エラーメッセージ</param>
        public void SetErrorMessage(string msg)
        {
            errMsgLabel.Text = msg;
        }
    }
}
