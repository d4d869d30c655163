using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Info;
using Xunit;

namespace PSXDTV.Tests
{
	/// <summary>The command line, through the real exe run as a child process (needs xdotool to answer its boxes).</summary>
	public class StartupTests
	{
		[Fact]
		public void PlainStartRefusesVersionShowsItsBoxQuitFindsNoCopy()
		{
			// The exit status keeps the low byte of Main's result.
			Assert.Equal((int)AppResult.ProductNotMatch & 0xFF, run("", true));
			Assert.Equal((int)AppResult.Success, run("/version", true));
			Assert.Equal((int)AppResult.AppNotFounded & 0xFF, run("/quit"));
		}

		[Fact]
		public void CleanEmptiesServicesAndProgrammesCleanAllAlsoReservationsAndRecords()
		{
			string state = Path.Combine(App.TunerDir, "clean"), hdd = Path.Combine(state, "hdd");
			Directory.CreateDirectory(hdd);
			using (App app = App.Start(TVViewType.TopMenu)) {
				app.Scan();
				ITunerPlayer tuner = app.Tuner.TunerPlayer;
				ushort sid = app.Run(() => tuner.GetIChannel().GetServiceList(BROADCAST.Terrestrial)[0].ServiceID);
				app.Run(() => tuner.GetIEnvironment().HDDPriorityList = new[] { hdd });
				app.Run(() => tuner.GetIRecorder().StartRecord(0, BROADCAST.Terrestrial, sid));
				app.Run(() => tuner.GetIRecorder().StopRecord(0));
				TimerReservationInfo r = new TimerReservationInfo { Broadcast = BROADCAST.Terrestrial, ServiceID = sid, StartTime = DateTime.Today.AddDays(900), EndTime = DateTime.Today.AddDays(900).AddHours(1), Title = "clean" };
				long id;
				app.Run(() => tuner.GetIReservation().Reserve(r, out id));
				// The child gets a copy of the tuner's memory that lists only this test's record.
				foreach (string f in Directory.GetFiles(App.TunerDir, "*.xml"))
					File.Copy(f, Path.Combine(state, Path.GetFileName(f)), true);
				XElement records = XElement.Load(Path.Combine(state, "records.xml"));
				records.Elements().Where(e => !((string)e.Attribute("file")).StartsWith(hdd)).Remove();
				records.Save(Path.Combine(state, "records.xml"));
				app.Run(() => tuner.GetIReservation().Cancel(r));
			}
			string settings = Path.Combine(Program.SettingDir, "PSXDTV.psg");
			string[] lists = { "services", "epg", "reserves", "records" };
			Assert.True(File.Exists(settings));
			Assert.Equal(new[] { true, true, true, true }, lists.Select(n => stored(state, n)));

			Assert.Equal(0, run("/clean", false, state));
			Assert.False(File.Exists(settings));
			Assert.Equal(new[] { false, false, true, true }, lists.Select(n => stored(state, n)));
			Assert.Single(Directory.GetFiles(hdd, "*.ts", SearchOption.AllDirectories));

			Assert.Equal(0, run("/clean:all", false, state));
			Assert.Equal(new[] { false, false, false, false }, lists.Select(n => stored(state, n)));
			Assert.Empty(Directory.GetFiles(hdd, "*", SearchOption.AllDirectories));
		}

		/// <summary>Whether the tuner's memory in the folder holds anything under the name.</summary>
		static bool stored(string dir, string name)
		{
			return XElement.Load(Path.Combine(dir, name + ".xml")).HasElements;
		}

		/// <summary>Runs PSXDTV.exe with the options (on the given tuner memory), answers its message box with Return
		/// once one shows if box is set, and gives its exit status.</summary>
		static int run(string options, bool box = false, string tunerDir = null)
		{
			ProcessStartInfo si = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSXDTV.exe") + " " + options) { UseShellExecute = false };
			if (tunerDir != null)
				si.EnvironmentVariables["PSXDTV_TUNER_DIR"] = tunerDir;
			using (Process p = Process.Start(si)) {
				if (box) {
					Assert.Equal(0, xdotool("search --sync --onlyvisible --name ^PSXDTV$"));
					while (!p.WaitForExit(1000))
						xdotool("key Return");
				}
				Assert.True(p.WaitForExit(60000));
				return p.ExitCode;
			}
		}

		static int xdotool(string args)
		{
			using (Process x = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true })) {
				Assert.True(x.WaitForExit(30000));
				return x.ExitCode;
			}
		}
	}
}
