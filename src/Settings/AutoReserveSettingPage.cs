/*
 * Provides a settings page where a check box switches a keyword panel on or off, and the panel's
 * buttons add a typed keyword to a list or remove the selected one. Each click handler edits the
 * list box items directly. Invalid input gets a warning dialog, and focus returns to the control
 * concerned.
 */
using System;
using System.ComponentModel;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.Settings
{
    internal class AutoReserveSettingPage : Controls.PSSettingPage
    {
        private IContainer components;
        private daldenia.PSResourceLib.Controls.PSCheckBox autoReserveCheck;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel2;
        private daldenia.PSResourceLib.Controls.PSEditBox keywordEdit;
        private daldenia.PSResourceLib.Controls.PSButton addButton;
        private daldenia.PSResourceLib.Controls.PSListBox keywordList;
        private daldenia.PSResourceLib.Controls.PSButton deleteButton;
        private daldenia.PSResourceLib.Controls.PSPanel autoReserveSettingPanel;

        /// <summary>
        /// Set by the two-argument constructor; the parameterless constructor leaves it null.
        /// </summary>
        private SettingExec exec_;

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then defers to the base page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.autoReserveCheck = new daldenia.PSResourceLib.Controls.PSCheckBox();
            this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.keywordEdit = new daldenia.PSResourceLib.Controls.PSEditBox();
            this.addButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.keywordList = new daldenia.PSResourceLib.Controls.PSListBox();
            this.deleteButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.autoReserveSettingPanel = new daldenia.PSResourceLib.Controls.PSPanel();
            this.autoReserveSettingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // autoReserveCheck
            // 
            this.autoReserveCheck.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.autoReserveCheck.Location = new System.Drawing.Point(0, 0);
            this.autoReserveCheck.Name = "autoReserveCheck";
            this.autoReserveCheck.ResourceName = "CheckBoxView";
            this.autoReserveCheck.Selectable = true;
            this.autoReserveCheck.Size = new System.Drawing.Size(524, 36);
            this.autoReserveCheck.TabIndex = 0;
            this.autoReserveCheck.Text = "キーワードで自動的に番組予約を行う";
            this.autoReserveCheck.CheckStateChanged += new System.EventHandler(this.autoReserveCheck_CheckStateChanged);
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel1.Location = new System.Drawing.Point(0, 0);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(256, 31);
            this.psLabel1.TabIndex = 1;
            this.psLabel1.Text = "キーワードの登録";
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel2.Location = new System.Drawing.Point(0, 96);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(256, 31);
            this.psLabel2.TabIndex = 1;
            this.psLabel2.Text = "キーワードの削除";
            // 
            // keywordEdit
            // 
            this.keywordEdit.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.keywordEdit.Location = new System.Drawing.Point(32, 32);
            this.keywordEdit.MaxLength = 32767;
            this.keywordEdit.Name = "keywordEdit";
            this.keywordEdit.ResourceName = "EditBoxView";
            this.keywordEdit.Selectable = true;
            this.keywordEdit.Size = new System.Drawing.Size(512, 32);
            this.keywordEdit.TabIndex = 2;
            // 
            // addButton
            // 
            this.addButton.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.addButton.Icon = null;
            this.addButton.Location = new System.Drawing.Point(576, 32);
            this.addButton.Name = "addButton";
            this.addButton.ResourceName = "ButtonView2";
            this.addButton.Selectable = true;
            this.addButton.Size = new System.Drawing.Size(96, 32);
            this.addButton.TabIndex = 3;
            this.addButton.Text = "登録";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // keywordList
            // 
            this.keywordList.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.keywordList.HasViewMode = true;
            this.keywordList.Location = new System.Drawing.Point(32, 128);
            this.keywordList.Name = "keywordList";
            this.keywordList.ResourceName = "ListBoxView";
            this.keywordList.Selectable = true;
            this.keywordList.Size = new System.Drawing.Size(512, 128);
            this.keywordList.TabIndex = 4;
            // 
            // deleteButton
            // 
            this.deleteButton.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.Default, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.deleteButton.Icon = null;
            this.deleteButton.Location = new System.Drawing.Point(576, 128);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.ResourceName = "ButtonView2";
            this.deleteButton.Selectable = true;
            this.deleteButton.Size = new System.Drawing.Size(96, 32);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = "削除";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // autoReserveSettingPanel
            // 
            this.autoReserveSettingPanel.BackgroundImage = null;
            this.autoReserveSettingPanel.Controls.Add(this.keywordList);
            this.autoReserveSettingPanel.Controls.Add(this.deleteButton);
            this.autoReserveSettingPanel.Controls.Add(this.addButton);
            this.autoReserveSettingPanel.Controls.Add(this.keywordEdit);
            this.autoReserveSettingPanel.Controls.Add(this.psLabel2);
            this.autoReserveSettingPanel.Controls.Add(this.psLabel1);
            this.autoReserveSettingPanel.Enabled = false;
            this.autoReserveSettingPanel.Location = new System.Drawing.Point(32, 64);
            this.autoReserveSettingPanel.Margin = new System.Windows.Forms.Padding(0);
            this.autoReserveSettingPanel.Name = "autoReserveSettingPanel";
            this.autoReserveSettingPanel.Size = new System.Drawing.Size(763, 276);
            this.autoReserveSettingPanel.TabIndex = 5;
            this.autoReserveSettingPanel.TabStop = true;
            // 
            // AutoReserveSettingPage
            // 
            this.Controls.Add(this.autoReserveSettingPanel);
            this.Controls.Add(this.autoReserveCheck);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AutoReserveSettingPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = "";
            this.autoReserveSettingPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public static string PageName
        {
            get { return Properties.Resources.StgPage_AutoReserve; }
        }

        public AutoReserveSettingPage()
        {
            InitializeComponent();
        }

        public AutoReserveSettingPage(SettingExec exec, SettingPager pager)
        {
            InitializeComponent();

            this.exec_ = exec;
        }

        private void autoReserveCheck_CheckStateChanged(object sender, EventArgs e)
        {
            // The panel starts disabled, so its controls become usable only once the box is
            // checked, and unchecking disables them again.
            this.autoReserveSettingPanel.Enabled = this.autoReserveCheck.Checked;
        }
        private void addButton_Click(object sender, EventArgs e)
        {
            // Trimming first turns a keyword of only spaces into an empty string, which is
            // rejected below.
            var keyword = this.keywordEdit.Text.Trim();
            if (string.IsNullOrEmpty(keyword))
            {
                MessageDialog.Show(Properties.Resources.AutoReserve_EmptyKeywordSpecified, Properties.Resources.AppName, System.Windows.Forms.MessageBoxIcon.Warning);

                this.keywordEdit.Focus();
                return;
            }
            this.keywordList.Items.Add(keyword);
        }
        private void deleteButton_Click(object sender, EventArgs e)
        {
            // An empty list has nothing to select, so this returns without a warning.
            if (this.keywordList.Items.Count == 0)
            {
                return;
            }

            var selected = this.keywordList.SelectedItemIndex;
            // A value of -1 means nothing is selected; any other value is the index removed below.
            if (selected == -1)
            {
                MessageDialog.Show(Properties.Resources.AutoReserve_DeleteKeywordNotSelected, Properties.Resources.AppName, System.Windows.Forms.MessageBoxIcon.Warning);

                this.keywordList.Focus();
                return;
            }
            this.keywordList.Items.RemoveAt(selected);
        }
    }
}
