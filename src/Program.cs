/*
 * Starts the process by parsing startup options. Maintenance commands (terminate, clean, show
 * version) run without any hardware checks; a normal start checks the SMBIOS product name, the
 * tuner device and the background service. A Global named mutex then decides between a normal
 * start and forwarding the requested view to the instance that already owns it. The owning
 * instance creates a Global manual-reset event, set by AppInitialized once it can accept requests
 * and cleared by AppEnterShutdown, so a second launch can tell whether the first instance is
 * usable. Unhandled UI-thread and AppDomain exceptions are logged and end the application.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

using LogFile = daldenia.PSResourceLib.PSDebug;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using daldenia.PSXDTV.Resource;
using daldenia.SystemServices;
using daldenia.PSXDTVLib;

// for COOPERATOR
using daldenia.PSXDTV.CoopService;
using System.ServiceModel;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// アプリケーションのメインのエントリ ポイントです。
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Created only in normalStartup, so AppInitialized and AppEnterShutdown must not be called
		/// before then, because they dereference it without a check.
		/// </summary>
		static EventWaitHandle initializedEvent_;

		/// <summary>
		/// Settings root under the all-users application data folder, recomputed on each read;
		/// runApp creates it before enableLog puts its log folder inside it.
		/// </summary>
		internal static string SettingDir
		{
			get {
				string appData = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );
				return Path.Combine( appData, @"velromex\PureSpace\PSXDTV" );
			}
		}

		/// <summary>
		/// Because the event is manual-reset, it stays set for every later launch until
		/// AppEnterShutdown or normalStartup's finally clears it.
		/// </summary>
		internal static void AppInitialized()
		{
			initializedEvent_.Set();
		}

		/// <summary>
		/// A launch made after this call gets InInitializingOrTerminating instead of sending its
		/// request to this instance.
		/// </summary>
		internal static void AppEnterShutdown()
		{
			initializedEvent_.Reset();
		}

		internal static string Copyrights
		{
			get {
				AssemblyCopyrightAttribute ka = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute( Assembly.GetExecutingAssembly(), typeof( AssemblyCopyrightAttribute ) );
				if (ka == null) {
					return "";
				}
				return ka.Copyright;
			}
		}


		/// <summary>
		/// The AppResult value becomes the process exit code. CatchException mode sends UI-thread
		/// exceptions to Application_ThreadException, and both handlers are detached in finally, so
		/// they cover only runApp.
		/// </summary>
		[STAThread]
		static int Main()
		{
			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );
			Application.ThreadException += new ThreadExceptionEventHandler( Application_ThreadException );
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );
			try {
				return (int)runApp();
			}
			finally {
				Application.ThreadException -= new ThreadExceptionEventHandler( Application_ThreadException );
				AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );
			}
		}

		/// <summary>
		/// Options are parsed first because every later branch reads StartupOptions. The product,
		/// device and service checks run before the mutex is created, so a failed check never takes
		/// the single-instance lock. When StartupView is None, the device and service failures
		/// return only a code and show no dialog.
		/// </summary>
		static AppResult runApp()
		{
			// 起動オプションの解析
			BuildOptions.Initialize();
			StartupOptions.Parse();

			// Any non-Startup command that the switch does not match falls through to
			// UnknownCommand.
			if( StartupOptions.StartupCommand != StartupCommands.Startup ) {
				// プロダクトコードのチェックなし、またデバイスの有無もチェックしない。
				// デバイスの有無をチェックすると、dllの存在の有無によって
				// エラーが発生してしまうので。
				switch( StartupOptions.StartupCommand ) {
				case StartupCommands.Terminate:
					return terminateOtherProcess( false );
				case StartupCommands.TerminateForce:
					return terminateOtherProcess( true );
				case StartupCommands.Clean:
					return clean( false );
				case StartupCommands.CleanAll:
					return clean( true );
				case StartupCommands.ShowVersion:
					return showVersion();
				}
				return AppResult.UnknownCommand;
			}

			// アプリケーションの実行確認
			// osdから起動された場合にもチェックが必要なので、appに入れられない
			if( !ProductRestriction.ContainSmbiosProductName( new string[] { "VELROMEX", "IXVOTOR" }, false ) ) {
				// Unlike the device and service failures below, the product mismatch dialog is
				// shown even when no view is requested.
				MessageBox.Show( Resources.ProductNotMatch, Resources.AppName,
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				return AppResult.ProductNotMatch;
			}


			// チューナー認識のチェック
			DeviceStatus status;
			// Any status other than Good stops startup. HasProblem is reported as a disabled
			// device, and every other non-Good status as a device that was not found.
			if( (status = TunerDevice.FindDevice()) != DeviceStatus.Good ) {
				if( StartupOptions.StartupView != TVViewType.None ) {
					string msg;
					if( status == DeviceStatus.HasProblem ) {
						msg = Resources.DeviceDisabled;
					}
					else {
						msg = Resources.DeviceNotFounded;
					}
					MessageBox.Show( msg, Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return AppResult.DeviceUnusable;
			}

			// サービス起動チェック
			int wait = (StartupOptions.StartupView == TVViewType.None) ? 30000 : 3000;
			// The wait is 30000 ms when no view is requested and 3000 ms for a launch that opens a
			// window.
			if( !checkServiceRunning( wait ) ) {
				if( StartupOptions.StartupView != TVViewType.None ) {
					MessageBox.Show( Resources.ServiceNotRunning, Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return AppResult.ServiceNotRunning;
			}

			if( !Directory.Exists( SettingDir ) ) {
				Directory.CreateDirectory( SettingDir );
			}

			// アプリケーションの多重起動チェック
			// 配布用でないときはログを作成する。
			if( StartupOptions.LogEnabled ) {
				enableLog();
			}

			AppResult result = AppResult.Success;
			Mutex mutex = null;
			bool locked = false;
			try {
				// Everyone is granted Modify and Synchronize, so launches in other user sessions
				// can open and wait on the same Global mutex.
				MutexSecurity ms = new MutexSecurity();
				ms.AddAccessRule( new MutexAccessRule( new SecurityIdentifier( WellKnownSidType.WorldSid, null ), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow ) );
				bool createNew;
				// The mutex is created without initial ownership, and createNew is not used:
				// whether this process is first is decided by the zero-timeout wait in lockMutex.
				mutex = new System.Threading.Mutex( false, @"Global\velromex.PureSpaceX.PSXDTV.started", out createNew, ms );
				// locked records ownership so that finally calls ReleaseMutex only when this
				// thread holds the mutex; releasing an unowned mutex throws.
				if( !(locked = lockMutex( mutex )) ) {
					result = doubleStartup();
				}
				else {
					result = normalStartup();
				}
			}
			finally {
				if( mutex != null ) {
					if( locked ) {
						mutex.ReleaseMutex();
					}
					mutex.Close();
				}
			}
			// The log is closed after the mutex is released, so the whole run, including
			// normalStartup's shutdown path, goes to one file.
			if( StartupOptions.LogEnabled ) {
				LogFile.CloseLogFile();
			}

			return result;
		}

		// サービスが起動するのを指定時間待つ
		private static bool checkServiceRunning( int wait )
		{
			// Returns false only when the service is Stopped or StopPending and does not reach
			// Running within wait ms. Any other state, such as StartPending or Paused, and any
			// other exception, such as a missing service, count as running.
			try {
				ServiceController service = new ServiceController( "STVService" );
				ServiceControllerStatus status = service.Status;
				if( status == ServiceControllerStatus.Stopped ||
					status == ServiceControllerStatus.StopPending ) {
					try {
						service.WaitForStatus( ServiceControllerStatus.Running, TimeSpan.FromMilliseconds( wait ) );
						return true;
					}
					catch( System.ServiceProcess.TimeoutException ) {
						// noop
						return false;
					}
				}
			}
			catch( Exception ) {
				// noop
			}
			return true;
		}

		/// <summary>
		/// Runs when another process holds the mutex. With no view requested it only reports
		/// DoubleStartup; otherwise it decides whether to forward the request to the holder.
		/// </summary>
		private static AppResult doubleStartup()
		{
			if (StartupOptions.StartupView == TVViewType.None) {
				return AppResult.DoubleStartup;
			}
			Process ownProcess = Process.GetCurrentProcess();
			Process[] processArray = Process.GetProcessesByName( ownProcess.ProcessName );

			// When three or more same-named processes exist, counting this one, the view request
			// is still forwarded, with any failure dialog suppressed, and TooManyApps is returned.
			if( processArray.Length >= 3 ) {
				showOtherProcess( false );
				return AppResult.TooManyApps;
			}

			// Failing to open the initialized event counts as not initialized, just like an unset
			// event.
			if( !isOtherAppInitialized() ) {
				MessageBox.Show( Resources.OtherProcessInInitializing, Resources.AppName,
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return AppResult.InInitializingOrTerminating;
			}

			bool exists;
			// When only this process is listed, the mutex must be held by an instance this process
			// cannot see, so it is treated as another user's. Otherwise, a same-named process in a
			// different session marks the holder as another user's: with this process in session 1
			// and another in session 2, exists becomes true.
			if( processArray.Length == 1 ) {
				exists = true;
			}
			else {
				exists = false;
				foreach( Process p in processArray ) {
					if( p.Id != ownProcess.Id && p.SessionId != ownProcess.SessionId ) {
						exists = true;
					}
				}
			}

			// メッセージテンプレートを変更したときは、osdの各言語のメッセージも変更する必要がある。
			if( exists ) {
				MessageBox.Show( Resources.RunningOnOtherUser, Resources.AppName,
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return AppResult.RunningOnOtherUser;
			}

			// The holder runs in this session, so the view request goes to it and a dialog is
			// shown if communication fails.
			return showOtherProcess( true );
		}

		/// <summary>
		/// Runs as the mutex owner: it creates the initialized event, sets up the UI and resources,
		/// then blocks in Application.Run until the bootstrap window's message loop ends.
		/// </summary>
		private static AppResult normalStartup()
		{
			bool firstApp = false;
			try {
				bool createNew;
				EventWaitHandleSecurity ews = new EventWaitHandleSecurity();
				ews.AddAccessRule( new EventWaitHandleAccessRule( new SecurityIdentifier( WellKnownSidType.WorldSid, null ), EventWaitHandleRights.Synchronize, AccessControlType.Allow ) );
				// The event starts unset. Everyone gets only Synchronize, which lets other
				// sessions wait on it in isOtherAppInitialized but not set it.
				initializedEvent_ = new EventWaitHandle( false, EventResetMode.ManualReset, @"Global\velromex.PureSpaceX.PSXDTV.initialized", out createNew, ews );

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault( false );

				// The splash is skipped when it is suppressed or when no view is requested.
				if (!StartupOptions.NoSplash && StartupOptions.StartupView != TVViewType.None) {
					SplashWindow.ShowSplash(Resources.Splash);
				}

				PSFont.DefaultFontType = StartupOptions.DefaultFontType;

				PSResource.Initialize( "psxdtv" );
				PSResControls.Initialize();

				// firstApp turns true only after the resource libraries are initialised. Failures
				// before that point use a plain MessageBox, and later ones, including exceptions
				// from Application.Run, use the resource-based MessageDialog.
				firstApp = true;
				PSResource.Instance.AttachObjects( PSResControls.Instance );

				// MainFormの起動
				Application.Run( new PSBootstrapWindow( new MainForm(), StartupOptions.StartupView != TVViewType.None ) );
			}
			catch( Exception exp ) {
				// The exception is logged before any dialog, and the splash is hidden so that it
				// does not stay on screen behind the error message.
				ErrorTrap.LogException( exp );
				SplashWindow.HideSplash();
				if( firstApp ) {
					MessageDialog.Show( exp.Message, Resources.AppName, MessageBoxIcon.Error );
				}
				else {
					string message = exp.Message;
					MessageBox.Show( message, Resources.AppName,
						MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return AppResult.UnexpectedTermination;
			}
			finally {
				// Runs after both success and failure. The event is reset before Close, so any
				// other handle that keeps it open sees this instance as not initialized.
				SplashWindow.HideSplash();
				if( initializedEvent_ != null ) {
					initializedEvent_.Reset();
					initializedEvent_.Close();
				}
			}
			return AppResult.Success;
		}

		private static void enableLog()
		{
			// Builds names such as PSXDTV_0305142307.log for 5 March at 14:23:07. The year is not
			// part of the name, so name order follows month, day and time.
			DateTime now = DateTime.Now;
			string logDir = Path.Combine( SettingDir, "log" );
			string logName = string.Format(
				"PSXDTV_{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}.log",
				now.Month, now.Day, now.Hour, now.Minute, now.Second
			);
			string logPath = Path.Combine( logDir, logName );
			try {
				if( !Directory.Exists( logDir ) ) {
					Directory.CreateDirectory( logDir );
				}

				// ごみファイルの削除
				List<string> logFiles = new List<string>( Directory.GetFiles( logDir, "PSXDTV_*.log" ) );
				// Keeps 19 old logs, so 20 exist once the new one is created. With 25 files, the
				// name sort puts the oldest by month and time first and the loop deletes the first
				// 6. A file that cannot be deleted is skipped.
				if( logFiles.Count > 19 ) {
					logFiles.Sort();
					for( int i = 0; i < logFiles.Count - 19; ++i ) {
						try {
							File.Delete( logFiles[i] );
						}
						catch {
						}
					}
				}

				// Any failure in this block leaves this run without a log file, but startup
				// continues.
				LogFile.CreateLogFile( logPath, Constants.LogEncKey );
				LogFile.Log( "PSXDTV  ver." + Application.ProductVersion + "  " + BuildOptions.Configuration );
				LogFile.Log( "arg : " + Environment.CommandLine );
				LogFile.Log( "" );
			}
			catch( Exception ) {
				// ignore
			}
		}

		private static bool lockMutex( Mutex mtx )
		{
			try {
				// A zero timeout returns at once, true only if this thread now owns the mutex. An
				// AbandonedMutexException, raised when the previous holder exited without
				// releasing, still gives this thread ownership, so the retry returns true.
				return mtx.WaitOne( 0 );
			}
			catch( AbandonedMutexException ) {
				// ありえないけど
				return mtx.WaitOne( 0 );
			}
		}

		private static bool isOtherAppInitialized()
		{
			try {
				// Opens the event with Synchronize only, the single right granted to Everyone. A
				// missing event or any other open failure returns false.
				using( EventWaitHandle initialized = EventWaitHandle.OpenExisting( @"Global\velromex.PureSpaceX.PSXDTV.initialized", EventWaitHandleRights.Synchronize ) ) {
					if( initialized.WaitOne( 0, false ) ) {
						return true;
					}
				}
			}
			catch( Exception ) {
			}
			return false;
		}

		private static AppResult showOtherProcess( bool showMsg )
		{
			try {
				using( CooperationCall cc = new CooperationCall() ) {
					// Views not covered by the switch, None included, leave ViewType at its
					// default value.
					ViewType view = default( ViewType );

					switch( StartupOptions.StartupView ) {
					case TVViewType.TvLive:
						view = ViewType.TvLive;
						break;
					case TVViewType.Epg:
						view = ViewType.Epg;
						break;
					case TVViewType.RecordList:
						view = ViewType.RecordList;
						break;
					case TVViewType.ReserveList:
						view = ViewType.ReserveList;
						break;
					}

					// Window bounds taken from startup options are copied onto the live startup
					// option before the request is sent.
					StartupOption option = StartupOptions.LiveStartupOption;
					option.BoundsData = StartupOptions.WindowBoundsData;
					cc.StartupRequest( view, option );

					return AppResult.OtherAppStarted;
				}
			}
			catch( Exception exp ) {
				ErrorTrap.LogException( exp );
				if( showMsg ) {
					MessageBox.Show( Resources.OtherProcessStartupCommunicationFailed, Resources.AppName,
										MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				// With showMsg false, as on the TooManyApps path, the failure only returns
				// AppCommFailed.
				return AppResult.AppCommFailed;
			}
		}

		private static AppResult clean( bool all )
		{
			// Keeps a progress window open and registers a shutdown-block reason on its handle
			// while any running instance is force-terminated and tuner data is cleared; all is
			// passed on to ClearData. The result of terminateOtherProcess is ignored, so clearing
			// still runs after a timeout or when no instance is found.
			using( ClearMsgForm msgForm = new ClearMsgForm() ) {
				msgForm.Show();
				ShutdownBlockReson.Create( msgForm.Handle, Resources.ShutdownBlock_ClearData );
				msgForm.Message = Resources.ClearExitApp;
				terminateOtherProcess( true );
				TunerManager.ClearData( msgForm, all );
				ShutdownBlockReson.Destroy( msgForm.Handle );
			}
			return AppResult.Success;
		}

		private static AppResult terminateOtherProcess( bool force )
		{
			Process[] processArray = null;
			try {
				Process ownProcess = Process.GetCurrentProcess();
				Process targetProcess = null;
				processArray = Process.GetProcessesByName( ownProcess.ProcessName );
				// Picks the first same-named process that is not this one. Only that process is
				// waited on, even if others exist.
				targetProcess = Array.Find( processArray, delegate( Process p ) {
					return p.Id != ownProcess.Id;
				}
				);

				if( targetProcess != null ) {
					using( CooperationCall cc = new CooperationCall() ) {
						// The terminate request names no process; the 60000 ms wait below is what
						// ties the outcome to targetProcess.
						cc.Terminate( true, force );
					}
					return (targetProcess.WaitForExit( 60000 ) ? AppResult.Success : AppResult.AppTermTimeout);
				}
				return AppResult.AppNotFounded;
			}
			catch( Exception exp ) {
				ErrorTrap.LogException( exp );
				// A forced terminate stays silent on failure, which clean relies on while its
				// progress window is showing.
				if( !force ) {
					MessageBox.Show( exp.Message, Resources.AppName,
						MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return AppResult.AppCommFailed;
			}
			finally {
				// Every Process object that was gathered is closed, whichever path returns.
				if( processArray != null ) {
					Array.ForEach<Process>( processArray,
						delegate( Process p ) {
							p.Close();
						} );
				}
			}
		}

		/// <summary>
		/// Needs no device, service or mutex, because runApp reaches it before any of those checks.
		/// </summary>
		private static AppResult showVersion()
		{
			string msg = "";

			msg += "Product   : " + Application.ProductName + "\n";
			msg += "Version   : " + Application.ProductVersion + "\n";
			msg += "Config    : " + BuildOptions.Configuration + "\n";
			msg += "\n";
			msg += Copyrights + "\n";

			MessageBox.Show( msg, Resources.AppName );

			return AppResult.Success;
		}

		private static void Application_ThreadException( object sender, ThreadExceptionEventArgs e )
		{
			try {
				// The user sees only a generic message, then the message loop is told to exit.
				ErrorTrap.LogException( e.Exception );
				MessageBox.Show( Resources.UnhandledException, Resources.AppName );
			}
			finally {
				Application.Exit();
			}
		}

		private static void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
		{
			try {
				// ExceptionObject may not be an Exception, in which case the as-cast gives null
				// and null is logged. Environment.Exit(1) then ends the process with exit code 1.
				Exception exp = e.ExceptionObject as Exception;
				ErrorTrap.LogException( exp );
				MessageBox.Show( Resources.UnhandledException, Resources.AppName );
			}
			finally {
				Application.Exit();
				Environment.Exit( 1 );
			}
		}
	}
}
