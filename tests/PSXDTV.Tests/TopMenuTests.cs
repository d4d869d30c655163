/*
 * Drives the top menu through its controls to check its push-info list, its buttons and its keys.
 * Open starts with no view, scans, then opens the top menu so that the list is built from scanned
 * data. Find looks controls up by name in the active view, and Click calls the protected OnClick
 * by reflection. Tab switches the list's tab and returns the painter's private data source, and
 * Choose selects a row and raises Enter. Reads and writes of form state go through app.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.LiveView;
using daldenia.PSXDTV.PushInfo;
using daldenia.PSXDTV.Record;
using daldenia.PSXDTV.Reserve;
using daldenia.PSXDTV.Settings;
using daldenia.PSXDTV.TopMenu;
using Xunit;

namespace PSXDTV.Tests
{
	public class TopMenuTests
	{
		/// <summary>
		/// Flags for reaching protected or private instance members: Control.OnClick and the
		/// private fields of the view and of the list source.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>Starts, scans, then opens the top menu, so that its list is read from the scanned data.</summary>
		static App Open()
		{
			App app = App.Start(TVViewType.None);
			app.Scan();
			app.Run(() => app.Form.OpenView(TVViewType.TopMenu));
			return app;
		}

		static T Find<T>(App app, string name) where T : Control
		{
			// Controls.Find with searchAll true also searches nested children; indexing [0] throws
			// when no control has the name, so a renamed control fails the test here.
			return app.Run(() => (T)app.Form.ActiveView.Controls.Find(name, true)[0]);
		}

		static void Click(App app, string button)
		{
			Control c = Find<Control>(app, button);
			// Raises the Click event directly on the UI thread, as a click on the button would.
			app.Run(() => typeof(Control).GetMethod("OnClick", Private).Invoke(c, new object[] { EventArgs.Empty }));
		}

		/// <summary>Shows the given tab of the list and waits for its rows; what the list paints.</summary>
		static IPushInfo Tab(App app, int tab)
		{
			app.Run(() => Find<PSTabHeader>(app, "pushInfoTab").SelectedIndex = tab);
			PSListBox list = Find<PSListBox>(app, "pushInfoView");
			// Rows may not be there right after the tab switch, so the test waits for at least one
			// before reading the painter.
			app.WaitFor(() => list.Items.Count > 0);
			object painter = typeof(TopMenuView).GetField("pushInfoPainter_", Private).GetValue(app.Form.ActiveView);
			return app.Run(() => ((PushInfoPainter)painter).PushInfo);
		}

		/// <summary>Chooses the row as the Enter key does.</summary>
		static void Choose(App app, int row)
		{
			PSListBox list = Find<PSListBox>(app, "pushInfoView");
			// The list is focused before Enter is raised, so that Enter acts on the row just
			// selected.
			app.Run(() => { list.Focus(); list.SelectedItemIndex = row; app.Dtv.RaiseCommand(PSCommands.Enter); });
		}

		[Fact]
		public void OnNowListsThePresentProgrammeOfEachServiceAndOpensTheChosenChannel()
		{
			using (App app = Open()) {
				IPushInfo onNow = Tab(app, 0);
				// The private progs_ list of the On Now source holds its rows, which are compared
				// below against a direct EPG query.
				List<EPGEvent> rows = (List<EPGEvent>)onNow.GetType().GetField("progs_", Private).GetValue(onNow);
				DateTime now = DateTime.Now;
				// Querying the window from now to now is expected to give each service's current
				// programme as Events[0].
				EPGData epg = app.Run(() => app.Dtv.DataAccess.GetEPGData(PDBROADCAST.TD, PDSERVICE_TYPE.TV, now, now));
				// The rows must match the services one for one and in the same order.
				Assert.Equal(epg.Services.Select(s => s.ServiceName + " " + s.Events[0].EventName), rows.Select(e => e.Service.ServiceName + " " + e.EventName));
				Assert.All(rows, e => Assert.True(e.StartTime <= now && now < e.EndTime));

				// Enter on row 1 must switch to the live view, tuned to that row's service.
				Choose(app, 1);
				Assert.IsType<TVLiveView>(app.Run(() => app.Form.ActiveView));
				Assert.Equal(rows[1].Service.ServiceID, app.Run(() => app.Dtv.GetTVLivePlayer(false).LastService));
			}
		}

		[Fact]
		public void LatestRecordingsListTheNewestFinishedRecordsAndPlayTheChosenOne()
		{
			using (App app = Open()) {
				string hdd = Path.Combine(App.TunerDir, "topmenu-hdd");
				Directory.CreateDirectory(hdd);
				app.Run(() => app.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { hdd });
				TVLivePlayer live = app.Run(() => app.Dtv.GetTVLivePlayer(false));
				// Records three services in turn. The first two are stopped after more than a
				// second, so each later start time is distinct. 0x400 is still recording when the
				// loop breaks.
				foreach (ushort sid in new ushort[] { 0x408, 0x410, 0x400 }) {
					app.Run(() => live.StartRecord(PDBROADCAST.TD, sid));
					app.WaitFor(() => live.RecordingMode == RecordingMode.User);
					if (sid == 0x400)
						break;
					Thread.Sleep(1100);
					app.Run(() => live.StopRecord());
					app.WaitFor(() => live.RecordingMode == RecordingMode.None);
				}
				// The finished records on this test's drive, newest first, without the one still
				// being written (LastRecordData).
				string[] finished = app.Run(() => app.Dtv.DataAccess.GetRecordList())
					.Where(r => r.FilePath.StartsWith(hdd) && r.FilePath != live.LastRecordData.FilePath)
					.OrderByDescending(r => r.StartTime).Select(r => r.FilePath).ToArray();
				Assert.Equal(2, finished.Length);

				// Newest first, without the one still being written.
				IPushInfo latest = Tab(app, 1);
				// Each row's target is a RecordPlayParams; its record path is what that row would
				// play.
				string[] listed = Enumerable.Range(0, latest.Count).Select(i => ((RecordPlayParams)latest.GetTargetObject(i)).Record.FilePath).ToArray();
				// The list is captured while the third record is still being written; only after
				// that is the recording stopped.
				app.Run(() => live.StopRecord());
				app.WaitFor(() => live.RecordingMode == RecordingMode.None);
				// Only rows from this test's drive are compared, since the list may also hold
				// other records.
				Assert.Equal(finished, listed.Where(f => f.StartsWith(hdd)));

				// The newest finished record is located by its path, so the choice does not depend
				// on its row position.
				Choose(app, Array.IndexOf(listed, finished[0]));
				Assert.IsType<RecordPlayView>(app.Run(() => app.Form.ActiveView));
				Assert.Equal(finished[0], app.Run(() => app.Dtv.GetTVRecordPlayer(false).PlayingRecord.FilePath));
			}
		}

		[Fact]
		public void ButtonsOpenTheirScreensKeysReachTheCornerPlayerAndBackHidesTheWindow()
		{
			using (App app = Open()) {
				// Maps each button name to the view it must open. After each button, ViewExit has
				// to bring back the top menu before the next button is tried.
				var screens = new Dictionary<string, Type> {
					{ "tvLiveBut", typeof(TVLiveView) }, { "epgBut", typeof(EPGView) }, { "tvRecordBut", typeof(RecordListView) },
					{ "tvReserveBut", typeof(ReserveListView) }, { "settingBut", typeof(SettingView) },
				};
				foreach (var screen in screens) {
					Click(app, screen.Key);
					Assert.IsType(screen.Value, app.Run(() => app.Form.ActiveView));
					app.Run(() => app.Dtv.RaiseCommand(PSCommands.ViewExit));
					app.WaitFor(() => app.Form.ActiveView is TopMenuView);
				}

				// The corner shows the live player; digit keys tune it, the others go to the command processor.
				TVLivePlayer live = app.Run(() => app.Dtv.GetTVLivePlayer(false));
				// The corner panel must hold exactly one control.
				Assert.Equal(1, app.Run(() => Find<Control>(app, "liveOwnerPanel").Controls.Count));
				// Number2 is expected to start the live player on service 0x408 without leaving
				// the menu.
				app.Run(() => app.Dtv.RaiseCommand(PSCommands.Number2));
				Assert.True(app.Run(() => live.IsActive));
				Assert.Equal(0x408, app.Run(() => live.LastService));
				bool mute = app.Run(() => live.VolumeControl.Mute);
				app.Run(() => app.Dtv.RaiseCommand(PSCommands.VolMute));
				Assert.NotEqual(mute, app.Run(() => live.VolumeControl.Mute));
				// Unlike the digit and mute keys, ChannelPlus is expected to open the full live
				// view.
				app.Run(() => app.Dtv.RaiseCommand(PSCommands.ChannelPlus));
				Assert.IsType<TVLiveView>(app.Run(() => app.Form.ActiveView));
				app.Run(() => app.Dtv.RaiseCommand(PSCommands.ViewExit));

				// Back to the suite's main menu, which is not there: the window only hides to the tray.
				Click(app, "backPSBut");
				// Back leaves the form hidden with no active view, rather than closed.
				Assert.False(app.Run(() => app.Form.Visible));
				Assert.Null(app.Run(() => app.Form.ActiveView));
			}
		}
	}
}
