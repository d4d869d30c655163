/*
 * Keeps a working copy of the channel-button assignment for terrestrial (TD) services in rcch_,
 * shows it in a two-column list and writes it back to exec_ when ValidateInput runs. Each rcch_
 * slot i stands for button i + 1 and holds a ServiceID, or UInt16.MaxValue when the slot is empty.
 * The copy can be edited through button commands in OnPSCommand, the reset button, or the
 * assignment dialog. Each edit path clears the selected service's earlier slot before it writes a
 * new one, then calls updateServiceChannelAssign to redraw the button column.
 */
namespace daldenia.PSXDTV.Settings {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using daldenia.PSResourceLib;
	using daldenia.PSResourceLib.Controls;
	using daldenia.PSResourceLib.Utils;
	using daldenia.PSXDTV.Controls;
	using daldenia.PSXDTV.DTV;
	using daldenia.Util;
	using daldenia.PSXDTV.Properties;
	
	/// <summary>
	/// チャンネルボタン割り当て設定の管理を行います。
	/// </summary>
	internal partial class ChannelAssignPage : PSSettingPage {
		#region インスタンス変数
		/// <summary>
		/// 設定ページの表示内容を管理するオブジェクト
		/// </summary>
		private SettingExec exec_;
		/// <summary>
		/// 設定ページのページ送りを管理するオブジェクト
		/// </summary>
		private SettingPager pager_;
		/// <summary>
		/// サービス情報
		/// </summary>
		private IServiceData[] svcData_;
		/// <summary>
		/// 地デジチャンネルボタンの割り当て状況
		/// </summary>
		List<ushort> rcch_;
		#endregion
		
		#region プロパティ
		/// <summary>
		/// ページ名を取得します
		/// </summary>
		public static string PageName {
			get { return Resources.StgPage_ChannelAssign; }
		}
		#endregion
		
		#region コンストラクタ
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public ChannelAssignPage() {
			InitializeComponent();
		}
		
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="exec">設定情報の管理</param>
		/// <param name="pager">ページ送りの管理</param>
		public ChannelAssignPage(SettingExec exec, SettingPager pager) {
			InitializeComponent();
			exec_ = exec;
			pager_ = pager;
			
			// The list is a copy, so edits stay on this page until ValidateInput stores them.
			this.rcch_ = new List<ushort>(exec_.RCAssignTD);
			
			svcData_ = exec_.GetServiceList(PDBROADCAST.TD);
			
			this.listHeader.Column = new ColumnData[] {
				new ColumnData() { Text = Resources.HdrStgChAssign_Rc, Size=220, ItemTextAlign = ItemTextAlign.Center},
				new ColumnData() { Text = Resources.HdrStgChAssign_Service, Size=-1},
			};
			this.serviceList.Header = this.listHeader;
			
			this.serviceList.BeginUpdate();
			this.serviceList.SetItemPainter(new FlatViewListPainter(serviceList) { FirstColumnEmphasize = true });
			foreach (IServiceData svc in svcData_) {
				// A remote number of zero or less shows as a blank button cell.
				string left = svc.RemoteChannelNumber > 0 ? svc.RemoteChannelNumber.ToString() : "";
				string right = svc.ThreeDigitNumber.ToString() + " " + svc.ServiceName;
				var item = new PSListBox.ColumnItem(left, right);
				item.Tag = svc;
				this.serviceList.Items.Add(item);
			}
			
			// Selecting the first row gives OnPSCommand and the dialog a current item to work on.
			this.serviceList.SelectedItemIndex = 0;
			this.serviceList.EndUpdate();
			
			this.updateServiceChannelAssign();
		}
		#endregion
		
		#region PSSettingPage メンバ
		/// <summary>
		/// ページ表示時に、サービスリストにフォーカスを設定します。
		/// </summary>
		public override void EnterPage(EnterPageEventArgs args) {
			this.serviceList.Focus();
		}
		
		/// <summary>
		/// チャンネルボタンの割り当て状況を設定情報に反映します。
		/// </summary>
		public override bool ValidateInput(bool next) {
			// Commits the edited copy and returns true without checking the assignments.
			exec_.RCAssignTD = rcch_.ToArray();
			return true;
		}
		
