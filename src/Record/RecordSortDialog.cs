/*
 * Modal menu for choosing how recordings are sorted. The caller seeds it through SelectedSorter
 * with the current sorter. Each sort button stores its choice and closes with OK, while the close
 * button closes with Cancel. The caller then reads SelectedSorter to get a sorter for whichever
 * type is stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace daldenia.PSXDTV.Record
{
    class RecordSortDialog : PSResourceLib.Controls.PSDialog
    {
        public RecordSortDialog()
        {
            InitializeComponent();
        }

        public IRecordSorter SelectedSorter
        {
            // Builds a new sorter instance on every read, chosen from the stored sort type; a type
            // outside the three handled values throws ApplicationException.
            get { return sortType_ == RecordSortType.StartTime ? (IRecordSorter)new RecordStartTimeSorter() :
                                   sortType_ == RecordSortType.Title ? (IRecordSorter)new RecordTitleSorter() :
                                   sortType_ == RecordSortType.TDN ? (IRecordSorter)new RecordServiceSorter() : 
                                   throw new ApplicationException(); }
            // A null value leaves the previously stored sort type unchanged.
            set { if (value != null) sortType_ = value.SortType; }
        }

        /// <summary>
        /// Puts initial focus on the button for the sort type set before the dialog was shown, so
        /// the current order is the highlighted choice.
        /// </summary>
        private void RecordSortDialog_Load(object sender, EventArgs e)
        {
            // フォーカスへ
            switch (sortType_)
            {
                case RecordSortType.StartTime: ActiveControl = sortByTimeButton; break;
                case RecordSortType.Title: ActiveControl = sortByTitleButton; break;
                case RecordSortType.TDN: ActiveControl = sortByServiceNameButton; break;
            }
        }

        #region ボタン押下
        private void sortByTimeButton_Click(object sender, EventArgs e)
        {
            // The choice is stored before closing, so SelectedSorter reflects it once the dialog
            // returns OK.
            sortType_ = RecordSortType.StartTime;
            DialogResult = DialogResult.OK;
            Close();
        }
        private void sortByTitleButton_Click(object sender, EventArgs e)
        {
            sortType_ = RecordSortType.Title;
            DialogResult = DialogResult.OK;
            Close();
        }
        private void sortByServiceNameButton_Click(object sender, EventArgs e)
        {
            sortType_ = RecordSortType.TDN;
            DialogResult = DialogResult.OK;
            Close();
        }
        private void closeButton_Click(object sender, EventArgs e)
        {
            // Cancel leaves sortType_ untouched, so reading SelectedSorter afterwards still yields
            // the sorter for the type set before showing.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
        /// <summary>
        /// Shared by the property, the load-time focus and the button handlers.
        /// </summary>
        private RecordSortType sortType_;

        private System.ComponentModel.IContainer components = null;
        private daldenia.PSResourceLib.Controls.PSButton sortByTimeButton;
        private daldenia.PSResourceLib.Controls.PSButton sortByTitleButton;
        private daldenia.PSResourceLib.Controls.PSButton sortByServiceNameButton;
        private daldenia.PSResourceLib.Controls.PSButton closeButton;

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
            this.sortByTimeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.sortByTitleButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.sortByServiceNameButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(384, 0);
            // 
            // sortByTimeButton
            // 
            this.sortByTimeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.sortByTimeButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.sortByTimeButton.Icon = null;
            this.sortByTimeButton.Location = new System.Drawing.Point(24, 120);
            this.sortByTimeButton.Name = "sortByTimeButton";
            this.sortByTimeButton.ResourceName = "ButtonMenu";
            this.sortByTimeButton.Selectable = true;
            this.sortByTimeButton.Size = new System.Drawing.Size(380, 72);
            this.sortByTimeButton.TabIndex = 0;
            this.sortByTimeButton.Text = "録画日時順";
            this.sortByTimeButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sortByTimeButton.Click += new System.EventHandler(this.sortByTimeButton_Click);
            // 
            // sortByTitleButton
            // 
            this.sortByTitleButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.sortByTitleButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.sortByTitleButton.Icon = null;
            this.sortByTitleButton.Location = new System.Drawing.Point(24, 264);
            this.sortByTitleButton.Name = "sortByTitleButton";
            this.sortByTitleButton.ResourceName = "ButtonMenu";
            this.sortByTitleButton.Selectable = true;
            this.sortByTitleButton.Size = new System.Drawing.Size(380, 72);
            this.sortByTitleButton.TabIndex = 1;
            this.sortByTitleButton.Text = "タイトル順";
            this.sortByTitleButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sortByTitleButton.Click += new System.EventHandler(this.sortByTitleButton_Click);
            // 
            // sortByServiceNameButton
            // 
            this.sortByServiceNameButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.sortByServiceNameButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.sortByServiceNameButton.Icon = null;
            this.sortByServiceNameButton.Location = new System.Drawing.Point(24, 192);
            this.sortByServiceNameButton.Name = "sortByServiceNameButton";
            this.sortByServiceNameButton.ResourceName = "ButtonMenu";
            this.sortByServiceNameButton.Selectable = true;
            this.sortByServiceNameButton.Size = new System.Drawing.Size(380, 72);
            this.sortByServiceNameButton.TabIndex = 2;
            this.sortByServiceNameButton.Text = "放送局順";
            this.sortByServiceNameButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sortByServiceNameButton.Click += new System.EventHandler(this.sortByServiceNameButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.closeButton.ForeColor = System.Drawing.Color.FromArgb(60, 67, 91);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(24, 336);
            this.closeButton.Name = "closeButton";
            this.closeButton.ResourceName = "ButtonMenu";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(380, 72);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "閉じる";
            this.closeButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // RecordSortDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 452);
            this.Controls.Add(this.sortByTimeButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.sortByServiceNameButton);
            this.Controls.Add(this.sortByTitleButton);
            this.Name = "RecordSortDialog";
            this.Text = "並び替え";
            this.Load += new System.EventHandler(this.RecordSortDialog_Load);
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.sortByTitleButton, 0);
            this.Controls.SetChildIndex(this.sortByServiceNameButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.sortByTimeButton, 0);
            this.ResumeLayout(false);

        }
    }
}
