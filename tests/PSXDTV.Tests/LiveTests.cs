/*
 * Drives live TV through keys, menus and on-screen buttons, then checks the tuned service, volume,
 * recording, time shift and the data-broadcast screens. Most tests begin with startLive: one start
 * only to scan, then a second start on live TV with a recording folder set. Commands are pressed
 * synchronously on the UI thread. Tuning and data collection finish asynchronously, so the tests
 * wait on the live player's LastService and DataCollectionState. The menu, control-bar fields and
 * the tuner's picture text are reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Notify;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.LiveView;
using daldenia.PSXDTV.Properties;
using Xunit;

namespace PSXDTV.Tests
{
	public class LiveTests
	{
		/// <summary>
		/// Service IDs as LastService reports them. The first test expects number key 4 to tune
		/// Hoso, and channel up from there to tune Hoso2.
		/// </summary>
		const ushort General = 0x400, Education = 0x408, Hoso = 0x410, Hoso2 = 0x411;

		/// <summary>Starts on live TV once the tuner holds the scanned services, with a drive to record on as the
		/// setup wizard's drive page leaves it.</summary>
		static App startLive()
		{
			// The scan runs under a start that quits at the end of using. The services stay with
			// the tuner, so the live start needs no scan.
			using (App app = App.Start(TVViewType.None))
				app.Scan();
			App live = App.Start(TVViewType.TvLive);
			string drive = Directory.CreateDirectory(Path.Combine(App.TunerDir, "live")).FullName;
			// The folder is set after start and before any recording, as the setup wizard would
			// have left it.
			live.Run(() => { live.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { drive }; });
			// Live is ready only once the view is shown and the tuned service's data has been
			// collected.
			live.WaitFor(() => live.Form.ActiveView is TVLiveView && player(live).DataCollectionState == DataCollectionStateType.Completed);
			return live;
		}

		static TVLivePlayer player(App app)
		{
			return app.Dtv.GetTVLivePlayer(false);
		}

		static void press(App app, params PSCommands[] cmds)
		{
			// Run waits for each command to be handled before the next is pressed, so key
			// sequences stay in order.
			foreach (PSCommands c in cmds)
				app.Run(() => app.Form.RaiseCommand(c));
		}

		static void waitService(App app, ushort svc)
		{
			app.WaitFor(() => player(app).LastService == svc);
		}

		/// <summary>Waits until the service is tuned and its data collected.</summary>
		static void waitData(App app, ushort svc)
		{
			app.WaitFor(() => player(app).LastService == svc && player(app).DataCollectionState == DataCollectionStateType.Completed);
		}

		/// <summary>Opens a dialog of the live menu; it stays open (modal) while the test presses keys.</summary>
		static void menu(App app, string item)
		{
			press(app, PSCommands.Menu);
			ContextMenuStrip m = (ContextMenuStrip)typeof(PSAppForm).GetField("menu_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Form);
			// Posted: clicking the item opens a modal dialog that would block Run. The strip is
			// closed first, then the item whose text matches is clicked.
			app.Form.BeginInvoke((Action)(() => { m.Close(); m.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick(); }));
			// Returns once any PSDialog is open; later presses are made while it stays open.
			app.WaitFor(() => Application.OpenForms.OfType<PSDialog>().Any());
		}

		/// <summary>Clicks a button of the control bar or of the remote panel.</summary>
		static void click(App app, string bar, string button)
		{
			app.Run(() => {
				// bar names a private control field of the active TVLiveView, and the button is
				// looked up by name among that control's children.
				Control c = (Control)typeof(TVLiveView).GetField(bar, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Form.ActiveView);
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c.Controls[button], new object[] { EventArgs.Empty });
			});
		}

		static bool notice(App app, string text)
		{
			// Called from WaitFor, so it runs on the UI thread.
			return app.Form.ActiveView.Controls.OfType<MessageNotifyPanel>().Any(p => p.Visible && p.Text == text);
		}

		static void recordSeconds(App app, int seconds)
		{
			press(app, PSCommands.Rec);
			// The recording is long enough once the latest record group's TotalDuration reaches
			// the asked number of seconds.
			app.WaitFor(() => player(app).RecordingMode == RecordingMode.User && player(app).LastRecordGroup.TotalDuration.TotalSeconds >= seconds);
		}

		[Fact]
		public void ChannelKeysNumbersAndDialogsTuneAndLiveReopensOnTheLastChannel()
		{
			using (App app = startLive()) {
				press(app, PSCommands.Number4);
				waitService(app, Hoso);
				press(app, PSCommands.ChannelChangeUp);
				waitService(app, Hoso2);
				press(app, PSCommands.ChannelChangeDown);
				waitService(app, Hoso);

				menu(app, Resources.MenuLive_ChannelSelect);
				press(app, PSCommands.Down, PSCommands.Enter);
				waitService(app, Hoso2);
				menu(app, Resources.MenuLive_TDNInput);
				// Typing 0, 2, 1, 0 into the number dialog tunes Education.
				press(app, PSCommands.Number0, PSCommands.Number2, PSCommands.Number1, PSCommands.Number0);
				waitService(app, Education);
				// 099 is no service's number.
				menu(app, Resources.MenuLive_TDNInput);
				press(app, PSCommands.Number0, PSCommands.Number9, PSCommands.Number9);
				app.WaitFor(() => notice(app, Resources.InvalidThreeDigit));
				// A number no service has leaves the tuned service unchanged.
				Assert.Equal(Education, app.Run(() => player(app).LastService));

				int volume = app.Run(() => player(app).VolumeControl.Volume);
				press(app, PSCommands.VolumeDown, PSCommands.Mute);
				// VolumeDown lowers the volume by exactly one step. The second Mute press below
				// undoes the first.
				Assert.Equal(volume - 1, app.Run(() => player(app).VolumeControl.Volume));
				Assert.True(app.Run(() => player(app).VolumeControl.Mute));
				press(app, PSCommands.Mute);

				DateTime now = DateTime.Now;
				// The programme on air now on Education, read from the app's EPG for comparison
				// with the info panel.
				string present = app.Run(() => app.Dtv.DataAccess.GetEPGData(PDBROADCAST.TD, PDSERVICE_TYPE.TV, now, now.AddMinutes(1)))
					.Services.Single(s => s.ServiceID == Education).Events.Single(e => e.HasData && e.StartTime <= now && now < e.EndTime).EventName;
				press(app, PSCommands.MouseControls, PSCommands.Info);
				NotifyPanel info = app.Run(() => app.Form.ActiveView.Controls.OfType<ProgramInfoPanel>().Single(p => p.Visible));
				Assert.Equal(present, typeof(ProgramInfoPanel).GetField("curProgramName_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info));
			}
			// A plain start on live TV reopens on the last tuned service, which here is Education.
			using (App app = App.Start(TVViewType.TvLive)) {
				app.WaitFor(() => player(app).IsActive);
				Assert.Equal(Education, app.Run(() => player(app).LastService));
			}
		}

		[Fact]
		public void RecStartsARecordingOfTheTunedServiceAndStoppingAddsTheRecord()
		{
			using (App app = startLive()) {
				ushort svc = app.Run(() => player(app).LastService);
				string[] before = app.Run(() => app.Dtv.DataAccess.GetRecordList().Select(r => r.FilePath).ToArray());
				recordSeconds(app, 2);
				press(app, PSCommands.Rec);
				app.WaitFor(() => player(app).RecordingMode == RecordingMode.None);
				// The new record is the one whose path was not listed before recording.
				RecordData rec = app.Run(() => app.Dtv.DataAccess.GetRecordList()).Single(r => !before.Contains(r.FilePath));
				Assert.Equal(svc, rec.Service.ServiceID);
				// Only one second is required, although at least two were waited for.
				Assert.True(rec.Duration.TotalSeconds >= 1);
			}
		}

		[Fact]
		public void PlayOrRewindWhileRecordingEntersTimeShiftAndStopReturnsToLive()
		{
			using (App app = startLive()) {
				// Nothing recorded yet: there is nothing to go back into.
				press(app, PSCommands.Play);
				// With nothing recorded, Play only shows a notice and live stays active.
				app.WaitFor(() => notice(app, Resources.ErrTitle_InvalidOperation));
				Assert.True(app.Run(() => player(app).IsActive));

				recordSeconds(app, 3);
				TVRecordPlayer shift = app.Run(() => app.Dtv.GetTVRecordPlayer(false));
				foreach (PSCommands back in new[] { PSCommands.Play, PSCommands.Rewind }) {
					press(app, back);
					// Time shift: the live player stops and the record player plays the file still
					// being recorded.
					app.WaitFor(() => !player(app).IsActive && shift.PlayingRecord != null && shift.PlayingRecord.FilePath == player(app).LastRecordData.FilePath);
					Assert.Equal(back == PSCommands.Play ? 0 : -1, app.Run(() => shift.PlayRate));
					press(app, PSCommands.Stop);
					app.WaitFor(() => player(app).IsActive);
					// Stop returns to live without ending the user recording.
					Assert.Equal(RecordingMode.User, app.Run(() => player(app).RecordingMode));
				}
			}
		}

		[Fact]
		public void ControlBarAndRemotePanelButtonsReachTheViewAndThePanelOpensAgainAfterClosing()
		{
			using (App app = startLive()) {
				press(app, PSCommands.Number4);
				waitService(app, Hoso);
				click(app, "liveCtrlBox_", "chUpButton");
				waitService(app, Hoso2);
				bool mute = app.Run(() => player(app).VolumeControl.Mute);
				click(app, "liveCtrlBox_", "muteButton");
				Assert.NotEqual(mute, app.Run(() => player(app).VolumeControl.Mute));

				// dataCtrlBox_ is a Form, and its Visible tells whether the remote panel is shown.
				Func<bool> panelShown = () => app.Run(() => ((Form)typeof(TVLiveView).GetField("dataCtrlBox_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Form.ActiveView)).Visible);
				click(app, "liveCtrlBox_", "showRCButton");
				Assert.True(panelShown());
				click(app, "dataCtrlBox_", "chButton2");
				waitService(app, Education);
				click(app, "dataCtrlBox_", "closeButton");
				Assert.False(panelShown());
				click(app, "liveCtrlBox_", "showRCButton");
				Assert.True(panelShown());
			}
		}

		[Fact]
		public void DataKeyReachesTheBrowserWhichThenTakesTheNumberKeys()
		{
			using (App app = startLive()) {
				press(app, PSCommands.Number1);
				waitData(app, General);
				// With the browser open, Number2 goes to it and does not tune. The second
				// DataBroadcast press leaves the browser, so Number2 then tunes Education.
				press(app, PSCommands.DataBroadcast, PSCommands.Number2);
				Assert.Equal(General, app.Run(() => player(app).LastService));
				press(app, PSCommands.DataBroadcast, PSCommands.Number2);
				waitService(app, Education);
			}
		}

		/// <summary>The lines the tuner stand-in's picture shows.</summary>
		static string[] picture(App app)
		{
			// Reads the tuner's current Picture by reflection and calls its text_ delegate on the
			// UI thread.
			Type tuner = typeof(Pixela.PxDTVSDK.Interface.IBrowser).Assembly.GetType("Pixela.PxDTVSDK.Player.Tuner");
			object p = tuner.GetField("Picture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tuner.GetField("Current", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
			return app.Run(() => ((Func<string[]>)p.GetType().GetField("text_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p))());
		}

		/// <summary>Enter on the data screen opens the text dialog.</summary>
		static UserInputDialog ask(App app)
		{
			press(app, PSCommands.Enter);
			return App.Wait(() => app.Run(() => Application.OpenForms.OfType<UserInputDialog>().FirstOrDefault(f => f.Visible)));
		}

		/// <summary>The text dialog opens with the text shown; OK or cancel answers it with the text given.</summary>
		static void answer(App app, string shown, string text, string button)
		{
			UserInputDialog dlg = ask(app);
			Assert.Equal(shown, app.Run(() => dlg.InputText));
			// The chosen button gets focus, so the Enter pressed next activates it.
			app.Run(() => { dlg.Controls["editBox"].Text = text; dlg.Controls[button].Focus(); });
			press(app, PSCommands.Enter);
			// Waits until no text dialog is open, so the next ask finds a fresh one.
			app.WaitFor(() => !Application.OpenForms.OfType<UserInputDialog>().Any());
		}

		[Fact]
		public void DataScreenAsksForTextAndShowsTheTextGivenUnlessCancelled()
		{
			using (App app = startLive()) {
				press(app, PSCommands.Number1);
				waitData(app, General);
				press(app, PSCommands.DataBroadcast);
				Assert.Contains("DATA guest", picture(app));
				answer(app, "guest", "viewer", "okButton");
				Assert.Contains("DATA viewer", picture(app));
				// A cancel leaves the screen showing the previous text.
				answer(app, "viewer", "nobody", "cancelButton");
				Assert.Contains("DATA viewer", picture(app));

				// Education's data screen asks for a password: the dialog masks it.
				press(app, PSCommands.DataBroadcast, PSCommands.Number2);
				waitData(app, Education);
				press(app, PSCommands.DataBroadcast);
				UserInputDialog dlg = ask(app);
				Assert.True(app.Run(() => ((PSEditBox)dlg.Controls["editBox"]).UseSystemPasswordChar));
				app.Run(() => dlg.Close());
			}
		}
	}
}
