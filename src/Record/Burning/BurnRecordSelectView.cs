/*
 * Lets the user choose which recordings to burn and whether to write a BD or a DVD, and shows the
 * total recording time and how full each disc type would be. The constructor fills recordList with
 * the given records and sets up BD or DVD-only mode from the build options. Each check toggle
 * calls updateCheckedRecordSize, which refreshes the label and discSizeBar. The next button and
 * the DISCBURN_NEXT command both reach startWrite, which copies the checked records into
 * burnRecords_ and pushes a BurnPrepareView. On reactivation, checks are restored from
 * burnRecords_ and both flags are reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Record;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Record.Burning
{
	[ToolboxItem(false)]
	partial class BurnRecordSelectView : DTVView
	{
		private IDTVApp app_;
		private DTVDataAccess dataAccess_;

		/// <summary>
		/// Set when startWrite starts pushing the next view, so a later CANCEL passes through
		/// without a confirmation dialog.
		/// </summary>
		private bool moveToDiskWrite_;
		/// <summary>
		/// Set when the user confirmed cancelling with OK; OnViewActivated clears both flags.
		/// </summary>
		private bool moveAllowed_;

		private ViewBackgroundPainter bkgndPainter_;

		/// <summary>
		/// Passed to BurnPrepareView; it holds the records chosen at the last startWrite and is
		/// where OnViewActivated restores checks from.
		/// </summary>
		private BurningRecords burnRecords_;

		public BurnRecordSelectView() :
			base(ViewOptions.None)
		{
			InitializeComponent();
		}

		public BurnRecordSelectView(IDTVApp app, RecordData[] records) :
			this()
		{
			app_ = app;
			dataAccess_ = app.DataAccess;
			burnRecords_ = new BurningRecords();

			FreezeBounds();

			// BD builds show both disc bars with BD active and the radio pair. Otherwise the
			// radios are hidden, DVD is forced and the shorter key-hint set is used.
			if (BuildOptions.SupportBdWritting)
			{
				bkgndPainter_ = new ViewBackgroundPainter(this, "recordBurnSelectView_BD");

				discSizeBar.BarType = DiscBarType.Both;
				discSizeBar.ActiveDiscType = DiscType.Bd;

				bdWriteRadio.Checked = true;
				dvdWriteRadio.Checked = false;

				inputInfoBar.SetInfo(discSelInfoData_);
			}
			else
			{
				bkgndPainter_ = new ViewBackgroundPainter(this, "recordBurnSelectView_DVD");

				discSizeBar.BarType = DiscBarType.Dvd;

				bdWriteRadio.Checked = false;
				dvdWriteRadio.Checked = true;
				bdWriteRadio.Visible = false;
				dvdWriteRadio.Visible = false;

				inputInfoBar.SetInfo(simpleInfoData_);
			}

			bkgndPainter_.ShowSideArea = true;

			recordList.SetItemPainter(new RecordItemPainterLarge(true));
			recordList.SetDataAccess(app, dataAccess_);
			recordList.BeginUpdate();
			foreach (RecordData record in records)
			{
				recordList.Items.Add(new RecordListItemData(record));
			}

			recordList.EndUpdate();

			updateCheckedRecordSize();
		}

		public override void OnViewActivated()
		{
			base.OnViewActivated();

			recordList.Visible = true;

			moveToDiskWrite_ = false;
			moveAllowed_ = false;

			RecordData[] recs = burnRecords_.Records;
			recordList.BeginUpdate();
			foreach (RecordListItemData item in recordList.Items)
			{
				// Array.IndexOf matches by Equals, so an item is checked only if its RecordData is
				// among the records stored in burnRecords_.
				item.Checked = (Array.IndexOf(recs, item.RecordData) != -1);
			}
			recordList.EndUpdate();

			updateCheckedRecordSize();
		}

		public override void OnViewDeactivated()
		{
			base.OnViewDeactivated();
		}

		public override bool OnPSCommand(PSCommands cmd)
		{
			switch (cmd)
			{
				case PSCommands.CANCEL:
					// The dialog appears only while neither flag is set. OK stores moveAllowed_
					// and returns false, and Cancel returns true. Once either flag is set, the
					// method returns false at once.
					if ((moveToDiskWrite_ == false) &&
						(moveAllowed_ == false))
					{
						DialogResult res = MessageDialog.Show(Resources.DiscBurn_Cancel, Resources.AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
						moveAllowed_ = (res == DialogResult.OK);
						return (res == DialogResult.Cancel);
					}
					else
					{
						return false;
					}

				case PSCommands.DISCBURN_BD_MODE:
					// The mode commands return true even when the build lacks that disc type.
					if (BuildOptions.SupportBdWritting)
					{
						bdWriteRadio.Checked = true;
					}

					return true;

				case PSCommands.DISCBURN_DVD_MODE:
					if (BuildOptions.SupportDvdWritting)
					{
						dvdWriteRadio.Checked = true;
					}

					return true;

				case PSCommands.DISCBURN_NEXT:
					startWrite();
					return true;
			}

			return base.OnPSCommand(cmd);
		}

		private void inputInfoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args)
		{
			app_.RaiseCommand(args.Command);
		}

		private void recordList_SelectionDetected(object sender, EventArgs e)
		{
			RecordListItemData item = recordList.SelectedItem;
			// Selecting a row toggles its check mark, and then the list is repainted and the
			// totals are recomputed.
			item.Checked = !item.Checked;

			recordList.Refresh();

			updateCheckedRecordSize();
		}

		private void updateCheckedRecordSize()
		{
			TimeSpan totalDuration = new TimeSpan();
			long totalSize = 0;
			foreach (RecordData record in recordList.GetCheckedRecords())
			{
				totalDuration += record.Duration;
				totalSize += record.FileSize;
			}

			// Only the Hours and Minutes components are shown, so 1 h 5 min 30 s appears as 1:05
			// and whole days are dropped.
			totalTimeLabel.Text = string.Format("{0}:{1:D2}",
				totalDuration.Hours,
				totalDuration.Minutes);

			// The DVD size is estimated from duration rather than file size: seconds times
			// DVDBurningBitrate, truncated to long, then times 1024 and divided by 8. For example,
			// 3600 s at 8000 gives 28,800,000, which becomes 3,686,400,000.
			long burnSize = (long)(totalDuration.TotalSeconds * PDSetting.Settings.DVDBurningBitrate) * 1024 / 8;

			// Each rate is a size over a fixed divisor and is not clamped. DVD uses the estimate
			// above, while BD uses the summed FileSize of the checked recordings.
			float dvdRate = (float)((double)burnSize / 9.064897576e+09);
			float bdRate = (float)((double)totalSize / 5.35822336e+10);
			discSizeBar.SetRate(DiscType.Dvd, dvdRate);
			discSizeBar.SetRate(DiscType.Bd, bdRate);
		}

		private void startWrite(bool bdDisk)
		{
			List<RecordData> recs = recordList.GetCheckedRecords();
			// With nothing checked, a warning is shown and no view is pushed.
			if (recs.Count == 0)
			{
				MessageDialog.Show(Resources.DiscBurn_NoCheckedRecords, Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			try
			{
				// Set before pushing, so a CANCEL that arrives afterwards is not confirmed again.
				moveToDiskWrite_ = true;

				// Records are taken in list order from the items' Checked flags.
				burnRecords_.SetRecords(
					from r in recordList.Items.Cast<RecordListItemData>() where r.Checked select r.RecordData);

				BurnPrepareView view = new BurnPrepareView(app_, bdDisk, burnRecords_);
				app_.PushView(view);
			}
			catch (Exception ex)
			{
				// Any exception while storing the records or pushing the view is reported through
				// ErrorTrap instead of propagating.
				ErrorTrap.ExceptionMessage(ex);
			}
		}

		//State change event of "bdWriteRadio"
		private void bdWriteRadio_CheckStateChanged(object sender, EventArgs e)
		{
			if (bdWriteRadio.Checked)
			{
				discSizeBar.ActiveDiscType = DiscType.Bd;
			}
		}

		//State change event of "dvdWriteRadio"
		private void dvdWriteRadio_CheckStateChanged(object sender, EventArgs e)
		{
			if (dvdWriteRadio.Checked)
			{
				discSizeBar.ActiveDiscType = DiscType.Dvd;
			}
		}

		//Click event of "nextButton"
		private void nextButton_Click(object sender, EventArgs e)
		{
			startWrite();
		}

		private void startWrite()
		{
			// The BD radio decides the disc type; in DVD-only builds it is unchecked, so DVD is
			// used.
			startWrite(bdWriteRadio.Checked);
		}

		/// <summary>
		/// Key hints for DVD-only builds.
		/// </summary>
		private static InputInfoData[] simpleInfoData_ = new InputInfoData[]
		{
			new InputInfoData(RCKeys.CANCEL, Resources.InputInfo_Cancel),
			new InputInfoData(RCKeys.ENTER, Resources.InputInfoDiscBurn_Check),
			new InputInfoData(RCKeys.NEXT, Resources.InputInfoDiscBurn_Next, InputInfoDataAlign.Right),
		};

		/// <summary>
		/// Key hints for BD builds, which add RED and GREEN entries for choosing BD or DVD.
		/// </summary>
		private static InputInfoData[] discSelInfoData_ = new InputInfoData[]
		{
			new InputInfoData(RCKeys.CANCEL, Resources.InputInfo_Cancel),
			new InputInfoData(RCKeys.ENTER, Resources.InputInfoDiscBurn_Check),
			new InputInfoData(RCKeys.RED, Resources.InputInfoDiscBurn_BdWrite),
			new InputInfoData(RCKeys.GREEN, Resources.InputInfoDiscBurn_DvdWrite),
			new InputInfoData(RCKeys.NEXT, Resources.InputInfoDiscBurn_Next, InputInfoDataAlign.Right),
		};
	}
}
