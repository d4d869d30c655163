namespace daldenia.PSXDTV.EPG
{
    partial class DateSelectDialog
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

        private void InitializeComponent()
        {
            this.dateList = new daldenia.PSResourceLib.Controls.PSListBox();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(434, 0);
            // 
            // dateList
            // 
            this.dateList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.dateList.HasViewMode = false;
            this.dateList.Location = new System.Drawing.Point(48, 120);
            this.dateList.Name = "dateList";
            this.dateList.Selectable = true;
            this.dateList.Size = new System.Drawing.Size(384, 240);
            this.dateList.TabIndex = 0;
            this.dateList.SelectionChanged += new System.EventHandler(this.dateList_SelectionChanged);
            this.dateList.SelectionDetected += new System.EventHandler(this.dateList_SelectionDetected);
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.closeButton.ForeColor = System.Drawing.Color.FromArgb(0, 27, 113);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(240, 384);
            this.closeButton.Name = "closeButton";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(192, 72);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "選択";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // DateSelectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 504);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.dateList);
            this.Name = "DateSelectDialog";
            this.Text = "日付の選択";
            this.Load += new System.EventHandler(this.DateSelectDialog_Load);
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.dateList, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.ResumeLayout(false);
        }

        private daldenia.PSResourceLib.Controls.PSListBox dateList;
        private daldenia.PSResourceLib.Controls.PSButton closeButton;
    }
}
