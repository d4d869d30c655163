/*
 * A dialog offering three quality buttons mapped to bitrates: 9600 for high, 4800 for standard and
 * 2400 for long-duration. The caller may preset Bitrate to choose which button starts with focus.
 * A click stores that button's bitrate and closes the dialog with OK, after which the caller reads
 * Bitrate back.
 */
using System;
using System.Windows.Forms;

namespace daldenia.PSXDTV.Record.Burning
{
    /// <summary>
    /// 画質選択ダイアログ
    /// </summary>
    public partial class QualitySelectDialog : daldenia.PSResourceLib.Controls.PSDialog
    {
        /// <summary>
        /// 画質選択ダイアログのインスタンスを作成する
        /// </summary>
        public QualitySelectDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ビットレートを取得・設定する
        /// </summary>
        public int Bitrate
        {
            get;
            set;
        }

        protected override void OnShown(EventArgs e)
        {
            // Any other preset value leaves focus where the form puts it by default.
            switch (Bitrate)
            {
                case 9600:
                    highQualityButton.Focus();
                    break;
                case 2400:
                    lowQualityButton.Focus();
                    break;
                case 4800:
                    middleQualityButton.Focus();
                    break;
            }
            base.OnShown(e);
        }

        private void highQualityButton_Click(object sender, EventArgs e)
        {
            Bitrate = 9600;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void middleQualityButton_Click(object sender, EventArgs e)
        {
            Bitrate = 4800;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lowQualityButton_Click(object sender, EventArgs e)
        {
            Bitrate = 2400;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
