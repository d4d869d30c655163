/*
 * Turns SDK DTV event notifications into calls on a DTVEventReceiver and passes each notification
 * along a chain of IDTVEventProcessor objects. OnDTVEvent and the interface members first let the
 * receiver handle the event, but only when a receiver was supplied, and then hand the same
 * arguments to the next chain element. That element defaults to DummyEventProcessor.Instance, so
 * forwarding never meets a null. The private onDTVEvent switch unpacks the SDK's positional
 * object[] Parameters for each event ID into typed values or data objects, converts SDK enums to
 * application types, and builds a titled, localized message for error events. Two static helpers
 * separately recognize a fixed set of error-stop events and build their error arguments.
 */
using System;
using System.Windows.Forms;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using Pixela.PxDTVSDK;

namespace daldenia.PSXDTV.Event
{
	/// <summary>
	/// DTV SDKからのイベント通知の内、各アプリが処理したいDTV SDKイベントを処理するクラスです。
	/// </summary>
	internal class DTVEventProcessor : IDTVEventProcessor
	{
		// イベントを受け取るレシーバ。
		private DTVEventReceiver eventReceiver_;

		/// <summary>
		/// チェーンの次の要素。
		/// </summary>
		private IDTVEventProcessor nextChain_ = DummyEventProcessor.Instance;

		/// <summary>
		/// DTVEventProcessorクラスのインスタンスを生成します。
		/// </summary>
		/// <param name="eventReceiver">イベントを受け取るEventReceiverクラスのインスタンス。</param>
		public DTVEventProcessor(DTVEventReceiver eventReceiver)
		{
			// The receiver is stored even when null. Every member that uses it checks for null
			// first, except the private onDTVEvent, which is only reached after that check.
			this.eventReceiver_ = eventReceiver;
		}

		/// <summary>
		/// DTVEventProcessorクラスのインスタンスを生成します。
		/// </summary>
		/// <param name="nextChain">チェーンの次の要素。</param>
		/// <param name="eventReceiver">イベントを受け取るEventReceiverクラスのインスタンス。</param>
		public DTVEventProcessor(DTVEventReceiver eventReceiver, IDTVEventProcessor nextChain) : this(eventReceiver)
		{
			// A null nextChain leaves the default DummyEventProcessor.Instance in place, so
			// nextChain_ is never null and the forwarding calls need no check.
			if (nextChain != null)
				this.nextChain_ = nextChain;
		}

		/// <summary>
		/// DTVイベントが発生した時に行う処理を記述します。
		/// </summary>
		/// <param name="sender">イベント発生コンポーネント</param>
		/// <param name="args">DTVイベントデータ</param>
		public void OnDTVEvent(object sender, Pixela.PxDTVSDK.Event.DTVEventArgs args)
		{
			// With no receiver the event is not dispatched locally at all, but it still travels
			// down the chain.
			if (this.eventReceiver_ != null)
				this.onDTVEvent(sender, args);
			// Forwarding comes after local handling, so the next processor sees any args.Result a
			// request handler wrote. If a Parameters cast or a receiver call throws, the exception
			// leaves this method before this line and later chain elements never get the event.
			this.nextChain_.OnDTVEvent(sender, args);
		}
		
