using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Properties;
using Pixela.PxDTVSDK.Event;
using daldenia.Util;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Controls;

namespace daldenia.PSXDTV.Settings
{
    [ToolboxItem(false)]
    internal class SettingView : daldenia.PSXDTV.Controls.DTVView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.settingPagePanel = new daldenia.PSResourceLib.Controls.PSPanel();
            this.infoBar = new daldenia.PSResourceLib.Controls.PSInputInfoBar();
            this.psClockLabel1 = new daldenia.PSResourceLib.Controls.PSClockLabel();
            this.pathLabel = new daldenia.PSResourceLib.Controls.PSPathLabel();
            this.SuspendLayout();
            // 
            // settingPagePanel
            // 
            this.settingPagePanel.BackgroundImage = null;
            this.settingPagePanel.Location = new System.Drawing.Point(64, 136);
            this.settingPagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.settingPagePanel.Name = "settingPagePanel";
            this.settingPagePanel.Size = new System.Drawing.Size(820, 340);
            this.settingPagePanel.TabIndex = 2;
            this.settingPagePanel.TabStop = true;
            // 
            // infoBar
            // 
            this.infoBar.Infos = new daldenia.PSResourceLib.Controls.InputInfoData[0];
            this.infoBar.Location = new System.Drawing.Point(16, 497);
            this.infoBar.Name = "infoBar";
            this.infoBar.Size = new System.Drawing.Size(928, 36);
            this.infoBar.TabIndex = 5;
            this.infoBar.Selectable = false;
            this.infoBar.InputInfoDataClicked += new InputInfoBarEventHandler(infoBar_InputInfoDataClicked);
            // 
            // psClockLabel1
            // 
            this.psClockLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Construction, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psClockLabel1.ForeColor = System.Drawing.Color.White;
            this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
            this.psClockLabel1.Name = "psClockLabel1";
            this.psClockLabel1.Size = new System.Drawing.Size(162, 20);
            this.psClockLabel1.TabIndex = 11;
            this.psClockLabel1.Selectable = false;
            // 
            // pathLabel
            // 
            this.pathLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Construction, 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.pathLabel.Location = new System.Drawing.Point(64, 72);
            this.pathLabel.MaxLevelWidth = 0;
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Path = null;
            this.pathLabel.Size = new System.Drawing.Size(844, 37);
            this.pathLabel.TabIndex = 12;
            this.pathLabel.Selectable = false;
            // 
            // SettingView
            // 
            this.Controls.Add(this.pathLabel);
            this.Controls.Add(this.infoBar);
            this.Controls.Add(this.settingPagePanel);
            this.Controls.Add(this.psClockLabel1);
            this.MinimumSize = new System.Drawing.Size(784, 441);
            this.Name = "SettingView";
            this.Size = new System.Drawing.Size(960, 540);            
            this.ResumeLayout(false);

        }

        InputInfoData[] infos_ = 
            new InputInfoData[] 
            {
                new InputInfoData(RCKeys.Back, Resources.InputInfo_Back),
            };

        public SettingView() : base(ViewOptions.None)
        {
            InitializeComponent();
        }

        public SettingView(IDTVSettingHost stgHost) : this()
        {
            FreezeBounds();
            stgHost_ = stgHost;
            bkgndPainter_ = new ViewBackgroundPainter(this, "settingView");

            infoBar.SetInfo(infos_);
        }

        public override void OnViewActivated()
        {
            base.OnViewActivated();
            exec_ = new SettingExec(stgHost_);
            eventProcessor_ = new DTVEventProcessor(new EventReceiver(this, exec_));
            pager_ = new SettingPager(this, exec_);
            pager_.OpenPage(typeof(SettingTopPage));
            stgHost_.TunerManager.DTVEvent += new DTVEventHandler(eventProcessor_.OnDTVEvent);
        }

        public override void OnViewDeactivated()
        {
            stgHost_.TunerManager.DTVEvent -= new DTVEventHandler(eventProcessor_.OnDTVEvent);
            if (pager_!=null) 
            {
                pager_.Dispose();
                pager_ = null;
            }
            exec_ = null;
            base.OnViewDeactivated();
        }

        public override bool OnPSCommand(PSCommands cmd)
        {
            switch (cmd)
            {
                case PSCommands.OK:
                    return !pager_.ValidateCurrentPage();
                case PSCommands.Back:
                    return pager_.BackPage();
                default:
                    return base.OnPSCommand(cmd);
            }
        }

        protected override void OnMoveFocus(PSCommands cmd)
        {
            if (!pager_.CurrentPage.OnMoveFocus(cmd))
            {
                base.OnMoveFocus(cmd);
            }
        }

        internal void SetPage(PSSettingPage page)
        {
            if (curPage_!=null)
            {
                settingPagePanel.Controls.Remove(curPage_);
                curPage_ = null;
            }
            curPage_ = page;
            curPage_.Visible = true;
            curPage_.Freeze(0.5f);
            curPage_.SizeRatio = SizeRatio;
            settingPagePanel.Controls.Add(page);
            pathLabel.SetPath(pager_.PagePath);
            if (page.ActiveControl == null)
            {
                Control firstCont = null;
                int firstIdx = 1000;
                foreach (Control c in page.Controls)
                {
                    if (c.CanSelect && c.TabIndex < firstIdx)
                    {
                        firstCont = c;
                        firstIdx = c.TabIndex;
                    }
                }
                if (firstCont != null) firstCont.Focus();
                else Focus();
            }
        }

        internal void OpenInitialSetting()
        {
            stgHost_.DTVApp.PushView(new daldenia.PSXDTV.InitSettings.InitialSettingView(stgHost_));
        }

        internal void BackView()
        {
            stgHost_.DTVApp.PopView();
        }

        internal void SetCommandEnabled(daldenia.PSResourceLib.PSCommands cmd, bool ena)
        {
            stgHost_.DTVApp.SetCommandEnable(cmd, ena);
        }

        private void infoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args)
        {
            stgHost_.DTVApp.RaiseCommand(args.Command);
        }

        void onReserveStart(uint recorderId, ReserveStartData rd)
        {
            if (stgHost_.DTVApp.IsActiveView(this))
            {
                try
                {
                    // チャンネルスキャン・EPG取得・信号確認・録画設定のページが開かれていたらバックする 
                    Type[] closeTypes = new Type[] { typeof(ChannelScanPage), typeof(EpgScanPage), typeof(SignalCheckPage), typeof(RecordSettingPage) };
                    PSSettingPage curPage = pager_.CurrentPage;
                    foreach (Type t in closeTypes)
                    {
                        if (curPage.GetType() == t)
                        {
                            pager_.BackPage();
                            MessageDialog.Show(Resources.StgPage_PageBackByReserve, Resources.AppName, MessageBoxIcon.Warning);
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorTrap.LogException(e);
                }
            }
        }

        private class EventReceiver : DTVEventReceiver
        {
            private SettingView owner_;
            private SettingExec exec_;

            internal EventReceiver(SettingView owner, SettingExec exec)
            {
                owner_ = owner;
                exec_ = exec;
            }

            internal override void OnReserveStart(uint recorderId, ReserveStartData rd)
            {
                owner_.onReserveStart(recorderId, rd);
            }

            internal override void OnChannelScanProgress(uint recorderId, int numScanStep, int curScanStep)
            {
                exec_.OnChannelScanProgress(recorderId, numScanStep, curScanStep);
            }

            internal override void OnChannelScanCompleted(uint recorderId, daldenia.PSXDTV.DTV.ScanResult result)
            {
                exec_.OnChannelScanCompleted(recorderId, result);
            }

            internal override void OnEPGScanProgress(uint recorderId, int numScanStep, int curScanStep)
            {
                exec_.OnEPGScanProgress(recorderId, numScanStep, curScanStep);
            }

            internal override void OnEPGScanCompleted(uint recorderId, daldenia.PSXDTV.DTV.ScanResult result)
            {
                exec_.OnEPGScanCompleted(recorderId, result);
            }
        }

        #endregion

        private daldenia.PSResourceLib.Controls.PSPanel settingPagePanel;
        private daldenia.PSResourceLib.Controls.PSInputInfoBar infoBar;
        private IDTVSettingHost stgHost_;
        private SettingExec exec_;
        private SettingPager pager_;
        private PSSettingPage curPage_;
        private ViewBackgroundPainter bkgndPainter_;
        private DTVEventProcessor eventProcessor_;
        private daldenia.PSResourceLib.Controls.PSClockLabel psClockLabel1;
        private daldenia.PSResourceLib.Controls.PSPathLabel pathLabel;
    }
}
