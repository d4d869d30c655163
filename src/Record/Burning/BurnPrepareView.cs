/*
 * The constructor only fills the record list, and the work starts in prepare, which
 * OnViewActivated posts with BeginInvoke. prepare creates the DiscBurner, then runs the drive,
 * quality and name dialogs and a final confirmation in that order, stopping at the first that
 * declines. It then either hands the burner to a pushed BurningProgressView or pops this view.
 * discBurner_ is the one piece of state these steps share, and Dispose releases it if the
 * hand-over never happened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Record.Burning
{
	/// <summary>
	/// The step between ticking the recordings and writing them. It lists the recordings and, over
	/// that list, opens the writer and asks for the drive (when there is more than one), the
	/// quality (DVD only) and the disc name, then hands the prepared DiscBurner to
	/// BurningProgressView. A cancel anywhere goes back to the selection.
	/// </summary>
	[ToolboxItem(false)]
	class BurnPrepareView : DTVView
	{
		private IDTVApp app_;
		private bool bdDisk_;
		private BurningRecords burnRecords_;

		/// <summary>
		/// Owned by this view until BurningProgressView takes it; then null.
		/// </summary>
		private DiscBurner discBurner_;

		private ViewBackgroundPainter bkgndPainter_;

		/// <summary>
		/// Builds only the controls; the three-argument constructor chains here before filling
		/// them.
		/// </summary>
		public BurnPrepareView() :
			base(ViewOptions.None)
		{
			InitializeComponent();
		}

		public BurnPrepareView(IDTVApp app, bool bdDisk, BurningRecords burnRecords) :
			this()
		{
			app_ = app;
			bdDisk_ = bdDisk;
			burnRecords_ = burnRecords;

			FreezeBounds();

			// The background resource is picked by disc kind.
			bkgndPainter_ = new ViewBackgroundPainter(this, bdDisk ? "burnProgressView_BD" : "burnProgressView_DVD");
			bkgndPainter_.ShowSideArea = true;

			recordList.SetItemPainter(new RecordItemPainterLarge(false));
			recordList.SetDataAccess(app, app.DataAccess);
			// One row per record, in the order of burnRecords.Records, added between BeginUpdate
			// and EndUpdate.
			recordList.BeginUpdate();
			foreach (RecordData record in burnRecords.Records)
			{
				recordList.Items.Add(new RecordListItemData(record));
			}
			recordList.EndUpdate();
		}

		public override void OnViewActivated()
		{
			base.OnViewActivated();

			// The dialogs open after activation returns, over this view.
			BeginInvoke(new MethodInvoker(prepare));
		}

		private void prepare()
		{
			try
			{
				statusLabel.Text = Resources.DiscBurn_QueryDriveInfo;
				// Refresh paints the text at once, because the DiscBurner constructor below runs
				// on the UI thread and no messages are handled until it returns.
				statusLabel.Refresh();
				discBurner_ = new DiscBurner(bdDisk_ ? DiscBurnFormat.BD : DiscBurnFormat.DVD);
				statusLabel.Text = Resources.DiscBurnInit;

				// The && chain short-circuits: cancelling the quality dialog, for example, skips
				// the name dialog and the confirmation and falls through to PopView.
				if (selectDrive() && selectQuality() && inputDiscName() &&
					MessageDialog.Show(Resources.DiscBurn_ConfirmStartWrite, Resources.AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					discBurner_.Records = burnRecords_.Records;

					// From here the progress view disposes the burner.
					if (app_.PushView(new BurningProgressView(app_, discBurner_)))
					{
						// Cleared so that Dispose does not free the burner the progress view now
						// uses; if PushView returns false, the field stays set and is disposed
						// with this view.
						discBurner_ = null;
						return;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTrap.ExceptionMessage(ex);
			}

			// Reached on every cancel, on a failed push and after any exception.
			app_.PopView();
		}

		private bool selectDrive()
		{
			List<string> drives = discBurner_.GetDrives();
			if (drives.Count == 0)
			{
				MessageDialog.Show(Resources.DiscBurn_SelectDriveFailed, Resources.AppName, MessageBoxIcon.Exclamation);
				return false;
			}

			// With one drive, index 0 is used without asking.
			int drive = 0;
			if (drives.Count > 1)
			{
				using (DriveSelectDialog dlg = new DriveSelectDialog())
				{
					foreach (string name in drives)
					{
						dlg.driveCombo.Items.Add(name);
					}
					dlg.driveCombo.SelectedItemIndex = 0;

					if (dlg.ShowDialog(app_.MainForm) != DialogResult.OK) return false;
					// The combo items were added in the order of drives, so the combo index is the
					// drive index.
					drive = dlg.driveCombo.SelectedItemIndex;
				}
			}

			discBurner_.SelectDrive(drive);
			return true;
		}

		/// <summary>
		/// DVD only: the chosen rate is kept as the setting that the selection view sizes DVDs by.
		/// </summary>
		private bool selectQuality()
		{
			if (bdDisk_) return true;

			using (QualitySelectDialog dlg = new QualitySelectDialog())
			{
				dlg.Bitrate = discBurner_.Bitrate;
				if (dlg.ShowDialog(app_.MainForm) != DialogResult.OK) return false;

				discBurner_.Bitrate = dlg.Bitrate;
				PDSetting.Settings.DVDBurningBitrate = dlg.Bitrate;
			}
			return true;
		}

		private bool inputDiscName()
		{
			using (DiscNameDialog dlg = new DiscNameDialog())
			{
				dlg.nameEdit.MaxLength = discBurner_.MaxDiscNameLength;
				dlg.nameEdit.Text = discBurner_.DiscName;
				if (dlg.ShowDialog(app_.MainForm) != DialogResult.OK) return false;

				discBurner_.DiscName = dlg.nameEdit.Text;
			}
			return true;
		}

		private IContainer components = null;
		private PSLabel statusLabel;
		private PSClockLabel psClockLabel1;
		private RecordList recordList;

		/// <summary>
		/// A burner that never reached the progress view closes with this view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) components.Dispose();
				if (discBurner_ != null)
				{
					discBurner_.Dispose();
					discBurner_ = null;
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.statusLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psClockLabel1 = new daldenia.PSResourceLib.Controls.PSClockLabel();
			this.recordList = new daldenia.PSXDTV.Record.RecordList();
			this.SuspendLayout();
			// 
			// statusLabel
			// 
			this.statusLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(135, 186, 255);
			this.statusLabel.Location = new System.Drawing.Point(40, 446);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Selectable = false;
			this.statusLabel.Size = new System.Drawing.Size(880, 24);
			this.statusLabel.TabIndex = 14;
			// 
			// psClockLabel1
			// 
			this.psClockLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psClockLabel1.ForeColor = System.Drawing.Color.White;
			this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
			this.psClockLabel1.Name = "psClockLabel1";
			this.psClockLabel1.Selectable = false;
			this.psClockLabel1.Size = new System.Drawing.Size(162, 21);
			this.psClockLabel1.TabIndex = 11;
			// 
			// recordList
			// 
			this.recordList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UIFont, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.recordList.HasViewMode = false;
			this.recordList.Location = new System.Drawing.Point(40, 91);
			this.recordList.Name = "recordList";
			this.recordList.ResourceName = "ListBoxView";
			this.recordList.Selectable = false;
			this.recordList.Size = new System.Drawing.Size(880, 345);
			this.recordList.TabIndex = 15;
			// 
			// BurnPrepareView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.recordList);
			this.Controls.Add(this.psClockLabel1);
			this.Controls.Add(this.statusLabel);
			this.MinimumSize = new System.Drawing.Size(784, 441);
			this.Name = "BurnPrepareView";
			this.Size = new System.Drawing.Size(960, 540);
			this.ResumeLayout(false);
		}
	}
}