		/// <summary>
		/// Dispatches one SDK event to the matching receiver method. Each case reads
		/// args.Parameters as an object[] whose slot layout depends on the event ID. It assumes
		/// eventReceiver_ is non-null because OnDTVEvent checks it first.
		/// </summary>
		private void onDTVEvent(object sender, Pixela.PxDTVSDK.Event.DTVEventArgs args)
		{
			// Event IDs with no case here, including the eight error-stop IDs listed in
			// IsErrorStopEvent, fall to the default branch.
			switch(args.EventID)
			{
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_END_OF_FILE:
					// End of file is the one tuner-level notice here that passes no recorder ID to
					// the receiver.
					this.eventReceiver_.OnEndOfFile();
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TUNER_SYNCHRONIZED:
					this.eventReceiver_.OnTunerSynchronized(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TS_CURRENT_EVENT_UPDATED:
					this.eventReceiver_.OnCurrentEventInfoUpdated(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TS_SERVICE_EVENT_UPDATED:
					// Unboxing must match the boxed type exactly: slot 0 has to hold a boxed
					// ushort, and a boxed int of the same value would throw InvalidCastException
					// here.
					ushort serviceID = (ushort)((object[])args.Parameters)[0];
					this.eventReceiver_.OnServiceEventInfoUpdated(args.RecorderID, serviceID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TS_PROGRAM_MAP_TABLE_UPDATED:
					this.eventReceiver_.OnProgramMapTableUpdated(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TS_VIDEO_CHANGED:
					this.eventReceiver_.OnVideoFormatChanged(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TUNER_SIGNAL_LOCKED:
					// Locked and lost share one receiver method and are told apart by the bool:
					// true for locked, false for lost.
					this.eventReceiver_.OnSignalStateChanged(args.RecorderID, true);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_TUNER_SIGNAL_LOST:
					this.eventReceiver_.OnSignalStateChanged(args.RecorderID, false);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CS_PROGRESS:
					// Slot 0 is passed as the progress value and slot 1 as the scanned count, and
					// both must be boxed ints. The EPG scan case below uses the same two-slot
					// layout.
					int progressCS = (int)((object[])args.Parameters)[0];
					int scannedCS = (int)((object[])args.Parameters)[1];
					this.eventReceiver_.OnChannelScanProgress(args.RecorderID, progressCS, scannedCS);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CS_COMPLETE:
					Pixela.PxDTVSDK.Event.SCAN_RESULT resultCS = (Pixela.PxDTVSDK.Event.SCAN_RESULT)((object[])args.Parameters)[0];
					// The SDK SCAN_RESULT is converted to the application's ScanResult by numeric
					// value, so the two enums must keep matching numbers: an SDK value of 2
					// becomes whichever ScanResult member has the value 2.
					this.eventReceiver_.OnChannelScanCompleted(args.RecorderID, (ScanResult)resultCS);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_EPGS_PROGRESS:
					int progressEPGS = (int)((object[])args.Parameters)[0];
					int scannedEPGS = (int)((object[])args.Parameters)[1];
					this.eventReceiver_.OnEPGScanProgress(args.RecorderID, progressEPGS, scannedEPGS);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_EPGS_COMPLETE:
					Pixela.PxDTVSDK.Event.SCAN_RESULT resultEPGS = (Pixela.PxDTVSDK.Event.SCAN_RESULT)((object[])args.Parameters)[0];
					this.eventReceiver_.OnEPGScanCompleted(args.RecorderID, (ScanResult)resultEPGS);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RECORD_START:
					// The recorder ID goes both into the data object and in as the first argument.
					// Only slot 0, the file name string, comes from Parameters.
					RecordStartData startData = new RecordStartData();
					startData.RecorderID = args.RecorderID;
					startData.RecordFileName = (string)((object[])args.Parameters)[0];
					this.eventReceiver_.OnRecordStarted(args.RecorderID, startData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RECORD_STOP:
					RecordStopData stopData = new RecordStopData();
					stopData.RecorderID = args.RecorderID;
					stopData.RecordFileName = (string)((object[])args.Parameters)[0];
					// Stop events add slot 1 as the SDK record status and slot 2 as its
					// description. Both keep their SDK enum types rather than being converted.
					stopData.Status = (Pixela.PxDTVSDK.Info.RECORD_STATUS)((object[])args.Parameters)[1];
					stopData.Description = (Pixela.PxDTVSDK.Info.RECORD_STATUS_DESCRIPTION)((object[])args.Parameters)[2];
					this.eventReceiver_.OnRecordStopped(args.RecorderID, stopData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CONTINUE_RECORDABLE:
					this.eventReceiver_.OnRecordRelief(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_SECURITY_SITE_REQUEST:
					// This is a request event: the receiver's answer is stored in args.Result, the
					// same args object that is forwarded down the chain afterwards.
					args.Result = this.eventReceiver_.OnSecuritySiteConnectRequest(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_PRELIMINARY_NOTIFY:
					ReservePreliminaryNotifyData preNotifyData = new ReservePreliminaryNotifyData();
					// Two casts in a row: the inner one unboxes slot 0 as the SDK BROADCAST enum,
					// and the outer one converts that value by number to PDBROADCAST.
					preNotifyData.Broadcast = (PDBROADCAST)(Pixela.PxDTVSDK.Info.BROADCAST)((object[])args.Parameters)[0];
					preNotifyData.ServiceID = (ushort)((object[])args.Parameters)[1];
					// The reserve ID must be boxed as a 64-bit integer. Slots 0 to 2 here are
					// broadcast, service ID and reserve ID, the same layout the start-notify case
					// uses, while the start-tuning case stops after slot 1.
					preNotifyData.ReserveID = (Int64)((object[])args.Parameters)[2];
					this.eventReceiver_.OnReservePreliminaryNotify(args.RecorderID, preNotifyData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_START_TUNING_NOTIFY:
					ReserveTuningData tuningData = new ReserveTuningData();
					tuningData.Broadcast = (PDBROADCAST)(Pixela.PxDTVSDK.Info.BROADCAST)((object[])args.Parameters)[0];
					tuningData.ServiceID = (ushort)((object[])args.Parameters)[1];
					this.eventReceiver_.OnReserveStartTuning(args.RecorderID, tuningData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_START_NOTIFY:
					ReserveStartData startNotifyData = new ReserveStartData();
					startNotifyData.Broadcast = (PDBROADCAST)(Pixela.PxDTVSDK.Info.BROADCAST)((object[])args.Parameters)[0];
					startNotifyData.ServiceID = (ushort)((object[])args.Parameters)[1];
					startNotifyData.ReserveID = (Int64)((object[])args.Parameters)[2];
					this.eventReceiver_.OnReserveStart(args.RecorderID, startNotifyData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_STOP_NOTIFY:
					ReserveStopData stopNotifyData = new ReserveStopData();
					// Reserve stop notices use four slots: file name, status, description and then
					// the reserve ID in slot 3, whereas the start-side notices keep the reserve ID
					// in slot 2. The recorder ID is passed only as an argument, not stored in this
					// data object.
					stopNotifyData.RecordFileName = (string)((object[])args.Parameters)[0];
					stopNotifyData.Status = (Pixela.PxDTVSDK.Info.RECORD_STATUS)((object[])args.Parameters)[1];
					stopNotifyData.Description = (Pixela.PxDTVSDK.Info.RECORD_STATUS_DESCRIPTION)((object[])args.Parameters)[2];
					stopNotifyData.ReserveID = (Int64)((object[])args.Parameters)[3];
					this.eventReceiver_.OnReserveStop(args.RecorderID, stopNotifyData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_DELAY_CONTINUOUS:
					// Slot 0 is a boxed Int64 handed straight through. The cancel case below reads
					// two Int64 values from slots 0 and 1, and the timeout case reads one from
					// slot 0.
					this.eventReceiver_.OnReserveStartDelayFollowing(args.RecorderID, (Int64)((object[])args.Parameters)[0]);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_CANCEL_BY_DELAY_CONTINUOUS:
					this.eventReceiver_.OnReserveCancelByDelayFollowing(args.RecorderID, (Int64)((object[])args.Parameters)[0], (Int64)((object[])args.Parameters)[1]);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_DELAY_TIMEOUT:
					this.eventReceiver_.OnReserveDelayFollowingTimeout(args.RecorderID, (Int64)((object[])args.Parameters)[0]);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_RESERVE_BIT_UPDATED:
					ReserveEventRelayData startEventRelayData = new ReserveEventRelayData();
					startEventRelayData.Broadcast = (PDBROADCAST)(Pixela.PxDTVSDK.Info.BROADCAST)((object[])args.Parameters)[0];
					startEventRelayData.ServiceID = (ushort)((object[])args.Parameters)[1];
					// Slot 2 must hold a boxed DateTime, which becomes the event relay time.
					startEventRelayData.EventRelayTime = (DateTime)((object[])args.Parameters)[2];
					this.eventReceiver_.OnReserveEventRelay(args.RecorderID, startEventRelayData);
					break;

				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_IC_CARD_STATE_CHANGED:
					// The SDK's ICCARD_STATE value is cast to the application's IcCardState
					// type, which numbers the states alike. This event carries
					// no recorder ID to the receiver.
					daldenia.PSXDTV.DTV.IcCardState state = (daldenia.PSXDTV.DTV.IcCardState)(Pixela.PxDTVSDK.Info.ICCARD_STATE)((object[])args.Parameters)[0];
					this.eventReceiver_.OnICCardStateChanged(state);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_SUBSTITUTION_NOTIFY:
					CASubstitutionData subData = new CASubstitutionData();
					// Slots 0 to 3 are network ID, TS ID and service ID, each a boxed ushort,
					// followed by a message string. The receiver's reply is stored in args.Result,
					// as with the other request events.
					subData.NetworkID = (ushort)((object[])args.Parameters)[0];
					subData.TSID = (ushort)((object[])args.Parameters)[1];
					subData.ServiceID = (ushort)((object[])args.Parameters)[2];
					subData.Message = (string)((object[])args.Parameters)[3];
					args.Result = this.eventReceiver_.OnCASubstitutionNotify(args.RecorderID, subData);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_CLEARED_RESTRICTION:
					this.eventReceiver_.OnClearCASRestriction(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_LOCATION_INFO_REQUEST:
					// Location-info and parental requests also write the receiver's reply into
					// args.Result, while the clear-restriction notice above returns nothing.
					args.Result = this.eventReceiver_.OnLocationInfoRequest(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_PARENTAL_AUTHORIZE:
					args.Result = this.eventReceiver_.OnParentalAuthentication(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_FORCIBLE_TUNING_NOTIFY:
					// Forcible tuning uses the same three-ID layout as the substitution notice,
					// but carries no message and writes nothing to args.Result.
					ServiceChangeRequestData nextData = new ServiceChangeRequestData();
					nextData.NetworkID = (ushort)((object[])args.Parameters)[0];
					nextData.TSID = (ushort)((object[])args.Parameters)[1];
					nextData.ServiceID = (ushort)((object[])args.Parameters)[2];
					this.eventReceiver_.OnBrowserServiceChangeRequest(args.RecorderID, nextData);
					break;

				#region ブラウザー、通信、ダウンロード関連
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_START:
					// Start and end of data collection share one receiver method and are told
					// apart by the state passed: Collecting or Completed.
					this.eventReceiver_.OnBMLDateCollectionStateChanged(args.RecorderID, DataCollectionStateType.Collecting);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_END:
					this.eventReceiver_.OnBMLDateCollectionStateChanged(args.RecorderID, DataCollectionStateType.Completed);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_COMM_START_CONNECT:
					// This communication notice and the unlink, download and mail notices below
					// pass only the recorder ID and read no Parameters.
					this.eventReceiver_.OnCommStartConnection(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_COMM_STOP_CONNECT:
					this.eventReceiver_.OnCommStopConnection(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BROWSER_START_UNLINK:
					this.eventReceiver_.OnBrowserStartUnlink(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BROWSER_STOP_UNLINK:
					this.eventReceiver_.OnBrowserStopUnlink(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_GET_DOWNLOAD_INFO:
					this.eventReceiver_.OnDownloadGetInfo(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CLEAR_DOWNLOAD_INFO:
					this.eventReceiver_.OnDownloadClearInfo(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_GET_NEW_MAIL:
					this.eventReceiver_.OnMailGetNew(args.RecorderID);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CLEAR_NEW_MAIL:
					this.eventReceiver_.OnMailClearNew(args.RecorderID);
					break;
				#endregion ブラウザー、通信、ダウンロード関連

				#region 録画 (Burning) 関連
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_DOWNLOAD_KEY_PACHT_RESULT:
					// Slot 0 is unboxed as the SDK DOWNLOAD_KEY_RESULT and passed inside a new
					// event-args object. Like the other burning events, it gives no recorder ID to
					// the receiver.
					this.eventReceiver_.OnBurningDownloadKeyPatchResult(new BurningKeyDownloadResultEventArgs() { DownloadKeyResult = (Pixela.PxDTVSDK.Info.DOWNLOAD_KEY_RESULT)((object[])args.Parameters)[0] });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_START_BURN:
					// These burning notices read no Parameters and pass EventArgs.Empty.
					this.eventReceiver_.OnBurningStartBurn(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_FLUSH_INFORMATION:
					this.eventReceiver_.OnBurningFlushInformation(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_FINALIZED_DISC:
					this.eventReceiver_.OnBurningFinalizedDisc(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_TASK_FINISH:
					this.eventReceiver_.OnBurningTaskFinish(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_TASK_ABNORMAL_CLOSE:
					this.eventReceiver_.OnBurningTaskAbnormalClose(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_TASK_USER_ABORT:
					this.eventReceiver_.OnBurningTaskUserAbort(EventArgs.Empty);
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_DISC_FULL:
					// The five interrupt events all go to OnBurningInterrupted, each with its own
					// reason value and a localized message from Resources. Adding a new interrupt
					// cause therefore needs both a reason member and a resource string.
					this.eventReceiver_.OnBurningInterrupted(new BurningInterruptEventArgs() { Reason = BurningInterruptReson.DiscFull, Message = Resources.DiscBurnInterrupt_DiscFull });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_START_SPLIT_POINT_PLAYITEM:
					this.eventReceiver_.OnBurningInterrupted(new BurningInterruptEventArgs() { Reason = BurningInterruptReson.SplitPoint, Message = Resources.DiscBurnInterrupt_SplitPoint });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_ORIGINALPLAYITEM_MAX:
					this.eventReceiver_.OnBurningInterrupted(new BurningInterruptEventArgs() { Reason = BurningInterruptReson.OriginalPlayitemMax, Message = Resources.DiscBurnInterrupt_OriginalPlayitemMax });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_USERDEFFINEPLAYITEM_MAX:
					this.eventReceiver_.OnBurningInterrupted(new BurningInterruptEventArgs() { Reason = BurningInterruptReson.UserDefinedPlayitemMax, Message = Resources.DiscBurnInterrupt_UserDefinedPlayitemMax });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_TOTALPLAYITEM_MAX_ON_DISC:
					this.eventReceiver_.OnBurningInterrupted(new BurningInterruptEventArgs() { Reason = BurningInterruptReson.TotalPlayitemMaxOnDisc, Message = Resources.DiscBurnInterrupt_TotalPlayitemMaxOnDisc });
					break;
				
				// Burning処理の進行を知らせる
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_LOGICALFORMAT:
					// Every progress stage reads its percentage from slot 0. Only the Burning
					// stage also reads a file position from slot 1, as a boxed long; the other
					// stages report FilePosition as 0.
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.LogicalFormat, Percent = (int)((object[])args.Parameters)[0], FilePosition = 0 });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_PHYSICALFORMAT:
					// ProgressPos represene ProgressRate
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.PhysicalFormat, Percent = (int)((object[])args.Parameters)[0], FilePosition = 0 });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_REOPEN_DONE:
					// ProgressPos represene ProgressRate
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.Reopen, Percent = (int)((object[])args.Parameters)[0], FilePosition = 0 });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_BURNING:
					// ProgressPos represents ProgressRate and MoniPencilTime(precision of seconds).
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.Burning, Percent = (int)((object[])args.Parameters)[0], FilePosition = (long)((object[])args.Parameters)[1] });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_BLANKING:
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.Blank, Percent = (int)((object[])args.Parameters)[0], FilePosition = 0 });
					break;
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BURNING_PROGRESS_CLOSING:
					this.eventReceiver_.OnBurningProgress(new BurningProgressEventArgs() { State = BurningProgressState.Close, Percent = (int)((object[])args.Parameters)[0], FilePosition = 0 });
					break;
				#endregion 録画 (Burning) 関連
				
				// その他のエラーイベント
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_BROWSER_ERROR:
				{
					// Slot 0 carries the browser error code. The switch below replaces the text
					// with a localized resource string, and any code not listed gets
					// BrowserErr_Unknown.
					Pixela.PxDTVSDK.Event.BROWSER_ERROR error = (Pixela.PxDTVSDK.Event.BROWSER_ERROR)((object[])args.Parameters)[0];
					string errorBodyText = error.ToString();
					switch (error)
					{
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_NO_CERT_ROOT:
							errorBodyText = Resources.BrowserErr_NoRootCertificate;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_MUTUAL_CERT_VERIFY_NG:
							errorBodyText = Resources.BrowserErr_ServerVerifyFailed;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_MUTUAL_CERT_VERIFY_TIMEOUT:
							errorBodyText = Resources.BrowserErr_VerifyTimeout;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CERT_ROOT_EXPIRATION:
							errorBodyText = Resources.BrowserErr_RootCertExpiration;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CERT_SERVER_EXPIRATION:
							errorBodyText = Resources.BrowserErr_ServerCertExpiration;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CERT_SERVER_CN_VARIANCE:
							errorBodyText = Resources.BrowserErr_ServerCertCnVariance;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CERT_SERVER_INTERPOLATION:
							errorBodyText = Resources.BrowserErr_ServerCertInterpolation;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CERT_CHAIN:
							errorBodyText = Resources.BrowserErr_InvalidCertChain;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CONGESTION_CONTROL:
							errorBodyText = Resources.BrowserErr_OriginalCongestionControl;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_FORCE_STOP:
							errorBodyText = Resources.BrowserErr_OriginalNoAdministration;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_AUTHORITY:
							errorBodyText = Resources.BrowserErr_OriginalNoPermission;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_INITIAL_DATA:
							errorBodyText = Resources.BrowserErr_DataNotReceived;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CAN_NOT_CHANNEL_SELECT:
							errorBodyText = Resources.BrowserErr_CannotChangeChannel;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_CAN_NOT_TRANSMIT:
							errorBodyText = Resources.BrowserErr_CannotStartCommunication;
							break;
						case Pixela.PxDTVSDK.Event.BROWSER_ERROR.BERR_OPERATION:
							errorBodyText = Resources.BrowserErr_OperationFailed;
							break;
						default:
							errorBodyText = Resources.BrowserErr_Unknown;
							break;
					}
					// The message is the code as at least four uppercase hex digits, then a space,
					// then the text. For example, an error value of 42 gives "002A " followed by
					// the localized body.
					this.eventReceiver_.OnBrowserError(
						args.RecorderID,
						new DTVErrorEventArgs<Pixela.PxDTVSDK.Event.BROWSER_ERROR>()
					    {
					        ErrorCode = error,
					        Title = Resources.ErrTitle_BrowserError,
					        Message = string.Format("{0:X4} " + errorBodyText, (int)error)
					    }
					);
					break;
				}
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_CAS_ERROR:
                {
					// The CAS error case follows the browser-error pattern: unbox the code from
					// slot 0, map known codes to CasErr_ resources, and fall back to
					// CasErr_Unknown.
					Pixela.PxDTVSDK.Event.CAS_ERROR error = (Pixela.PxDTVSDK.Event.CAS_ERROR)((object[])args.Parameters)[0];
					string errorBodyText = error.ToString();
					switch (error)
					{
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_PASSWORD_NOT_MATCH:
							errorBodyText = Resources.CasErr_PasswordNotMatch;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_IC_CARD_NOT_INSERTED:
							errorBodyText = Resources.CasErr_IcCardNotInserted;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_IC_CARD_UNAVAILABLE:
							errorBodyText = Resources.CasErr_IcCardUnavailable;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_IC_CARD_NEEDED_CHANGE:
							errorBodyText = Resources.CasErr_IcCardNeededChange;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONTRACT_NO_KW_NONFREE:
							errorBodyText = Resources.CasErr_ContractNoKwNonFree;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONTRACT_NO_KW_FREE:
							errorBodyText = Resources.CasErr_ContractNoKwFree;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONTRACT_OUT:
							errorBodyText = Resources.CasErr_ContractOut;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONTRACT_EXPIRE:
							errorBodyText = Resources.CasErr_ContractExpire;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONTRACT_RESTRICTION:
							errorBodyText = Resources.CasErr_ContractRestriction;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_PPV_TERM_PROHIBISION:
							errorBodyText = Resources.CasErr_PpvTermProhibision;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_PPV_DATA_FULL:
							errorBodyText = Resources.CasErr_PpvDataFull;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CONNECTION_FAILURE:
							errorBodyText = Resources.CasErr_ConnectionFailure;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_IC_CARD_FAILURE:
							errorBodyText = Resources.CasErr_IcCardFailure;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_IC_CARD_INVALIDATION:
							errorBodyText = Resources.CasErr_IcCardInvalidation;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_CASYS_ID_NOT_MATCH:
							errorBodyText = Resources.CasErr_CaSystemIdNotMatch;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_NO_SUPPORT:
							errorBodyText = Resources.CasErr_ConditionalAccessNoSupport;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_RECORD_RESTRICTION:
							errorBodyText = Resources.CasErr_RecordRestriction;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_RECORD_RESTRICTION_NO_CONTRACT:
							errorBodyText = Resources.CasErr_RecordRestrictionNoContract;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_RESERVED_PPV_FAILURE:
							errorBodyText = Resources.CasErr_ReservedPpvFailure;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_PARENTAL_NO_SETTING:
							errorBodyText = Resources.CasErr_ParentalNoSetting;
							break;
						case Pixela.PxDTVSDK.Event.CAS_ERROR.CASERR_OUTPUT_RESTRICTION:
							errorBodyText = Resources.CasErr_OutputRestriction;
							break;
						default:
							errorBodyText = Resources.CasErr_Unknown;
							break;
					}
					// The message uses the same hex-code-then-text format, under the CAS error
					// title.
					this.eventReceiver_.OnCASError(
						args.RecorderID,
						new DTVErrorEventArgs<Pixela.PxDTVSDK.Event.CAS_ERROR>()
					    {
					        ErrorCode = error,
					        Title = Resources.ErrTitle_CasError,
					        Message = string.Format("{0:X4} " + errorBodyText, (int)error)
					    }
					);
					break;
                }
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_ARIB_ERROR:
                {
					// ARIB errors use the same pattern again, with AribErr_ resources and
					// AribErr_Unknown as the fallback.
					Pixela.PxDTVSDK.Event.ARIB_ERROR error = (Pixela.PxDTVSDK.Event.ARIB_ERROR)((object[])args.Parameters)[0];
					string errorBodyText = error.ToString();
					switch (error)
					{
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_NONBROADCASTING_TS_SERVICE:
							errorBodyText = Resources.AribErr_NonBroadcastingService;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_SIGNAL_REDUCTION:
							errorBodyText = Resources.AribErr_SignalLevelLow;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_SIGNAL_LOST:
							errorBodyText = Resources.AribErr_NoSignal;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_SLEEPING_TS_SERVICE:
							errorBodyText = Resources.AribErr_SleepingService;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_NOT_EXIST_SERVICE:
							errorBodyText = Resources.AribErr_ServiceNotExist;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_ANTENNA_POWER_SHORT:
							errorBodyText = Resources.AribErr_AntennaShort;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_PARTICIPATION_TS_SERVICE:
							errorBodyText = Resources.AribErr_ServiceNotSupported;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_CONSTRUCTION_COMMUNICATION_LINE:
							errorBodyText = Resources.AribErr_CommunicationLineFailure;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_CONSTRUCTION_BMLCONTENTS:
							errorBodyText = Resources.AribErr_BmlConstructionFailure;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_VERSION_BMLLIB:
							errorBodyText = Resources.AribErr_BmlVersionNotSupported;
							break;
						case Pixela.PxDTVSDK.Event.ARIB_ERROR.ERR_OPERATION_BMLCONTENTS:
							errorBodyText = Resources.AribErr_BmlExecutionFailure;
							break;
						default:
							errorBodyText = Resources.AribErr_Unknown;
							break;
					}
					// The receiver gets the raw SDK code in ErrorCode as well as the formatted
					// message, so it can branch on the code without parsing text.
					this.eventReceiver_.OnARIBSpecificError(
						args.RecorderID,
						new DTVErrorEventArgs<Pixela.PxDTVSDK.Event.ARIB_ERROR>()
					    {
					        ErrorCode = error,
					        Title = Resources.ErrTitle_ARIBSpecError,
					        Message = string.Format("{0:X4} " + errorBodyText, (int)error)
					    }
					);
					break;
                }
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_SYSTEM_SECURITY_ERROR:
					// No recorder ID and no parameters are passed for this event.
					this.eventReceiver_.OnSystemSecurityError();
					break;
				
				default:
                    Pixela.PxDTVSDK.Event.DTV_EVENT i = args.EventID;
                    // The log line names the event through the enum's ToString, which gives the
                    // member name, or the number when the value has no named member.
                    PSResourceLib.PSDebug.Log("*****************   unhandled DTV event  " + i.ToString());
				    // The full SDK args go to the receiver unchanged, so it can still react to
				    // events this switch does not handle, including the error-stop IDs.
				    this.eventReceiver_.OnUnhandledDTVEvent(args);
					break;
			}
		}

		#region IDTVEventProcessor メンバ

		/// <summary>
		/// Uses the same receiver-then-chain order as OnDTVEvent, for a state change that arrives
		/// through the interface rather than as an SDK event ID. The other interface members below
		/// follow the identical pattern.
		/// </summary>
		public void OnTvActiveStateChanged(uint recorderId, bool activate)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnTvActiveStateChanged(recorderId, activate);
			this.nextChain_.OnTvActiveStateChanged(recorderId, activate);
		}

		/// <summary>
		/// The mute flag and volume are passed unchanged, first to the receiver and then to the
		/// next element.
		/// </summary>
		public void OnVolumeChanged(bool mute, int volume)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnVolumeChanged(mute, volume);
			this.nextChain_.OnVolumeChanged(mute, volume);
		}

		public void OnLanguageChanged(LanguageData langData)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnLanguageChanged(langData);
			this.nextChain_.OnLanguageChanged(langData);
		}

		public void OnVideoChanged(TVVideoData vidData)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnVideoChanged(vidData);
			this.nextChain_.OnVideoChanged(vidData);
		}

		public void OnAudioChanged(TVAudioData audData)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnAudioChanged(audData);
			this.nextChain_.OnAudioChanged(audData);
		}

		public void OnChannelNotAssigned(int ch)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnChannelNotAssigned(ch);
			this.nextChain_.OnChannelNotAssigned(ch);
		}

		/// <summary>
		/// Neither the play state nor the rate is checked or altered before it reaches the receiver
		/// and the chain.
		/// </summary>
		public void OnPlayStateChanged(PlayState state, int rate)
		{
			if (this.eventReceiver_ != null)
				this.eventReceiver_.OnPlayStateChanged(state, rate);
			this.nextChain_.OnPlayStateChanged(state, rate);
		}

		#endregion IDTVEventProcessor メンバ

		#region ErrorStop Events

		/// <summary>
		/// Lists the eight SDK events treated as error stops. None of them has a case in
		/// onDTVEvent, so through OnDTVEvent they only reach OnUnhandledDTVEvent. This list must
		/// stay in step with the cases in GetErrorStopMessage.
		/// </summary>
		internal static bool IsErrorStopEvent(Pixela.PxDTVSDK.Event.DTV_EVENT ev)
		{
			switch (ev)
			{
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_COPP_STOP:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_SCMS_STOP:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_DXVA_INTERNAL_ERROR:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_LNB_POWER_SHORT:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_DISPLAY_MODE_CHANGED:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_REMOTE_DESKTOP:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_UAC_ELEVATION:
				case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_USER_SESSION_CHANGED:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Builds the error-stop arguments from args.EventID alone, pairing an ErrorStopReason with
		/// its title and message from Resources. Parameters is not read.
		/// </summary>
		internal static DTVErrorEventArgs<ErrorStopReason> GetErrorStopMessage(Pixela.PxDTVSDK.Event.DTVEventArgs args)
		{
            switch (args.EventID)
            {
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_COPP_STOP:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.COPPError,
				        Title = Resources.ErrTitle_COPPError,
				        Message = Resources.ErrMsg_COPPError
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_SCMS_STOP:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.SCMSError,
				        Title = Resources.ErrTitle_SCMSError,
				        Message = Resources.ErrMsg_SCMSError
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_DXVA_INTERNAL_ERROR:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.DXVAInternalError,
				        Title = Resources.ErrTitle_DXVAError,
				        Message = ""
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_LNB_POWER_SHORT:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.LNBPowerShort,
				        Title = Resources.ErrTitle_LNBPowerShort,
				        Message = Resources.ErrMsg_LNBPowerShort
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_DISPLAY_MODE_CHANGED:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.DisplayModeChanged,
				        Title = Resources.ErrTitle_DisplayModeChange,
				        Message = Resources.ErrMsg_DisplayModeChanged
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_REMOTE_DESKTOP:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.RemoteDesktop,
				        Title = Resources.ErrTitle_RemoteDesktop,
				        Message = Resources.ErrMsg_RemoteDesktop
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_UAC_ELEVATION:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.UACElevation,
				        Title = Resources.ErrTitle_UACElevation,
				        Message = Resources.ErrMsg_UACElevation
				    };
			    case Pixela.PxDTVSDK.Event.DTV_EVENT.DTV_EVT_USER_SESSION_CHANGED:
				    return new DTVErrorEventArgs<ErrorStopReason>() { 
				        ErrorCode = ErrorStopReason.UserSessionChanged,
				        Title = Resources.ErrTitle_UserSessionChanged,
				        Message = Resources.ErrMsg_UserSessionChanged
				    };
            }
            // Any event outside the eight cases above yields null, which is exactly when
            // IsErrorStopEvent returns false. Callers that check IsErrorStopEvent first therefore
            // always get a non-null result.
            return null;
		}

		#endregion ErrorStop Events
	}
}
