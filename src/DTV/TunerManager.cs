/*
 * Manages one tuner player and its recorders: it reads recorder and sound-device details at
 * construction, then builds the player, data access, receiver and the live and record players in
 * Initialize. SDK events come in through onDTVEvent, which updates service info for the live
 * player when the current event changes and then passes each event on to DTVEvent subscribers.
 * Error stops from the players are re-raised through ErrorStop. A background thread polls the
 * process list against a capture-app list and, on the UI thread, tells every player when a listed
 * process appears. The static ClearData path builds its own temporary player to wipe recordings,
 * reservations, EPG and service data.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Player;
using Pixela.PxDTVSDK.Interface;
using daldenia.PSResourceLib;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Properties;
using static daldenia.PSXDTV.DTV.ThumbnailCache;
using daldenia.Util;

namespace daldenia.PSXDTV.DTV
{
	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 
	/// </summary>
	internal sealed class TunerManager : IDisposable
	{
		// --------------------------------------------------------------------
		// Local Types
		// --------------------------------------------------------------------
		#region Local Types

		/// <summary>
		///     満たされていないメソッドを補って
		///     IRecorder インタフェースを実装します
		///     (ドライバ アライブラリが対応したら、不要になります)
		/// </summary>
		internal sealed class TunerPlayerWrapper : ITunerPlayer, IDisposable
		{
			/// <summary>
			/// Wraps an SDK tuner player so that every getter forwards to it, except GetIRecorder,
			/// which hands out a logging RecorderImpl instead of the SDK recorder.
			/// </summary>
			private PxTunerPlayer       tunerPlayer_ = null;
			private RecorderImpl        recorder_;


			/// <summary>
			/// 
			/// </summary>
			internal TunerPlayerWrapper(PxTunerPlayer tp)
			{
				tunerPlayer_ = tp;
				// The SDK recorder is fetched once here, so every later GetIRecorder call returns
				// this same RecorderImpl instance.
				recorder_ = new RecorderImpl(tunerPlayer_.GetIRecorder());
			}

			/// <summary>
			/// 
			/// </summary>
			public void Dispose()
			{
				// Nulling the field after disposal makes a second Dispose call do nothing.
				if( tunerPlayer_ != null )
				{
					PSDebug.Log("PxTunerPlayer::Dispose");
					tunerPlayer_.Dispose();
					tunerPlayer_ = null;
				}
			}
			
			//----------------------------------------------------------------
			public Pixela.PxDTVSDK.Interface.IAudioControl GetIAudioControl()
			{
				return tunerPlayer_.GetIAudioControl();
			}
			
			//----------------------------------------------------------------
			public Pixela.PxDTVSDK.Interface.IBrowser GetIBrowser()
			{
				return tunerPlayer_.GetIBrowser();
			}
			
			//----------------------------------------------------------------
			public IChannel GetIChannel()
			{
				return tunerPlayer_.GetIChannel();
			}
			
			//----------------------------------------------------------------
			public IComponent GetIComponent()
			{
				return tunerPlayer_.GetIComponent();
			}
			
			//----------------------------------------------------------------
			public IEnvironment GetIEnvironment()
			{
				return tunerPlayer_.GetIEnvironment();
			}
			
			//----------------------------------------------------------------
			public IEPG GetIEPG()
			{
				return tunerPlayer_.GetIEPG();
			}
			
			//----------------------------------------------------------------
			public Pixela.PxDTVSDK.Interface.IMail GetIMail()
			{
				return tunerPlayer_.GetIMail();
			}
			
			//----------------------------------------------------------------
			public IReceiver GetIReceiver()
			{
				return tunerPlayer_.GetIReceiver();
			}
			
			//----------------------------------------------------------------
			public IRecorder GetIRecorder()
			{
				// Callers get the logging wrapper, so record start and stop calls made through
				// ITunerPlayer show up in the debug log.
				return recorder_;
			}
			
			//----------------------------------------------------------------
			public IReservation GetIReservation()
			{
				return tunerPlayer_.GetIReservation();
			}
			
			//----------------------------------------------------------------
			public IReservationInfo GetIReservationInfo()
			{
				return tunerPlayer_.GetIReservationInfo();
			}
			
			//----------------------------------------------------------------
			public IVideoControl GetIVideoControl()
			{
				return tunerPlayer_.GetIVideoControl();
			}

			/// <summary>
			/// IRecorder の実装
			/// </summary>
			private sealed class RecorderImpl : IRecorder
			{
				/// <summary>
				/// The SDK recorder that every method forwards to; the activate, inactivate, start
				/// and stop calls log their arguments first, and every result is passed back
				/// unchanged.
				/// </summary>
				private IRecorder recorder_;

				internal RecorderImpl(IRecorder recorder)
				{
					recorder_ = recorder;
				}

				public int ActivateRecorder(uint recorderId, VMR_VERSION vmr)
				{
					PSDebug.Log("RecorderImpl.ActivateRecorder recorder={0}", recorderId);
					return recorder_.ActivateRecorder(recorderId, vmr);
				}

				public int ActivateRecorder(uint recorderId, VMR_VERSION vmr, string audioDevice)
				{
					PSDebug.Log("RecorderImpl.ActivateRecorder recorder={0}  audioDevice=\"{1}\"", recorderId, audioDevice);
					return recorder_.ActivateRecorder(recorderId, vmr, audioDevice);
				}
			
				public uint GetActiveRecorderID()
				{
					return recorder_.GetActiveRecorderID();
				}

				public STREAM_MODE GetStreamMode(uint recorderId)
				{
					return recorder_.GetStreamMode(recorderId);
				}

				public int InactivateRecorder(uint recorderId)
				{
					PSDebug.Log("RecorderImpl.InactivateRecorder recorder={0}", recorderId);
					return recorder_.InactivateRecorder(recorderId);
				}
				
				public int StartRecord()
				{
					PSDebug.Log("RecorderImpl.StartRecord");
					return recorder_.StartRecord();
				}
			
				public int StartRecord(uint recorderId, BROADCAST broadcast, ushort serviceID)
				{
					PSDebug.Log("RecorderImpl.StartRecord  recorder={0}  bd={1}  svc={2}", recorderId, broadcast, serviceID);
					return recorder_.StartRecord(recorderId, broadcast, serviceID);
				}
			
				public int StopRecord()
				{
					PSDebug.Log("RecorderImpl.StopRecord");
					return recorder_.StopRecord();
				}
			
				public int StopRecord(uint recorderId)
				{
					PSDebug.Log("RecorderImpl.StopRecord recorder={0}", recorderId);
					return recorder_.StopRecord(recorderId);
				}
			}
		}


		#endregion
		// ====================================================================
		#region Variables

		private System.Windows.Forms.Form       mainForm_ = null;
		
		/// <summary>
		/// Fixed at construction; it sizes both tunerType_ and livePlayer_ and bounds every
		/// recorder index used in this class.
		/// </summary>
		private uint                            numRecorder_;
		/// <summary>
		/// Starts as an empty string; Initialize treats empty as "no preferred device".
		/// </summary>
		private string                          selectedSoundDevice_;
		private string[]                        soundDevices_;
		private TunerType[]                     tunerType_;
		/// <summary>
		/// Null until Initialize succeeds and again after dispose; the TunerPlayer property throws
		/// while it is null.
		/// </summary>
		private TunerPlayerWrapper              tunerPlayerWrapper_ = null;
		private DTVDataAccess                   dataAccess_ = null;
		private DTVEnvironment                  environment_ = null;
		private TVReceiver                      receiver_ = null;
		/// <summary>
		/// Built from dataAccess_, so dispose releases it before dataAccess_.
		/// </summary>
		private InstanceHolder                  thumbnailCache_ = null;
		private TVLivePlayer[]                  livePlayer_ = null;
		private TVRecordPlayer                  recPlayer_ = null;

		private Thread						    captureFindThread_ = null;
		/// <summary>
		/// Filled once by loadCaptureAppList in the constructor and only read afterwards by the
		/// polling thread.
		/// </summary>
		private readonly CaptureAppList         captureAppList_ = new CaptureAppList();
		/// <summary>
		/// Volatile so that dispose clearing it is seen by the polling loop on the other thread.
		/// </summary>
		private volatile bool                   runCaptureFindThread_ = true;
		/// <summary>
		/// Written only by the polling thread; it holds the last poll result, so only changes
		/// between polls trigger any action.
		/// </summary>
		private bool                            captureAppRunning_ = false;

		private DTVEventHandler					dtvEvent_ = null;
		private EventHandler<DTVErrorEventArgs<ErrorStopReason>>  errorStop_ = null;

		#endregion
		// --------------------------------------------------------------------
		#region Properties

		internal event DTVEventHandler DTVEvent
		{
			// Synchronized add and remove lock on this instance, so subscribers added from
			// different threads don't lose each other's handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add { dtvEvent_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove { dtvEvent_ -= value; }
		}

		internal event EventHandler<DTVErrorEventArgs<ErrorStopReason>> ErrorStop
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add { errorStop_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove { errorStop_ -= value; }
		}
		#endregion
		// --------------------------------------------------------------------
		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		/// <param name="mainForm"></param>
		internal TunerManager(System.Windows.Forms.Form mainForm)
		{
			mainForm_ = mainForm;

			// Read once; plugging in or removing devices later does not change these counts.
			numRecorder_ = (uint)PxDeviceInfo.GetNumOfRecorder();
			soundDevices_ = PxDeviceInfo.GetSoundDeviceList();

			tunerType_ = new TunerType[numRecorder_];
			// Each recorder's list of supported types is reduced to one value. DVB anywhere in the
			// list gives All, and ISDB gives DTV only while the value is still Unknown. So {ISDB,
			// DVB} and {DVB, ISDB} both give All, {ISDB} gives DTV, and an empty list stays
			// Unknown.
			for( uint recorder = 0; recorder < numRecorder_; recorder++ )
			{
				TunerType tt = TunerType.Unknown;
				TUNER_TYPE[] tp_list = PxDeviceInfo.GetTunerType(recorder);
				foreach( TUNER_TYPE tp in tp_list )
				{
					if( tp == TUNER_TYPE.DVB )
					{
						tt = TunerType.All;
					}
					else if( tp == TUNER_TYPE.ISDB && tt == TunerType.Unknown)
					{
						tt = TunerType.DTV;
					}
				}
				tunerType_[recorder] = tt;
			}

			// This check runs after the tuner types are read, so a machine without sound devices
			// fails here even though the recorder scan succeeded.
			if( soundDevices_.Length == 0 )
			{
				throw new DTVException(Resources.ErrNoSoundDevice);
			}
			selectedSoundDevice_ = string.Empty;

			// May throw FileNotFoundException, so a missing capture-app list also stops
			// construction.
			loadCaptureAppList();
		}

		/// <summary>
		/// 
		/// </summary>
		internal void Initialize(Control viewParentPanel, TVPlayView liveView, TVPlayView recordView)
		{
			PxTunerPlayer   tunerPlayer = null;
			try
			{
				PSDebug.Log("PxTunerPlayer.Initialize");

				byte[]  authenticationData = DTVAuthentication.GetAuthenticationData();

				List<string>    sndDeviceList = new List<string>();
				sndDeviceList.Add(string.Empty);		// Original sound
				sndDeviceList.AddRange(SoundDeviceList);

				// The preferred device is tried first only if it is non-empty and present in the
				// list. Trace: with SoundDevice "A" and list {"", "A", "B"}, "A" is tried first;
				// if it fails, the fallback loop skips "A" and tries "" and then "B". With the
				// default empty SoundDevice the first attempt is skipped, and the loop also skips
				// "", so only named devices are tried.
				if( SoundDevice != null && string.Empty != SoundDevice && sndDeviceList.Contains(SoundDevice) )
				{
					try
					{
						tunerPlayer = PxTunerPlayer.Initialize(
												liveView.UpperView, 
												liveView.LowerView, 
												uint.MaxValue, 
												VMR_VERSION.VMR_VERSION_9, 
												SoundDevice,
												onDTVEvent,
												authenticationData);
					}
					catch( ArgumentException ex)
					{
						ErrorTrap.LogException("PxTunerPlayer.Initialize", ex);
					}
				}

				if( tunerPlayer == null )
				{
					foreach( string sndName in sndDeviceList )
					{
						if( sndName != SoundDevice )
						{
							try
							{
								tunerPlayer = PxTunerPlayer.Initialize(
														liveView.UpperView, 
														liveView.LowerView, 
														uint.MaxValue, 
														VMR_VERSION.VMR_VERSION_9, 
														sndName,
														onDTVEvent,
														authenticationData);
								// Stop at the first device that initializes; an ArgumentException
								// just moves on to the next name.
								break;
							}
							catch( ArgumentException ex )
							{
								ErrorTrap.LogException("PxTunerPlayer.Initialize", ex);
							}
						}
					}
				}

				// Reached when every candidate device threw ArgumentException or the list gave
				// nothing usable.
				if( tunerPlayer == null )
				{
					// 有効な サウンド デバイスを取得できませんでした。
					throw new DTVException( Resources.InitializeError );
				}

				// The order matters: the wrapper must exist before DTVDataAccess and the live
				// player take it, and the thumbnail holder needs dataAccess_.
				tunerPlayerWrapper_ = new TunerPlayerWrapper(tunerPlayer);

				environment_ = new DTVEnvironment(tunerPlayer.GetIEnvironment());
				receiver_ = new TVReceiver(this);
				dataAccess_ = new DTVDataAccess(this, tunerPlayerWrapper_);
				thumbnailCache_ = new InstanceHolder(dataAccess_);

				// The array has one slot per recorder, but only slot 0 is filled; the other slots
				// stay null, which is why the loops over livePlayer_ check for null.
				livePlayer_ = new TVLivePlayer[numRecorder_];
				// LIVE プレイヤーは1つのみ有効
				livePlayer_[0] = new TVLivePlayer(this, tunerPlayerWrapper_, viewParentPanel, liveView, 0);
				// Both players report to TunerManager_ErrorStop, which forwards to ErrorStop
				// subscribers.
				livePlayer_[0].ErrorStop += new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(TunerManager_ErrorStop);

				recPlayer_ = new TVRecordPlayer(this, viewParentPanel, recordView);
				recPlayer_.ErrorStop += new EventHandler<DTVErrorEventArgs<ErrorStopReason>>(TunerManager_ErrorStop);

				// These settings are applied to the SDK environment directly; data service
				// auto-start is turned off only when the build does not support data broadcasting.
				IEnvironment env = tunerPlayer.GetIEnvironment();
				env.ReservationAnnouncementTime = 300;
				env.RecordContinuanceMode = true;
				env.HDDMinimumSize = 1;
				if( !BuildOptions.SupportDataBroadcast )
				{
					env.DataServiceAutoStart = false;
				}

				PSDebug.Log("PxTunerPlayer initialized\n");

				// プレイヤー初期化が終わってからスレッド起動
				captureFindThread_ = new Thread(new ThreadStart(captureFindProc));
				// captureProcessFounded walks livePlayer_ and recPlayer_, so the thread may only
				// start once both exist.
				captureFindThread_.Start();
			}
			catch( Pixela.PxDTVSDK.DTVResourceUnavailableException ex )
			{
				// This exception type goes to the DTVLib helper instead of the general handler, so
				// Dispose is not called on this path.
				DTVLib.RethrowDTVResourceUnavailableException(ex);
			}
			catch( Exception ex )
			{
				// Any other failure tears down whatever was already built before rethrowing the
				// original exception.
				ErrorTrap.LogException(ex);

				Dispose();
				throw;
			}		
		}

		/// <summary>
		/// 
		/// </summary>
		~TunerManager()
		{
			// The finalizer runs the same teardown when Dispose was never called; Dispose
			// suppresses it otherwise.
			dispose();
		}

		/// <summary>
		/// 
		/// </summary>
		public void Dispose()
		{
			dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 
		/// </summary>
		private void dispose()
		{
			PSDebug.Log("TunerManager.Dispose");

			// Clearing the flag ends the loop, and Interrupt breaks the one-second Sleep at once.
			// Join then waits, so no poll is still running while the players below are disposed.
			if( captureFindThread_ != null )
			{
				runCaptureFindThread_ = false;
				captureFindThread_.Interrupt();
				captureFindThread_.Join();

				captureFindThread_ = null;
			}

			// Players go before the wrapper because they were built with it and may still call
			// into it while they shut down.
			if( livePlayer_ != null )
			{
				PSDebug.Log("    LivePlayer.Dispose");
				for( int i = 0; i < livePlayer_.Length; i++ )
				{
					if( livePlayer_[i] != null )
					{
						livePlayer_[i].Dispose();
					}
				}

				livePlayer_ = null;
			}

			if( recPlayer_ != null )
			{
				PSDebug.Log("    RecordPlayer.Dispose");
				recPlayer_.Dispose();
				recPlayer_ = null;
			}

			if( tunerPlayerWrapper_ != null )
			{
				tunerPlayerWrapper_.Dispose();
				tunerPlayerWrapper_ = null;
			}

			// The thumbnail holder is released before the data access it was built from.
			if( thumbnailCache_ != null )
			{
				thumbnailCache_.Dispose();
				thumbnailCache_ = null;
			}
			if( dataAccess_ != null )
			{
				dataAccess_.Dispose();
				dataAccess_ = null;
			}

			// receiver_ is left in place; only environment_ is cleared here.
			environment_ = null;

		}

		#endregion
		// ====================================================================
		#region -Methods-

		/// <summary>
		/// 
		/// </summary>
		internal uint NumRecorder
		{
			get { return numRecorder_; }
		}

		/// <summary>
		/// 
		/// </summary>
		internal string SoundDevice
		{
			get { return selectedSoundDevice_; }
			set 
			{
				// Only stores the name; it takes effect at the next Initialize, as the first
				// device tried.
				selectedSoundDevice_ = value;
				PSDebug.Log("TunerManager.SoundDevice set  \"{0}\"", value);
			}
		}
		/// <summary>
		/// 
		/// </summary>
		internal string[] SoundDeviceList
		{
			get
			{
				try
				{
					// Queried fresh on each read; any failure is logged and turned into an empty
					// array.
					return PxDeviceInfo.GetSoundDeviceList();
				}
				catch( Exception ex )
				{
					ErrorTrap.LogException(ex);
				}
				return new string[0];
			}
		}

		/// <summary>
		/// 	チューナー　デバイスの種類を取得する
		/// </summary>
		internal TunerType GetRecorderTunerType(uint recorder)
		{
			// Valid indices run from 0 to numRecorder_ - 1.
			if( recorder >= numRecorder_ )
			{
				throw new ArgumentException();
			}
			return tunerType_[recorder];
		}

		/// <summary>
		/// 
		/// </summary>
		internal ITunerPlayer TunerPlayer
		{
			get 
			{
				// Throws before Initialize or after Dispose instead of returning null.
				if( tunerPlayerWrapper_ == null )
				{
					PSDebug.Log("TunerPlayerWrapper is null");
					throw new InvalidOperationException();
				}
				return tunerPlayerWrapper_;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal TVReceiver Receiver
		{
			get { return receiver_; }
		}

		/// <summary>
		/// 
		/// </summary>
		internal DTVDataAccess DataAccess
		{
			get { return dataAccess_; }
		}

		/// <summary>
		/// 
		/// </summary>
		internal DTVEnvironment Environment
		{
			get { return environment_; }
		}
		/// <summary>
		/// 
		/// </summary>
		internal bool HasRecordingPlayer()
		{
			// Returns true as soon as any recorder reports RecordStateStart or RecordAndLive. A
			// recorder whose query throws is logged and skipped, so errors alone give false.
			for( uint i = 0; i < NumRecorder; i++ )
			{
				try
				{
					STREAM_MODE sm = tunerPlayerWrapper_.GetIRecorder().GetStreamMode(i);
					if( sm == STREAM_MODE.RecordStateStart
						|| sm == STREAM_MODE.RecordAndLive )
					{
						return  true;
					}
				}
				catch( Exception ex )
				{
					ErrorTrap.LogException(ex);
				}
			}
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		internal TVLivePlayer GetTVLivePlayer(bool inactiveOther)
		{
			return GetTVLivePlayer(0, inactiveOther);
		}

		/// <summary>
		/// 	指定したチューナのLIVE プレイヤを取得
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="inactiveOther">他のプレイヤを開始している場合に停止するならtrue, 手動停止する場合はfalse</param>
		internal TVLivePlayer GetTVLivePlayer(uint idx, bool inactiveOther)
		{
			// Before Initialize the array is null and this throws.
			if( livePlayer_ == null )
			{
				throw new NullReferenceException();
			}
			if( idx < 0 || livePlayer_.Length <= idx )
			{
				throw new ArgumentException();
			}
			// The record player is stopped only when inactiveOther is true.
			if( inactiveOther && recPlayer_.IsActive )
			{
				recPlayer_.Inactivate();
			}
			// Live players with a lower index than idx are inactivated whatever inactiveOther is;
			// for idx 0 this loop does nothing.
			for( int i = 0; i < idx; i++ )
			{
				if( i != idx && livePlayer_[i].IsActive )
				{
					livePlayer_[i].Inactivate();
				}
			}
			return livePlayer_[idx];
		}

		/// <summary>
		/// 
		/// </summary>
		internal TVRecordPlayer GetTVRecordPlayer(bool inactiveOther)
		{
			// With inactiveOther false, running live players are left as they are, and the caller
			// must stop them.
			if( inactiveOther )
			{
				// 他のプレイヤを停止
				foreach( TVLivePlayer livePlayer in livePlayer_ )
				{
					if( livePlayer != null && livePlayer.IsActive )
					{
						livePlayer.Inactivate();
					}
				}
			}
			return recPlayer_;
		}

		/// <summary>
		/// 	現在動作しているプレイヤを返します
		/// 
		/// 	どのプレイヤも動作していなかった場合、
		/// 	live プレイヤを返します
		/// </summary>
		/// <returns></returns>
		internal ITVPlayer GetActiveTVPlayer()
		{
			// The record player wins when both are active; if nothing is active, slot 0 is
			// returned.
			if( recPlayer_.IsActive )
			{
				return recPlayer_;
			}
			foreach( TVLivePlayer p in livePlayer_ )
			{
				if( p != null && p.IsActive )
				{
					return p;
				}
			}
			return livePlayer_[0];
		}

		#endregion
		// ====================================================================
		#region Privates

		/// <summary>
		/// 
		/// </summary>
		/// <param name="args"></param>
		private void onDTVEvent(object sender, DTVEventArgs args)
		{
			// Builds one log line with the event ID followed by each parameter.
			string s = "TunerManager.onDTVEvent  " + args.EventID.ToString();
			if( args.Parameters != null )
			{
				foreach( object prm in args.Parameters )
				{
					s += ("    " + prm.ToString());
				}
			}
			PSDebug.Log(s);

			// Refreshes service info before subscribers see the event, so handlers observe the
			// updated data.
			if( args.EventID == DTV_EVENT.DTV_EVT_TS_CURRENT_EVENT_UPDATED )
			{
				currentEitPfUpdated(args.RecorderID);
			}

			if( dtvEvent_ != null )
			{
				dtvEvent_(sender, args);
			}
		}

		/// <summary>
		/// 	見ている番組の更新がないかチェック
		///     次の番組へ乗り換える
		/// </summary>
		private void currentEitPfUpdated(uint recorder)
		{
			try
			{
				// The event's recorder ID indexes livePlayer_; an out-of-range ID or an empty slot
				// throws and is only logged.
				TVLivePlayer player = livePlayer_[recorder];
				if( player.IsActive )
				{
					// Re-reads service info for the channel the active player last tuned, so the
					// data follows when the current program changes.
					PDBROADCAST broadcast = player.LastBroadcast;
					PDSERVICE_TYPE srvtp = player.LastServiceType;
					ushort service = player.LastService;
					DataAccess.ServiceInfoUpdated(broadcast, srvtp, service);
				}
			}
			catch( Exception ex )
			{
				ErrorTrap.LogException(ex);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private void TunerManager_ErrorStop(object sender, DTVErrorEventArgs<ErrorStopReason> e)
		{
			// Relays error stops from any player with the original sender, so subscribers can tell
			// which player stopped.
			if( errorStop_ != null )
			{
				errorStop_(sender, e);
			}
		}

		#region CaptureApp

		/// <summary>
		/// 
		/// </summary>
		private void loadCaptureAppList()
		{
			const string CaptureAppListFileName = "PSXDTV.cal";
			// The settings directory is tried first and the executable directory second; if
			// neither loads, construction fails.
			if( !loadCaptureAppList_(Path.Combine(Program.SettingDir, CaptureAppListFileName)) )
			{
				// App フォルダにあるはず
				string appDir = Path.GetDirectoryName(Application.ExecutablePath);
				if( !loadCaptureAppList_(Path.Combine(appDir, CaptureAppListFileName)) )
				{
					throw new FileNotFoundException(CaptureAppListFileName + "  not founded");
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private bool loadCaptureAppList_(string path)
		{
			try
			{
				// A load that throws counts as a failure, so the caller moves on to the next
				// location.
				return captureAppList_.Load(path);
			}
			catch( Exception ex )
			{
				ErrorTrap.LogException(ex);
			}
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		private void captureFindProc()
		{
			try
			{
				// Polls once a second until dispose clears the flag or interrupts the Sleep.
				while( runCaptureFindThread_ )
				{
					bool blFind = isCaptureProcessRunning();
					if( blFind != captureAppRunning_ )
					{
						captureAppRunning_ = blFind;
						// Only the false-to-true change posts work to the UI thread, and only
						// while the form has a live handle. A true-to-false change just updates
						// the flag. If the form is not ready yet, the find is still recorded and
						// not retried until the process disappears and comes back.
						if( blFind && mainForm_.Created && !mainForm_.IsDisposed )
						{
							mainForm_.BeginInvoke((MethodInvoker)delegate()
							{
								captureProcessFounded();
							});
						}
					}
					// The interrupt from dispose lands here and is swallowed below, ending the
					// thread quietly.
					Thread.Sleep(1000);
				}
			}
			catch( ThreadInterruptedException )
			{}
		}

		/// <summary>
		/// 
		/// </summary>
		private bool isCaptureProcessRunning()
		{
			// Takes a snapshot of all processes; every entry is disposed after the scan.
			Process[] ps = Process.GetProcesses();
			bool blFind = false;
			foreach( Process p in ps )
			{
				try
				{
					string pname = p.ProcessName;
					// These two names are skipped before any match against the list.
					if( pname == "svchost" || pname == "services" )
					{
						continue;
					}

					// The extension is stripped before lookup; a match is any non-null result from
					// Find.
					string mname = Path.GetFileNameWithoutExtension(p.ProcessName);
					if( captureAppList_.Find(mname) != null )
					{
						// The scan keeps going after a match instead of breaking out.
						blFind = true;
					}
				}
				catch( Exception )
				{
				}
				// Yields the time slice between processes so a long scan doesn't hog the CPU.
				Thread.Sleep(0);
			}

			foreach( Process p in ps )
			{
				p.Dispose();
			}

			return blFind;
		}

		/// <summary>
		/// 
		/// </summary>
		private void captureProcessFounded()
		{
			try
			{
				// Accumulates with |= rather than ||, so every player is told even after one has
				// already reported a stop.
				bool stopFired = false;

				// 各プレイヤを停止
				foreach( TVLivePlayer player in livePlayer_ )
				{
					if( player != null )
					{
						stopFired |= player.CaptureProcessFounded();
					}
				}

				stopFired |= recPlayer_.CaptureProcessFounded();

				if( stopFired )
				{
					// The message appears once, and only if at least one player reported that it
					// stopped.
					MessageDialog.Show(Resources.CaptureAppRunning, Resources.AppName, MessageBoxIcon.Hand);
				}
			}
			catch( Exception ex )
			{
				ErrorTrap.LogException(ex);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal bool IsCaptureProcessRunning
		{
			get { return captureAppRunning_; }
		}
		#endregion

		#endregion
		// ====================================================================
		#region Clear data

		/// <summary>
		/// 
		/// </summary>
		internal static bool ClearData(ClearMsgForm clearMsgForm, bool removeRecords)
		{
			// Static and independent of any TunerManager instance; it builds and disposes its own
			// SDK player.
			PxTunerPlayer   tunerPlayer = null;
			bool ret = false;

			try
			{
				byte[]  authenticationData = DTVAuthentication.GetAuthenticationData();

				List<string>    sndDeviceList = new List<string>();
				// Unlike Initialize, the empty entry is always tried first here, then each named
				// device in order.
				sndDeviceList.Add(string.Empty);     // Original sound
				sndDeviceList.AddRange(PxDeviceInfo.GetSoundDeviceList());

				// Lets the form process pending messages before the status text changes.
				Application.DoEvents();
				clearMsgForm.Message = Resources.ClearInit;

				foreach( string sndName in sndDeviceList )
				{
					try
					{
						tunerPlayer = PxTunerPlayer.Initialize(
												clearMsgForm.PlayView.UpperView,
												clearMsgForm.PlayView.LowerView,
												uint.MaxValue,
												VMR_VERSION.VMR_VERSION_9,
												sndName,
												delegate(object sender, DTVEventArgs args) {},
												authenticationData);
						break;
					}
					catch( ArgumentException ex )
					{
						ErrorTrap.LogException("PxTunerPlayer.Initialize", ex);
					}
				}

				// No device initialized, so the outer catch logs this and the method returns
				// false.
				if( tunerPlayer == null )
				{
					throw new ApplicationException();
				}

				// A failure anywhere in record, thumbnail or reservation removal is logged, and
				// the EPG and service clearing below still runs.
				if( removeRecords )
				{
					// 録画データの削除
					clearMsgForm.Message = Resources.ClearRecords;
					PxDataAccess dataAccessByUnschedTunerPlayer = null;
					try
					{
						dataAccessByUnschedTunerPlayer = new PxDataAccess(authenticationData);

						deleteRecordFiles(clearMsgForm, dataAccessByUnschedTunerPlayer);
						deleteThumbnailsAndEmptyDir();
						deleteReserves(tunerPlayer);
					}
					catch( Exception ex )
					{
						ErrorTrap.LogException(ex);
					}
				}

				// EPGデータの削除
				// サービス情報の削除
				clearMsgForm.Message = Resources.ClearServices;
				// Each broadcast type has separate try blocks for EPG and service-list clearing,
				// so one failure doesn't skip the rest.
				BROADCAST[] types = { BROADCAST.NONE, BROADCAST.Terrestrial, BROADCAST.BSCS };

				foreach( BROADCAST type in types )
				{
					try
					{
						tunerPlayer.GetIChannel().ClearEPGData(type);
					}
					catch( Exception ex )
					{
						PSDebug.LogException(ex);
					}
					try
					{
						tunerPlayer.GetIChannel().ClearServiceList(type);
					}
					catch( Exception ex )
					{
						PSDebug.LogException(ex);
					}
				}

				//　再インストールで古い放送データを復活させない
				clearMsgForm.Message = Resources.ClearNVRAM;
				try
				{
					// Resetting NVRAM keeps old broadcast data from coming back after a reinstall.
					tunerPlayer.GetIEnvironment().ResetNVRAM();
				}
				catch( Exception ex )
				{
					PSDebug.LogException(ex);
				}

				// 自済ファイル削除
				PDSetting.Delete();

				clearMsgForm.Message = Resources.ClearAppClosing;
				// True only if every step above ran without reaching the outer catch; failures in
				// the inner steps are logged and still count as success.
				ret = true;
			}
			catch( Exception ex )
			{
				ErrorTrap.LogException(ex);
			}
			finally
			{
				// The temporary player is disposed on every path, including failure.
				if( tunerPlayer != null )
				{
					tunerPlayer.Dispose();
				}
			}

			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		private static void deleteRecordFiles(ClearMsgForm clearDataForm, PxDataAccess dataAccess)
		{
			IRecordInfo recInfo = dataAccess.GetIRecordInfo();
			RecordInfo[] records = recInfo.GetRecordList();

			for( int i = 0; i < records.Length; i++ )
			{
				RecordInfo rec = records[i];
				// Progress text is 1-based; for example, the third of five records shows " (3/5)".
				clearDataForm.Message = Resources.ClearRecords + string.Format(" ({0}/{1})", i + 1, records.Length);
				try
				{
					PSDebug.Log("DeleteRecord : {0}", rec.FilePath);
					// Protected records are unprotected first so the delete can go ahead; a
					// failure on one record is logged and the loop continues.
					if( rec.Protection )
					{
						recInfo.ProtectRecordFile(rec.FilePath, false); // プロテクト解除
					}
					recInfo.DeleteRecordFile(rec.FilePath);
				}
				catch( Exception ex )
				{
					ErrorTrap.LogException(ex);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private static void deleteThumbnailsAndEmptyDir()
		{
			const string DirectoryName = "DTVApp";
			const string NVRamUserThumbnailInfoName = "PixelaTtvRecordInfo.dat";

			// Looks for the folder at the root of every ready fixed, removable or RAM drive.
			DriveInfo[] drives = DriveInfo.GetDrives();

			foreach( DriveInfo drive in drives )
			{
				if( drive.IsReady )
				{
					if( drive.DriveType == DriveType.Fixed
						|| drive.DriveType == DriveType.Removable
						|| drive.DriveType == DriveType.Ram )
					{
						string dir = Path.Combine(drive.Name, DirectoryName);
						if( Directory.Exists(dir) )
						{
							// Only top-level *.pst files and the named record-info file are
							// removed; other files are left in place.
							string[] pstFiles = Directory.GetFiles(dir, "*.pst");
							foreach( string pst in pstFiles )
							{
								try
								{
									File.Delete(pst);
								}
								catch( Exception ex )
								{
									PSDebug.LogException(ex);
								}
							}
							string nvFile = Path.Combine(dir, NVRamUserThumbnailInfoName);
							if( File.Exists(nvFile) )
							{
								try
								{
									File.Delete(nvFile);
								}
								catch( Exception ex )
								{
									PSDebug.LogException(ex);
								}
							}

							try
							{
								// The folder is deleted only when no files are left; if it still
								// holds subdirectories, the delete throws and the error is logged.
								if( Directory.GetFiles(dir).Length == 0 )
								{
									Directory.Delete(dir);
								}
							}
							catch( Exception ex )
							{
								PSDebug.LogException(ex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private static void deleteReserves(PxTunerPlayer tunerPlayer)
		{
			try
			{
				IReservation layerRsv = tunerPlayer.GetIReservation();
				List<ReservationInfo> rsvlist = tunerPlayer.GetIReservationInfo().GetReservationList();
				// Each reservation is cancelled on its own, so one failure doesn't stop the rest;
				// a failure to get the list is caught by the outer handler.
				foreach( ReservationInfo rsv in rsvlist )
				{
					try
					{
						layerRsv.Cancel(rsv);
					}
					catch( Exception ex )
					{
						PSDebug.LogException(ex);
					}
				}
			}
			catch( Exception ex )
			{
				PSDebug.LogException(ex);
			}
		}
		#endregion
	}
}
