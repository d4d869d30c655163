using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Record;
using daldenia.PSXDTV.Record.Burning;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Xunit;

namespace PSXDTV.Tests
{
	public class BurnTests
	{
		static string Disc { get { return Environment.GetEnvironmentVariable("PSXDTV_DISC_DIR"); } }
		App app_;

		[Fact]
		public void TickedRecordsAreWrittenAndAnAbortStopsTheWriting()
		{
			using (app_ = App.Start(TVViewType.RecordList)) {
				app_.Scan();
				RecordData[] recs = record(0x400, 0x408, 0x410);

				// Nothing ticked: a message, and the selection stays.
				BurnRecordSelectView select = new BurnRecordSelectView(app_.Dtv, recs);
				app_.Run(() => app_.Dtv.PushView(select));
				raise(PSCommands.DISCBURN_NEXT);
				answer("MessageBoxForm", DialogResult.OK);
				Assert.Same(select, app_.Run(() => app_.Form.ActiveView));

				// Two of three for a DVD; a cancel while preparing goes back to the selection as it was.
				tick(select, recs, 0, 2);
				raise(PSCommands.DISCBURN_NEXT);
				answer("QualitySelectDialog", DialogResult.Cancel);
				app_.WaitFor(() => app_.Form.ActiveView == select);
				Assert.Equal(new[] { recs[0], recs[2] }, app_.Run(() => list(select).GetCheckedRecords()));

				// Onto a disc named "Trip": the writer's key is fetched first, and leaving the view is
				// refused while it writes.
				start("Trip");
				answer("MessageBoxForm", DialogResult.Yes);
				answer("MessageBoxForm", DialogResult.No);
				App.Wait(() => Directory.GetFiles(Disc, "*.ts").FirstOrDefault());
				raise(PSCommands.Back);
				answer("MessageBoxForm", DialogResult.OK);
				answer("MessageBoxForm", DialogResult.OK);
				app_.WaitFor(() => app_.Form.ActiveView is RecordListView);
				string disc = ejected();
				Assert.Equal(new[] { recs[0], recs[2] }.Select(r => Path.GetFileName(r.FilePath)), Directory.GetFiles(disc, "*.ts").Select(Path.GetFileName).OrderBy(f => f));
				Assert.Equal("Trip", File.ReadAllText(Path.Combine(disc, "TITLE")));
				Assert.True(File.Exists(Path.Combine(disc, "FINALIZED")));

				// A second run, stopped while the first record is written, leaves nothing on the disc.
				select = new BurnRecordSelectView(app_.Dtv, recs);
				app_.Run(() => app_.Dtv.PushView(select));
				tick(select, recs, 0, 1, 2);
				start("");
				answer("MessageBoxForm", DialogResult.No);
				App.Wait(() => Directory.GetFiles(Disc, "*.ts").FirstOrDefault());
				raise(PSCommands.Stop);
				answer("MessageBoxForm", DialogResult.Yes);
				app_.WaitFor(() => app_.Form.ActiveView is RecordListView);
				string aborted = ejected();
				Assert.NotEqual(disc, aborted);
				Assert.Empty(Directory.GetFiles(aborted, "*.ts"));
				Assert.False(File.Exists(Path.Combine(aborted, "FINALIZED")));

				// A finalized disc refuses the writing; giving up there ends the run with no error after it.
				Directory.CreateDirectory(Disc);
				File.WriteAllText(Path.Combine(Disc, "FINALIZED"), "");
				select = new BurnRecordSelectView(app_.Dtv, recs);
				app_.Run(() => app_.Dtv.PushView(select));
				tick(select, recs, 1);
				start("");
				answer("MessageBoxForm", DialogResult.No);
				answer("MessageBoxForm", DialogResult.Cancel);
				answer("MessageBoxForm", DialogResult.Yes);
				App.Wait(() => Directory.Exists(Disc) ? null : "");
				app_.WaitFor(() => app_.Form.ActiveView is RecordListView);
			}
		}

		/// <summary>Records a second of each service into a folder of its own; the records in service order.</summary>
		RecordData[] record(params ushort[] services)
		{
			string hdd = Path.Combine(App.TunerDir, "burn-hdd");
			Directory.CreateDirectory(hdd);
			app_.Run(() => app_.Tuner.TunerPlayer.GetIEnvironment().HDDPriorityList = new[] { hdd });
			IRecorder recorder = app_.Tuner.TunerPlayer.GetIRecorder();
			foreach (ushort sid in services) {
				app_.Run(() => recorder.StartRecord(0, BROADCAST.Terrestrial, sid));
				Thread.Sleep(1100);
				app_.Run(() => recorder.StopRecord(0));
			}
			return app_.Run(() => app_.Dtv.DataAccess.GetRecordList())
				.Where(r => r.FilePath.StartsWith(hdd)).OrderBy(r => r.FilePath).ToArray();
		}

		static RecordList list(BurnRecordSelectView select)
		{
			return (RecordList)typeof(BurnRecordSelectView).GetField("recordList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(select);
		}

		/// <summary>Ticks just these records and chooses DVD.</summary>
		void tick(BurnRecordSelectView select, RecordData[] recs, params int[] ticked)
		{
			app_.Run(() => {
				foreach (RecordListItemData item in list(select).Items)
					item.Checked = ticked.Any(i => recs[i] == item.RecordData);
			});
			raise(PSCommands.DISCBURN_DVD_MODE);
		}

		/// <summary>Puts a blank disc in and goes on: standard quality, the disc name, and yes to start.</summary>
		void start(string name)
		{
			Directory.CreateDirectory(Disc);
			raise(PSCommands.DISCBURN_NEXT);
			click(dialog("QualitySelectDialog"), "middleQualityButton");
			Form dlg = dialog("DiscNameDialog");
			app_.Run(() => ((DiscNameDialog)dlg).nameEdit.Text = name);
			click(dlg, "okButton");
			answer("MessageBoxForm", DialogResult.OK);
		}

		/// <summary>The disc last taken out of the writer.</summary>
		static string ejected()
		{
			return Directory.GetDirectories(App.TunerDir, "disc-*").OrderBy(d => d).Last();
		}

		/// <summary>Raises the command without waiting, as it may open a modal dialog.</summary>
		void raise(PSCommands cmd)
		{
			app_.Form.BeginInvoke((Action)(() => app_.Dtv.RaiseCommand(cmd)));
		}

		/// <summary>Waits for the modal dialog of the given type.</summary>
		Form dialog(string type)
		{
			return App.Wait(() => app_.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == type)));
		}

		/// <summary>Closes the dialog with the given answer and waits until it is gone.</summary>
		void answer(string type, DialogResult result)
		{
			Form f = dialog(type);
			app_.Run(() => f.DialogResult = result);
			app_.WaitFor(() => !f.Visible);
		}

		void click(Form f, string button)
		{
			app_.Run(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.Controls[button], new object[] { EventArgs.Empty }));
			app_.WaitFor(() => !f.Visible);
		}
	}
}
