using System;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Settings {
    /// <summary>
    /// ライセンス情報ダイアログ
    /// </summary>
    public partial class LicenseDialogNoDolby : daldenia.PSResourceLib.Controls.PSDialog {
        /// <summary>
        /// 新しいインスタンスを作成する
        /// </summary>
        public LicenseDialogNoDolby() {
            InitializeComponent();
            // Must follow InitializeComponent, which sets the label's designer text and a null
            // logo image; the assignments here replace both.
            this.copyrightsLabel.Text = Program.Copyrights;

            this.logoPictureBox.Image = Resources.AppLogo;
        }

        /// <summary>
        /// 「閉じる」ボタンがクリックされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeButton_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
