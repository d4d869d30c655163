/*
 * Lets the user pick a first drive and an optional second fixed drive for recording, then writes
 * their drive letters back to the settings object as a priority list. The constructor seeds both
 * choices from the existing priority list, enumerates the fixed drives once, and fills both combo
 * boxes. Each combo's change handler updates the shared useDrives_ pair and rebuilds the other
 * combo, so the second list never offers the drive chosen first. Nothing is saved until
 * ValidateInput runs for a forward move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.InitSettings
{
	internal class HDDSelectPage : PSSettingPage
	{
		#region VSジェネレートコード

		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.hdd1Combo = new daldenia.PSResourceLib.Controls.PSComboBox();
			this.hdd2Combo = new daldenia.PSResourceLib.Controls.PSComboBox();
			this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.SuspendLayout();
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point(0, 0);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size(691, 35);
			this.psLabel1.TabIndex = 0;
			this.psLabel1.Text = "録画に使用するハードディスクを選択してください";
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel3.ForeColor = System.Drawing.Color.White;
			this.psLabel3.Location = new System.Drawing.Point(0, 64);
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new System.Drawing.Size(128, 32);
			this.psLabel3.TabIndex = 1;
			this.psLabel3.Text = "第1HDD";
			this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// psLabel4
			// 
			this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel4.ForeColor = System.Drawing.Color.White;
			this.psLabel4.Location = new System.Drawing.Point(0, 128);
			this.psLabel4.Name = "psLabel4";
			this.psLabel4.Selectable = false;
			this.psLabel4.Size = new System.Drawing.Size(128, 32);
			this.psLabel4.TabIndex = 1;
			this.psLabel4.Text = "第2HDD";
			this.psLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// hdd1Combo
			// 
			this.hdd1Combo.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.hdd1Combo.Location = new System.Drawing.Point(160, 64);
			this.hdd1Combo.Name = "hdd1Combo";
			this.hdd1Combo.Selectable = true;
			this.hdd1Combo.SelectedItem = null;
			this.hdd1Combo.SelectedItemIndex = -1;
			this.hdd1Combo.Size = new System.Drawing.Size(352, 32);
			this.hdd1Combo.TabIndex = 2;
			this.hdd1Combo.SelectedItemChanged += new System.EventHandler(this.hdd1Combo_SelectedItemChanged);
			// 
			// hdd2Combo
			// 
			this.hdd2Combo.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.hdd2Combo.Location = new System.Drawing.Point(160, 128);
			this.hdd2Combo.Name = "hdd2Combo";
			this.hdd2Combo.Selectable = true;
			this.hdd2Combo.SelectedItem = null;
			this.hdd2Combo.SelectedItemIndex = -1;
			this.hdd2Combo.Size = new System.Drawing.Size(352, 32);
			this.hdd2Combo.TabIndex = 2;
			this.hdd2Combo.SelectedItemChanged += new System.EventHandler(this.hdd2Combo_SelectedItemChanged);
			// 
			// psLabel2
			// 
			this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Normal, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel2.ForeColor = System.Drawing.Color.FromArgb(190, 201, 218);
			this.psLabel2.Location = new System.Drawing.Point(160, 192);
			this.psLabel2.Name = "psLabel2";
			this.psLabel2.Selectable = false;
			this.psLabel2.Size = new System.Drawing.Size(352, 69);
			this.psLabel2.TabIndex = 1;
			this.psLabel2.Text = "第1HDDの容量がいっぱいになると\r\n第2HDDに切り替えて録画を行います。";
			// 
			// HDDSelectPage
			// 
			this.Controls.Add(this.hdd2Combo);
			this.Controls.Add(this.hdd1Combo);
			this.Controls.Add(this.psLabel2);
			this.Controls.Add(this.psLabel4);
			this.Controls.Add(this.psLabel3);
			this.Controls.Add(this.psLabel1);
			this.Name = "HDDSelectPage";
			this.Size = new System.Drawing.Size(832, 320);
			this.Text = "録画保存先の選択";
			this.ResumeLayout(false);
		}

		private PSLabel psLabel1;
		private PSLabel psLabel3;
		private PSLabel psLabel4;
		private PSComboBox hdd1Combo;
		private PSComboBox hdd2Combo;
		private PSLabel psLabel2;

		#endregion

		#region メンバ変数

		private InitialSettingExec exec_;
		private InitialSettingPager pager_;

		private List<DriveInfo> drives_;	// ドライブ/PDS/738_2 修正

		/// <summary>
		/// Drive letters currently chosen: index 0 is the first drive, index 1 the second; a null
		/// in index 1 also stands for the "none" item.
		/// </summary>
		string[] useDrives_ = new string[2];

		#endregion

		#region　コンストラクタ

		public HDDSelectPage()
		{
			this.InitializeComponent();
		}
		public HDDSelectPage(InitialSettingExec exec, InitialSettingPager pager)
		{
			this.InitializeComponent();
			this.exec_ = exec;
			this.pager_ = pager;

			// 使用されているドライブ名の取得
			// 優先順位リストの先頭から第1、第2HDDとして取得する
			List<string> list = new List<string>(exec_.HDDPriorityList);
			// Entries past the second in the priority list are ignored, and a shorter list leaves
			// the missing slots null.
			useDrives_ = new string[2];
			if (list.Count > 0)
				useDrives_[0] = list[0];
			if (list.Count > 1)
				useDrives_[1] = list[1];

			// コンボボックスを初期化
			drives_ = getDriveList();
			// Both update methods iterate drives_, so it must be assigned first; the first combo
			// is built before the second because the second excludes whatever letter useDrives_[0]
			// holds.
			update1stHDDCombo();
			update2ndHDDCombo();
		}

		#endregion

		#region コンボボックス更新

		private void update1stHDDCombo()
		{
			hdd1Combo.BeginUpdate();
			hdd1Combo.Items.Clear();
			foreach (DriveInfo di in drives_)
			{
				// Name is a root path such as "C:\", so its first character gives "C", which is
				// both the item tag and the value compared with useDrives_.
				string name = di.Name[0].ToString();

				hdd1Combo.Items.Add(
					new PSComboBox.ComboBoxItemData(getDriveDesc(di), name));

				if (name == useDrives_[0])
					hdd1Combo.SelectedItemIndex = hdd1Combo.Items.Count - 1;
			}
			// If the saved letter is not among the fixed drives, the first listed drive is chosen
			// instead; with no fixed drives nothing is selected, which ValidateInput rejects.
			if (hdd1Combo.Items.Count > 0 && hdd1Combo.SelectedItemIndex == -1)
				hdd1Combo.SelectedItemIndex = 0;

			hdd1Combo.EndUpdate();
		}
		private void update2ndHDDCombo()
		{
			hdd2Combo.BeginUpdate();
			hdd2Combo.Items.Clear();
			// The leading "none" item has a null tag, which ValidateInput reads as no second
			// drive.
			hdd2Combo.Items.Add(
				new PSComboBox.ComboBoxItemData(Resources.StgHdd_HddNone, null));
			foreach (DriveInfo di in drives_)
			{
				string name = di.Name[0].ToString();
				// Because the first drive's letter is skipped, a saved second drive equal to the
				// first is never matched and the selection falls back to "none".
				if (name != useDrives_[0])
				{
					hdd2Combo.Items.Add(
						new PSComboBox.ComboBoxItemData(getDriveDesc(di), name));

					if (name == useDrives_[1])
						hdd2Combo.SelectedItemIndex = hdd2Combo.Items.Count - 1;
				}
			}
			// Index 0 is always the "none" item; with one fixed drive it is the only item left, so
			// the combo is also disabled.
			if (hdd2Combo.SelectedItemIndex == -1)	// ドライブ/PDS/738_2 修正
				hdd2Combo.SelectedItemIndex = 0;	// 「なし」を選択

			// ドライブ/PDS/738_2 修正
			if (drives_.Count == 1)	// HDDが1つしかない場合
				hdd2Combo.Enabled = false;

			hdd2Combo.EndUpdate();
		}

		// アイテム文字列の作成
		private string getDriveDesc(DriveInfo di)
		{
			string name = di.Name[0].ToString() + ": ";
			// Reading VolumeLabel can throw, for example when the drive is not ready, so the text
			// stays as the bare "C: ".
			try
			{
				name = name + di.VolumeLabel;
			}
			catch (Exception)
			{
				// ボリュームラベルが取得できない場合はなにもしない
			}
			return name;
		}

		// 利用可能なドライブの列挙
		private List<DriveInfo> getDriveList()
		{
			List<DriveInfo> list = new List<DriveInfo>();
			foreach (string drive in Directory.GetLogicalDrives())
			{
				DriveInfo di = new DriveInfo(drive);

				// Only fixed drives are kept, so removable, network and optical drives never
				// appear in either combo.
				if (di.DriveType == DriveType.Fixed)
					list.Add(di);
			}
			return list;
		}

		#endregion

		#region PSSettingPage のメンバ

		public override void EnterPage(EnterPageEventArgs args)
		{
			// Focus goes to the first combo with no selection; if both have one, focus is left
			// unchanged.
			if (hdd1Combo.SelectedItem == null)
			{
				hdd1Combo.Focus();
			}
			else if (hdd2Combo.SelectedItem == null)
			{
				hdd2Combo.Focus();
			}
		}

		private void hdd1Combo_SelectedItemChanged(object sender, EventArgs e)
		{
			// Rebuilding the second list right after this keeps the newly chosen first drive out
			// of it.
			useDrives_[0] = (string)hdd1Combo.SelectedItem.Tag;
			update2ndHDDCombo();
		}
		private void hdd2Combo_SelectedItemChanged(object sender, EventArgs e)
		{
			// The "none" item stores null here; the first list does not exclude this drive, so
			// rebuilding it only re-applies its selection.
			useDrives_[1] = (string)hdd2Combo.SelectedItem.Tag;
			update1stHDDCombo();
		}

		public override bool ValidateInput(bool next)
		{
			// Moving back skips every check and saves nothing.
			if (next)
			{
				if (hdd1Combo.SelectedItem == null || hdd2Combo.SelectedItem == null)
				{
					MessageDialog.Show(
						Resources.InitStg_NoHDDSelected, Resources.AppName,
						MessageBoxIcon.Warning
					);

					if (hdd1Combo.SelectedItem == null)
						hdd1Combo.Focus();
					else if (hdd2Combo.SelectedItem == null)
						hdd2Combo.Focus();
					return false;
				}

				// すでに選択されているものがないかチェック
				List<string> list = new List<string>();
				list.Add((string)hdd1Combo.SelectedItem.Tag);
				// A null tag means "none" was picked, so only the first letter is stored: C with
				// none gives {"C"}, C with D gives {"C", "D"}.
				if (hdd2Combo.SelectedItem.Tag != null)
				{
					list.Add((string)hdd2Combo.SelectedItem.Tag);
					// The second list normally omits the first drive, but an equal pair is still
					// rejected here before anything is saved.
					if (list[0] == list[1])
					{
						MessageDialog.Show(
							Resources.InitStg_HDDAlreadySelected, Resources.AppName,
							MessageBoxIcon.Warning
						);
						hdd2Combo.Focus();
						return false;
					}
				}
				// オブジェクトの値を更新
				exec_.HDDPriorityList = list.ToArray();
			}
			return true;
		}

		#endregion
	}
}
