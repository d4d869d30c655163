namespace daldenia.PSXDTV.Settings {
	partial class ChannelAssignPage {
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.serviceList = new daldenia.PSResourceLib.Controls.PSListBox();
			this.listHeader = new daldenia.PSResourceLib.Controls.PSHeader();
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.resetButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.assignButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.serviceList.SuspendLayout();
			this.SuspendLayout();
			// 
			// serviceList
			// 
			this.serviceList.Controls.Add(this.listHeader);
			this.serviceList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.TechGulim, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.serviceList.HasViewMode = false;
			this.serviceList.Location = new System.Drawing.Point(32, 64);
			this.serviceList.Name = "serviceList";
			this.serviceList.ResourceName = "ListBoxStg";
			this.serviceList.Selectable = true;
			this.serviceList.Size = new System.Drawing.Size(576, 256);
			this.serviceList.TabIndex = 0;
			this.serviceList.SelectionDetected += new System.EventHandler(this.serviceList_SelectionDetected);
			// 
			// listHeader
			// 
			this.listHeader.ColumnClickable = false;
			this.listHeader.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.TechGulim, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.listHeader.Location = new System.Drawing.Point(12, 12);
			this.listHeader.Name = "listHeader";
			this.listHeader.ResourceName = "HeaderStg";
			this.listHeader.Selectable = false;
			this.listHeader.Size = new System.Drawing.Size(545, 40);
			this.listHeader.TabIndex = 1;
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.TechGulim, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point(0, 0);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size(671, 35);
			this.psLabel1.TabIndex = 1;
			this.psLabel1.Text = "放送局を選択してチャンネルボタンを押してください";
			// 
			// resetButton
			// 
			this.resetButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.TechGulim, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.resetButton.Icon = null;
			this.resetButton.Location = new System.Drawing.Point(640, 288);
			this.resetButton.Name = "resetButton";
			this.resetButton.ResourceName = "ButtonView2";
			this.resetButton.Selectable = true;
			this.resetButton.Size = new System.Drawing.Size(128, 32);
			this.resetButton.TabIndex = 1;
			this.resetButton.Text = "取り消し";
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
			// 
			// assignButton
			// 
			this.assignButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.TechGulim, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.assignButton.Icon = null;
			this.assignButton.Location = new System.Drawing.Point(636, 108);
			this.assignButton.Name = "assignButton";
			this.assignButton.ResourceName = "ButtonView2";
			this.assignButton.Selectable = true;
			this.assignButton.Size = new System.Drawing.Size(128, 32);
			this.assignButton.TabIndex = 1;
			this.assignButton.Text = "変更";
			this.assignButton.Click += new System.EventHandler(this.assignButton_Click);
			// 
			// ChannelAssignPage
			// 
			this.Controls.Add(this.assignButton);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.psLabel1);
			this.Controls.Add(this.serviceList);
			this.Name = "ChannelAssignPage";
			this.Size = new System.Drawing.Size(820, 340);
			this.Text = daldenia.PSXDTV.Properties.Resources.QueryInfo_None;
			this.serviceList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		
		private daldenia.PSResourceLib.Controls.PSListBox serviceList;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
		private daldenia.PSResourceLib.Controls.PSButton resetButton;
		private daldenia.PSResourceLib.Controls.PSHeader listHeader;
		private daldenia.PSResourceLib.Controls.PSButton assignButton;


	}
}
