/*
 * A dialog that asks for a remote-control number from 1 to 12, or for no assignment. The combo
 * index doubles as the number: index 0 holds the no-assignment entry and index n holds n.
 * SelectedButton therefore maps -1 to and from index 0 and passes other values straight through.
 * OK and Cancel set DialogResult and close the dialog, so a caller can read SelectedButton after
 * an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSXDTV.Properties;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Settings
{
    /// <summary>
    /// リモコン番号割り当てダイアログ
    /// </summary>
    internal class ChannelAssignDialog:PSDialog
    {
		private System.ComponentModel.IContainer components;
		
		private PSLabel psLabel1;
		private PSComboBox buttonCombo;
		private PSButton cancelButton;
		private PSButton okButton;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">
		/// マネージ リソースが破棄される場合 true、破棄されない場合は false です。
		/// </param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
            this.psLabel1 = new PSLabel();
            this.buttonCombo = new PSComboBox();
            this.cancelButton = new PSButton();
            this.okButton = new PSButton();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            dlgCloseButton.Location = new Point(540, 0);
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 22F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel1.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel1.Location = new Point(48, 120);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new Size(504, 48);
            this.psLabel1.TabIndex = 1;
            this.psLabel1.Text = "リモコン番号を選択してください。";
            this.psLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // buttonCombo
            // 
            this.buttonCombo.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 22F, FontStyle.Regular, GraphicsUnit.Point);
            this.buttonCombo.Location = new Point(48, 192);
            this.buttonCombo.Name = "buttonCombo";
            this.buttonCombo.Selectable = true;
            this.buttonCombo.SelectedItem = null;
            this.buttonCombo.SelectedItemIndex = -1;
            this.buttonCombo.Size = new Size(492, 48);
            this.buttonCombo.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 22F, FontStyle.Regular, GraphicsUnit.Point);
            this.cancelButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.cancelButton.Icon = null;
            this.cancelButton.Location = new Point(324, 276);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Selectable = true;
            this.cancelButton.Size = new Size(216, 72);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Font = new PSFont(PSResourceLib.Drawing.SpecialFontType.POPJapanese, 22F, FontStyle.Regular, GraphicsUnit.Point);
            this.okButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.okButton.Icon = null;
            this.okButton.Location = new Point(84, 276);
            this.okButton.Name = "okButton";
            this.okButton.Selectable = true;
            this.okButton.Size = new Size(216, 72);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // ChannelAssignDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(588, 396);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.buttonCombo);
            this.Controls.Add(this.psLabel1);
            this.Name = "ChannelAssignDialog";
            this.Text = "リモコン番号の割り当て";
            this.Controls.SetChildIndex(this.psLabel1, 0);
            this.Controls.SetChildIndex(this.buttonCombo, 0);
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// ChannelAssignDialog コンストラクタ
        /// </summary>
        public ChannelAssignDialog()
        {
            InitializeComponent();
            // The items can only be added once InitializeComponent has created the combo box.
            buttonCombo.BeginUpdate();
            buttonCombo.Items.Add(Resources.StgChAssign_NoAssign);
            for (int i = 1; i <= 12; i++)
            {
                buttonCombo.Items.Add(i.ToString());
            }
            // Selects index 0, so the dialog opens on no assignment.
            this.SelectedButton = -1;
            buttonCombo.EndUpdate();
        }

        internal int SelectedButton
        {
            get
            {
                // Both index 0 and an unselected index of -1 come back as -1.
                if (buttonCombo.SelectedItemIndex == 0)
                {
                    return -1;
                }
                return buttonCombo.SelectedItemIndex;
            }
            set
            {
                if (value != -1)
                {
                    // 0 and values above 12 throw. For example, 5 selects index 5, which shows
                    // "5".
                    if (value <= 0 || 12 < value)
                    {
                        throw new ArgumentException();
                    }
                }

                if (value == -1)
                {
                    buttonCombo.SelectedItemIndex = 0;
                }
                else
                {
                    buttonCombo.SelectedItemIndex = value;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
