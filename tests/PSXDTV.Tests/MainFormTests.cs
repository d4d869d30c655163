/*
 * Tests MainForm through the App harness: each test starts the program, mostly behind a
 * terrestrial scan with a recording folder set, drives it on the UI thread with app.Run, and
 * reaches private members by reflection. Modal message boxes are answered from the test thread
 * while the UI thread shows them, so anything that may open one is posted with Later instead of
 * waited on. Tests check the active view, the tray icon's colour and the texts of the messages
 * shown. One test quits and starts the program again to see that saved settings come back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.LiveView;
using daldenia.PSXDTV.Properties;
using daldenia.PSXDTV.Record;
using daldenia.PSXDTV.Reserve;
using daldenia.PSXDTV.Settings;
using daldenia.PSXDTV.TopMenu;
using Pixela.PxDTVSDK.Event;
using Xunit;

namespace PSXDTV.Tests
{
	public class MainFormTests
	{
		/// <summary>
		/// Instance members that are not public; used for MainForm's fields and methods, the
		/// message box's text and DTVEventArgs' constructor.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		static T Field<T>(App app, string name)
		{
			// The name must match a MainForm field; otherwise GetField returns null and GetValue
			// throws NullReferenceException.
			return (T)typeof(MainForm).GetField(name, Private).GetValue(app.Form);
		}

		/// <summary>Starts behind a scan, with a drive to record on, on live TV or none.</summary>
		static App Start(bool live)
		{
			// Starts on no view, so each test opens the view it needs.
			App app = App.Start(TVViewType.None);
			app.Scan();
			// CreateDirectory also succeeds when the folder is there from an earlier start, so
			// every start records into the same folder.
			string hdd = Directory.CreateDirectory(Path.Combine(App.TunerDir, "mainform-hdd")).FullName;
			app.Run(() => app.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { hdd });
			if (live) {
				app.Run(() => app.Form.OpenView(TVViewType.TvLive));
				// The test goes on only once the live player reports playing.
				app.WaitFor(() => app.Dtv.GetTVLivePlayer(false).IsPlaying);
			}
			return app;
		}

		/// <summary>Waits for the modal message box, answers it as its button would and returns its text.</summary>
		static string Answer(App app, DialogResult answer, int timeoutMs = 20000)
		{
			// App.Wait polls every 50 ms; a null result keeps it polling, and no visible
			// MessageBoxForm within timeoutMs throws TimeoutException.
			Form box = App.Wait(() => app.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm")), timeoutMs);
			// Setting DialogResult closes the modal box as its button would; the text is read in
			// the same UI call, before the form goes away.
			return app.Run(() => { box.DialogResult = answer; return (string)box.GetType().GetField("msgbox_text", Private).GetValue(box); });
		}

		/// <summary>The texts of the message boxes shown until none comes for a second, each answered OK.</summary>
		static List<string> Messages(App app)
		{
			List<string> texts = new List<string>();
			try {
				// The loop ends only when Answer times out, so the result comes at least a second
				// after the last box; two boxes give two texts.
				for (;;)
					texts.Add(Answer(app, DialogResult.OK, 1000));
			} catch (TimeoutException) {
			}
			return texts;
		}

		static void Later(App app, Action a)
		{
			// BeginInvoke returns at once: waiting with app.Run on an action that opens a modal
			// box would block until the box closed, and nothing could answer it.
			app.Form.BeginInvoke(a);
		}

		/// <summary>What the action throws on the UI thread, or null.</summary>
		static Exception Thrown(App app, Action a)
		{
			// The exception is returned as a value so the test can check its type instead of
			// having the call fail.
			return app.Run(() => { try { a(); } catch (Exception e) { return e; } return null; });
		}

		/// <summary>The colour of a tray icon (each state has its own).</summary>
		static Color ColorOf(Icon icon)
		{
			// The pixel at (8, 8) is compared with the same pixel of the resource icons to tell
			// the tray state.
			return icon.ToBitmap().GetPixel(8, 8);
		}

		[Fact]
		public void TrayItemsOpenTheirViewsTheIconShowsTheWindowAndClosingOnlyHidesIt()
		{
			using (App app = Start(false)) {
				NotifyIcon icon = Field<NotifyIcon>(app, "notifyIcon");
				// A left click on the tray icon must show the window on the top menu.
				app.Run(() => typeof(NotifyIcon).GetMethod("OnMouseClick", Private).Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) }));
				Assert.True(app.Run(() => app.Form.Visible && app.Form.ActiveView is TopMenuView));

				var items = new Dictionary<string, Type> {
					{ "epgMenuItem", typeof(EPGView) }, { "recordMenuItem", typeof(RecordListView) }, { "reserveMenuItem", typeof(ReserveListView) },
					{ "tvLiveMenuItem", typeof(TVLiveView) }, { "topMenuMenuItem", typeof(TopMenuView) },
				};
				foreach (var item in items) {
					// Each menu item is clicked, and the view it opens is checked before the next
					// item.
					app.Run(() => Field<ToolStripMenuItem>(app, item.Key).PerformClick());
					Assert.IsType(item.Value, app.Run(() => app.Form.ActiveView));
				}
				ToolStripMenuItem top = Field<ToolStripMenuItem>(app, "topMostMenuItem");
				// The first click sets TopMost and ticks the item; the second clears both.
				app.Run(() => top.PerformClick());
				Assert.True(app.Run(() => app.Form.TopMost && top.Checked));
				app.Run(() => top.PerformClick());
				Assert.False(app.Run(() => app.Form.TopMost || top.Checked));

				// Closing the form only hides it: it is not disposed and the tray icon stays.
				app.Run(() => app.Form.Close());
				Assert.False(app.Run(() => app.Form.Visible || app.Form.IsDisposed));
				Assert.True(app.Run(() => icon.Visible));
			}
		}

		[Fact]
		public void GlobalCommandsMoveBetweenViewsButNotOutOfTheSettings()
		{
			using (App app = Start(false)) {
				app.Run(() => app.Form.OpenView(TVViewType.TopMenu));
				// Raises the command and reads the active view's type in one UI call, so the check
				// sees the view just after the command.
				Func<PSCommands, Type> raise = cmd => app.Run(() => { app.Dtv.RaiseCommand(cmd); return app.Form.ActiveView.GetType(); });
				// Leaving the top menu keeps the top menu.
				Assert.Equal(typeof(TopMenuView), raise(PSCommands.ViewExit));
				Assert.Equal(typeof(TVLiveView), raise(PSCommands.OpenLiveView));
				Assert.Equal(typeof(EPGView), raise(PSCommands.OpenEpg));
				Assert.Equal(typeof(TVLiveView), raise(PSCommands.PlayView));
				Assert.Equal(typeof(EPGView), raise(PSCommands.ViewExit));
				Assert.Equal(typeof(TopMenuView), raise(PSCommands.ViewExit));
				Assert.Equal(typeof(RecordListView), raise(PSCommands.OpenRecordedList));
				Assert.Equal(typeof(ReserveListView), raise(PSCommands.OpenReserveList));
				Assert.Equal(typeof(TopMenuView), raise(PSCommands.WindowTop));
				app.Run(() => app.Form.PushView(TVViewType.Setting));
				// While the settings view is pushed, global view commands leave it active.
				Assert.Equal(typeof(SettingView), raise(PSCommands.OpenEpg));
				Assert.Equal(typeof(SettingView), raise(PSCommands.PlayView));
			}
		}

		[Fact]
		public void QuittingWhileAReservationWaitsAsksFirstAndTheSettingsComeBackAfterARestart()
		{
			// Tomorrow at 20:00, so the reservation is waiting rather than recording.
			DateTime start = DateTime.Today.AddDays(1).AddHours(20);
			Rectangle bounds = new Rectangle(20, 30, 1000, 620);
			long id;
			int volume;
			// Declared outside the using so Tuner can still be read after Dispose.
			App app = Start(true);
			using (app) {
				UserReserveData res = new UserReserveData { Broadcast = PDBROADCAST.TD, ServiceID = 0x400, StartTime = start, EndTime = start.AddHours(1), Title = "明日の予約" };
				id = app.Run(() => app.Dtv.DataAccess.Reserve(res));
				Assert.Equal(ColorOf(Resources.TVTaskTray_wait), app.Run(() => ColorOf(Field<NotifyIcon>(app, "notifyIcon").Icon)));
				int before = VolumeControl.LastVolume;
				app.Run(() => app.Dtv.RaiseCommand(PSCommands.VolumeDown));
				volume = VolumeControl.LastVolume;
				// The lowered volume is kept to compare after the restart.
				Assert.NotEqual(before, volume);
				app.Run(() => app.Form.Bounds = bounds);

				Later(app, () => app.Dtv.ShutdownApp());
				Assert.Equal(string.Format(Resources.Confirm_ShutdownInReserveMsg, start.ToDateTimeString()), Answer(app, DialogResult.No));
				// Answering No keeps the program running with its tuner.
				Assert.False(app.Form.IsDisposed);
				Assert.NotNull(app.Run(() => app.Tuner));
				Later(app, () => app.Dtv.ShutdownApp());
				// Dispose later finds the program already ended and only checks its result.
				Assert.NotEmpty(Answer(app, DialogResult.Yes));
				// The program's end, as Dispose waits for it.
				Assert.True(app.WaitForEnd());
			}
			// The tuner field is cleared once the program has ended.
			Assert.Null(app.Tuner);

			VolumeControl.LastVolume = 50; // what a new process starts with
			using (app = App.Start(TVViewType.TopMenu)) {
				app.WaitFor(() => app.Form.Visible);
				// Removes the reservation made before the restart.
				app.Run(() => app.Dtv.DataAccess.CancelReserve(id));
				Assert.Equal(volume, VolumeControl.LastVolume);
				Assert.Equal(bounds, app.Run(() => app.Form.Bounds));
			}
		}

		[Fact]
		public void OpenHelpHandsTheManualToTheDesktopOrSaysItIsMissing()
		{
			using (App app = App.Start(TVViewType.TopMenu)) {
				// Looked up beside the running exe, here the test runner: none yet.
				string dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "help");
				string manual = Path.Combine(dir, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".html");
				// File.Delete does nothing when the file is missing, but the help folder must
				// exist.
				File.Delete(manual);
				Later(app, () => app.Dtv.RaiseCommand(PSCommands.OpenHelp));
				// Exactly one message, saying the manual was not found.
				Assert.Equal(new[] { Resources.HelpNotFounded }, Messages(app));

				// The manual shipped beside PSXDTV.exe, put where the runner's own would be. Mono cannot open a
				// document and says so; either way the manual was found.
				File.Copy(Path.Combine(dir, "PSXDTV.html"), manual);
				try {
					Later(app, () => app.Dtv.RaiseCommand(PSCommands.OpenHelp));
					Assert.NotEqual(Resources.HelpNotFounded, Messages(app).FirstOrDefault());
				} finally {
					// Removed even on failure, so later starts find no manual.
					File.Delete(manual);
				}
			}
		}

		[Fact]
		public void ACaptureProgramStopsLiveTVAndPlaybackIsRefusedWhileItRuns()
		{
			using (App app = Start(true)) {
				TVLivePlayer live = app.Run(() => app.Dtv.GetTVLivePlayer(false));
				// A short user recording gives a record to play back later.
				app.Run(() => live.StartRecord(PDBROADCAST.TD, 0x408));
				app.WaitFor(() => live.RecordingMode == RecordingMode.User);
				app.Run(() => live.StopRecord());
				app.WaitFor(() => live.RecordingMode == RecordingMode.None);
				RecordData rec = app.Run(() => live.LastRecordData);

				// A program named in PSXDTV.cal: a copy of sleep named like one.
				string obs = Path.Combine(App.TunerDir, "obs");
				// Overwrite is on so a copy left by an earlier test is replaced.
				File.Copy("/bin/sleep", obs, true);
				// Sleeping 60 seconds keeps the process alive through the checks.
				using (Process capture = Process.Start(obs, "60")) {
					try {
						Assert.Equal(Resources.CaptureAppRunning, Answer(app, DialogResult.OK));
						Assert.False(app.Run(() => live.IsPlaying));
						// A record is refused; live TV behind it, tried again, is refused too and gives way to the top menu.
						Assert.IsType<CaptureAppRunningException>(Thrown(app, () => app.Dtv.PlayRecord(rec)));
						Assert.Equal(new[] { Resources.CaptureAppRunning }, Messages(app));
						Assert.IsType<TopMenuView>(app.Run(() => app.Form.ActiveView));
					} finally {
						// Killed even when a check fails, so it does not outlive the test.
						capture.Kill();
					}
				}
				// Live TV is started again only after the tuner sees the capture process gone.
				app.WaitFor(() => !app.Tuner.IsCaptureProcessRunning);
				app.Run(() => live.StartLive());
			}
		}

		[Fact]
		public void AnErrorStopShowsOneMessageAndLeavesLiveTV()
		{
			using (App app = Start(false)) {
				app.Run(() => app.Form.OpenView(TVViewType.TopMenu));
				app.Run(() => app.Form.PushView(TVViewType.TvLive));
				TVLivePlayer live = app.Run(() => app.Dtv.GetTVLivePlayer(false));
				app.WaitFor(() => live.IsPlaying);

				// Twice from the tuner, on the UI thread as its callbacks come.
				DTVEventArgs ev = (DTVEventArgs)Activator.CreateInstance(typeof(DTVEventArgs), Private, null, new object[] { DTV_EVENT.DTV_EVT_DISPLAY_MODE_CHANGED, 0u, null }, null);
				MethodInfo callback = typeof(TunerManager).GetMethod("onDTVEvent", Private);
				// The same stop arrives twice; the check below expects one message only.
				app.Run(() => { callback.Invoke(app.Tuner, new object[] { null, ev }); callback.Invoke(app.Tuner, new object[] { null, ev }); });
				Assert.Equal(new[] { DTVEventProcessor.GetErrorStopMessage(ev).Message }, Messages(app));
				Assert.IsType<TopMenuView>(app.Run(() => app.Form.ActiveView));
				Assert.False(app.Run(() => live.IsPlaying));
			}
		}

		[Fact]
		public void AReservedRecordingCutBySleepIsReservedAgainOnResume()
		{
			using (App app = Start(true)) {
				TVLivePlayer live = app.Run(() => app.Dtv.GetTVLivePlayer(false));
				// Starts now and lasts 30 minutes, so recording begins at once.
				UserReserveData res = new UserReserveData { Broadcast = PDBROADCAST.TD, ServiceID = 0x400, StartTime = DateTime.Now, EndTime = DateTime.Now.AddMinutes(30), Title = "眠る前の予約" };
				long id = app.Run(() => app.Dtv.DataAccess.Reserve(res));
				app.WaitFor(() => live.RecordingMode == RecordingMode.Reserve);
				Assert.Equal(ColorOf(Resources.TVTaskTray_Rec), app.Run(() => ColorOf(Field<NotifyIcon>(app, "notifyIcon").Icon)));

				// As the UI library passes the power events on; the reservation is lost while asleep.
				MethodInfo power = typeof(MainForm).GetMethod("OnPowerStateChanged", Private);
				// Calls the power handler directly, as the UI library would on suspend.
				app.Run(() => power.Invoke(app.Form, new object[] { SystemPowerState.Suspending }));
				app.Run(() => app.Dtv.DataAccess.CancelReserve(id));
				app.WaitFor(() => live.RecordingMode == RecordingMode.None);
				app.Run(() => power.Invoke(app.Form, new object[] { SystemPowerState.ResumeAutomatic }));
				// On resume the window falls back to the top menu.
				Assert.IsType<TopMenuView>(app.Run(() => app.Form.ActiveView));
				ReserveData again = app.Run(() => app.Dtv.DataAccess.GetReserveList().Single());
				// The reservation was made again under a new ID.
				Assert.NotEqual(id, again.ID);
				// Compares service, times to the second and title, leaving out the ID.
				Func<ReserveData, string> what = r => string.Join(" ", r.ServiceID, r.StartTime.ToString("s"), r.EndTime.ToString("s"), r.Title);
				Assert.Equal(what(res), what(again));
				app.WaitFor(() => live.RecordingMode == RecordingMode.Reserve);

				// Quitting while it records asks, naming the recording.
				Later(app, () => app.Dtv.ShutdownApp());
				// The question names the title of the recording under way.
				Assert.Equal(string.Format(Resources.Confirm_ShutdownInRecordingMsg, app.Run(() => live.LastRecordData.Title)), Answer(app, DialogResult.No));
				app.Run(() => app.Dtv.DataAccess.CancelReserve(again.ID));
				// Cancelled and stopped so the forced quit in Dispose ends with nothing recording.
				app.WaitFor(() => live.RecordingMode == RecordingMode.None);
			}
		}
	}
}
