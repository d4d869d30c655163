/*
 * Drives the record list, its dialogs and the record player through the running app. Each test
 * starts App, makes short recordings with the live player through record, opens the list view with
 * open, and acts on controls by invoking their protected OnClick or OnMouseClick by reflection on
 * the UI thread through app_.Run. Commands that may open a modal dialog are posted with
 * BeginInvoke, so the test thread stays free to wait for that dialog with dialog and close it with
 * answer or click. app_ and list_ are shared by the helpers, and list_ is only set once open has
 * run, so shown and select must come after it.
 */
using System;
using System.Collections.Generic;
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
using daldenia.PSXDTV.Record;
using Xunit;

namespace PSXDTV.Tests
{
	public class RecordTests
	{
		/// <summary>
		/// Reaches private fields such as hits_ and protected or private methods such as OnClick
		/// and deleteRecords.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
		App app_;
		RecordList list_;

		[Fact]
		public void ListSortsFiltersProtectsAndDeletes()
		{
			// Disposing app_ at the end of the using block closes the program even when an
			// assertion fails.
			using (app_ = App.Start(TVViewType.TopMenu)) {
				// One second per service, so each file is waited on until it holds at least 256
				// bytes; the paths come back in service order.
				string[] mine = record(1, 0x400, 0x408, 0x410);
				open(mine);
				// Newest first.
				Assert.Equal(mine.Reverse(), shown().Select(r => r.FilePath).Where(mine.Contains));

				// The report layout: a click on the title column, then the channel order of the sort dialog.
				app_.Run(() => onClick(find("listModeButton")));
				PSHeader header = (PSHeader)find("recordHeader");
				// The callback gets each column's bounds; only the title column is clicked, at the
				// middle of its rectangle.
				app_.Run(() => header.EnumColumnBounds(header.ClientRectangle, (i, c, r) => {
					if ((RecordColumnType)c.Tag == RecordColumnType.Title) mouseClick(header, r);
				}));
				string[] titles = shown().Select(r => r.Title).ToArray();
				Assert.Equal(titles.OrderBy(t => t, StringComparer.CurrentCulture), titles);
				raise(PSCommands.SortList);
				click(dialog("RecordSortDialog"), "sortByServiceNameButton");
				// shown() is read twice on each poll, so the order is checked against the same
				// snapshot of service numbers.
				app_.WaitFor(() => shown().Select(r => r.Service.ThreeDigitNumber).SequenceEqual(shown().Select(r => r.Service.ThreeDigitNumber).OrderBy(n => n)));

				// The bar's search key: the records of one channel.
				PSInputInfoBar bar = (PSInputInfoBar)find("inputInfoBar");
				// The bar's private list of key rectangles is read once here; the wait that
				// follows polls it until the bar has laid out its keys.
				var hits = (List<KeyValuePair<Rectangle, InputInfoData>>)typeof(PSInputInfoBar).GetField("hits_", Any).GetValue(bar);
				app_.WaitFor(() => hits.Count > 0);
				// Posted rather than run, since the Blue key opens a modal dialog and app_.Run
				// would block until it closed.
				app_.Form.BeginInvoke((Action)(() => mouseClick(bar, hits.First(h => h.Value.Key == RCKeys.Blue).Key)));
				Form f = dialog("RecordFilterDialog");
				app_.Run(() => {
					PSComboBox combo = (PSComboBox)f.Controls["serviceCombo"];
					// Each combo item's Tag holds the service ID as a ushort.
					combo.SelectedItem = combo.Items.First(i => (ushort)i.Tag == 0x408);
				});
				click(f, "okButton");
				// Only records of 0x408 remain, and mine[1], recorded on that service, is among
				// them.
				app_.WaitFor(() => shown().All(r => r.Service.ServiceID == 0x408));
				Assert.Contains(mine[1], shown().Select(r => r.FilePath));

				// The bar's Info key opens the details, which protect a record; deleting it is refused, another is deleted.
				select(mine[1]);
				app_.Form.BeginInvoke((Action)(() => mouseClick(bar, hits.First(h => h.Value.Key == RCKeys.Info).Key)));
				Form d = dialog("RecordDetailDialog");
				app_.Run(() => ((PSCheckBox)d.Controls["protectCheck"]).Checked = true);
				click(d, "closeButton");
				raise(PSCommands.Delete);
				answer(DialogResult.OK);
				// The delete above was answered, yet the record is still there and still
				// protected.
				Assert.True(app_.Run(() => app_.Dtv.DataAccess.GetRecordData(mine[1]).IsProtected));
				// Search is raised before mine[0] is selected, since the filter to 0x408 hides
				// that record.
				app_.Run(() => app_.Form.RaiseCommand(PSCommands.Search));
				RecordData other = select(mine[0]);
				app_.Run(() => {
					// A thumbnail and a resume point are given to mine[0] so the checks below can
					// show that its delete removes both.
					ThumbnailCache.SetImage(other, new Bitmap(16, 9));
					PDSetting.ResumeData.SetResumePoint(mine[0], TimeSpan.FromSeconds(1));
				});
				raise(PSCommands.Delete);
				answer(DialogResult.OK);
				app_.WaitFor(() => !shown().Any(r => r.FilePath == mine[0]));
				Assert.False(File.Exists(mine[0]) || File.Exists(Path.ChangeExtension(mine[0], Constants.ThumbnailExt)));
				Assert.Equal(TimeSpan.Zero, PDSetting.ResumeData.GetResumePoint(mine[0]));
				// The record is left unprotected for whatever runs after this test.
				app_.Run(() => app_.Dtv.DataAccess.GetRecordData(mine[1]).SetProtect(false));
			}
		}

