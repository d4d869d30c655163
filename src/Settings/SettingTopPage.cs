/*
 * Builds the settings menus: a top-level list of setting categories and a channel-settings
 * sublist. Each list item pairs a page type with a resource-string label, and choosing an item
 * usually hands that type to the SettingPager to open. Two private marker types on the top page
 * route instead to the initial-settings flow or to help through SettingExec. The data broadcast
 * and auto-reserve entries appear only when the matching BuildOptions flags are set. On entering
 * either page, the item whose type matches the page just left is reselected, falling back to the
 * first item.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.InitSettings;
using daldenia.Util;

namespace daldenia.PSXDTV.Settings
{
    class SettingTopPage : PSSettingPage
    {
        private System.ComponentModel.IContainer components = null;
        private daldenia.PSResourceLib.Controls.PSListBox settingList;
        private daldenia.PSResourceLib.Controls.PSButton clearSettingButton;
        /// <summary>
        /// Set by the two-argument constructor; used to check whether a recording is running and to
        /// open help.
        /// </summary>
        private SettingExec exec_;
        private SettingPager pager_;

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
            this.settingList = new daldenia.PSResourceLib.Controls.PSListBox();
            this.clearSettingButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            // 
            // settingList
            // 
            this.settingList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.settingList.HasViewMode = false;
            this.settingList.Location = new System.Drawing.Point(0, 0);
            this.settingList.Name = "settingList";
            this.settingList.NoScroll = true;
            this.settingList.ResourceName = "SettingMenuList";
            this.settingList.Selectable = true;
            this.settingList.Size = new System.Drawing.Size(672, 340);
            this.settingList.TabIndex = 8;
            this.settingList.Text = "設定";
            this.settingList.SelectionDetected += new System.EventHandler(this.settingList_SelectionDetected);
            this.settingList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.settingList_MouseDoubleClick);
            // 
            // clearSettingButton
            // 
            this.clearSettingButton.Enabled = false;
            this.clearSettingButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.clearSettingButton.Icon = null;
            this.clearSettingButton.Location = new System.Drawing.Point(672, 288);
            this.clearSettingButton.Name = "clearSettingButton";
            this.clearSettingButton.ResourceName = "ButtonView2";
            this.clearSettingButton.Selectable = true;
            this.clearSettingButton.Size = new System.Drawing.Size(128, 32);
            this.clearSettingButton.TabIndex = 9;
            this.clearSettingButton.Text = "設定のクリア";
            this.clearSettingButton.Visible = false;
            this.clearSettingButton.Click += new System.EventHandler(this.clearSettingButton_Click);
            // 
            // SettingTopPage
            // 
            this.Controls.Add(this.clearSettingButton);
            this.Controls.Add(this.settingList);
            this.Name = "SettingTopPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = Properties.Resources.HdrRecordList_Genre;
            this.ResumeLayout(false);

        }

        public static string PageName
        {
            get { return Properties.Resources.StgPage_Top; }
        }

        /// <summary>
        /// Only lays out controls: the list stays empty and exec_ and pager_ stay null.
        /// </summary>
        public SettingTopPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Items are added in display order, and each carries the page type its selection leads to.
        /// </summary>
        public SettingTopPage(SettingExec exec, SettingPager pager)
        {
            InitializeComponent();

            settingList.SetItemPainter(new SettingListItemPainter());

            settingList.BeginUpdate();

            settingList.Items.Add(new TypeTextData(typeof(ChannelStgTopPage), Properties.Resources.StgMenu_ChannelStg));
            // Optional entries shift the positions of later items, which is why EnterPage finds
            // the previous page by type rather than by index.
            if (BuildOptions.SupportDataBroadcast)
            {
                settingList.Items.Add(new TypeTextData(typeof(DataAreaSelectPage), Properties.Resources.StgMenu_DataBroadcast));
            }
            settingList.Items.Add(new TypeTextData(typeof(AudioSettingPage), Properties.Resources.StgMenu_Audio));
            settingList.Items.Add(new TypeTextData(typeof(CaptionSettingPage), Properties.Resources.StgMenu_Caption));
            settingList.Items.Add(new TypeTextData(typeof(RecordSettingPage), Properties.Resources.StgMenu_Record));
            if (BuildOptions.SupportAutoReserve)
            {
                settingList.Items.Add(new TypeTextData(typeof(AutoReserveSettingPage), Properties.Resources.StgMenu_AutoReserve));
            }
            // HelpPage and InitSettingPage are not shown as pages; they mark entries that
            // settingList_SelectionDetected handles itself instead of passing to the pager.
            settingList.Items.Add(new TypeTextData(typeof(SettingTopPage.HelpPage), Properties.Resources.StgMenu_Help));
            settingList.Items.Add(new TypeTextData(typeof(VersionPage), Properties.Resources.StgMenu_HwInfo));
            settingList.Items.Add(new TypeTextData(typeof(SettingTopPage.InitSettingPage), Properties.Resources.StgMenu_InitStg));

            settingList.EndUpdate();

            this.exec_ = exec;
            this.pager_ = pager;
        }

        /// <summary>
        /// Defaults to the first entry, then selects the entry whose type equals
        /// args.PreviewPageType. For example, returning from AudioSettingPage reselects the Audio
        /// entry. The changes are made between BeginUpdate and EndUpdate.
        /// </summary>
        public override void EnterPage( EnterPageEventArgs args )
        {
            settingList.BeginUpdate();
            settingList.Focus();
            settingList.SelectedItemIndex = 0;

            for (int ii = 0; ii < settingList.Items.Count; ii++)
            {
                TypeTextData data = settingList.Items[ii] as TypeTextData;
                // The null check skips items that carry no page type.
                if (data.PageType != null && data.PageType == args.PreviewPageType)
                {
                    settingList.SelectedItemIndex = ii;
                    break;
                }
            }
            settingList.EndUpdate();

            // The clear-settings button is disabled and hidden each time this page is entered.
            clearSettingButton.Enabled = false;
            clearSettingButton.Visible = false;
        }

        /// <summary>
        /// Marker type only, compared by identity in the selection handler.
        /// </summary>
        private class HelpPage
        {
        }

        private class InitSettingPage
        {
        }

        private void settingList_SelectionDetected( object sender, EventArgs e )
        {
            TypeTextData data = settingList.SelectedItem as TypeTextData;
            // Initial settings are refused while a recording is in progress: a warning is shown
            // and the confirmation is not opened.
            if (data.PageType == typeof(SettingTopPage.InitSettingPage))
            {
                if (exec_.InRecording)
                {
                    MessageDialog.Show(Properties.Resources.InitStg_InRecording, Properties.Resources.AppName,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
                // 初期化確認
                pager_.OpenInitialSetting();
            }
            else if (data.PageType == typeof(SettingTopPage.HelpPage))
            {
                // 取説
                exec_.OpenHelp();
            }
            else
            {
                // Every other entry names a page type that the pager opens directly.
                pager_.OpenPage(data.PageType);
            }
        }

        private void clearSettingButton_Click( object sender, EventArgs e )
        {
            // Opens ClearSettingPage through the same pager used by the list entries.
            pager_.OpenPage(typeof(ClearSettingPage));
        }

        private void settingList_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }
    }
    /// <summary>
    /// Channel-settings submenu with four fixed entries (channel scan, EPG scan, channel
    /// assignment, signal check), each opening its page through the pager.
    /// </summary>
    class ChannelStgTopPage : Controls.PSSettingPage
    {
        public static string PageName
        {
            get { return Properties.Resources.StgPage_ChannelTop; }
        }

        private SettingPager pager_;
        private System.ComponentModel.IContainer components = null;
        private daldenia.PSResourceLib.Controls.PSListBox settingList;

        public ChannelStgTopPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the pager is kept; the exec argument is not stored.
        /// </summary>
        public ChannelStgTopPage(SettingExec exec, SettingPager pager)
        {
            InitializeComponent();

            settingList.SetItemPainter(new SettingListItemPainter());

            settingList.BeginUpdate();

            settingList.Items.Add(new TypeTextData(typeof(ChannelScanPage), Properties.Resources.StgMenu_ChannelScan));
            settingList.Items.Add(new TypeTextData(typeof(EpgScanPage), Properties.Resources.StgMenu_EPGScan));
            settingList.Items.Add(new TypeTextData(typeof(ChannelAssignPage), Properties.Resources.StgMenu_ChannelAssign));
            settingList.Items.Add(new TypeTextData(typeof(SignalCheckPage), Properties.Resources.StgMenu_SignalCheck));

            settingList.EndUpdate();

            this.pager_ = pager;
        }

        public override void EnterPage(EnterPageEventArgs args)
        {
            settingList.BeginUpdate();
            settingList.Focus();
            settingList.SelectedItemIndex = 0;

            for (int ii = 0; ii < settingList.Items.Count; ii++)
            {
                TypeTextData data = settingList.Items[ii] as TypeTextData;
                // Same reselection as the top page: the entry matching the previous page type is
                // selected, otherwise the first entry stays selected.
                if (data.PageType == args.PreviewPageType)
                {
                    settingList.SelectedItemIndex = ii;
                    break;
                }
            }
            settingList.EndUpdate();
        }

        private void settingList_SelectionDetected(object sender, System.EventArgs e)
        {
            // Any exception raised while opening the page is caught and reported through
            // ErrorTrap.ExceptionMessage, so it does not propagate out of the selection event.
            try {
                TypeTextData data = settingList.SelectedItem as TypeTextData;
                pager_.OpenPage(data.PageType);
            } catch (System.Exception err) {
                ErrorTrap.ExceptionMessage(err);
            }
        }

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
            this.settingList = new daldenia.PSResourceLib.Controls.PSListBox();
            this.SuspendLayout();
            // 
            // settingList
            // 
            this.settingList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.settingList.HasViewMode = false;
            this.settingList.Location = new System.Drawing.Point(0, 0);
            this.settingList.Name = "settingList";
            this.settingList.ResourceName = "SettingMenuList";
            this.settingList.Selectable = true;
            this.settingList.Size = new System.Drawing.Size(800, 320);
            this.settingList.TabIndex = 8;
            this.settingList.SelectionDetected += new System.EventHandler(this.settingList_SelectionDetected);
            // 
            // ChannelStgTopPage
            // 
            this.Controls.Add(this.settingList);
            this.Name = "ChannelStgTopPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = Properties.Resources.HdrRecordList_Genre;
            this.ResumeLayout(false);

        }

    }
}
