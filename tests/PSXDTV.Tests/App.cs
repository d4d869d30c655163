// Test harness: starts the program behind the product check through Program.normalStartup, as Program.runApp
// does after its checks, on a UI thread of its own, and runs test code on that thread.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Resource;
using daldenia.PSResourceLib.Controls;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSXDTV.Tests
{
	internal sealed class App : IDisposable
	{
		/// <summary>The tuner stand-in's memory for the whole test run; it starts empty.</summary>
		internal static readonly string TunerDir = Path.Combine(Path.GetTempPath(), "psxdtv-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
		static bool ready_;

		internal MainForm Form { get; private set; }
		internal IDTVApp Dtv { get { return Form; } }
		internal TunerManager Tuner { get { return (TunerManager)typeof(MainForm).GetField("tunerManager_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); } }
		/// <summary>One UI thread runs every start: mono's Windows Forms keeps per-thread state that a new thread would not
		/// find.</summary>
		static readonly System.Collections.Concurrent.BlockingCollection<Action> starts_ = new System.Collections.Concurrent.BlockingCollection<Action>();
		static readonly Thread ui_ = new Thread(() => { foreach (Action start in starts_.GetConsumingEnumerable()) start(); });
		readonly ManualResetEvent ended_ = new ManualResetEvent(false);
		AppResult result_;

		static App()
		{
			if (Directory.Exists(TunerDir))
				Directory.Delete(TunerDir, true);
			Environment.SetEnvironmentVariable("PSXDTV_TUNER_DIR", TunerDir);
			Environment.SetEnvironmentVariable("PSXDTV_DISC_DIR", Path.Combine(TunerDir, "disc"));
		}

		/// <summary>
		/// Saves the settings with the setup completed or not, then starts the program on the given view. The
		/// tuner's services and programmes are kept from one start to the next; Scan fills them.
		/// </summary>
		internal static App Start(TVViewType view, bool setupCompleted = true)
		{
			if (!ready_) {
				BuildOptions.Initialize();
				Directory.CreateDirectory(Program.SettingDir);
				ready_ = true;
			}
			PDSetting.Load();
			PDSetting.Settings.InitialSettingCompleted = setupCompleted;
			PDSetting.Save();
			// PSResControls may be made once a process; each start stands for a new process.
			typeof(PSResControls).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			freePipes();
			StartupOptions.StartupView = view;
			StartupOptions.NoSplash = true;

			App app = new App();
			MethodInfo normalStartup = typeof(Program).GetMethod("normalStartup", BindingFlags.NonPublic | BindingFlags.Static);
			starts_.Add(() => { app.result_ = (AppResult)normalStartup.Invoke(null, null); app.ended_.Set(); });
			if (!ui_.IsAlive) {
				ui_.IsBackground = true;
				ui_.SetApartmentState(ApartmentState.STA);
				ui_.Start();
			}
			app.Form = Wait(() => findMainForm(), 30000);
			Wait(() => app.Form.IsHandleCreated ? app.Form : null);
			return app;
		}

		/// <summary>
		/// Mono keeps the pipe of a closed host busy for the rest of the process (its NamedPipeServerStream.SharedServer
		/// stays counted), so a later host on the same address never answers: frees them, as a new process would have.
		/// </summary>
		static void freePipes()
		{
			Type shared = typeof(System.IO.Pipes.NamedPipeServerStream).GetNestedType("SharedServer", BindingFlags.NonPublic);
			System.Collections.IDictionary servers = (System.Collections.IDictionary)shared.GetField("s_servers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			foreach (object s in new System.Collections.ArrayList(servers.Values))
				shared.GetMethod("Dispose", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, new object[] { true });
		}

		/// <summary>The main form, held by the window that Application.Run runs, even while it stays hidden.</summary>
		static MainForm findMainForm()
		{
			try {
				foreach (Form f in Application.OpenForms)
					if (f is PSBootstrapWindow)
						return (MainForm)typeof(PSBootstrapWindow).GetField("mainForm_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
			}
			catch (InvalidOperationException) {
			}
			return null;
		}

		/// <summary>Runs the channel and EPG scans of the terrestrial band once for the whole test run.</summary>
		internal void Scan()
		{
			IChannel channel = Run(() => Tuner.TunerPlayer.GetIChannel());
			if (Run(() => channel.GetServiceList(BROADCAST.Terrestrial).Length) > 0)
				return;
			int steps, duration;
			Run(() => channel.TDChannelScan(0, true, false, out steps, out duration));
			WaitFor(() => channel.GetServiceList(BROADCAST.Terrestrial).Length > 0);
			WaitFor(() => channel.EPGScan(0, BROADCAST.Terrestrial, out steps, out duration) == 0);
			WaitFor(() => Tuner.TunerPlayer.GetIEPG().GetEPGData(BROADCAST.Terrestrial, SERVICE_TYPE.SERVICE_TYPE_TV, DateTime.Now, DateTime.Now, LOGO_SIZE.SEASONAL_1).Length > 0);
			Run(() => Dtv.DataAccess.ClearServiceList(PDBROADCAST.TD));
		}

		/// <summary>Runs on the UI thread; a UI thread that no longer answers fails the test instead of hanging it.</summary>
		internal T Run<T>(Func<T> f)
		{
			if (!Form.InvokeRequired)
				return f();
			IAsyncResult r = Form.BeginInvoke(f);
			if (!r.AsyncWaitHandle.WaitOne(60000))
				throw new TimeoutException();
			return (T)Form.EndInvoke(r);
		}

		internal void Run(Action a)
		{
			Run(() => { a(); return true; });
		}

		/// <summary>Polls the condition on the UI thread until it holds.</summary>
		internal void WaitFor(Func<bool> condition, int timeoutMs = 20000)
		{
			Wait(() => Run(condition) ? (object)true : null, timeoutMs);
		}

		internal static T Wait<T>(Func<T> f, int timeoutMs = 20000) where T : class
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(timeoutMs); DateTime.Now < end; Thread.Sleep(50)) {
				T v = f();
				if (v != null)
					return v;
			}
			throw new TimeoutException();
		}

		/// <summary>Waits for normalStartup to return after the program quit by itself.</summary>
		internal bool WaitForEnd()
		{
			return ended_.WaitOne(30000);
		}

		/// <summary>
		/// Quits as another process's forced Terminate does (no question about recordings or reservations), after
		/// closing any dialog a failed test left open, and waits for normalStartup to return.
		/// </summary>
		public void Dispose()
		{
			if (!ended_.WaitOne(0)) {
				Run(() => {
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
						f.DialogResult = DialogResult.Cancel;
				});
				typeof(MainForm).GetMethod("onTerminateRequest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { true, true });
				Assert.True(ended_.WaitOne(30000));
			}
			Assert.Equal(AppResult.Success, result_);
		}
	}
}