		/// <summary>
		/// PS コマンドを OnPSCommand メソッドに送信して、これを処理するかを確認します。
		/// </summary>
		public override PSCommandResult OnPSCommand(PSCommandEventArgs args) {
			PSCommands comm = args.Command;
			if (serviceList.SelectedItemIndex != -1) {
				PSListBox.ColumnItem item = this.serviceList.SelectedItem as PSListBox.ColumnItem;
				IServiceData svc = item.Tag as IServiceData;
				
				if (PSCommands.ChAssignBegin <= comm && comm <= PSCommands.ChAssignEnd) {
					// This is the command's offset from ChAssignBegin. For example, ChAssignBegin
					// + 2 gives ti = 2, which is button 3, so rcch_ needs one slot for every
					// command in the range.
					int ti = (int)comm - (int)PSCommands.ChAssignBegin;
					int removeTI;
					// This frees the service's old slot so the service does not show on two
					// buttons. A different service already in slot ti is overwritten and loses its
					// button.
					if ((removeTI = this.rcch_.IndexOf(svc.ServiceID)) != -1) {
						this.rcch_[removeTI] = UInt16.MaxValue;
					}
					this.rcch_[ti] = svc.ServiceID;
					this.updateServiceChannelAssign();
					return PSCommandResult.Executed;
				}
				else if (comm == PSCommands.Clear || comm == PSCommands.ToggleCATV) {
					int removeTI;
					if ((removeTI = this.rcch_.IndexOf(svc.ServiceID)) != -1) {
						this.rcch_[removeTI] = UInt16.MaxValue;
						this.updateServiceChannelAssign();
					}
					return PSCommandResult.Executed;
				}
			}
			return PSCommandResult.UnExecuted;
		}
		#endregion
		
		#region private メソッド

		private void resetButton_Click(object sender, EventArgs e) {
			// The bound is inclusive, so every slot in the command range is cleared.
			for (int i = 0, imax = (int)PSCommands.ChAssignEnd - (int)PSCommands.ChAssignBegin; i <= imax; i++) {
				rcch_[i] = UInt16.MaxValue;
			}
			foreach (IServiceData svc in svcData_) {
				var rcNumber = svc.RemoteChannelNumber;
				// Only remote numbers 1 to 12 are restored. For example, number 3 goes to index 2.
				// If two services share a number, the later one wins.
				if (1 <= rcNumber && rcNumber <= 12) {
					this.rcch_[rcNumber - 1] = svc.ServiceID;
				}
			}
			this.updateServiceChannelAssign();
		}
		
		/// <summary>
		/// サービスリストの情報を更新します。
		/// </summary>
		private void updateServiceChannelAssign() {
			for (int i = 0; i < this.serviceList.Items.Count; i++) {
				PSListBox.ColumnItem item = (PSListBox.ColumnItem)this.serviceList.Items[i];
				IServiceData svc = item.Tag as IServiceData;
				int ti;
				// IndexOf finds the first matching slot, and the cell shows that slot plus one.
				// For example, index 0 shows as "1".
				if ((ti = this.rcch_.IndexOf(svc.ServiceID)) != -1) {
					item.SetTextAt(0, (ti + 1).ToString());
				}
				else {
					item.SetTextAt(0, "");
				}
			}
			this.serviceList.Refresh();
		}

		/// <summary>
		/// リスト選択の検出したときに、実行されます。
		/// </summary>
		private void serviceList_SelectionDetected(object sender, EventArgs e) {
			this.showChannelAssignDialog();
		}
		private void assignButton_Click(object sender, EventArgs e) {
			this.showChannelAssignDialog();
		}
		/// <summary>
		/// サービス割り当て変更ダイアログを表示します。
		/// </summary>
		private void showChannelAssignDialog() {
			try {
				var dlg = new ChannelAssignDialog();
				
				PSListBox.ColumnItem item = this.serviceList.SelectedItem as PSListBox.ColumnItem;
				IServiceData svc = item.Tag as IServiceData;
				
				// If the service holds none of the first 12 slots, SelectedButton keeps the
				// dialog's own starting value.
				for (int i = 0; i < 12; i++) {
					// サービスに対して、現在割り当てられている番号を探す
					if (this.rcch_[i] == svc.ServiceID) {
						dlg.SelectedButton = i + 1;
						break;
					}
				}
				
				// On OK, every slot this service holds among the first 12 is cleared.
				// SelectedButton -1 then leaves the service unassigned, and any other value n
				// writes the service to slot n - 1.
				if (dlg.ShowDialog() == DialogResult.OK) {
					// 変更がされた場合、サービスの割り当てると、リモートコントロールボタン情報を更新する。
					for (int i = 0; i < 12; i++) {
						if (this.rcch_[i] == svc.ServiceID) {
							this.rcch_[i] = UInt16.MaxValue;
						}
					}
					if (dlg.SelectedButton != -1) {
						this.rcch_[dlg.SelectedButton - 1] = svc.ServiceID;
					}
					this.updateServiceChannelAssign();
				}
			}
			catch (Exception ex) {
				// Exceptions are logged and not rethrown, so a failed dialog leaves rcch_ as it
				// was or only partly changed.
				ErrorTrap.LogException(ex);
			}
		}
		#endregion
	}
}
