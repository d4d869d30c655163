/*
 * The constructor fills three combo boxes from SettingExec and preselects its stored values. The
 * output and downmix combos write back to SettingExec as soon as their selection changes, through
 * handlers wired in InitializeComponent, while the sound device is written only in ValidateInput.
 * Each output and downmix item's Tag holds the bool stored for it, and for devices the item's Text
 * is the stored name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

using SpecialFontType = daldenia.PSResourceLib.Drawing.SpecialFontType;

namespace daldenia.PSXDTV.Settings
{
    /// <summary>
    /// 音声設定ページ
    /// </summary>
    internal class AudioSettingPage : PSSettingPage
    {
        /// <summary>
        /// Receives every setting this page changes.
        /// </summary>
        SettingExec exec_;

        private System.ComponentModel.IContainer components;
        private PSLabel psLabel1;
        private PSLabel psLabel2;
        private PSLabel psLabel3;
        private PSComboBox outputCombo;
        private PSComboBox downmixCombo;
        private PSComboBox sndDevCombo;

        public AudioSettingPage()
        {
            InitializeComponent();
        }

        public AudioSettingPage(SettingExec exec, SettingPager pager)
            : this()
        {
            exec_ = exec;

            // Index 0 is PCM (AAC output off), 1 is AAC.
            outputCombo.Items.AddRange(new PSComboBox.ComboBoxItemData[]{
                new PSComboBox.ComboBoxItemData(Resources.StgAudio_Pcm, false),
                new PSComboBox.ComboBoxItemData(Resources.StgAudio_Aac, true),
            });
            outputCombo.SelectedItemIndex = exec.AudioAACOutput ? 1 : 0;

            downmixCombo.Items.AddRange(new PSComboBox.ComboBoxItemData[]{
                new PSComboBox.ComboBoxItemData(Resources.StgAudio_DownmixOff, false),
                new PSComboBox.ComboBoxItemData(Resources.StgAudio_DownmixOn, true),
            });
            downmixCombo.SelectedItemIndex = exec.AudioDownmix ? 1 : 0;

            // Index 0 is the default device, stored as an empty name, as in the setup wizard.
            sndDevCombo.Items.Add(new PSComboBox.ComboBoxItemData(Resources.DefaultSoundDevice));
            // The device whose name equals the stored name is selected. If none matches, as when
            // the stored name is empty or the device is no longer listed, the index stays -1 and
            // the check below falls back to the default entry.
            foreach (string devName in exec.GetSoundDeviceList())
            {
                sndDevCombo.Items.Add(new PSComboBox.ComboBoxItemData(devName));
                if (devName == exec.SoundDevice)
                {
                    sndDevCombo.SelectedItemIndex = sndDevCombo.Items.Count - 1;
                }
            }
            if (sndDevCombo.SelectedItemIndex == -1)
            {
                sndDevCombo.SelectedItemIndex = 0;
            }
        }

        private void outputCombo_SelectedItemChanged(object sender, EventArgs e)
        {
            // Tag is the bool set in the constructor, so index 1 gives true.
            exec_.AudioAACOutput = (bool)outputCombo.SelectedItem.Tag;
        }

        private void downmixCombo_SelectedItemChanged(object sender, EventArgs e)
        {
            exec_.AudioDownmix = (bool)downmixCombo.SelectedItem.Tag;
        }

        /// <summary>
        /// The sound device is stored on leaving; it takes effect when the player starts next.
        /// </summary>
        public override bool ValidateInput(bool next)
        {
            PSComboBox.ComboBoxItemData item = sndDevCombo.SelectedItem;
            // A selection is required only when moving forward (next true); going back with none
            // stores the default.
            if (next && item == null)
            {
                MessageDialog.Show(Resources.InitStg_NoSoundDeviceSelection, Resources.AppName, MessageBoxIcon.Warning);
                sndDevCombo.Focus();
                return false;
            }
            // The default entry at index 0 and no selection both store an empty name. Any other
            // entry stores its display text; for example, the third item stores the second device
            // name listed.
            exec_.SoundDevice = (item == null || sndDevCombo.SelectedItemIndex == 0) ? "" : item.Text;
            return true;
        }

        public static string PageName
        {
            get { return Resources.StgPage_Audio; }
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
            this.psLabel1 = new PSLabel();
            this.psLabel2 = new PSLabel();
            this.psLabel3 = new PSLabel();
            this.outputCombo = new PSComboBox();
            this.downmixCombo = new PSComboBox();
            this.sndDevCombo = new PSComboBox();
            this.SuspendLayout();
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel1.ForeColor = System.Drawing.Color.White;
            this.psLabel1.Location = new System.Drawing.Point(0, 0);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(152, 32);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "音声出力";
            this.psLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel2.ForeColor = System.Drawing.Color.White;
            this.psLabel2.Location = new System.Drawing.Point(0, 64);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(152, 32);
            this.psLabel2.TabIndex = 0;
            this.psLabel2.Text = "ダウンミックス";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel3.ForeColor = System.Drawing.Color.White;
            this.psLabel3.Location = new System.Drawing.Point(0, 128);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new System.Drawing.Size(152, 32);
            this.psLabel3.TabIndex = 0;
            this.psLabel3.Text = "音声デバイス";
            this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // outputCombo
            // 
            this.outputCombo.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.outputCombo.Location = new System.Drawing.Point(160, 0);
            this.outputCombo.Name = "outputCombo";
            this.outputCombo.ResourceName = "ComboBoxView";
            this.outputCombo.Selectable = true;
            this.outputCombo.SelectedItem = null;
            this.outputCombo.SelectedItemIndex = -1;
            this.outputCombo.Size = new System.Drawing.Size(256, 32);
            this.outputCombo.TabIndex = 0;
            this.outputCombo.SelectedItemChanged += new System.EventHandler(this.outputCombo_SelectedItemChanged);
            // 
            // downmixCombo
            // 
            this.downmixCombo.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.downmixCombo.Location = new System.Drawing.Point(160, 64);
            this.downmixCombo.Name = "downmixCombo";
            this.downmixCombo.ResourceName = "ComboBoxView";
            this.downmixCombo.Selectable = true;
            this.downmixCombo.SelectedItem = null;
            this.downmixCombo.SelectedItemIndex = -1;
            this.downmixCombo.Size = new System.Drawing.Size(256, 32);
            this.downmixCombo.TabIndex = 1;
            this.downmixCombo.SelectedItemChanged += new System.EventHandler(this.downmixCombo_SelectedItemChanged);
            // 
            // sndDevCombo
            // 
            this.sndDevCombo.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.sndDevCombo.Location = new System.Drawing.Point(160, 128);
            this.sndDevCombo.Name = "sndDevCombo";
            this.sndDevCombo.ResourceName = "ComboBoxView";
            this.sndDevCombo.Selectable = true;
            this.sndDevCombo.SelectedItem = null;
            this.sndDevCombo.SelectedItemIndex = -1;
            this.sndDevCombo.Size = new System.Drawing.Size(512, 32);
            this.sndDevCombo.TabIndex = 2;
            // 
            // AudioSettingPage
            // 
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.sndDevCombo);
            this.Controls.Add(this.downmixCombo);
            this.Controls.Add(this.outputCombo);
            this.Name = "AudioSettingPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
