// Tests of the settings screen: each page opened from the top menu's settings button and the menus of
// SettingView by the keys' commands, and what it changes on the tuner stand-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.InitSettings;
using daldenia.PSXDTV.Properties;
using daldenia.PSXDTV.Settings;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Xunit;

namespace PSXDTV.Tests
{
	/// <summary>
	/// Each test calls open, which starts the program and walks down to the pages given; the using
	/// block then disposes the App it returns, even when an assertion fails.
	/// </summary>
	public class SettingsTests
	{
		App app_;

		/// <summary>
		/// The tuner's environment, which the pages write; the tests read their results back from
		/// it.
		/// </summary>
		IEnvironment env { get { return app_.Tuner.TunerPlayer.GetIEnvironment(); } }

		/// <summary>Starts the program on the top menu with the tuner scanned, presses the settings button and then, in
		/// each menu, Enter on the row of the page.</summary>
		App open(params Type[] pages)
		{
			app_ = App.Start(TVViewType.TopMenu);
			// The scan comes before the settings button is pressed, so the pages find services and
			// areas to show.
			app_.Scan();
			focus("settingBut");
			key(PSCommands.Enter);
			foreach (Type t in pages)
				go(t);
			return app_;
		}

		void go(Type t)
		{
			// The row is found by the page type in its TypeTextData, not by its position in the
			// list.
			get<PSListBox>("settingList", l => l.SelectedItemIndex = l.Items.Cast<TypeTextData>().ToList().FindIndex(d => d.PageType == t));
			key(PSCommands.Enter);
		}

		Control find(string name)
		{
			// Forms are searched newest first, so a control in an open dialog is found before one
			// of the same name in the main form; First throws if none matches.
			return app_.Run(() => Application.OpenForms.Cast<Form>().Reverse().SelectMany(f => f.Controls.Find(name, true)).First());
		}

		T get<T>(string name, Func<T, object> f) where T : Control
		{
			// Runs f on the UI thread and returns the control; f may be an assignment, and l =>
			// null only fetches the control.
			return (T)app_.Run(() => { T c = (T)find(name); f(c); return c; });
		}

		void focus(string name)
		{
			app_.Run(() => find(name).Focus());
		}

		bool key(PSCommands cmd)
		{
			// The result tells whether the command was handled, as the check on 666 requires for
			// Back.
			return app_.Run(() => app_.Form.RaiseCommand(cmd));
		}

		/// <summary>
		/// The open page is the only child of settingPagePanel.
		/// </summary>
		Control page { get { return app_.Run(() => find("settingPagePanel").Controls[0]); } }

		IAsyncResult pending_;