		/// <summary>The bulk delete of short records (Ctrl+Shift menu) leaves the protected one and the one being
		/// recorded, which the list hides.</summary>
		[Fact]
		public void BulkDeleteOfShortRecordsSkipsTheRecordingAndTheProtected()
		{
			using (app_ = App.Start(TVViewType.TopMenu)) {
				string[] recs = record(1, 0x400, 0x408);
				TVLivePlayer live = app_.Run(() => app_.Dtv.GetTVLivePlayer(false));
				// This recording on 0x410 keeps running through the bulk delete.
				app_.Run(() => live.StartRecord(PDBROADCAST.TD, 0x410));
				app_.WaitFor(() => live.RecordingMode == RecordingMode.User);
				string recording = app_.Run(() => live.LastRecordData.FilePath);
				// App.Wait polls until the lambda returns non-null, here until the file has data.
				App.Wait(() => new FileInfo(recording).Length > 0 ? recording : null);
				open(recs);
				Assert.DoesNotContain(recording, shown().Select(r => r.FilePath));
				RecordData kept = select(recs[0]);
				app_.Run(() => kept.SetProtect(true));

				// deleteRecords is private, and its parameter's enum type is read from the method,
				// so "Short" is parsed by name.
				MethodInfo delete = typeof(RecordListView).GetMethod("deleteRecords", Any);
				object shortOnes = Enum.Parse(delete.GetParameters()[0].ParameterType, "Short");
				// Posted, as the call asks a question first.
				app_.Form.BeginInvoke((Action)(() => delete.Invoke(app_.Form.ActiveView, new[] { shortOnes })));
				answer(DialogResult.Yes);
				dialog("MessageBoxForm");
				// The one record counted as failed is the protected recs[0]; the running recording
				// is not in the list, so it is not counted.
				Assert.Equal(1, app_.Run(() => Application.OpenForms.OfType<DeleteRecordDialog>().Single().FailRecordCount));
				answer(DialogResult.OK);
				Assert.True(File.Exists(recs[0]) && File.Exists(recording));
				Assert.False(File.Exists(recs[1]));
				app_.Run(() => { kept.SetProtect(false); live.StopRecord(); });
				app_.WaitFor(() => live.RecordingMode == RecordingMode.None);
			}
		}

		[Fact]
		public void PlayPausesSeeksStopsAndResumesWhereItStopped()
		{
			using (app_ = App.Start(TVViewType.TopMenu)) {
				// Four seconds, so the file must reach at least 1024 bytes (4 × 256).
				string rec = record(4, 0x400)[0];
				// With resume on, stopping stores the play position, which the check on 139 reads
				// back.
				app_.Run(() => PDSetting.Settings.ResumePlay = true);
				open(rec);
				select(rec);
				app_.Run(() => app_.Form.RaiseCommand(PSCommands.Enter));
				RecordPlayView view = (RecordPlayView)app_.Run(() => app_.Form.ActiveView);
				TVRecordPlayer player = app_.Run(() => app_.Dtv.GetTVRecordPlayer(false));
				Assert.True(File.Exists(Path.ChangeExtension(rec, Constants.ThumbnailExt)));

				// The control box: pause, the seek bar, mute, then stop, which keeps the point.
				RecordControlBox box = app_.Run(() => view.Controls.OfType<RecordControlBox>().Single());
				press(box, "playButton");
				// A seek to 2000 gives a play position of 2000 and a resume point of two seconds,
				// so the bar and the player count in milliseconds.
				app_.Run(() => ((PSSliderBar)box.Controls["seekBar"]).Value = 2000);
				press(box, "muteButton");
				// Gives the player time to take the pause, the seek and the mute before they are
				// read.
				Thread.Sleep(300);
				Assert.Equal(PlayState.Paused, app_.Run(() => player.PlayState));
				Assert.Equal(2000, app_.Run(() => player.GetPlayPosition()));
				Assert.True(app_.Run(() => player.VolumeControl.Mute));
				press(box, "stopButton");
				Assert.IsType<RecordListView>(app_.Run(() => app_.Form.ActiveView));
				Assert.Equal(TimeSpan.FromSeconds(2), PDSetting.ResumeData.GetResumePoint(rec));

				// Played again from there; fast-forward and rewind step through their rates.
				select(rec);
				app_.Run(() => app_.Form.RaiseCommand(PSCommands.Enter));
				// Play restarts at the stored 2000; up to 3000 allows for the playing done before
				// the position is read.
				Assert.InRange(app_.Run(() => player.GetPlayPosition()), 2000, 3000);
				box = app_.Run(() => ((RecordPlayView)app_.Form.ActiveView).Controls.OfType<RecordControlBox>().Single());
				// Each button is clicked in turn and the rate read straight after: two
				// fast-forwards give 2 then 3, two rewinds −1 then −2, and play returns to 1.
				Assert.Equal(new[] { 2, 3, -1, -2, 1 }, app_.Run(() => new[] { "ffButton", "ffButton", "rewButton", "rewButton", "playButton" }
					.Select(b => { onClick(box.Controls[b]); return player.PlayRate; }).ToArray()));
				press(box, "muteButton");
				press(box, "stopButton");
				app_.Run(() => PDSetting.Settings.ResumePlay = false);
			}
		}

