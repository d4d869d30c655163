/*
 * A settings page that picks the first and second fixed drives for recording and sets the
 * resume-playback flag. The constructor refuses to run while recording, reads the stored drive
 * letters from exec's HDDPriorityList, lists the fixed drives and fills both combos. The combos
 * are linked through useDrives_: changing either one refills the other. The second combo leaves
 * out the first drive and offers a none entry. ValidateInput writes the non-empty letters back in
 * priority order and saves the resume flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Settings
{
    /// <summary>
    /// 録画設定ページ
    /// </summary>
    internal class RecordSettingPage : PSSettingPage
    {
        private System.ComponentModel.IContainer components;

        private PSLabel psLabel1;
        private PSLabel psLabel3;
        private PSLabel psLabel4;
        private PSLabel psLabel2;
        private PSComboBox hdd1Combo;
        private PSComboBox hdd2Combo;
        private PSCheckBox resumeCheck;


        private SettingExec exec_;
        private List<DriveInfo> drives_;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">
        /// マネージ リソースが破棄される場合 true、破棄されない場合は false です。
        /// </param>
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
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            psLabel1 = new PSLabel();
            psLabel3 = new PSLabel();
            psLabel4 = new PSLabel();
            psLabel2 = new PSLabel();
            hdd1Combo = new PSComboBox();
            hdd2Combo = new PSComboBox();
            resumeCheck = new PSCheckBox();
            SuspendLayout();
            // 
            // psLabel1
            // 
            psLabel1.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            psLabel1.ForeColor = Color.White;
            psLabel1.Location = new Point(0, 0);
            psLabel1.Name = "psLabel1";
            psLabel1.Selectable = false;
            psLabel1.Size = new Size(691, 32);
            psLabel1.TabIndex = 0;
            psLabel1.Text = "録画に使用するハードディスクを選択してください";
            // 
            // psLabel3
            // 
            psLabel3.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            psLabel3.ForeColor = Color.White;
            psLabel3.Location = new Point(0, 64);
            psLabel3.Name = "psLabel3";
            psLabel3.Selectable = false;
            psLabel3.Size = new Size(128, 32);
            psLabel3.TabIndex = 1;
            psLabel3.Text = "第1HDD";
            psLabel3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // psLabel4
            // 
            psLabel4.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            psLabel4.ForeColor = Color.White;
            psLabel4.Location = new Point(0, 128);
            psLabel4.Name = "psLabel4";
            psLabel4.Selectable = false;
            psLabel4.Size = new Size(128, 32);
            psLabel4.TabIndex = 1;
            psLabel4.Text = "第2HDD";
            psLabel4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // psLabel2
            // 
            psLabel2.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            psLabel2.ForeColor = Color.FromArgb(210, 218, 230);
            psLabel2.Location = new Point(160, 192);
            psLabel2.Name = "psLabel2";
            psLabel2.Selectable = false;
            psLabel2.Size = new Size(352, 64);
            psLabel2.TabIndex = 1;
            psLabel2.Text = "第1HDDの容量がいっぱいになると\r\n第2HDDに切り替えて録画を行います。";
            // 
            // hdd1Combo
            // 
            hdd1Combo.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            hdd1Combo.Location = new Point(160, 64);
            hdd1Combo.Name = "hdd1Combo";
            hdd1Combo.ResourceName = "ComboBoxView";
            hdd1Combo.Selectable = true;
            hdd1Combo.SelectedItem = null;
            hdd1Combo.SelectedItemIndex = -1;
            hdd1Combo.Size = new Size(353, 32);
            hdd1Combo.TabIndex = 0;
            hdd1Combo.SelectedItemChanged += new EventHandler(hdd1Combo_SelectedItemChanged);
            // 
            // hdd2Combo
            // 
            hdd2Combo.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            hdd2Combo.Location = new Point(160, 128);
            hdd2Combo.Name = "hdd2Combo";
            hdd2Combo.ResourceName = "ComboBoxView";
            hdd2Combo.Selectable = true;
            hdd2Combo.SelectedItem = null;
            hdd2Combo.SelectedItemIndex = -1;
            hdd2Combo.Size = new Size(353, 32);
            hdd2Combo.TabIndex = 1;
            hdd2Combo.SelectedItemChanged += new EventHandler(hdd2Combo_SelectedItemChanged);
            // 
            // resumeCheck
            // 
            resumeCheck.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 14F, FontStyle.Regular, GraphicsUnit.Point);
            resumeCheck.ForeColor = Color.White;
            resumeCheck.Location = new Point(0, 272);
            resumeCheck.Name = "resumeCheck";
            resumeCheck.ResourceName = "CheckBoxView";
            resumeCheck.Selectable = true;
            resumeCheck.Size = new Size(464, 31);
            resumeCheck.TabIndex = 2;
            resumeCheck.Text = "録画再生を前回停止した位置から再開する";
            // 
            // RecordSettingPage
            // 
            Controls.Add(resumeCheck);
            Controls.Add(hdd2Combo);
            Controls.Add(psLabel1);
            Controls.Add(hdd1Combo);
            Controls.Add(psLabel3);
            Controls.Add(psLabel2);
            Controls.Add(psLabel4);
            Name = "RecordSettingPage";
            Size = new Size(820, 340);
            Text = Resources.HdrRecordList_Genre;
            ResumeLayout(false);
        }

        #endregion

        #region ページ情報

        /// <summary>
        /// ページ名を返します
        /// </summary>
        public static string PageName
        {
            get
            {
                return Resources.StgPage_Recording;
            }
        }

        /// <summary>
        /// Holds one-letter drive tags for the first and second slot. null means the slot is unset.
        /// </summary>
        private string[] useDrives_ = new string[2];

        #endregion

        /// <summary>
        /// RecordSettingPage コンストラクタ
        /// </summary>
        public RecordSettingPage()
        {
            // Builds only the controls. exec_ and drives_ stay unset.
            InitializeComponent();
        }

        /// <summary>
        /// RecordSettingPage コンストラクタ
        /// </summary>
        public RecordSettingPage(SettingExec exec, SettingPager pager)
        {
            // The check runs before InitializeComponent, so the page is never built during a
            // recording.
            if (exec.InRecording)
            {
                throw new ApplicationException(Resources.StgHdd_InRecording);
            }

            InitializeComponent();
            this.exec_ = exec;

            // Only the first two entries are used. For example, {"D","E","F"} gives useDrives_ =
            // {"D","E"}.
            List<string> usePriorityList = new List<string>(exec_.HDDPriorityList);
            useDrives_ = new string[2];

            if (usePriorityList.Count > 0)
            {
                useDrives_[0] = usePriorityList[0];
            }
            if (usePriorityList.Count > 1)
            {
                useDrives_[1] = usePriorityList[1];
            }

            drives_ = getDriveList();

            update1stHDDCombo();
            update2ndHDDCombo();
            resumeCheck.Checked = PDSetting.Settings.ResumePlay;
        }

        /// <summary>
        /// 第1HDDのコンボボックスを更新します
        /// </summary>
        private void update1stHDDCombo()
        {
            hdd1Combo.BeginUpdate();

            hdd1Combo.Items.Clear();
            foreach (DriveInfo i in drives_)
            {
                // The tag is the first character of the drive root: "D:\" becomes "D", which is
                // compared with the useDrives_ letters.
                string tag = i.Name[0].ToString();

                hdd1Combo.Items.Add(new PSComboBox.ComboBoxItemData(getDriveDesc(i), tag));

                if (tag == useDrives_[0])
                {
                    hdd1Combo.SelectedItemIndex = hdd1Combo.Items.Count - 1;
                }
            }

            hdd1Combo.EndUpdate();
        }

        /// <summary>
        /// 第2HDDのコンボボックスを更新します
        /// 第1HDDで選択されているドライブは除きます
        /// </summary>
        private void update2ndHDDCombo()
        {
            hdd2Combo.BeginUpdate();

            hdd2Combo.Items.Clear();
            // Its null tag means no second drive. Choosing it sets useDrives_[1] to null, which
            // ValidateInput drops.
            hdd2Combo.Items.Add(new PSComboBox.ComboBoxItemData(Resources.StgHdd_HddNone, null));

            foreach (DriveInfo i in drives_)
            {
                string tag = i.Name[0].ToString();

                // The first drive is never offered as the second.
                if (tag != useDrives_[0])
                {
                    hdd2Combo.Items.Add(new PSComboBox.ComboBoxItemData(getDriveDesc(i), tag));

                    if (tag == useDrives_[1])
                    {
                        hdd2Combo.SelectedItemIndex = hdd2Combo.Items.Count - 1;
                    }
                }
            }
            // When no listed drive matched, the combo falls back to the none entry.
            if (hdd2Combo.SelectedItemIndex == -1)
            {
                hdd2Combo.SelectedItemIndex = 0;
            }

            // With only one fixed drive, that drive is the first, so only none remains and the
            // combo is disabled.
            if (drives_.Count == 1)
            {
                hdd2Combo.Enabled = false;
            }

            hdd2Combo.EndUpdate();
        }

        /// <summary>
        /// ドライブの表示名を返します
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        private string getDriveDesc(DriveInfo di)
        {
            // For example, "D: " plus the volume label. Reading the label can throw, for example
            // for a drive that is not ready, so the letter alone is shown then.
            string s = di.Name[0] + ": ";
            try
            {
                s += di.VolumeLabel;
            }
            catch (Exception)
            {
            }
            return s;
        }

        /// <summary>
        /// 固定ドライブの一覧を返します
        /// </summary>
        /// <returns></returns>
        private List<DriveInfo> getDriveList()
        {
            List<DriveInfo> dia = new List<DriveInfo>();
            foreach (string logicalDrive in Directory.GetLogicalDrives())
            {
                DriveInfo info = new DriveInfo(logicalDrive);
                // Removable, network and optical drives are left out.
                if (info.DriveType == DriveType.Fixed)
                {
                    dia.Add(info);
                }
            }
            return dia;
        }

        /// <summary>
        /// 第1HDDの選択変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hdd1Combo_SelectedItemChanged(object sender, EventArgs e)
        {
            useDrives_[0] = (string)hdd1Combo.SelectedItem.Tag;
            // Refilled so that the new first drive drops out of the second list.
            update2ndHDDCombo();
        }

        /// <summary>
        /// 第2HDDの選択変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hdd2Combo_SelectedItemChanged(object sender, EventArgs e)
        {
            useDrives_[1] = (string)hdd2Combo.SelectedItem.Tag;
            // Refilled so that the first combo's selection is recomputed against the current
            // useDrives_.
            update1stHDDCombo();
        }

        /// <summary>
        /// 入力内容を設定に反映します
        /// </summary>
        /// <param name="next"></param>
        /// <returns></returns>
        public override bool ValidateInput(bool next)
        {
            List<string> al = new List<string>();
            // Empty slots are skipped and order is kept. For example, {"D", null} is stored as
            // {"D"}.
            foreach (string s in useDrives_)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    al.Add(s);
                }
            }
            exec_.HDDPriorityList = al.ToArray();

            PDSetting.Settings.ResumePlay = resumeCheck.Checked;

            // Always accepts the input.
            return true;
        }
    }
}
