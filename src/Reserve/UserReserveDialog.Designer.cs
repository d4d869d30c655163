using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Reserve
{
    partial class UserReserveDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.createButton = new PSButton();
            this.cancelButton = new PSButton();
            this.psLabel2 = new PSLabel();
            this.titleEdit = new PSEditBox();
            this.psLabel3 = new PSLabel();
            this.psLabel4 = new PSLabel();
            this.psLabel1 = new PSLabel();
            this.psLabel5 = new PSLabel();
            this.wdCheck1 = new PSCheckBox();
            this.wdCheck2 = new PSCheckBox();
            this.wdCheck3 = new PSCheckBox();
            this.wdCheck4 = new PSCheckBox();
            this.wdCheck5 = new PSCheckBox();
            this.wdCheck6 = new PSCheckBox();
            this.wdCheck7 = new PSCheckBox();
            this.serviceCombo = new PSComboBox();
            this.startTimeSelect = new PSDateSelectControl();
            this.endTimeSelect = new PSDateSelectControl();
            this.psPanel1 = new PSPanel();
            this.psPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new Point(348, 0);
            this.dlgCloseButton.Size = new Size(24, 24);
            // 
            // createButton
            // 
            this.createButton.Font = new PSFont(SpecialFontType.DialogFont, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.createButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.createButton.Icon = null;
            this.createButton.Location = new Point(120, 264);
            this.createButton.Name = "createButton";
            this.createButton.Selectable = true;
            this.createButton.Size = new Size(108, 36);
            this.createButton.TabIndex = 5;
            this.createButton.Text = "作成";
            this.createButton.Click += new System.EventHandler(this.createButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Font = new PSFont(SpecialFontType.DialogFont, 14F, FontStyle.Regular, GraphicsUnit.Point);
            this.cancelButton.ForeColor = Color.FromArgb(60, 67, 91);
            this.cancelButton.Icon = null;
            this.cancelButton.Location = new Point(240, 264);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Selectable = true;
            this.cancelButton.Size = new Size(108, 36);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel2.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel2.Location = new Point(24, 60);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new Size(72, 24);
            this.psLabel2.TabIndex = 11;
            this.psLabel2.Text = "タイトル";
            this.psLabel2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // titleEdit
            // 
            this.titleEdit.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.titleEdit.ForeColor = Color.FromArgb(0, 27, 113);
            this.titleEdit.Location = new Point(108, 60);
            this.titleEdit.Margin = new Padding(7);
            this.titleEdit.MaxLength = 127;
            this.titleEdit.Name = "titleEdit";
            this.titleEdit.Selectable = true;
            this.titleEdit.Size = new Size(240, 24);
            this.titleEdit.TabIndex = 0;
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel3.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel3.Location = new Point(24, 120);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new Size(72, 48);
            this.psLabel3.TabIndex = 8;
            this.psLabel3.Text = "開始時間";
            this.psLabel3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // psLabel4
            // 
            this.psLabel4.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel4.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel4.Location = new Point(24, 168);
            this.psLabel4.Name = "psLabel4";
            this.psLabel4.Selectable = false;
            this.psLabel4.Size = new Size(72, 48);
            this.psLabel4.TabIndex = 9;
            this.psLabel4.Text = "終了時間";
            this.psLabel4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel1.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel1.Location = new Point(24, 96);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new Size(72, 24);
            this.psLabel1.TabIndex = 7;
            this.psLabel1.Text = "放送局";
            this.psLabel1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // psLabel5
            // 
            this.psLabel5.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.psLabel5.ForeColor = Color.FromArgb(0, 27, 113);
            this.psLabel5.Location = new Point(24, 216);
            this.psLabel5.Name = "psLabel5";
            this.psLabel5.Selectable = false;
            this.psLabel5.Size = new Size(72, 24);
            this.psLabel5.TabIndex = 10;
            this.psLabel5.Text = "繰り返し";
            this.psLabel5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // wdCheck1
            // 
            this.wdCheck1.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck1.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck1.Location = new Point(0, 0);
            this.wdCheck1.Name = "wdCheck1";
            this.wdCheck1.Selectable = true;
            this.wdCheck1.Size = new Size(24, 36);
            this.wdCheck1.TabIndex = 0;
            this.wdCheck1.Text = "月";
            this.wdCheck1.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck1.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck2
            // 
            this.wdCheck2.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck2.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck2.Location = new Point(36, 0);
            this.wdCheck2.Name = "wdCheck2";
            this.wdCheck2.Selectable = true;
            this.wdCheck2.Size = new Size(24, 36);
            this.wdCheck2.TabIndex = 1;
            this.wdCheck2.Text = "火";
            this.wdCheck2.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck2.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck3
            // 
            this.wdCheck3.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck3.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck3.Location = new Point(72, 0);
            this.wdCheck3.Name = "wdCheck3";
            this.wdCheck3.Selectable = true;
            this.wdCheck3.Size = new Size(24, 36);
            this.wdCheck3.TabIndex = 2;
            this.wdCheck3.Text = "水";
            this.wdCheck3.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck3.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck4
            // 
            this.wdCheck4.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck4.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck4.Location = new Point(108, 0);
            this.wdCheck4.Name = "wdCheck4";
            this.wdCheck4.Selectable = true;
            this.wdCheck4.Size = new Size(24, 36);
            this.wdCheck4.TabIndex = 3;
            this.wdCheck4.Text = "木";
            this.wdCheck4.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck4.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck5
            // 
            this.wdCheck5.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck5.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck5.Location = new Point(144, 0);
            this.wdCheck5.Name = "wdCheck5";
            this.wdCheck5.Selectable = true;
            this.wdCheck5.Size = new Size(24, 36);
            this.wdCheck5.TabIndex = 4;
            this.wdCheck5.Text = "金";
            this.wdCheck5.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck5.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck6
            // 
            this.wdCheck6.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck6.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck6.Location = new Point(180, 0);
            this.wdCheck6.Name = "wdCheck6";
            this.wdCheck6.Selectable = true;
            this.wdCheck6.Size = new Size(24, 36);
            this.wdCheck6.TabIndex = 5;
            this.wdCheck6.Text = "土";
            this.wdCheck6.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck6.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // wdCheck7
            // 
            this.wdCheck7.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.wdCheck7.ForeColor = Color.FromArgb(0, 27, 113);
            this.wdCheck7.Location = new Point(216, 0);
            this.wdCheck7.Name = "wdCheck7";
            this.wdCheck7.Selectable = true;
            this.wdCheck7.Size = new Size(24, 36);
            this.wdCheck7.TabIndex = 6;
            this.wdCheck7.Text = "日";
            this.wdCheck7.TextAlign = PSCheckBoxBase.CheckBoxTextAlign.Bottom;
            this.wdCheck7.CheckStateChanged += new System.EventHandler(this.weekDayCheckStateChanged);
            // 
            // serviceCombo
            // 
            this.serviceCombo.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.serviceCombo.ForeColor = Color.FromArgb(0, 27, 113);
            this.serviceCombo.Location = new Point(108, 96);
            this.serviceCombo.Name = "serviceCombo";
            this.serviceCombo.Selectable = true;
            this.serviceCombo.SelectedItem = null;
            this.serviceCombo.SelectedItemIndex = -1;
            this.serviceCombo.Size = new Size(240, 24);
            this.serviceCombo.TabIndex = 1;
            // 
            // startTimeSelect
            // 
            this.startTimeSelect.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.startTimeSelect.ForeColor = Color.FromArgb(60, 67, 91);
            this.startTimeSelect.Location = new Point(108, 120);
            this.startTimeSelect.Name = "startTimeSelect";
            this.startTimeSelect.Selectable = true;
            this.startTimeSelect.Size = new Size(240, 48);
            this.startTimeSelect.TabIndex = 2;
            this.startTimeSelect.DateTimeChanged += new System.EventHandler(this.startTimeSelect_DateTimeChanged);
            // 
            // endTimeSelect
            // 
            this.endTimeSelect.CanEditDate = false;
            this.endTimeSelect.Font = new PSFont(SpecialFontType.DialogFont, 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.endTimeSelect.ForeColor = Color.FromArgb(60, 67, 91);
            this.endTimeSelect.Location = new Point(108, 168);
            this.endTimeSelect.Name = "endTimeSelect";
            this.endTimeSelect.Selectable = true;
            this.endTimeSelect.Size = new Size(240, 48);
            this.endTimeSelect.TabIndex = 3;
            // 
            // psPanel1
            // 
            this.psPanel1.BackgroundImage = null;
            this.psPanel1.Controls.Add(this.wdCheck1);
            this.psPanel1.Controls.Add(this.wdCheck2);
            this.psPanel1.Controls.Add(this.wdCheck3);
            this.psPanel1.Controls.Add(this.wdCheck4);
            this.psPanel1.Controls.Add(this.wdCheck7);
            this.psPanel1.Controls.Add(this.wdCheck5);
            this.psPanel1.Controls.Add(this.wdCheck6);
            this.psPanel1.ForeColor = Color.FromArgb(60, 67, 91);
            this.psPanel1.Location = new Point(108, 216);
            this.psPanel1.Margin = new Padding(0);
            this.psPanel1.Name = "psPanel1";
            this.psPanel1.Size = new Size(240, 36);
            this.psPanel1.TabIndex = 4;
            this.psPanel1.TabStop = true;
            // 
            // UserReserveDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(372, 324);
            this.Controls.Add(this.serviceCombo);
            this.Controls.Add(this.psPanel1);
            this.Controls.Add(this.endTimeSelect);
            this.Controls.Add(this.titleEdit);
            this.Controls.Add(this.startTimeSelect);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.psLabel5);
            this.Controls.Add(this.psLabel4);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.createButton);
            this.DesignTimeLayoutRatio = 0.5F;
            this.Name = "UserReserveDialog";
            this.Text = "新規予約";
            this.Load += new System.EventHandler(this.UserReserveDialog_Load);
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.createButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.psLabel4, 0);
            this.Controls.SetChildIndex(this.psLabel5, 0);
            this.Controls.SetChildIndex(this.psLabel2, 0);
            this.Controls.SetChildIndex(this.psLabel3, 0);
            this.Controls.SetChildIndex(this.psLabel1, 0);
            this.Controls.SetChildIndex(this.startTimeSelect, 0);
            this.Controls.SetChildIndex(this.titleEdit, 0);
            this.Controls.SetChildIndex(this.endTimeSelect, 0);
            this.Controls.SetChildIndex(this.psPanel1, 0);
            this.Controls.SetChildIndex(this.serviceCombo, 0);
            this.psPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PSButton createButton;
        private PSButton cancelButton;
        private PSLabel psLabel2;
        private PSEditBox titleEdit;
        private PSLabel psLabel3;
        private PSLabel psLabel4;
        private PSLabel psLabel1;
        private PSLabel psLabel5;
        private PSCheckBox wdCheck1;
        private PSCheckBox wdCheck2;
        private PSCheckBox wdCheck3;
        private PSCheckBox wdCheck4;
        private PSCheckBox wdCheck5;
        private PSCheckBox wdCheck6;
        private PSCheckBox wdCheck7;
        private PSComboBox serviceCombo;
        private PSDateSelectControl startTimeSelect;
        private PSDateSelectControl endTimeSelect;
        private PSPanel psPanel1;
    }
}