		/// <summary>Records each service for the given seconds through the live player; the files, in order.</summary>
		string[] record(int seconds, params ushort[] services)
		{
			app_.Scan();
			string hdd = Path.Combine(App.TunerDir, "record-hdd");
			Directory.CreateDirectory(hdd);
			// The recordings go to a single folder under the tuner directory.
			app_.Run(() => app_.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { hdd });
			TVLivePlayer live = app_.Run(() => app_.Dtv.GetTVLivePlayer(false));
			// ToArray runs the Select at once, so the services are recorded one after another,
			// each stopped before the next starts.
			return services.Select(sid => {
				app_.Run(() => live.StartRecord(PDBROADCAST.TD, sid));
				app_.WaitFor(() => live.RecordingMode == RecordingMode.User);
				string file = app_.Run(() => live.LastRecordData.FilePath);
				// The file must reach seconds × 256 bytes; for example, 1 second needs 256 bytes.
				App.Wait(() => new FileInfo(file).Length >= seconds * 256 ? file : null);
				app_.Run(() => live.StopRecord());
				app_.WaitFor(() => live.RecordingMode == RecordingMode.None);
				return file;
			}).ToArray();
		}

		/// <summary>Opens the record list and waits until it shows the records.</summary>
		void open(params string[] recs)
		{
			app_.Run(() => app_.Form.OpenView(TVViewType.RecordList));
			list_ = (RecordList)find("recordList");
			// Polls until every given path is listed; with no paths it returns at once.
			app_.WaitFor(() => recs.All(shown().Select(r => r.FilePath).Contains));
		}

		Control find(string name)
		{
			// Single throws unless exactly one control in the active view has the name.
			return app_.Run(() => app_.Form.ActiveView.Controls.Find(name, true).Single());
		}

		RecordData[] shown()
		{
			return app_.Run(() => list_.Items.Cast<RecordListItemData>().Select(i => i.RecordData).ToArray());
		}

		RecordData select(string rec)
		{
			return app_.Run(() => {
				list_.Focus();
				// The index is found in the items as shown, so it follows the current sort and
				// filter.
				list_.SelectedItemIndex = Array.FindIndex(shown(), r => r.FilePath == rec);
				return list_.SelectedItem.RecordData;
			});
		}

		/// <summary>Raises the command without waiting, as it may open a modal dialog.</summary>
		void raise(PSCommands cmd)
		{
			app_.Form.BeginInvoke((Action)(() => app_.Form.RaiseCommand(cmd)));
		}

		Form dialog(string type)
		{
			// LastOrDefault picks the newest visible form of that type and gives null until one
			// appears; App.Wait polls until it does.
			return App.Wait(() => app_.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == type)));
		}

		/// <summary>Answers the message box and waits until it is gone.</summary>
		void answer(DialogResult result)
		{
			Form f = dialog("MessageBoxForm");
			app_.Run(() => f.DialogResult = result);
			// Waits for the box to hide, so the next step finds the next box and not this one.
			app_.WaitFor(() => !f.Visible);
		}

		void click(Form f, string button)
		{
			app_.Run(() => onClick(f.Controls[button]));
			// Only for buttons that close their dialog, as it waits until the form is hidden.
			app_.WaitFor(() => !f.Visible);
		}

		void press(Control box, string button)
		{
			app_.Run(() => onClick(box.Controls[button]));
		}

		static void onClick(Control c)
		{
			// OnClick is protected, so it is invoked by reflection; this raises Click as a real
			// click would.
			typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
		}

		static void mouseClick(Control c, Rectangle r)
		{
			// Clicks the middle of the rectangle; for example, (10, 0, 40, 20) gives the point
			// (30, 10).
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
			typeof(Control).GetMethod("OnMouseClick", Any).Invoke(c, new object[] { e });
		}
	}
}
