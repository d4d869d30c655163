namespace daldenia.PSXDTV.Settings
{
	partial class ChannelScanResultDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.scanResultLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.resultList = new daldenia.PSResourceLib.Controls.PSListBox();
			this.listHeader = new daldenia.PSResourceLib.Controls.PSHeader();
			this.resultList.SuspendLayout();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.PlayStation, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.closeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(91)))));
			this.closeButton.Icon = null;
			this.closeButton.Location = new System.Drawing.Point(228, 228);
			this.closeButton.Name = "closeButton";
			this.closeButton.Selectable = true;
			this.closeButton.Size = new System.Drawing.Size(120, 36);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "閉じる";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// scanResultLabel
			// 
			this.scanResultLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.PlayStation, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.scanResultLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
			this.scanResultLabel.Location = new System.Drawing.Point(24, 60);
			this.scanResultLabel.Name = "scanResultLabel";
			this.scanResultLabel.NotifyEvent = false;
			this.scanResultLabel.Selectable = false;
			this.scanResultLabel.Size = new System.Drawing.Size(324, 24);
			this.scanResultLabel.TabIndex = 1;
			this.scanResultLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// resultList
			// 
			this.resultList.Controls.Add(this.listHeader);
			this.resultList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.PlayStation, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.resultList.HasViewMode = true;
			this.resultList.Location = new System.Drawing.Point(24, 96);
			this.resultList.Name = "resultList";
			this.resultList.Selectable = true;
			this.resultList.Size = new System.Drawing.Size(324, 120);
			this.resultList.TabIndex = 1;
			// 
			// listHeader
			// 
			this.listHeader.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.PlayStation, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.listHeader.Location = new System.Drawing.Point(1, 1);
			this.listHeader.Name = "listHeader";
			this.listHeader.Selectable = false;
			this.listHeader.Size = new System.Drawing.Size(281, 19);
			this.listHeader.TabIndex = 1;
			this.listHeader.Text = "psHeader1";
			// 
			// ChannelScanResultDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(373, 289);
			this.Controls.Add(this.scanResultLabel);
			this.Controls.Add(this.resultList);
			this.Controls.Add(this.closeButton);
			this.DesignTimeLayoutRatio = 0.5F;
			this.Name = "ChannelScanResultDialog";
			this.Text = "チャンネルスキャン結果";
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.resultList, 0);
			this.Controls.SetChildIndex(this.scanResultLabel, 0);
			this.resultList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private daldenia.PSResourceLib.Controls.PSButton closeButton;
		private daldenia.PSResourceLib.Controls.PSLabel scanResultLabel;
		private daldenia.PSResourceLib.Controls.PSListBox resultList;
		private daldenia.PSResourceLib.Controls.PSHeader listHeader;
	}
}
