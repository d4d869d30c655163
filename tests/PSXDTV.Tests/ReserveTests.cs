using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Reserve;
using Xunit;
using Res = daldenia.PSXDTV.Properties.Resources;

namespace PSXDTV.Tests
{
	public class ReserveTests
	{
		App app_;
		ReserveListView view_;
		IAsyncResult shown_;

		static object field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Starts with the services scanned and an HDD to record on; whatever a failed test leaves
		/// reserved is cancelled, as it would hold up the next quit.</summary>
		void run(Action test)
		{
			using (app_ = App.Start(TVViewType.None)) {
				try {
					app_.Scan();
					string hdd = Path.Combine(App.TunerDir, "reserve-hdd");
					Directory.CreateDirectory(hdd);
					app_.Run(() => app_.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { hdd });
					test();
				} finally {
					foreach (ReserveData rd in app_.Run(() => app_.Dtv.DataAccess.GetReserveList()))
						app_.Run(() => app_.Dtv.DataAccess.CancelReserve(rd.ID));
				}
			}
		}

		/// <summary>Runs without waiting, as it may open a modal dialog.</summary>
		IAsyncResult post(Action a)
		{
			return app_.Form.BeginInvoke(a);
		}

		static void done(IAsyncResult posted)
		{
			App.Wait(() => posted.IsCompleted ? posted : null);
		}

