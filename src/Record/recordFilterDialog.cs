/*
 * Dialog that lets the user build one record filter: by broadcast service, by genre or by keyword
 * text. The constructor fills the two combo boxes from the data access object, and the radio
 * buttons enable only the matching input. OK validates the choice, stores the new filter and
 * closes with DialogResult.OK. The caller reads SelectedFilter afterwards; it stays null if the
 * dialog was cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Record
{
	class RecordFilterDialog : PSDialog
	{
		System.ComponentModel.IContainer components;

		private PSResourceLib.Controls.PSRadioBox serviceFilterCheck;
		private PSResourceLib.Controls.PSRadioBox genreFilterCheck;
		private PSResourceLib.Controls.PSRadioBox keywordFilterCheck;
		private PSResourceLib.Controls.PSButton okButton;
		private PSResourceLib.Controls.PSButton cancelButton;
		private PSResourceLib.Controls.PSComboBox serviceCombo;
		private PSResourceLib.Controls.PSComboBox genreCombo;
		private PSResourceLib.Controls.PSEditBox keywordEdit;

		private RecordFilter filter_;

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form デザイナで生成されたコード

		// デザイナ サポートに必要なメソッドです。
		// このメソッドの内容をコード エディタで変更しないでください。
		private void InitializeComponent()
		{
			serviceFilterCheck = new PSResourceLib.Controls.PSRadioBox();
			genreFilterCheck = new PSResourceLib.Controls.PSRadioBox();
			keywordFilterCheck = new PSResourceLib.Controls.PSRadioBox();
			okButton = new PSResourceLib.Controls.PSButton();
			cancelButton = new PSResourceLib.Controls.PSButton();
			serviceCombo = new PSResourceLib.Controls.PSComboBox();
			genreCombo = new PSResourceLib.Controls.PSComboBox();
			keywordEdit = new PSResourceLib.Controls.PSEditBox();
			this.SuspendLayout();

			#region 表示名、色、選択、フォント
			// dlgCloseButton
			this.dlgCloseButton.Location = new Point(384, 0);
			this.dlgCloseButton.Size = new Size(24, 24);
			// serviceFilterCheck
			serviceFilterCheck.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.serviceFilterCheck.ForeColor = Color.FromArgb(0x00, 0x1b, 0x71);
			this.serviceFilterCheck.Location = new Point(24, 60);
			this.serviceFilterCheck.Name = "serviceFilterCheck";
			this.serviceFilterCheck.Selectable = true;
			this.serviceFilterCheck.Size = new Size(132, 24);
			this.serviceFilterCheck.TabIndex = 1;
			this.serviceFilterCheck.Text = "放送局から";
			this.serviceFilterCheck.CheckStateChanged += new EventHandler(this.filterCheckStateChanged);
			// genreFilterCheck
			genreFilterCheck.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.genreFilterCheck.ForeColor = Color.FromArgb(0x00, 0x1b, 0x71);
			this.genreFilterCheck.Location = new Point(24, 96);
			this.genreFilterCheck.Name = "genreFilterCheck";
			this.genreFilterCheck.Selectable = true;
			this.genreFilterCheck.Size = new Size(132, 24);
			this.genreFilterCheck.TabIndex = 3;
			this.genreFilterCheck.Text = "ジャンルから";
			this.genreFilterCheck.CheckStateChanged += new EventHandler(this.filterCheckStateChanged);
			// keywordFilterCheck
			keywordFilterCheck.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.keywordFilterCheck.ForeColor = Color.FromArgb(0x00, 0x1b, 0x71);
			this.keywordFilterCheck.Location = new Point(24, 132);
			this.keywordFilterCheck.Name = "keywordFilterCheck";
			this.keywordFilterCheck.Selectable = true;
			this.keywordFilterCheck.Size = new Size(132, 24);
			this.keywordFilterCheck.TabIndex = 5;
			this.keywordFilterCheck.Text = "キーワードから";
			this.keywordFilterCheck.CheckStateChanged += new EventHandler(this.filterCheckStateChanged);
			// okButton
			okButton.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.okButton.ForeColor = Color.FromArgb(0x3c, 0x43, 0x5b);
			this.okButton.Icon = (PSResourceLib.ImageElement)null;
			this.okButton.Location = new Point(156, 180);
			this.okButton.Name = "okButton";
			this.okButton.Selectable = true;
			this.okButton.Size = new Size(108, 36);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// cancelButton
			cancelButton.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.cancelButton.ForeColor = Color.FromArgb(0x3c, 0x43, 0x5b);
			this.cancelButton.Icon = (PSResourceLib.ImageElement)null;
			this.cancelButton.Location = new Point(276, 180);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new Size(108, 36);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			// serviceCombo
			serviceCombo.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.serviceCombo.ForeColor = Color.FromArgb(0x3c, 0x43, 0x5b);
			this.serviceCombo.Location = new Point(168, 60);
			this.serviceCombo.Name = "serviceCombo";
			this.serviceCombo.Selectable = true;
			this.serviceCombo.SelectedItem = (PSComboBox.ComboBoxItemData)null;
			this.serviceCombo.SelectedItemIndex = -1;
			this.serviceCombo.Size = new Size(216, 24);
			this.serviceCombo.TabIndex = 2;
			// genreCombo
			genreCombo.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.genreCombo.ForeColor = Color.FromArgb(0x3c, 0x43, 0x5b);
			this.genreCombo.Location = new Point(168, 96);
			this.genreCombo.Name = "genreCombo";
			this.genreCombo.Selectable = true;
			this.genreCombo.SelectedItem = (PSComboBox.ComboBoxItemData)null;
			this.genreCombo.SelectedItemIndex = -1;
			this.genreCombo.Size = new Size(216, 24);
			this.genreCombo.TabIndex = 4;
			// keywordEdit
			keywordEdit.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 11f, FontStyle.Regular);
			this.keywordEdit.ForeColor = Color.FromArgb(0x3c, 0x43, 0x5b);
			this.keywordEdit.Location = new Point(168, 131);
			this.keywordEdit.MaxLength = 32767;
			this.keywordEdit.Name = "keywordEdit";
			this.keywordEdit.Selectable = true;
			this.keywordEdit.Size = new Size(216, 24);
			this.keywordEdit.TabIndex = 6;
			// RecordFilterDialog
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new Size(408, 240);
			this.Controls.Add(this.serviceFilterCheck);
			this.Controls.Add(this.keywordFilterCheck);
			this.Controls.Add(this.serviceCombo);
			this.Controls.Add(this.keywordEdit);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.genreFilterCheck);
			this.Controls.Add(this.genreCombo);
			this.Controls.Add(this.okButton);

			this.DesignTimeLayoutRatio = 0.5f;
			this.Name = "RecordFilterDialog";
			this.Text = "検索";
			this.Controls.SetChildIndex(this.dlgCloseButton, 0);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.genreCombo, 0);
			this.Controls.SetChildIndex(this.genreFilterCheck, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.Controls.SetChildIndex(this.keywordEdit, 0);
			this.Controls.SetChildIndex(this.serviceCombo, 0);
			this.Controls.SetChildIndex(this.keywordFilterCheck, 0);
			this.Controls.SetChildIndex(serviceFilterCheck, 0);
			#endregion

			this.ResumeLayout(false);
		}
		#endregion

		public RecordFilterDialog()
		{
			InitializeComponent();
		}

		public RecordFilterDialog(DTVDataAccess dataAccess) : this()
		{
			// Each item shows the service name and carries the service ID as its Tag, which
			// okButton_Click reads back.
			foreach (IServiceData data in dataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV)) {
				this.serviceCombo.Items.Add(new PSComboBox.ComboBoxItemData(data.ServiceName, data.ServiceID));
			}
			string[] genreList = dataAccess.GetGenreList(PDBROADCAST.TD);
			// Empty genre names are skipped, but the Tag keeps the array index, so with entries
			// {"", "News"} only News is listed, tagged 1.
			for (int i = 0; i < genreList.Length; i++) {
				if (!String.IsNullOrEmpty(genreList[i])) {
					this.genreCombo.Items.Add(new PSComboBox.ComboBoxItemData(genreList[i], (byte)i));
				}
			}
			// Service filtering is the preselected choice when the dialog opens.
			this.serviceFilterCheck.Checked = true;
		}

		internal RecordFilter SelectedFilter
		{
			get { return this.filter_; }
		}

		private void filterCheckStateChanged(object sender, EventArgs e)
		{
			// Each input is enabled only while its own radio button is checked; focus moves only
			// when the sender became checked, not when it was unchecked.
			this.serviceCombo.Enabled = this.serviceFilterCheck.Checked;
			this.genreCombo.Enabled = this.genreFilterCheck.Checked;
			this.keywordEdit.Enabled = this.keywordFilterCheck.Checked;
			if (sender == this.serviceFilterCheck && this.serviceFilterCheck.Checked) {
				this.serviceCombo.Focus();
			}
			if (sender == this.genreFilterCheck && this.genreFilterCheck.Checked) {
				this.genreCombo.Focus();
			}
			if (sender == this.keywordFilterCheck && this.keywordFilterCheck.Checked) {
				this.keywordEdit.Focus();
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (this.serviceFilterCheck.Checked) {
				// A service or genre filter needs a selection; otherwise a warning is shown, focus
				// returns to the combo and the dialog stays open.
				if (this.serviceCombo.SelectedItem == null) {
					//	[%1]が選択されていません。->	放送局が選択されていません。
					MessageDialog.Show(Resources.RecordFilterDlg_ServiceNotSelected, Resources.AppName, MessageBoxIcon.Warning);
					this.serviceCombo.Focus();
					return;
				}
				this.filter_ = new RecordServiceFilter((ushort)this.serviceCombo.SelectedItem.Tag);
			} else if (this.genreFilterCheck.Checked) {
				if (this.genreCombo.SelectedItem == null) {
					//	[%1]が選択されていません。->	ジャンルが選択されていません。
					MessageDialog.Show(Resources.RecordFilterDlg_GenreNotSelected, Resources.AppName, MessageBoxIcon.Warning);
					this.genreCombo.Focus();
					return;
				}
				this.filter_ = new RecordGenreFilter((byte)this.genreCombo.SelectedItem.Tag);
			} else if (this.keywordFilterCheck.Checked) {
				// The keyword text is taken as it is, so an empty box still produces a keyword
				// filter.
				this.filter_ = new RecordKeywordFilter(this.keywordEdit.Text);
			} else {
				// With no radio button checked, nothing is built and the dialog stays open.
				return;
			}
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
