/*
 * Shows the last page of the initial settings wizard: a two-column list of the terrestrial digital
 * TV services the settings object returns, with the remote-control number in one column and the
 * service number plus name in the other. EnterPage relabels the pager's back and next buttons as
 * retry and complete, and LeavePage clears the back-button label again. Moving back is allowed
 * only after the user confirms a rescan, and moving forward is always accepted.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.InitSettings
{
	internal class ResultPage : PSSettingPage
	{
		private IContainer components;
		private PSListBox resultList;
		private PSLabel psLabel2;
		private PSLabel psLabel3;
		private PSHeader listHeader;

		private InitialSettingExec exec_;
		private InitialSettingPager pager_;
		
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
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.resultList = new daldenia.PSResourceLib.Controls.PSListBox();
			this.listHeader = new daldenia.PSResourceLib.Controls.PSHeader();
			this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.resultList.SuspendLayout();
			this.SuspendLayout();
			// 
			// resultList
			// 
			this.resultList.Controls.Add(this.listHeader);
			this.resultList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.resultList.HasViewMode = false;
			this.resultList.Location = new System.Drawing.Point(64, 48);
			this.resultList.Name = "resultList";
			this.resultList.ResourceName = "ListBoxStg";
			this.resultList.Selectable = false;
			this.resultList.Size = new System.Drawing.Size(608, 206);
			this.resultList.TabIndex = 1;
			// 
			// listHeader
			// 
			this.listHeader.ColumnClickable = false;
			this.listHeader.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.listHeader.Location = new System.Drawing.Point(0, 0);
			this.listHeader.Name = "listHeader";
			this.listHeader.ResourceName = "HeaderStg";
			this.listHeader.Selectable = false;
			this.listHeader.Size = new System.Drawing.Size(602, 32);
			this.listHeader.TabIndex = 1;
			// 
			// psLabel2
			// 
			this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel2.ForeColor = System.Drawing.Color.White;
			this.psLabel2.Location = new System.Drawing.Point(0, 0);
			this.psLabel2.Name = "psLabel2";
			this.psLabel2.NotifyEvent = false;
			this.psLabel2.Selectable = false;
			this.psLabel2.Size = new System.Drawing.Size(480, 32);
			this.psLabel2.TabIndex = 0;
			this.psLabel2.Text = "チャンネルスキャン結果";
			this.psLabel2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel3.ForeColor = System.Drawing.Color.FromArgb(219, 224, 234);
			this.psLabel3.Location = new System.Drawing.Point(163, 279);
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.NotifyEvent = false;
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new System.Drawing.Size(608, 32);
			this.psLabel3.TabIndex = 0;
			this.psLabel3.Text = "\"完了\"ボタンを押すとトップメニューへ移動します";
			this.psLabel3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// ResultPage
			// 
			this.Controls.Add(this.resultList);
			this.Controls.Add(this.psLabel3);
			this.Controls.Add(this.psLabel2);
			this.Name = "ResultPage";
			this.Size = new System.Drawing.Size(832, 320);
			this.Text = "初期設定が完了しました";
			this.resultList.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion


		public ResultPage()
		{
			this.InitializeComponent();
		}


		
		/// <summary>
		/// The list is filled only here, so it shows the services as they were when the page was
		/// built.
		/// </summary>
		public ResultPage(InitialSettingExec exec, InitialSettingPager pager)
		{
			InitializeComponent();
			this.exec_ = exec;
			this.pager_ = pager;

			// リストの初期化
			IServiceData[] chs = exec_.GetServiceList(
				PDBROADCAST.TD, PDSERVICE_TYPE.TV);	// 地上デジタルテレビ

			// ヘッダー作成
			listHeader.Column = new ColumnData[]{
				new ColumnData(){
					Text = Resources.HdrInitStgScanResult_Rc,
					Size = 220,
					ItemTextAlign = ItemTextAlign.Center
				},
				new ColumnData(){
					Text = Resources.HdrInitStgScanResult_Service,
					Size = -1
				}
			};
			resultList.Header = listHeader;

			// リストにアイテムを追加
			resultList.BeginUpdate();

			// FirstColumnEmphasize applies to the remote-control number column defined above.
			resultList.SetItemPainter(
				new FlatViewListPainter(resultList) { FirstColumnEmphasize = true });

			foreach (IServiceData ch in chs)
			{
				// A remote number of zero or less leaves the first column blank; 3 shows as "3".
				string rch = ch.RemoteChannelNumber > 0 ? ch.RemoteChannelNumber.ToString() : "";
				// The number is not padded: 101 with a service named "X" gives "101 X", and 11
				// gives "11 X".
				string name = ch.ThreeDigitNumber.ToString() + " " + ch.ServiceName;

				resultList.Items.Add(new PSListBox.ColumnItem(rch, name));
			}
			resultList.SelectedItemIndex = 0;
			resultList.EndUpdate();
		}

		

		public override void EnterPage(EnterPageEventArgs args)
		{
			// Both buttons are enabled and relabeled every time the page is entered.
			pager_.SetObjectState(PageObjectType.BackButton, true);
			pager_.SetObjectText(PageObjectType.BackButton, Resources.InitStgResult_Retry);
			pager_.SetObjectState(PageObjectType.NextButton, true);
			pager_.SetObjectText(PageObjectType.NextButton, Resources.InitStgResult_Complete);

			resultList.Focus();
		}



		public override bool ValidateInput(bool next)
		{
			if (!next)
			{
				// 再スキャン確認
				DialogResult res = MessageDialog.Show(
					Resources.InitStg_QueryRetryScan, Resources.AppName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2);

				// Button2 (No) is the default, so only an explicit Yes lets the pager go back for
				// a rescan; No keeps the user on this page.
				return res == DialogResult.Yes;
			}

			// Moving forward with Complete always passes.
			return true;
		}

		

		public override void LeavePage()
		{
			// Only the back button's text is reset; the next button's text and both enabled states
			// stay as EnterPage set them.
			pager_.SetObjectText(PageObjectType.BackButton, null);
		}



		// リストアイテムペインタ
		private class ItemPainter : PSListBox.ItemPainterBase
		{
			PSListBox.ItemContentPainter contentPainter_;
			ViewListPainter listPainter_;

			/// <summary>
			/// listPainter_ draws the background and each row's base from the owner's resource,
			/// while contentPainter_ draws the item's columns and supplies the row height.
			/// </summary>
			public ItemPainter(PSListBox owner)
			{
				this.listPainter_ = new ViewListPainter(owner.Resource);
				this.contentPainter_ = new PSListBox.ItemContentPainter(owner);
			}

			public override int ItemHeight { get { return this.contentPainter_.ItemHeight; } }
			public override PSListBox.PaintOption PaintOption { get { return this.listPainter_.PaintOption; } }
			
			public override void DrawBackground(Graphics g, PSListBox.BackgroundPaintData paintData)
			{
				this.listPainter_.DrawBackground(g, paintData);
			}
			public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
			{
				this.listPainter_.DrawItem(g, paintData);

				// Rows without an item get only the base drawing from listPainter_ and no content.
				if (paintData.Item != null)
				{
					this.contentPainter_.DrawItem(g, paintData);
				}
			}
		}
	}
}
