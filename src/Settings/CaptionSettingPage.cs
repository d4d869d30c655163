/*
 * A settings page where the user picks the caption language and the superimposed-text language:
 * none, Japanese or English. The two-argument constructor fills each combo box with three items,
 * each tagged with a LANGUAGE value. It then selects the item that matches the current state of
 * the shared SettingExec. The change handlers write each new choice back into that same object as
 * an on/off flag plus a language.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

using SpecialFontType = daldenia.PSResourceLib.Drawing.SpecialFontType;

namespace daldenia.PSXDTV.Settings
{
    class CaptionSettingPage : PSSettingPage
    {
        /// <summary>
        /// Settings object that is read to set the initial selections and written by both handlers;
        /// it stays null when only the parameterless constructor runs.
        /// </summary>
        SettingExec exec_;

        private System.ComponentModel.IContainer components;
        private PSLabel psLabel2;
        private PSComboBox captionCombo;
        private PSComboBox superimposeCombo;
        private PSLabel psLabel3;
        
        public CaptionSettingPage()
        {
            InitializeComponent();
        }

        public CaptionSettingPage(SettingExec exec, SettingPager pager)
            : this()
        {
            // This is assigned before any selection is made, so the handlers have a target if
            // setting SelectedItemIndex raises SelectedItemChanged.
            exec_ = exec;

            // The item order fixes the indices used below: 0 is None, 1 is JPN and 2 is ENG.
            captionCombo.Items.AddRange(new PSComboBox.ComboBoxItemData[]{
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionCaption_None, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.None),
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionCaption_Jpn, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.JPN),
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionCaption_Eng, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.ENG),
            });

            if (!exec.SubTitles)
            {
                captionCombo.SelectedItemIndex = 0;
            }
            else
            {
                if (exec.SubTitlesLanguage == Pixela.PxDTVSDK.Info.LANGUAGE.JPN)
                {
                    captionCombo.SelectedItemIndex = 1;
                }
                else
                {
                    // Any enabled language other than JPN maps to index 2, so enabled with ENG
                    // selects the English item.
                    captionCombo.SelectedItemIndex = 2;
                }
            }

            superimposeCombo.Items.AddRange(new PSComboBox.ComboBoxItemData[]{
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionSuperimpose_None, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.None),
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionSuperimpose_Jpn, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.JPN),
                new PSComboBox.ComboBoxItemData(Properties.Resources.StgCaptionSuperimpose_Eng, (Pixela.PxDTVSDK.Info.LANGUAGE)Pixela.PxDTVSDK.Info.LANGUAGE.ENG),
            });

            if (!exec.Superimposed)
            {
                superimposeCombo.SelectedItemIndex = 0;
            }
            else
            {
                if (exec.SuperimposedLanguage == Pixela.PxDTVSDK.Info.LANGUAGE.JPN)
                {
                    superimposeCombo.SelectedItemIndex = 1;
                }
                else
                {
                    superimposeCombo.SelectedItemIndex = 2;
                }
            }
        }

        private void captionCombo_SelectedItemChanged(object sender, EventArgs e)
        {
            // Tag holds the LANGUAGE value given to the item in the constructor.
            Pixela.PxDTVSDK.Info.LANGUAGE lang = (Pixela.PxDTVSDK.Info.LANGUAGE)captionCombo.SelectedItem.Tag;
            if (lang == Pixela.PxDTVSDK.Info.LANGUAGE.None)
            {
                // Choosing None only clears the flag, so SubTitlesLanguage keeps its last value.
                exec_.SubTitles = false;
            }
            else
            {
                exec_.SubTitles = true;
                exec_.SubTitlesLanguage = lang;
            }
        }

        /// <summary>
        /// Same mapping as the caption handler, applied to the superimpose settings.
        /// </summary>
        private void superimposeCombo_SelectedItemChanged(object sender, EventArgs e)
        {
            Pixela.PxDTVSDK.Info.LANGUAGE lang = (Pixela.PxDTVSDK.Info.LANGUAGE)superimposeCombo.SelectedItem.Tag;
            if (lang == Pixela.PxDTVSDK.Info.LANGUAGE.None)
            {
                exec_.Superimposed = false;
            }
            else
            {
                exec_.Superimposed = true;
                exec_.SuperimposedLanguage = lang;
            }
        }

        /// <summary>
        /// Static, so the page title can be read without creating the page.
        /// </summary>
        public static string PageName
        {
            get
            {
                return daldenia.PSXDTV.Properties.Resources.StgPage_Caption;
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

        /// <summary>
        /// Lays out two rows, captions at y=0 and superimpose at y=64, with right-aligned labels at
        /// x=0 and combo boxes at x=160, and wires the change handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.psLabel2 = new PSLabel();
            this.captionCombo = new PSComboBox();
            this.superimposeCombo = new PSComboBox();
            this.psLabel3 = new PSLabel();
            this.SuspendLayout();
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel2.ForeColor = System.Drawing.Color.White;
            this.psLabel2.Location = new System.Drawing.Point(0, 0);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(128, 32);
            this.psLabel2.TabIndex = 0;
            this.psLabel2.Text = "字幕";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // captionCombo
            // 
            this.captionCombo.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.captionCombo.Location = new System.Drawing.Point(160, 0);
            this.captionCombo.Name = "captionCombo";
            this.captionCombo.ResourceName = "ComboBoxView";
            this.captionCombo.Selectable = true;
            this.captionCombo.SelectedItem = null;
            this.captionCombo.SelectedItemIndex = -1;
            this.captionCombo.Size = new System.Drawing.Size(256, 32);
            this.captionCombo.TabIndex = 0;
            this.captionCombo.SelectedItemChanged += new System.EventHandler(this.captionCombo_SelectedItemChanged);
            // 
            // superimposeCombo
            // 
            this.superimposeCombo.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.superimposeCombo.Location = new System.Drawing.Point(160, 64);
            this.superimposeCombo.Name = "superimposeCombo";
            this.superimposeCombo.ResourceName = "ComboBoxView";
            this.superimposeCombo.Selectable = true;
            this.superimposeCombo.SelectedItem = null;
            this.superimposeCombo.SelectedItemIndex = -1;
            this.superimposeCombo.Size = new System.Drawing.Size(256, 36);
            this.superimposeCombo.TabIndex = 1;
            this.superimposeCombo.SelectedItemChanged += new System.EventHandler(this.superimposeCombo_SelectedItemChanged);
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new PSFont(SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel3.ForeColor = System.Drawing.Color.White;
            this.psLabel3.Location = new System.Drawing.Point(0, 64);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new System.Drawing.Size(128, 36);
            this.psLabel3.TabIndex = 0;
            this.psLabel3.Text = "文字スーパー";
            this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CaptionSettingPage
            // 
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.superimposeCombo);
            this.Controls.Add(this.captionCombo);
            this.Name = "CaptionSettingPage";
            this.Size = new System.Drawing.Size(820, 340);
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
