/*
 * Modal progress dialog that deletes a list of recordings through the data access object as soon
 * as it is shown, then shows a summary and closes itself. Close requests are refused until the run
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using daldenia.Util;

namespace daldenia.PSXDTV.Record
{
	class DeleteRecordDialog : PSDialog
	{
		private DTVDataAccess dataAccess_;
		private List<RecordData> deleteRecords_;
		private bool deleteCompleted_;

		System.ComponentModel.IContainer components;

		private PSResourceLib.Controls.PSLabel psLabel1;
		private PSResourceLib.Controls.PSProgressBar deleteProgress;

		public int DeleteRecordCount { get; private set; }
		public int FailRecordCount { get; private set; }

		public DeleteRecordDialog()
		{
			InitializeComponent();
		}

		public DeleteRecordDialog(DTVDataAccess dataAccess, List<RecordData> deleteRecords) : this()
		{
			this.dataAccess_ = dataAccess;
			this.deleteRecords_ = deleteRecords;
			// Hides the close button, so the only way out is the automatic close at the end of
			// deleteRecords.
			this.dlgCloseButton.Visible = false;
		}

		private void DeleteRecordDialog_Shown(object sender, EventArgs e)
		{
			deleteRecords();
		}

		private void DeleteRecordDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancels every close request, including the user's, until deleteRecords sets the
			// completion flag.
			e.Cancel = !this.deleteCompleted_;
		}

		private void deleteRecords()
		{
			DeleteRecordCount = 0;
			FailRecordCount = 0;
			// Pumps pending messages so the dialog paints before the loop starts; the loop itself
			// runs on the UI thread.
			Application.DoEvents();
			try {
				this.deleteProgress.Minimum = 0;
				this.deleteProgress.Maximum = deleteRecords_.Count;
				foreach (RecordData record in deleteRecords_) {
					// A failed record is logged and counted but does not stop the rest; for
					// example, 5 records with 1 failure end with 4 deleted and 1 failed.
					try {
						this.dataAccess_.DeleteRecord(record);
						DeleteRecordCount++;
					} catch (Exception ex) {
						ErrorTrap.LogException(ex);
						FailRecordCount++;
					}
					this.deleteProgress.Value++;
					Application.DoEvents();
				}
				string message = String.Format(Resources.Record_ShortRecordDeleted, DeleteRecordCount, FailRecordCount);
				MessageDialog.Show(message, Resources.Record_DeleteRecordTitle, MessageBoxIcon.Information);
			} catch (Exception ex) {
				ErrorTrap.ExceptionMessage(ex);
			}
			// The flag must be set before Close, or the FormClosing handler would cancel the
			// close.
			this.deleteCompleted_ = true;
			this.Close();
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form デザイナで生成されたコード

		private void InitializeComponent()
		{
			psLabel1 = new PSResourceLib.Controls.PSLabel();
			deleteProgress = new PSResourceLib.Controls.PSProgressBar();
			this.SuspendLayout();

			// dlgCloseButton
			this.dlgCloseButton.Location = new Point(552, 0);
			// psLabel1
			psLabel1.Font = new PSResourceLib.Drawing.PSFont(PSResourceLib.Drawing.SpecialFontType.DefaultString, 22f, FontStyle.Regular, GraphicsUnit.Point);
			this.psLabel1.ForeColor = Color.FromArgb(0x00, 0x1b, 0x71);
			this.psLabel1.Location = new Point(48, 120);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new Size(408, 48);
			this.psLabel1.TabIndex = 1;
			this.psLabel1.Text = "録画を削除しています。";
			this.psLabel1.TextAlign = ContentAlignment.MiddleLeft;
			// deleteProgress
			this.deleteProgress.Location = new Point(48, 168);
			this.deleteProgress.Name = "deleteProgress";
			this.deleteProgress.Selectable = false;
			this.deleteProgress.Size = new Size(504, 48);
			this.deleteProgress.TabIndex = 2;
			// DeleteRecordDialog
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new Size(600, 264);
			this.Controls.Add(this.psLabel1);
			this.Controls.Add(this.deleteProgress);
			this.Name = "DeleteRecordDialog";
			this.Text = "録画の削除";
			this.Shown += new EventHandler(this.DeleteRecordDialog_Shown);
			this.FormClosing += new FormClosingEventHandler(this.DeleteRecordDialog_FormClosing);
			this.Controls.SetChildIndex(this.dlgCloseButton, 0);
			this.Controls.SetChildIndex(this.deleteProgress, 0);
			this.Controls.SetChildIndex(this.psLabel1, 0);

			this.ResumeLayout(false);
		}
		#endregion
	}
}
