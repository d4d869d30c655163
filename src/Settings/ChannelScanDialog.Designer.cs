using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib.Controls;
using Pixela.PxDTVSDK.Event;
using daldenia.Util;
using daldenia.PSXDTV.Properties;
using daldenia.PSXDTV.DTV;
using daldenia.SystemServices;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Settings
{
	internal class ChannelScanDialog : PSDialog, daldenia.PSXDTV.DTV.IScanProgressReceiver
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private daldenia.PSResourceLib.Controls.PSLabel scanTypeLabel;
        private daldenia.PSResourceLib.Controls.PSButton cancelButton;
        private daldenia.PSResourceLib.Controls.PSProgressBar progressBar;
		
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.scanTypeLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.cancelButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.progressBar = new daldenia.PSResourceLib.Controls.PSProgressBar();
            this.SuspendLayout();
            // 
            // scanTypeLabel
            // 
            this.scanTypeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Construction, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.scanTypeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.scanTypeLabel.Location = new System.Drawing.Point(24, 60);
            this.scanTypeLabel.Name = "scanTypeLabel";
            this.scanTypeLabel.NotifyEvent = false;
            this.scanTypeLabel.Size = new System.Drawing.Size(360, 24);
            this.scanTypeLabel.TabIndex = 1;
            this.scanTypeLabel.Text = "地上デジタル放送の番組情報をスキャンしています";
            this.scanTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.scanTypeLabel.Selectable = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Construction, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(91)))));
            this.cancelButton.Icon = null;
            this.cancelButton.Location = new System.Drawing.Point(264, 132);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Selectable = true;
            this.cancelButton.Size = new System.Drawing.Size(108, 36);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Construction, 4.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.progressBar.Location = new System.Drawing.Point(48, 96);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(312, 24);
            this.progressBar.TabIndex = 3;
            this.progressBar.Text = "psProgressBar1";
            this.progressBar.Selectable = false;
            // 
            // ChannelScanDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 193);
            this.Controls.Add(this.scanTypeLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cancelButton);
            this.DesignTimeLayoutRatio = 0.5F;
            this.Name = "ChannelScanDialog";
            this.Load += new System.EventHandler(this.ChannelScanDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScanDialog_FormClosing);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.scanTypeLabel, 0);
            this.ResumeLayout(false);

		}
		#endregion
        private SettingExec exec_;
        private daldenia.PSXDTV.DTV.ScanResult result_;
        private bool scanCompleted_;

        internal daldenia.PSXDTV.DTV.ScanResult ScanResult
        {
            get { return result_; }
        }

        public ChannelScanDialog()
        {
            InitializeComponent();
        }

        public ChannelScanDialog(SettingExec exec)
        {
            this.InitializeComponent();
            exec_ = exec;
        }

        private void ChannelScanDialog_Load(object sender, EventArgs e)
        {
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ScanDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (scanCompleted_)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            if (e.CloseReason != CloseReason.WindowsShutDown) 
            {
                DialogResult dlgres;
                string msg;
                switch (exec_.CurrentScanType)
                {
                    case ScanType.CH_TD:
                    case ScanType.CH_BS:
                    case ScanType.CH_CS:
                    case ScanType.CH_TDVS:
                        msg = Resources.ChScan_CancelNotify;
                        break;
                    default:
                        msg = Resources.EpgScan_CancelNotify;
                        break;
                }
                dlgres = MessageDialog.Show(msg,
					Resources.AppName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2);

                if (dlgres == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }

            try
            {
                scanTypeLabel.Text = Resources.ChScan_Cancelling;
                scanTypeLabel.Refresh();
                exec_.CancelScan();
                DialogResult = DialogResult.Cancel;
            }
            catch (InvalidOperationException e1)
            {
                PSDebug.LogException(e1);
            }
        }

        #region IScanProgressReceiver メンバ

        public void ScanStarted(
            ScanType scanType,
            int numScanStep,
            int numDuration)
        {
            Action act = ()=>
            {
                switch (scanType)
                {
                    case ScanType.CH_TD:
                        scanTypeLabel.Text = Resources.ChScan_ScanTD + " 1/2";
                        break;
                    case ScanType.CH_TDVS:
                        scanTypeLabel.Text = Resources.ChScan_ScanTD + " 2/2";
                        break;
                    case ScanType.CH_BS:
                        scanTypeLabel.Text = Resources.ChScan_ScanBS;
                        break;
                    case ScanType.CH_CS:
                        scanTypeLabel.Text = Resources.ChScan_ScanCS;
                        break;
                    case ScanType.EPG_TD:
                        scanTypeLabel.Text = Resources.EpgScan_ScanTD;
                        break;
                    case ScanType.EPG_BS:
                        scanTypeLabel.Text = Resources.EpgScan_ScanBS;
                        break;
                    case ScanType.EPG_CS:
                        scanTypeLabel.Text = Resources.EpgScan_ScanCS;
                        break;
                }

                this.progressBar.Maximum = numScanStep;
                this.progressBar.Value = 0;

                daldenia.SystemServices.Taskbar.Instance.StartProgress(numScanStep);
            };
            
            if (this.InvokeRequired)
            {
                this.Invoke(act);
            }
            else
            {
                act();
            }
        }

        public void ScanProgress(
            ScanType scanType, 
            int numScanStep, 
            int curScanStep)
        {
            Action act = ()=>
            {
                this.progressBar.Maximum = Math.Max(this.progressBar.Maximum, numScanStep);
                this.progressBar.Value = Math.Max(this.progressBar.Value, curScanStep);

                daldenia.SystemServices.Taskbar.Instance.SetProgress(curScanStep, numScanStep);
            };

            if (this.InvokeRequired)
            {
                this.Invoke(act);
            }
            else
            {
                act();
            }
        }

        public void ScanCompleted(
            ScanType scanType, 
            daldenia.PSXDTV.DTV.ScanResult scanResult)
        {
            this.BeginInvoke((MethodInvoker)(() =>
                {
                    if (scanType == ScanType.CH_TD)
                    {
                        exec_.StartChannelScan(0, exec_.InitialScan_, ScanType.CH_TDVS, this);
                    }
                    else
                    {
                        scanCompleted_ = true;
                        result_ = scanResult;

                        daldenia.SystemServices.Taskbar.Instance.EndProgress();

                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }));
        }

        #endregion
    }
}
