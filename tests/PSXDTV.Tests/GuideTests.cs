/*
 * Drives the programme guide from end to end. Each test goes through run, which starts the app on
 * the top menu, scans, opens the guide and waits for a selected programme before the test body
 * runs. The UI is touched only through App.Run or post, and private controls are read by
 * reflection through field. Anything that may open a modal dialog goes through post, so the test
 * thread stays free to find the dialog with dialog and answer it. Those posts are kept in posted_
 * so that run's cleanup can wait for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.Reserve;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Xunit;
using Res = daldenia.PSXDTV.Properties.Resources;

namespace PSXDTV.Tests
{
	public class GuideTests
	{
		App app_;
		EPGView view_;
		EPGViewControl grid_;
		/// <summary>
		/// Result of the post that opened the reserve dialog. It completes only once that modal
		/// dialog has closed, so a test calls EndInvoke on it after answering.
		/// </summary>
		IAsyncResult opened_;
		/// <summary>
		/// Every post is recorded here, so that after leftover dialogs are closed run's cleanup
		/// waits until each has completed before the app quits.
		/// </summary>
		readonly List<IAsyncResult> posted_ = new List<IAsyncResult>();

		/// <summary>
		/// GetField is looked up on the object's runtime type, and private fields of base classes
		/// are not found that way. A wrong name or a base-class field gives null, and GetValue then
		/// throws NullReferenceException.
		/// </summary>
		static T field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Opens the guide on the scanned services; a dialog a failed test leaves open is closed and
		/// whatever a test reserves is cancelled, as either would hold up the next quit.</summary>
		void run(Action test)
		{
			// Disposing at the end of using quits the app and asserts that normalStartup returned
			// AppResult.Success.
			using (app_ = App.Start(TVViewType.TopMenu)) {
				try {
					app_.Scan();
					app_.Run(() => app_.Dtv.OpenView(TVViewType.Epg));
					view_ = (EPGView)app_.Run(() => app_.Form.ActiveView);
					grid_ = field<EPGViewControl>(view_, "epgViewControl");
					// The grid fills asynchronously. Until a programme is selected, reading
					// services or events from it could see an empty guide.
					app_.WaitFor(() => grid_.SelectedEvent != null);
					test();
				} finally {
					// Newest first (Reverse), so a dialog opened from another closes before its
					// opener; each Close runs on the UI thread.
					foreach (Form f in app_.Run(() => Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray()))
						app_.Run(() => f.Close());
					// Closing the modals lets the posted actions that opened them return; each
					// result is polled until IsCompleted.
					foreach (IAsyncResult r in posted_)
						App.Wait(() => r.IsCompleted ? r : null);
					// Cancels every reservation left by the test, so the next test starts with
					// none. The overlap test's Assert.Single depends on that.
					foreach (ReserveData rd in app_.Run(() => app_.Dtv.DataAccess.GetReserveList()))
						app_.Run(() => app_.Dtv.DataAccess.CancelReserve(rd.ID));
				}
			}
		}

		/// <summary>
		/// Blocks until the command is handled, so a key that opens a modal dialog must go through
		/// post instead.
		/// </summary>
		void key(PSCommands cmd)
		{
			app_.Run(() => app_.Dtv.RaiseCommand(cmd));
		}

		/// <summary>Runs without waiting, as it may open a modal dialog.</summary>
		IAsyncResult post(Action a)
		{
			// BeginInvoke only queues the action, so this returns before a dialog it opens is
			// shown.
			IAsyncResult r = app_.Form.BeginInvoke(a);
			posted_.Add(r);
			return r;
		}

		IAsyncResult click(Control c)
		{
			// OnClick is protected, so it is invoked by reflection to raise Click without the
			// control needing focus.
			return post(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty }));
		}

		Form dialog(string type)
		{
			// Polls for the newest visible open form whose class name matches. Wait returns the
			// first non-null result and throws TimeoutException after 20 seconds.
			return App.Wait(() => app_.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == type)));
		}

		/// <summary>Closes the message box and returns its text (mono's message box keeps it in msgbox_text).</summary>
		string answer()
		{
			Form box = dialog("MessageBoxForm");
			// The text is read before closing, while the box still exists.
			string text = app_.Run(() => field<string>(box, "msgbox_text"));
			app_.Run(() => box.DialogResult = DialogResult.OK);
			app_.WaitFor(() => !box.Visible);
			return text;
		}

		EPGEvent selected()
		{
			return app_.Run(() => grid_.SelectedEvent);
		}

		static bool covers(EPGEvent ev, DateTime t)
		{
			// Half-open range: a programme from 11:00 to 12:00 covers 11:59 but not 12:00, which
			// belongs to the next one.
			return ev.StartTime <= t && t < ev.EndTime;
		}

		string dateText()
		{
			return app_.Run(() => field<Control>(view_, "dateSelectButton").Text);
		}

		/// <summary>Enter on the selected programme, then Red or the reserve button (opened_, done when the
		/// dialog has closed), then Create.</summary>
		Form reserve(EPGEvent ev, bool byRedKey)
		{
			// Enter opens the detail view synchronously, so ActiveView is already that view on the
			// next line.
			key(PSCommands.Enter);
			EventDetailView detail = (EventDetailView)app_.Run(() => app_.Form.ActiveView);
			Assert.Equal(ev.EventName, app_.Run(() => field<Control>(detail, "eventNameLbl").Text));
			Assert.Equal(DateTimeLib.GetDateRangeString(ev.StartTime, ev.EndTime), app_.Run(() => field<Control>(detail, "timeLbl").Text));
			Assert.StartsWith(ev.Description, app_.Run(() => field<Control>(detail, "detailTextView").Text));
			// Laid out at its design size, every control shows inside the window (the dummy video parent lies past its edge by design).
			Assert.All(app_.Run(() => detail.Controls.Cast<Control>().Where(c => c.Visible && c.Name != "dummyTvParentPanel").ToArray()), c => Assert.True(app_.Run(() => detail.ClientRectangle.Contains(c.Bounds)), c.Name));
			// Both paths open the modal EventReserveDialog, so they are posted; the caller ends
			// opened_ after answering the message box.
			if (byRedKey)
				opened_ = post(() => key(PSCommands.Red));
			else
				opened_ = click(app_.Run(() => field<Control>(detail, "reserveButton")));
			Form dlg = dialog("EventReserveDialog");
			// Posted, since Create shows a message box that the caller closes with answer.
			click(app_.Run(() => field<Control>(dlg, "createButton")));
			return dlg;
		}

		[Fact]
		public void ShowsTheProgrammesOnAirAndMovesByKeysDaysDateDialogAndZoom()
		{
			run(() => {
				IServiceData[] services = app_.Run(() => app_.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV));
				// The guide lists exactly the tuner's TD TV services, in the same order.
				Assert.Equal(services.Select(s => s.ServiceID), app_.Run(() => field<EPGData>(view_, "curEPGData_").Services.Select(s => s.ServiceID).ToArray()));
				// The programme on air on the first service, as the tuner's EPG has it.
				DateTime now = DateTime.Now;
				EPGEvent ev = selected();
				IEPG epg = app_.Run(() => app_.Tuner.TunerPlayer.GetIEPG());
				Assert.Equal(services[0].ServiceID, ev.Service.ServiceID);
				Assert.True(covers(ev, now));
				Assert.Equal(app_.Run(() => epg.GetEPGData(BROADCAST.Terrestrial, SERVICE_TYPE.SERVICE_TYPE_TV, now, now, LOGO_SIZE.SEASONAL_1)).First(i => i.ServiceID == ev.Service.ServiceID).EventID, ev.EventID);

				// The next day shows the same hour; back stops at today.
				app_.Form.EndInvoke(click(app_.Run(() => field<Control>(view_, "nextDayButton"))));
				Assert.True(covers(selected(), now.AddDays(1)));
				Assert.Equal(now.AddDays(1).ToMonthDayString(true), dateText());
				// Two steps back from tomorrow: the first reaches today and the second must leave
				// it there.
				for (int i = 0; i < 2; i++)
					app_.Form.EndInvoke(click(app_.Run(() => field<Control>(view_, "prevDayButton"))));
				Assert.True(covers(selected(), now));
				Assert.Equal(Res.Today, dateText());

				key(PSCommands.Right);
				Assert.Equal(services[1].ServiceID, selected().Service.ServiceID);
				DateTimeRange sel = app_.Run(() => grid_.SelectedTime);
				// Down moves to the next programme on the same service, which starts where the
				// selected one ended.
				key(PSCommands.Down);
				Assert.Equal(sel.End, app_.Run(() => grid_.SelectedTime.Start));

				IAsyncResult shown = post(() => key(PSCommands.A));
				Form dlg = dialog("DateSelectDialog");
				// Index 2 is the day after tomorrow, as the date assertion below expects.
				app_.Run(() => field<PSListBox>(dlg, "dateList").SelectedItemIndex = 2);
				click(app_.Run(() => field<Control>(dlg, "closeButton")));
				// EndInvoke returns only after the A key's handler, and with it the dialog, has
				// finished.
				app_.Form.EndInvoke(shown);
				Assert.Equal(DateTime.Today.AddDays(2).ToMonthDayString(true), dateText());
				Assert.InRange(selected().StartTime, DateTime.Today.AddDays(2), DateTime.Today.AddDays(3).AddHours(6));

				int width = app_.Run(() => grid_.EpgSize.Width);
				shown = post(() => key(PSCommands.B));
				dlg = dialog("ZoomDialog");
				app_.Form.EndInvoke(click(app_.Run(() => field<Control>(dlg, "zoomInButton"))));
				click(app_.Run(() => field<Control>(dlg, "closeButton")));
				app_.Form.EndInvoke(shown);
				// The division happens first: a width of 1000 gives 1000 / 250 = 4, then 4 * 280 =
				// 1120. A width such as 1100 is truncated to 4 before scaling.
				Assert.Equal(width / 250 * 280, app_.Run(() => grid_.EpgSize.Width));
			});
		}

		[Fact]
		public void ReservesTheSelectedProgrammeFromItsDetailsAndTheListShowsIt()
		{
			run(() => {
				app_.Form.EndInvoke(click(app_.Run(() => field<Control>(view_, "nextDayButton"))));
				EPGEvent ev = selected();
				Form dlg = reserve(ev, false);
				// Either creation message is accepted.
				Assert.Contains(answer(), new[] { Res.Epg_ReserveCreated, Res.Epg_ReserveCreatedNoAc });
				app_.Form.EndInvoke(opened_);

				key(PSCommands.Back);
				// Back leaves the detail view for the guide, where C opens the reserve list
				// holding only this test's reservation.
				key(PSCommands.C);
				ReserveListView list = (ReserveListView)app_.Run(() => app_.Form.ActiveView);
				EventReserveData listed = app_.Run(() => field<PSListBox>(list, "reserveList").Items.OfType<EventReserveData>().Single());
				Assert.Equal(new object[] { ev.Service.ServiceID, ev.EventID, ev.StartTime, ev.EventName }, new object[] { listed.ServiceID, listed.EventID, listed.StartTime, listed.Title });
			});
		}

		[Fact]
		public void AProgrammeAtAReservedTimeIsRefusedWithTheTunersTextAndTheDialogStaysOpen()
		{
			run(() => {
				app_.Form.EndInvoke(click(app_.Run(() => field<Control>(view_, "nextDayButton"))));
				reserve(selected(), false);
				answer();
				app_.Form.EndInvoke(opened_);
				key(PSCommands.Back);
				// Right moves to the next service at the same time, so its programme overlaps the
				// one just reserved.
				key(PSCommands.Right);
				Form dlg = reserve(selected(), true);
				Assert.Equal(TVLib.GetReserveErrorString(RESERVATION_ERROR.OVERLAPPED_TIME), answer());
				Assert.True(app_.Run(() => dlg.Visible));
				Assert.Single(app_.Run(() => app_.Dtv.DataAccess.GetReserveList()));
				// Closing the dialog lets the posted Red key return, so opened_ can be ended.
				app_.Run(() => dlg.Close());
				app_.Form.EndInvoke(opened_);
			});
		}

		[Fact]
		public void TheReserveButtonIsOffForAProgrammeThatMayNotBeRecorded()
		{
			run(() => {
				// A programme of tomorrow as the broadcaster marks it copy never.
				DateTime t = DateTime.Now.AddDays(1);
				EPGInformation info = app_.Run(() => app_.Tuner.TunerPlayer.GetIEPG().GetEPGData(BROADCAST.Terrestrial, SERVICE_TYPE.SERVICE_TYPE_TV, t, t, LOGO_SIZE.SEASONAL_1))[0];
				// The detail view is built directly from this EPGInformation through
				// EPGServiceData, so the change reaches it without the guide reloading.
				info.ProgramBasicInfos[0].DigitalCopyControls[0].DigitalRecordingControlData = 3;
				EventDetailView detail = app_.Run(() => new EventDetailView(app_.Dtv, new EPGServiceData(info, 1, null).Events[0]));
				app_.Run(() => app_.Dtv.PushView(detail));
				Assert.True(app_.Run(() => field<Control>(detail, "recNotAllowLabel").Visible));
				Assert.False(app_.Run(() => field<Control>(detail, "reserveButton").Enabled));
				// Red, like the button, opens no reserve dialog for it.
				Assert.True(post(() => key(PSCommands.Red)).AsyncWaitHandle.WaitOne(5000));
			});
		}

		[Fact]
		public void TheSidePlayerKeyHidesItInEveryListAndItsButtonsDriveTheLivePlayer()
		{
			run(() => {
				try {
					SideTVPlayer side = field<SideTVPlayer>(view_, "sideTVPlayer");
					int width = app_.Run(() => grid_.Width);
					// D hides the side player, and the grid widens into its space.
					key(PSCommands.D);
					Assert.False(app_.Run(() => side.Visible));
					Assert.True(app_.Run(() => grid_.Width) > width);

					// The hidden state carries to the reserve list that C opens. D there shows the
					// player again, and the record list opened after it shows it too.
					key(PSCommands.C);
					side = field<SideTVPlayer>(app_.Run(() => app_.Form.ActiveView), "sideTVPlayer");
					Assert.False(app_.Run(() => side.Visible));
					key(PSCommands.D);
					app_.Run(() => app_.Dtv.OpenView(TVViewType.RecordList));
					side = field<SideTVPlayer>(app_.Run(() => app_.Form.ActiveView), "sideTVPlayer");
					Assert.True(app_.Run(() => side.Visible));

					// Channel up starts the stopped live player; the receiver then enables the info button.
					Control panel = app_.Run(() => side.Controls.OfType<SideLiveTVControlPanel>().Single());
					Assert.False(app_.Run(() => field<Control>(panel, "infoButton").Enabled));
					// EndInvoke waits for the click handler before the active state is checked.
					app_.Form.EndInvoke(click(app_.Run(() => field<Control>(panel, "chUpButton"))));
					Assert.True(app_.Run(() => side.TVPlayer.IsActive));
					app_.WaitFor(() => field<Control>(panel, "infoButton").Enabled);
				} finally {
					// Puts the global side-player flag back to shown whatever the test did, since
					// it is static and would carry over to later starts.
					GlobalVariables.LastSidePlayerViewed = true;
				}
			});
		}
	}
}
