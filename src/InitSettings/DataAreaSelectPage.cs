/*
 * Lets the user pick a data-broadcast area and enter a postal code, with both fields preloaded
 * from an InitialSettingExec. ValidateInput copies the choices back into that exec. When the page
 * was opened from the settings menu, it also writes them through the SettingExec at once. The
 * settings constructor chains to the wizard constructor with a null pager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSXDTV;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.Util;

namespace daldenia.PSXDTV.InitSettings
{
    //データ放送受信地域選択
    internal class DataAreaSelectPage : PSSettingPage
    {
        /// <summary>
        /// Font type shared by every label, the combo box and the postal-code input built in
        /// InitializeComponent.
        /// </summary>
        private const SpecialFontType PageFontType = (SpecialFontType)3;

        InitialSettingExec exec_ = null;
        InitialSettingPager pager_ = null;
        /// <summary>
        /// Non-null only when the page is built through the settings constructor; ValidateInput
        /// writes through it only in that case.
        /// </summary>
        Settings.SettingExec settingExec_ = null;

        private IContainer components = null;
        private PSLabel psLabel1;
        private PSLabel psLabel2;
        private PSLabel psLabel3;
        private PSComboBox dataAreaCombo;
        private PSZipCodeInputControl zipCodeInput;

        /// <summary>
        /// Builds the controls only, leaving exec_, pager_ and settingExec_ null.
        /// </summary>
        public DataAreaSelectPage()
        {
            this.InitializeComponent();
        }

        public DataAreaSelectPage(InitialSettingExec exec, InitialSettingPager pager) : base()
        {
            this.InitializeComponent();

            this.exec_ = exec;
            this.pager_ = pager;

            // Each map entry becomes a combo item with Value as its text and Key as its Tag; when
            // an entry's key equals the current DataAreaCode, Count - 1 is that item's index just
            // after Add (a match on the third entry selects index 2), and with no match the index
            // stays -1 from InitializeComponent.
            var areaDic = TVLib.DataAreaMap;
            foreach (var pair in areaDic)
            {
                this.dataAreaCombo.Items.Add(new PSComboBox.ComboBoxItemData(pair.Value, pair.Key));
                if (pair.Key == this.exec_.DataAreaCode)
                {
                    this.dataAreaCombo.SelectedItemIndex = this.dataAreaCombo.Items.Count - 1;
                }
            }

            this.zipCodeInput.Value = this.exec_.ZipCode;
        }

        /// <summary>
        /// The settings menu's form: the wizard's logic runs over a wizard exec on the same host,
        /// and what it accepts is written through the settings exec at once.
        /// </summary>
        public DataAreaSelectPage(Settings.SettingExec exec, Settings.SettingPager pager)
            : this(new InitialSettingExec(exec.SettingHost), null)
        {
            this.settingExec_ = exec;
        }

        /// <summary>The name the settings path shows.</summary>
        public static string PageName
        {
            get { return Properties.Resources.StgPage_DataBroadcast; }
        }

        public override void EnterPage(EnterPageEventArgs args)
        {
            // Focus goes to the combo only when no area is selected yet, since it is the field
            // that blocks moving forward.
            if (this.dataAreaCombo.SelectedItem == null)
            {
                this.dataAreaCombo.Focus();
            }
        }

        /// <summary>
        /// A missing area is rejected only when next is true, so going back with no area still
        /// stores the postal code; DataAreaCode is stored before the postal code is tried, so a
        /// rejected postal code leaves the new area in exec_.
        /// </summary>
        public override bool ValidateInput(bool next)
        {
            var item = this.dataAreaCombo.SelectedItem;
            if (next && item == null)
            {
                MessageDialog.Show(Properties.Resources.InitStg_NoTVAreaSelection,
                    Properties.Resources.AppName, MessageBoxIcon.Exclamation);
                this.dataAreaCombo.Focus();
                return false;
            }

            if (item != null)
            {
                this.exec_.DataAreaCode = (int)item.Tag;
            }

            // Any exception from reading or assigning the postal code is reported as an invalid
            // code and keeps the user on the page.
            try
            {
                this.exec_.ZipCode = this.zipCodeInput.Value;
                if (this.settingExec_ != null)
                {
                    // The postal code is written first, so if that assignment throws, the area
                    // code is not written to the settings exec.
                    this.settingExec_.ZipCode = this.exec_.ZipCode;
                    if (item != null) this.settingExec_.DataAreaCode = (int)item.Tag;
                }
            }
            catch (Exception)
            {
                MessageDialog.Show(Properties.Resources.InitStg_InvalidZipCode,
                    Properties.Resources.AppName, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.psLabel1 = new PSLabel();
            this.psLabel2 = new PSLabel();
            this.psLabel3 = new PSLabel();
            this.dataAreaCombo = new PSComboBox();
            this.zipCodeInput = new PSZipCodeInputControl();
            this.SuspendLayout();
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSFont(PageFontType, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel1.ForeColor = Color.White;
            this.psLabel1.Location = new Point(0, 0);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new Size(640, 32);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "データ放送で使用される情報を入力します";
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSFont(PageFontType, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel2.ForeColor = Color.White;
            this.psLabel2.Location = new Point(32, 160);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new Size(384, 32);
            this.psLabel2.TabIndex = 0;
            this.psLabel2.Text = "郵便番号を入力してください";
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new PSFont(PageFontType, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel3.ForeColor = Color.White;
            this.psLabel3.Location = new Point(32, 64);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new Size(384, 32);
            this.psLabel3.TabIndex = 0;
            this.psLabel3.Text = "利用地域を選択してください";
            this.psLabel3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dataAreaCombo
            // 
            this.dataAreaCombo.Font = new PSFont(PageFontType, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.dataAreaCombo.Location = new Point(96, 96);
            this.dataAreaCombo.Name = "dataAreaCombo";
            this.dataAreaCombo.Selectable = true;
            this.dataAreaCombo.SelectedItem = null;
            this.dataAreaCombo.SelectedItemIndex = -1;
            this.dataAreaCombo.Size = new Size(352, 32);
            this.dataAreaCombo.TabIndex = 1;
            // 
            // zipCodeInput
            // 
            this.zipCodeInput.Font = new PSFont(PageFontType, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.zipCodeInput.Location = new Point(96, 192);
            this.zipCodeInput.Name = "zipCodeInput";
            this.zipCodeInput.Selectable = true;
            this.zipCodeInput.Size = new Size(232, 64);
            this.zipCodeInput.TabIndex = 2;
            // 
            // DataAreaSelectPage
            // 
            this.Controls.Add(this.zipCodeInput);
            this.Controls.Add(this.dataAreaCombo);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.psLabel1);
            this.Name = "DataAreaSelectPage";
            this.Size = new Size(832, 320);
            this.Text = "データ放送受信地域の選択";
            this.ResumeLayout(false);
        }
    }
}