		Form dialog(string type)
		{
			return App.Wait(() => app_.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == type)));
		}

		/// <summary>Closes the message box with the answer; its text (mono's message box keeps it in msgbox_text).</summary>
		string answer(DialogResult result)
		{
			Form box = dialog("MessageBoxForm");
			string text = app_.Run(() => (string)field(box, "msgbox_text"));
			app_.Run(() => box.DialogResult = result);
			app_.WaitFor(() => !box.Visible);
			return text;
		}

		void click(Form dlg, string button)
		{
			Control b = (Control)field(dlg, button);
			post(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty }));
		}

		/// <summary>Opens the dialog with the command (done when it has closed and the list has taken the result)
		/// and sets service (combo index), start and end as far as given.</summary>
		Form open(PSCommands cmd, int service, DateTime? start, DateTime end)
		{
			shown_ = post(() => app_.Dtv.RaiseCommand(cmd));
			Form dlg = dialog("UserReserveDialog");
			app_.Run(() => {
				PSComboBox combo = (PSComboBox)field(dlg, "serviceCombo");
				combo.SelectedItem = combo.Items[service];
				if (start != null)
					((PSDateSelectControl)field(dlg, "startTimeSelect")).Date = start.Value;
				((PSDateSelectControl)field(dlg, "endTimeSelect")).Date = end;
			});
			return dlg;
		}

		/// <summary>Opens the list, which reads the reservations once.</summary>
		void openList()
		{
			app_.Run(() => app_.Dtv.OpenView(TVViewType.ReserveList));
			view_ = (ReserveListView)app_.Run(() => app_.Form.ActiveView);
			app_.WaitFor(() => ((PSListBox)field(view_, "reserveList")).Items.Count > 0);
		}

		ReserveData[] listed()
		{
			return app_.Run(() => ((PSListBox)field(view_, "reserveList")).Items.OfType<ReserveData>().ToArray());
		}

		void select(int index)
		{
			app_.Run(() => ((PSListBox)field(view_, "reserveList")).SelectedItemIndex = index);
		}

		Color tray()
		{
			return app_.Run(() => ((NotifyIcon)field(app_.Form, "notifyIcon")).Icon.ToBitmap().GetPixel(8, 8));
		}

		static Color pixel(Icon icon)
		{
			return icon.ToBitmap().GetPixel(8, 8);
		}

		RecordingMode recording()
		{
			return app_.Run(() => app_.Dtv.GetTVLivePlayer(false).RecordingMode);
		}

		/// <summary>Green on the selected reservation while it records, yes to both questions; waits until the
		/// recording has stopped.</summary>
		void deleteRecording()
		{
			IAsyncResult green = post(() => app_.Dtv.RaiseCommand(PSCommands.Green));
			answer(DialogResult.OK);
			answer(DialogResult.OK);
			done(green);
			app_.WaitFor(() => recording() == RecordingMode.None);
		}

		/// <summary>A timer reservation made through the data access, as the dialog makes it.</summary>
		long reserve(int service, DateTime start, DateTime end, params DayOfWeek[] days)
		{
			UserReserveData urd = new UserReserveData { Broadcast = PDBROADCAST.TD, StartTime = start, EndTime = end, Title = "T" };
			urd.ServiceID = app_.Run(() => app_.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV))[service].ServiceID;
			foreach (DayOfWeek d in days)
				urd.SetRepeatDay(d, true);
			return app_.Run(() => app_.Dtv.DataAccess.Reserve(urd));
		}

		[Fact]
		public void ATimerReservationIsAddedChangedAndDeletedInTheList()
		{
			run(() => {
				IServiceData[] services = app_.Run(() => app_.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV));
				DateTime at = DateTime.Today.AddDays(1).AddHours(20);
				openList();
				Assert.Equal(pixel(Res.TVTaskTray_nrm), tray());

				// Red: a new one on the second service, repeated on its weekday and the next (the start's box
				// is ticked by itself).
				Form dlg = open(PSCommands.Red, 1, at, at.AddHours(1));
				app_.Run(() => ((PSCheckBox[])field(dlg, "repeatDayChecks_"))[(int)at.AddDays(1).DayOfWeek].Checked = true);
				click(dlg, "createButton");
				done(shown_);
				ReserveData added = listed().Single();
				Assert.Equal(services[1].ServiceID, added.ServiceID);
				Assert.Equal(at, added.StartTime);
				Assert.Equal(at.AddHours(1), added.EndTime);
				Assert.Equal((1 << (int)at.DayOfWeek) | (1 << (int)at.AddDays(1).DayOfWeek), (int)added.RepeatDayBits);
				Assert.Equal(pixel(Res.TVTaskTray_wait), tray());

				// Input on it: the dialog shows it; another service and a later end replace it.
				select(0);
				dlg = open(PSCommands.Input, 2, null, at.AddHours(2));
				Assert.Equal(at, app_.Run(() => ((PSDateSelectControl)field(dlg, "startTimeSelect")).Date));
				click(dlg, "createButton");
				done(shown_);
				ReserveData changed = listed().Single();
				Assert.NotEqual(added.ID, changed.ID);
				Assert.Equal(services[2].ServiceID, changed.ServiceID);
				Assert.Equal(at.AddHours(2), changed.EndTime);
				Assert.Equal(added.RepeatDayBits, changed.RepeatDayBits);

				// Green deletes it after asking.
				select(0);
				IAsyncResult green = post(() => app_.Dtv.RaiseCommand(PSCommands.Green));
				Assert.Equal(Res.Reserve_DeleteReserveMsg, answer(DialogResult.OK));
				done(green);
				Assert.Empty(listed());

				// The menu's delete-all (shown with Ctrl+Shift held) cancels every reservation.
				reserve(0, at, at.AddHours(1));
				reserve(0, at.AddDays(2), at.AddDays(2).AddHours(1));
				IAsyncResult all = post(() => typeof(ReserveListView).GetMethod("deleteAllReserve", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view_, null));
				Assert.Equal(Res.Reserve_DeleteAllRecord, answer(DialogResult.Yes));
				done(all);
				Assert.Empty(listed());
				Assert.Empty(app_.Run(() => app_.Dtv.DataAccess.GetReserveList()));
				Assert.Equal(pixel(Res.TVTaskTray_nrm), tray());
			});
		}

		[Fact]
		public void AnEndBeforeTheStartOrOverSixHoursAndAChangeTheTunerRefusesAreTold()
		{
			run(() => {
				// A change that would overlap another is refused by the tuner, and the old one is put back.
				DateTime at = DateTime.Today.AddDays(1).AddHours(20);
				reserve(0, at, at.AddHours(1));
				reserve(0, at.AddHours(2), at.AddHours(3));
				openList();
				select(0);
				Form dlg = open(PSCommands.Input, 0, null, at.AddHours(2).AddMinutes(30));
				click(dlg, "createButton");
				Assert.Equal(TVLib.GetReserveErrorString(Pixela.PxDTVSDK.Event.RESERVATION_ERROR.OVERLAPPED_TIME), answer(DialogResult.OK));
				click(dlg, "cancelButton");
				done(shown_);
				Assert.Equal(new[] { at, at.AddHours(1), at.AddHours(2), at.AddHours(3) },
					listed().SelectMany(r => new[] { r.StartTime, r.EndTime }));

				// The end may leave the start's range only while the start keeps its default, the next full hour.
				while (DateTime.Now.Minute == 59)
					Thread.Sleep(1000);
				dlg = open(PSCommands.Red, 0, null, DateTime.MinValue);
				click(dlg, "createButton");
				Assert.Equal(Res.ReserveDlg_InvalidReserveTime, answer(DialogResult.OK));
				app_.Run(() => ((PSDateSelectControl)field(dlg, "endTimeSelect")).Date = ((PSDateSelectControl)field(dlg, "startTimeSelect")).Date.AddHours(6).AddMinutes(1));
				click(dlg, "createButton");
				Assert.Equal(Res.ReserveDlg_TimeTooLong, answer(DialogResult.OK));
				click(dlg, "cancelButton");
				done(shown_);
				Assert.Equal(2, app_.Run(() => app_.Dtv.DataAccess.GetReserveCount()));
			});
		}

		[Fact]
		public void AReservationFiresByItselfRecordsIntoTheRecordListAndShowsInTheTray()
		{
			run(() => {
				openList();
				DateTime start = DateTime.Now.AddSeconds(3);
				long id = reserve(1, start, start.AddSeconds(3));
				Assert.Equal(pixel(Res.TVTaskTray_wait), tray());

				app_.WaitFor(() => recording() == RecordingMode.Reserve);
				Assert.Equal(pixel(Res.TVTaskTray_Rec), tray());
				Assert.Equal(id, app_.Run(() => app_.Dtv.GetTVLivePlayer(false).LastRecordData.ReservationID));
				app_.WaitFor(() => (long)field(field(view_, "reserveItemPainter_"), "recordingReserveId_") == id);

				app_.WaitFor(() => recording() == RecordingMode.None);
				RecordData rec = app_.Run(() => app_.Dtv.DataAccess.GetRecordList()).Single(r => r.ReservationID == id);
				Assert.Equal(rec.FilePath, app_.Run(() => app_.Dtv.GetTVLivePlayer(false).LastRecordData.FilePath));
				Assert.True(new FileInfo(rec.FilePath).Length > 0);
				Assert.Empty(listed());
				Assert.Equal(pixel(Res.TVTaskTray_nrm), tray());
			});
		}

		[Fact]
		public void AReservationThatRecordsCannotBeChangedAndIsStoppedOnDeleteAfterAsking()
		{
			run(() => {
				DateTime start = DateTime.Now.AddSeconds(2);
				long id = reserve(0, start, start.AddMinutes(1), start.DayOfWeek);
				openList();
				app_.WaitFor(() => recording() == RecordingMode.Reserve);
				select(0);

				Form dlg = open(PSCommands.Input, 0, null, start.AddMinutes(2));
				click(dlg, "createButton");
				Assert.Equal(Res.ReserveDlg_NowRecording, answer(DialogResult.OK));
				done(shown_);

				IAsyncResult green = post(() => app_.Dtv.RaiseCommand(PSCommands.Green));
				answer(DialogResult.OK);
				Assert.Equal(Res.Reserve_QueryCancelRecordingReserve, answer(DialogResult.Cancel));
				done(green);
				Assert.Equal(RecordingMode.Reserve, recording());

				deleteRecording();
				// Its next week's repeat goes too.
				Assert.Empty(app_.Run(() => app_.Dtv.DataAccess.GetReserveList()));
				Assert.Empty(listed());
				Assert.Single(app_.Run(() => app_.Dtv.DataAccess.GetRecordList()), r => r.ReservationID == id);

				// One that does not repeat ends with its recording, and nothing more is said.
				start = DateTime.Now.AddSeconds(2);
				reserve(0, start, start.AddMinutes(1));
				app_.Run(() => typeof(ReserveListView).GetMethod("resetReserveList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view_, new object[] { 0L }));
				app_.WaitFor(() => recording() == RecordingMode.Reserve);
				select(0);
				deleteRecording();
				Assert.Empty(app_.Run(() => app_.Dtv.DataAccess.GetReserveList()));
				Assert.Empty(listed());
			});
		}
	}
}