		/// <summary>Raises the command (if any) without waiting and returns the window that opens, once it has the focus.</summary>
		Form modal(PSCommands cmd, Func<Form, bool> which)
		{
			// With None nothing is raised, and the window opened by the program itself, such as
			// the one on 728, is waited for.
			pending_ = cmd == PSCommands.None ? null : app_.Form.BeginInvoke((Action)(() => app_.Form.RaiseCommand(cmd)));
			// Waits up to 60 seconds for a visible window that has the focus and matches which.
			return App.Wait(() => app_.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.ContainsFocus && which(f))), 60000);
		}

		/// <summary>Waits for the command given to modal to return, after its windows have closed.</summary>
		void done()
		{
			// The empty string only stands for done; App.Wait stops once the posted command has
			// returned, or at once if none was posted.
			App.Wait(() => pending_ == null || pending_.IsCompleted ? "" : null);
		}

		/// <summary>The text of the message box the command shows; the box is closed.</summary>
		string message(PSCommands cmd)
		{
			Form box = modal(cmd, f => f.GetType().Name == "MessageBoxForm");
			string text = app_.Run(() => {
				// Every string field of the box is joined with "|", so callers find the text with
				// Contains whatever field holds it.
				FieldInfo[] fields = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				box.Close();
				return string.Join("|", fields.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
			});
			// The posted command returns only after its box has closed, so the next step starts
			// from the page.
			done();
			return text;
		}

		/// <summary>Enter on each page row of the menu shown opens that page; Back comes back to the row.</summary>
		void eachRowOpensItsPage()
		{
			// The row count is read once; going into a page and back keeps the same rows.
			int rows = get<PSListBox>("settingList", l => null).Items.Count;
			for (int i = 0; i < rows; i++) {
				Type t = app_.Run(() => ((TypeTextData)get<PSListBox>("settingList", l => l.SelectedItemIndex = i).SelectedItem).PageType);
				// Nested types and the channel submenu are skipped, since Enter on them does not
				// open a page of that type.
				if (t.IsNested || t == typeof(ChannelStgTopPage))
					continue;	// the help and setup markers, the submenu
				key(PSCommands.Enter);
				Assert.IsType(t, page);
				Assert.True(key(PSCommands.Back));
				// Back selects the row the page was opened from.
				Assert.Equal(i, get<PSListBox>("settingList", l => null).SelectedItemIndex);
			}
		}

		[Fact]
		public void EveryMenuRowOpensItsPageAndBackReturnsToTheRow()
		{
			using (open()) {
				// stored values that let the pages be left: a data area and postcode, a recording drive
				env.DataServiceAreaCode = (DATA_SERVICE_AREA_CODE)27;
				env.ZipCode = "5300001";
				// The first fixed drive, cut to its letter; for example, "C:\" becomes "C".
				env.HDDPriorityList = new[] { DriveInfo.GetDrives().First(d => d.DriveType == DriveType.Fixed).Name.Substring(0, 1) };
				eachRowOpensItsPage();
				// Goes into the channel submenu, whose rows are then checked the same way.
				go(typeof(ChannelStgTopPage));
				eachRowOpensItsPage();
			}
		}

		[Fact]
		public void ChannelScanRefusesWithoutAnAreaThenRescansAndShowsTheResult()
		{
			using (open(typeof(ChannelStgTopPage))) {
				env.TerrestrialAreaCode = 0;	// as before the setup wizard chose one
				go(typeof(ChannelScanPage));
				// With area 0 stored, the combo shows no selection.
				Assert.Null(get<PSComboBox>("tvAreaCombo", c => null).SelectedItem);
				focus("startScanButton");
				Assert.Contains(Resources.ChScan_AreaNotSelected, message(PSCommands.Enter));
				// The refused scan leaves the area at 0.
				Assert.Equal(0, (int)env.TerrestrialAreaCode);

				// The area is chosen by the item's Tag.
				get<PSComboBox>("tvAreaCombo", c => c.SelectedItem = c.Items.First(i => (int)i.Tag == 13));
				focus("startScanButton");
				modal(PSCommands.Enter, f => f is ChannelScanResultDialog);
				Assert.Equal(Resources.ChScanResult_Success, get<PSLabel>("scanResultLabel", l => null).Text);
				// The result list has one row per terrestrial service the tuner now reports.
				Assert.Equal(app_.Tuner.TunerPlayer.GetIChannel().GetServiceList(BROADCAST.Terrestrial).Length,
					get<PSListBox>("resultList", l => null).Items.Count);
				// Enter closes the result dialog; only then is area 13 found stored.
				key(PSCommands.Enter);
				done();
				Assert.Equal(13, (int)env.TerrestrialAreaCode);
			}
		}

		[Fact]
		public void EpgScanTakesInTheProgrammes()
		{
			using (open(typeof(ChannelStgTopPage), typeof(EpgScanPage))) {
				// The programme guide data is cleared first, so the services checked on 714 can
				// only come from this scan.
				app_.Run(() => app_.Tuner.TunerPlayer.GetIChannel().ClearEPGData(BROADCAST.Terrestrial));
				Assert.Contains(Resources.EpgScan_Success, message(PSCommands.Enter));
				Assert.NotEmpty(app_.Run(() => app_.Dtv.DataAccess.GetEPGData(PDBROADCAST.TD, PDSERVICE_TYPE.TV, DateTime.Now, DateTime.Now).Services));
			}
		}

		[Fact]
		public void ScanPageBacksOutWhenAReservationStartsAndIsRefusedWhileItRecords()
		{
			using (open(typeof(ChannelStgTopPage), typeof(EpgScanPage))) {
				// A recording folder is set so the reservation can start recording.
				env.HDDPriorityList = new[] { Path.Combine(App.TunerDir, "rec") };
				// The reservation starts two seconds from now; as it starts, the scan page steps
				// back by itself with a message.
				long id = app_.Run(() => {
					IServiceData s = app_.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV)[0];
					return app_.Dtv.DataAccess.Reserve(new UserReserveData { Broadcast = s.Broadcast, ServiceID = s.ServiceID,
						StartTime = DateTime.Now.AddSeconds(2), EndTime = DateTime.Now.AddHours(1), Title = "" });
				});
				Assert.Contains(Resources.StgPage_PageBackByReserve, message(PSCommands.None));
				Assert.IsType<ChannelStgTopPage>(page);
				focus("settingList");
				// Enter on the guide-scan row is refused while the reservation records, and the
				// submenu stays open.
				Assert.Contains(Resources.StgEpgScan_InRecording, message(PSCommands.Enter));
				Assert.IsType<ChannelStgTopPage>(page);
				app_.Run(() => app_.Dtv.DataAccess.CancelReserve(id));
				// After the cancel, the test waits for the recording to stop before the program is
				// closed.
				app_.WaitFor(() => !app_.Tuner.HasRecordingPlayer());
			}
		}

		[Fact]
		public void RemoteKeyAssignedInTheDialogIsStoredOnLeaving()
		{
			using (open(typeof(ChannelStgTopPage), typeof(ChannelAssignPage))) {
				// Picks the last service in the list.
				PSListBox list = get<PSListBox>("serviceList", l => l.SelectedItemIndex = l.Items.Count - 1);
				ushort sid = app_.Run(() => ((IServiceData)((PSListBox.ColumnItem)list.SelectedItem).Tag).ServiceID);
				modal(PSCommands.Enter, f => f is ChannelAssignDialog);
				// Button index 3 ends up as RemoteChannelNumber 3 and in slot 2 of
				// RemoteControlAssignmentTD.
				get<PSComboBox>("buttonCombo", c => c.SelectedItemIndex = 3);
				focus("okButton");
				key(PSCommands.Enter);
				done();
				// Leaving the page is what stores the assignment.
				key(PSCommands.Back);
				Assert.Equal(sid, env.RemoteControlAssignmentTD[2]);
				Assert.Equal(3, app_.Run(() => app_.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV).First(s => s.ServiceID == sid).RemoteChannelNumber));
			}
		}

		[Fact]
		public void SignalLevelIsShownAndTheAttenuatorAndLnaSwitchOnTheTuner()
		{
			using (open(typeof(ChannelStgTopPage), typeof(SignalCheckPage))) {
				app_.WaitFor(() => find("signalLevelValueLabel").Text != "");
				int level = (int)get<SignalLevelBar>("signalLevelBar", b => null).Value;
				// The level must be above 10, so the drop of 10 checked on 764 still leaves a
				// value to compare.
				Assert.True(level > 10);
				get<PSCheckBox>("attnCheck", c => c.Checked = true);
				get<PSCheckBox>("lnaCheck", c => c.Checked = true);
				// With the attenuator and the LNA both on, the shown level is exactly 10 lower.
				app_.WaitFor(() => ((SignalLevelBar)find("signalLevelBar")).Value == level - 10);
				Assert.True(app_.Tuner.TunerPlayer.GetIReceiver().GetAttenaterStatus(BROADCAST.Terrestrial));
				Assert.True(app_.Tuner.TunerPlayer.GetIReceiver().GetLNAStatus(BROADCAST.Terrestrial));
			}
		}

		[Fact]
		public void CaptionAndSuperimposeLanguagesAreWrittenAtOnce()
		{
			using (open(typeof(CaptionSettingPage))) {
				get<PSComboBox>("captionCombo", c => c.SelectedItemIndex = 1);
				get<PSComboBox>("superimposeCombo", c => c.SelectedItemIndex = 2);
				// The two combos write to the environment at once, without the page being left.
				Assert.True(env.SubTitles && env.Superimposed);
				// Caption index 1 gives Japanese and superimpose index 2 gives English.
				Assert.Equal(LANGUAGE.JPN, env.SubTitlesLanguage);
				Assert.Equal(LANGUAGE.ENG, env.SuperimposedLanguage);
				get<PSComboBox>("captionCombo", c => c.SelectedItemIndex = 0);
				// Index 0 turns the captions off.
				Assert.False(env.SubTitles);
			}
		}

		[Fact]
		public void RecordingDriveAndResumeAreStoredOnLeaving()
		{
			using (open(typeof(RecordSettingPage))) {
				// The old value is kept so the toggle can be checked against it.
				bool resume = PDSetting.Settings.ResumePlay;
				PSComboBox hdd1 = get<PSComboBox>("hdd1Combo", c => c.SelectedItemIndex = 0);
				focus("resumeCheck");
				// Enter on the focused check box toggles it.
				key(PSCommands.Enter);
				key(PSCommands.Back);
				// Only the drive chosen in the first combo is stored, taken from that item's Tag.
				Assert.Equal(new[] { (string)hdd1.Items[0].Tag }, env.HDDPriorityList);
				Assert.Equal(!resume, PDSetting.Settings.ResumePlay);
			}
		}

		[Fact]
		public void DataAreaAndPostcodeAreRefusedWhenMissingOrWrongAndStoredWhenRight()
		{
			using (open()) {
				// Area 0 counts as none chosen, so Enter is refused.
				env.DataServiceAreaCode = 0;
				go(typeof(DataAreaSelectPage));
				Assert.Contains(Resources.InitStg_NoTVAreaSelection, message(PSCommands.Enter));
				get<PSComboBox>("dataAreaCombo", c => c.SelectedItem = c.Items.First(i => (int)i.Tag == 27));
				// A three-digit postcode is refused, and the area chosen above is not stored
				// either.
				get<daldenia.PSXDTV.Controls.PSZipCodeInputControl>("zipCodeInput", z => z.Value = "123");
				Assert.Contains(Resources.InitStg_InvalidZipCode, message(PSCommands.Enter));
				Assert.Equal(0, (int)env.DataServiceAreaCode);
				// Back is refused as well, and once the postcode is right it goes back to the menu.
				Assert.Contains(Resources.InitStg_InvalidZipCode, message(PSCommands.Back));
				Assert.IsType<DataAreaSelectPage>(page);
				get<daldenia.PSXDTV.Controls.PSZipCodeInputControl>("zipCodeInput", z => z.Value = "5300001");
				// With a right postcode, Back returns to the top menu and stores the area and the
				// postcode.
				key(PSCommands.Back);
				Assert.IsType<SettingTopPage>(page);
				Assert.Equal(27, (int)env.DataServiceAreaCode);
				Assert.Equal("5300001", env.ZipCode);
			}
		}

		[Fact]
		public void AudioOutputDownmixAndSoundDeviceAreStored()
		{
			using (open(typeof(AudioSettingPage))) {
				get<PSComboBox>("outputCombo", c => c.SelectedItemIndex = 1);
				get<PSComboBox>("downmixCombo", c => c.SelectedItemIndex = 1);
				// The output and downmix combos write to the environment at once; the sound device
				// is only taken on leaving.
				Assert.True(env.AudioAACOutput && env.AudioDownmix);
				PSComboBox dev = get<PSComboBox>("sndDevCombo", c => c.SelectedItemIndex = 1);
				key(PSCommands.Back);
				// The device name from the combo goes both to the running program and to the
				// stored settings.
				Assert.Equal(dev.Items[1].Text, app_.Run(() => app_.Dtv.SoundDevice));
				Assert.Equal(dev.Items[1].Text, PDSetting.Settings.SoundDevice);
			}
		}

		[Fact]
		public void AutoReserveKeywordsAreListedAndTheSelectedOneDeleted()
		{
			using (open(typeof(AutoReserveSettingPage))) {
				get<PSCheckBox>("autoReserveCheck", c => c.Checked = true);
				foreach (string keyword in new[] { " news ", "sports" }) {
					get<PSEditBox>("keywordEdit", e => e.Text = keyword);
					focus("addButton");
					key(PSCommands.Enter);
				}
				// " news " is listed as "news", so keywords are trimmed; selecting row 0 makes it
				// the one the delete button removes.
				Assert.Equal(new object[] { "news", "sports" }, get<PSListBox>("keywordList", l => l.SelectedItemIndex = 0).Items.Cast<object>());
				focus("deleteButton");
				key(PSCommands.Enter);
				Assert.Equal(new object[] { "sports" }, get<PSListBox>("keywordList", l => null).Items.Cast<object>());
			}
		}

		[Fact]
		public void VersionPageShowsTheTunerAndCardAndOpensTheLicence()
		{
			using (open(typeof(VersionPage))) {
				// The labels show the tuner's firmware version and its card ID as the tuner
				// reports them.
				Assert.Equal(app_.Tuner.TunerPlayer.GetIReceiver().GetFWVersion(), find("fwVerLabel").Text);
				Assert.Equal(app_.Tuner.TunerPlayer.GetIReceiver().GetICCardInfo().CardID, find("cardIDLabel").Text);
				// Enter opens the licence dialog modally, so it is raised through modal and closed
				// before done waits.
				Form licence = modal(PSCommands.Enter, f => f is LicenseDialog);
				app_.Run(() => licence.Close());
				done();
			}
		}
	}
}
