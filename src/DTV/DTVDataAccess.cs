/*
 * Reads and changes recordings, reservations, programme-guide data, service lists and
 * remote-control channel assignments through a Pixela DTV SDK data-access object and a tuner
 * player. The constructor builds the data-access object from authentication bytes; most queries go
 * through it, while reserving, cancelling, channel lists and remote assignments go through the
 * tuner player. Service lists are cached per broadcast and service type: GetServiceList fills the
 * cache on a miss, ServiceInfoUpdated replaces single entries in it, and ClearServiceList drops
 * entries. Reserve and CancelReserve raise ReserveChanged only after the SDK call succeeds, and
 * Dispose releases the data-access object.
 */
namespace daldenia.PSXDTV.DTV {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Drawing;
	using Pixela.PxDTVSDK.Info;
	using Pixela.PxDTVSDK.Data;
	using Pixela.PxDTVSDK.Event;
	using Pixela.PxDTVSDK.Interface;
	using daldenia.PSResourceLib;
	using daldenia.Util;

	/// <summary>
	/// DTV関連情報取得
	/// </summary>
	internal sealed class DTVDataAccess : IDisposable {
		/// <summary>
		/// Only used by the IsRecording overloads, to walk every recorder's live player.
		/// </summary>
		private TunerManager tunerManager_;
		private ITunerPlayer tunerPlayer_;
		/// <summary>
		/// Created once in the constructor from the authentication data; Dispose releases it.
		/// </summary>
		private Pixela.PxDTVSDK.Info.PxDataAccess dataAccess_;

		/// <summary>
		/// One cache entry: the service array built for one broadcast and service type pair.
		/// </summary>
		private class ServiceDataHolder {
			public PDBROADCAST Broadcast;
			public PDSERVICE_TYPE ServiceType;
			public IServiceData[] ServiceData;
		}
		/// <summary>
		/// Lookups scan this list in order and return the first entry whose broadcast and service
		/// type match.
		/// </summary>
		private List<ServiceDataHolder> serviceData_ = new List<ServiceDataHolder>();

		/// <summary>
		/// DTV. 
		/// </summary>
		internal DTVDataAccess(TunerManager tunerManager, ITunerPlayer tp) {
			this.tunerManager_ = tunerManager;
			tunerPlayer_ = tp;

			// EPGAccess取得
			byte[] a = DTVAuthentication.GetAuthenticationData();
			dataAccess_ = new Pixela.PxDTVSDK.Info.PxDataAccess(a);
		}

		#region IDisposable メンバ

		public void Dispose() {
			if(dataAccess_ != null) {
				PSDebug.Log("DTVDataAccess::Dispose");
				dataAccess_.Dispose();
			}
		}

		#endregion

		#region 録画リスト
		/// <summary>
		/// The list comes back sorted by recording date, and each RecordData is built with the same
		/// IRecordInfo that produced its entry.
		/// </summary>
		internal RecordData[] GetRecordList() {
			IRecordInfo ri = dataAccess_.GetIRecordInfo();
			List<RecordData> l = new List<RecordData>();

			PSDebug.Log("GetRecordList>");
			RecordInfo[] rec = ri.GetRecordList(Pixela.PxDTVSDK.Info.SORT.RECORDING_DATE);
			PSDebug.Log("< GetRecordList");

			foreach(RecordInfo ri2 in rec) {
				l.Add(new RecordData(ri, ri2));
			}
			return l.ToArray();
		}

		/// <summary>
		/// Returns null when the SDK has no record for that file name.
		/// </summary>
		internal RecordData GetRecordData(string fileName) {
			IRecordInfo ri = dataAccess_.GetIRecordInfo();
			RecordInfo ri2 = ri.GetRecordInfo(fileName);
			if(ri2 != null) {
				return new RecordData(ri, ri2);
			}
			return null;
		}

		internal void DeleteRecord(RecordData rec) {
			PSDebug.Log("DTVDataAccess::DeleteRecord  {0}", rec.FilePath);
			IRecordInfo ri = dataAccess_.GetIRecordInfo();

			// A result of -1 throws before the thumbnail and resume point are removed, so a failed
			// delete leaves both in place.
			if(ri.DeleteRecordFile(rec.FilePath) == -1)
				throw new DTVException(Properties.Resources.RecordDelete_UnexpectedFailed);

			ThumbnailCache.DeleteImage(rec);
			PDSetting.ResumeData.DeleteResumePoint(rec.FilePath);
		}


		/// <summary>
		/// True only when now lies in [StartTime, EndTime) and some recorder is in Reserve mode on
		/// the same broadcast and service. With a 20:00–21:00 reservation, 20:59 can match but
		/// 21:00 cannot. A missing reservation throws inside the try, so it is logged and gives
		/// false like any other exception.
		/// </summary>
		internal bool IsRecording(long reserveId) {
			try {
				IReservation rr = tunerPlayer_.GetIReservation();
				ReservationInfo ri = tunerPlayer_.GetIReservationInfo().GetReservationInfo(reserveId);
				if(ri == null) throw new DTVReserveErrorException(false, Properties.Resources.Reserve_NotFound);

				DateTime now = DateTime.Now;
				if(ri.StartTime <= now && now < ri.EndTime) {
					// now recording?
					for(uint i = 0; i < tunerManager_.NumRecorder; i++) {
						TVLivePlayer player = tunerManager_.GetTVLivePlayer(i, false);
						if( player.RecordingMode == RecordingMode.Reserve && 
							(BROADCAST)player.LastBroadcast == ri.Broadcast && 
							player.LastService == ri.ServiceID) {
							return true;
						}
					}
				}
			} catch(Exception e) {
				ErrorTrap.LogException(e);
			}
			return false;
		}

		/// <summary>
		/// Matches any recorder whose mode is not None and whose last record has the same file
		/// path, compared case-insensitively; exceptions are logged and give false.
		/// </summary>
		internal bool IsRecording(RecordData rd) {
			try {
				for(uint i = 0; i < tunerManager_.NumRecorder; i++) {
					TVLivePlayer player = tunerManager_.GetTVLivePlayer(i, false);
					if( player.RecordingMode != RecordingMode.None && player.LastRecordData != null &&
						string.Compare(player.LastRecordData.FilePath, rd.FilePath, true) == 0) {
							return true;
					}
				}
			} catch(Exception e) {
				ErrorTrap.LogException(e);
			}
			return false;
		}
		#endregion

		#region 予約リスト


		internal int GetReserveCount() {
			IReservationInfo ri = dataAccess_.GetIReservationInfo();
			return ri.GetNumOfReservation();
		}

		/// <summary>
		/// Reservations come back ordered by reservation time. Event reservations are paired with
		/// their first programme-guide entry, or null if there is none. All other reservations are
		/// cast to TimerReservationInfo and paired with the matching TV service, or null if there
		/// is no match.
		/// </summary>
		internal ReserveData[] GetReserveList() {
			IReservationInfo ri = dataAccess_.GetIReservationInfo();
			IEPG epg = dataAccess_.GetIEPG();

			List<ReserveData> l = new List<ReserveData>();

			ReservationInfo[] ai = ri.GetReservationList(SORT.RESERVATION_TIME);
			foreach(ReservationInfo rii in ai) {
  				if(rii is EventReservationInfo) {
					EventReservationInfo eri = (EventReservationInfo)rii;
					EPGInformation[] ei2 = epg.GetEPGData(eri.Broadcast, eri.ServiceID, eri.EventID, LOGO_SIZE.LANDSCAPE_2);
					l.Add(new EventReserveData(eri, ei2.Length > 0 ? ei2[0] : null));

				} else {
					IServiceData svc = null;
					TimerReservationInfo tri = (TimerReservationInfo)rii;
					// The TV service list is used for every timer reservation, and this call fills
					// the cache for that broadcast if it is not yet cached.
					foreach(IServiceData s in GetServiceList((PDBROADCAST)tri.Broadcast, PDSERVICE_TYPE.TV)) {
						if((BROADCAST)s.Broadcast == tri.Broadcast && s.ServiceID == tri.ServiceID) {
							svc = s;
							break;
						}
					}
					l.Add(new UserReserveData(tri, svc));
				}
			}
			return l.ToArray();
		}

		/// <summary>
		/// Builds a single reservation the same way GetReserveList builds each item.
		/// </summary>
		internal ReserveData GetReserveData(long reserveId) {
			IReservationInfo ri = dataAccess_.GetIReservationInfo();
			ReservationInfo rii = ri.GetReservationInfo(reserveId);

			if(rii is EventReservationInfo) {
				IEPG epg = dataAccess_.GetIEPG();
				EventReservationInfo eri = (EventReservationInfo)rii;
				EPGInformation[] ei2 = epg.GetEPGData(eri.Broadcast, eri.ServiceID, eri.EventID, LOGO_SIZE.LANDSCAPE_2);
				return new EventReserveData(eri, ei2.Length > 0 ? ei2[0] : null);
			} else {
				IServiceData svc = null;
				TimerReservationInfo tri = (TimerReservationInfo)rii;

				IServiceData[] svcArr = GetServiceList((PDBROADCAST)tri.Broadcast, PDSERVICE_TYPE.TV);
				foreach(IServiceData s in svcArr) {
					if((BROADCAST)s.Broadcast == tri.Broadcast && s.ServiceID == tri.ServiceID) {
						svc = s;
						break;
					}
				}
				return new UserReserveData(tri, svc);
			}
		}


		/// <summary>
		/// Copies the user-entered channel, time window, title and drive into a timer reservation,
		/// and adds each repeat day before submitting.
		/// </summary>
		internal long Reserve(UserReserveData urd) {
			TimerReservationInfo tri = new Pixela.PxDTVSDK.Data.TimerReservationInfo();
			tri.RecorderID = uint.MaxValue;
			tri.Broadcast = (BROADCAST)urd.Broadcast;
			tri.ServiceID = urd.ServiceID;
			tri.StartTime = urd.StartTime;
			tri.EndTime = urd.EndTime;
			tri.Title = urd.Title;
			tri.DriveLetter = urd.DriveLetter;
			tri.RecorderID = uint.MaxValue;

			foreach(DayOfWeek dow in urd.RepeatDays) {
				tri.AddDayOfWeek(dow);
			}
			return reserve(tri);
		}



		/// <summary>
		/// Only the event identity and options are copied; no start or end time is set here.
		/// </summary>
		internal long Reserve(EventReserveData erd) {
			EventReservationInfo eri = new EventReservationInfo();
			eri.Broadcast = (BROADCAST)erd.Broadcast;
			eri.ServiceID = erd.ServiceID;
			eri.EventID = erd.EventID;
			eri.EventRelayIsEnabled = erd.EventRelayIsEnabled;
			eri.DelayFollowingIsEnabled = erd.DelayFollowingIsEnabled;
			eri.DriveLetter = erd.DriveLetter;
			eri.RecorderID = uint.MaxValue;
			
			foreach(DayOfWeek dow in erd.RepeatDays) {
				eri.AddDayOfWeek(dow);
			}
			return reserve(eri);
		}


		/// <summary>
		/// Exceptions thrown by the SDK are rethrown as DTVReserveErrorException with flag true and
		/// the original message. A non-SUCCESS code is thrown with that code. ReserveChanged fires
		/// only when the call succeeds.
		/// </summary>
		private long reserve(ReservationInfo ri) {
			RESERVATION_ERROR err;
			long r;

			try {
				PSDebug.Log("DTVDataAccess::reserve  sid={0}  time={1}～{2}",ri.ServiceID, ri.StartTime, ri.EndTime);

				err = tunerPlayer_.GetIReservation().Reserve(ri, out r);
			} catch(Exception e) {
				throw new DTVReserveErrorException(true, e.Message);
			}

			if(err != RESERVATION_ERROR.SUCCESS) throw new DTVReserveErrorException(err);

			PSDebug.Log("    reserveId ={0}",r);
			reserveChanged();
			return r;
		}



		/// <summary>
		/// An unknown ID throws with flag false; a non-zero Cancel result throws with flag true.
		/// Either way, ReserveChanged is not raised.
		/// </summary>
		internal void CancelReserve(long reserveId) {
			PSDebug.Log("DTVDataAccess::CancelReserve  reserveId={0}", reserveId);
			tunerPlayer_.GetIReservation();

			ReservationInfo ri = tunerPlayer_.GetIReservationInfo().GetReservationInfo(reserveId);
			if(ri == null) throw new DTVReserveErrorException(false, daldenia.PSXDTV.Properties.Resources.Reserve_NotFound);

			if(tunerPlayer_.GetIReservation().Cancel(ri) != 0) 
				throw new DTVReserveErrorException(true, daldenia.PSXDTV.Properties.Resources.Reserve_CancelFailed);

			reserveChanged();
		}

		/// <summary>
		/// The null check covers the case where nothing has subscribed.
		/// </summary>
		private void reserveChanged() {
			if(ReserveChanged != null) ReserveChanged(this, EventArgs.Empty);
		}

		public event EventHandler<EventArgs> ReserveChanged;
		#endregion

		#region 番組表
		/// <summary>
		/// Fetches every programme for the broadcast and service type in the range, with
		/// LANDSCAPE_2 logos, and bundles them with that broadcast's remote-channel map.
		/// </summary>
		internal EPGData GetEPGData(PDBROADCAST bd, PDSERVICE_TYPE svcType, DateTime startTime, DateTime endTime) {
			PSDebug.Log("DTVDataAccess::GetEPGData  broadcast={0}  svc={1}  range={2}～{3}",bd,svcType,startTime, endTime);

			IEPG epgAccess = dataAccess_.GetIEPG();
			EPGInformation[] epgArr = epgAccess.GetEPGData((BROADCAST)bd, (SERVICE_TYPE)svcType, startTime, endTime, LOGO_SIZE.LANDSCAPE_2);

			return new EPGData(bd, svcType, startTime, endTime, epgArr, GetRemoteChannelMap(bd));
		}


		internal string[] GetGenreList(PDBROADCAST bd) {
			IEPG epg = dataAccess_.GetIEPG();
			return epg.GetLargeGenreList((BROADCAST)bd);
		}


		/// <summary>
		/// Returns an empty string when the list is null or the index is past its end, whereas
		/// GetSubGenreName returns null in the same cases.
		/// </summary>
		internal string GetGenreName(PDBROADCAST bd, byte genre) {
			string[] gr = GetGenreList(bd);
			if(gr == null || genre >= gr.Length) return "";
			return gr[genre];
		}


		internal string GetSubGenreName(PDBROADCAST bd, byte genre1, byte genre2) {
			IEPG epg = dataAccess_.GetIEPG();
			string[] gr = epg.GetMiddleGenreList((BROADCAST)bd, genre1);
			if(gr != null && genre2 < gr.Length) return gr[genre2];
			return null;
		}
		#endregion

		#region サービスリスト
		/// <summary>
		/// サービスリストをクリアする
		/// </summary>
		internal void ClearServiceList(PDBROADCAST bd) {
			PSDebug.Log("DTVDataAccess::ClearServiceList  broadcast={0}",bd);

			// Only terrestrial (TD) entries are removed; calls for CS or BS leave the cache
			// unchanged.
			if(bd == PDBROADCAST.TD) serviceData_.RemoveAll(sdh => sdh.Broadcast == bd);
		}

		/// <summary>
		/// Rebuilds one cached service entry in place from the current service info, the programme
		/// on air now and a logo. Nothing happens if that broadcast and type are not cached, or if
		/// the service ID is not in the cached array. Enumerable.First throws when the fresh SDK
		/// lists lack the service, and that exception reaches the caller.
		/// </summary>
		internal void ServiceInfoUpdated(PDBROADCAST bd, PDSERVICE_TYPE svcType, ushort svcId) {
			BROADCAST broadcast = (BROADCAST)bd;
			SERVICE_TYPE serviceType = (SERVICE_TYPE)svcType;

			ServiceDataHolder sdh = serviceData_.Find(s => s.Broadcast == bd && s.ServiceType == svcType);
			if(sdh != null) {
				int i = Array.FindIndex(sdh.ServiceData, sd => sd.ServiceID == svcId);

				if(i != -1) {
					IServiceData svcDat = sdh.ServiceData[i];

					if(svcDat.ServiceID == svcId) {
						IEPG epgAccess = dataAccess_.GetIEPG();

						DateTime now = DateTime.Now;
						ServiceInfo[] svcArr = tunerPlayer_.GetIChannel().GetServiceList(broadcast);
						EPGInformation[] epgArr = epgAccess.GetEPGData(broadcast, serviceType, now, now, LOGO_SIZE.SEASONAL_1);
						int rch = GetRemoteChannel(bd, svcId);

						ServiceInfo svc =			svcArr.First(s => s.ServiceID == svcId);
						EPGInformation epgEvent =	epgArr.First(e => e.ServiceType == serviceType && e.ServiceID == svcId);

						List<EPGInformation> epgList = new List<EPGInformation>();
						epgList.Add(epgEvent);
						
						// Uses the EPG entry's own logo when present; otherwise searches the other
						// logo sizes.
						Bitmap logo = epgEvent.LogoBitmap ?? findServiceLogos(epgAccess, broadcast, svcId);
						sdh.ServiceData[i] = new EPGServiceData(now, now, epgList, rch, svc, logo);
					}
				}
			}
		}

		/// <summary>
		/// A cache hit returns the cached array itself. On a miss, the list is built from the
		/// programmes airing now (start and end both set to now), one entry per distinct service
		/// ID. The array returned on a miss is a separate copy from the one cached, so later
		/// ServiceInfoUpdated changes do not reach it.
		/// </summary>
		internal IServiceData[] GetServiceList(PDBROADCAST bd, PDSERVICE_TYPE svcType) {
			PSDebug.Log("DTVDataAccess::GetServiceList  broadcast={0}  svc={1}",bd,svcType);

			switch(bd) {
				case PDBROADCAST.TD:
				case PDBROADCAST.CS:
				case PDBROADCAST.BS:
					// cache
					foreach(ServiceDataHolder s in serviceData_) if(s.Broadcast == bd && s.ServiceType == svcType) return s.ServiceData;

					BROADCAST broadcast = (BROADCAST)bd;
					IEPG epgAccess = dataAccess_.GetIEPG();
					List<IServiceData> services = new List<IServiceData>();

					DateTime now = DateTime.Now;
					ServiceInfo[] svcArr = tunerPlayer_.GetIChannel().GetServiceList(broadcast);
					EPGInformation[] epgArr = epgAccess.GetEPGData(broadcast, (SERVICE_TYPE)svcType, now, now, LOGO_SIZE.SEASONAL_1);
					ushort[] rchArr = GetRemoteChannelMap(bd);

					foreach(EPGInformation epg in epgArr) {
						if((PDSERVICE_TYPE)epg.ServiceType == svcType) {
							// If several programmes share a service ID, the first one in epgArr
							// wins.
							if(services.Find(svc => svc.ServiceID == epg.ServiceID) == null) {
								int rch = getRemoteChannel(rchArr, epg.ServiceID);
								ServiceInfo svc = svcArr.First(si => si.ServiceType == epg.ServiceType && si.ServiceID == epg.ServiceID);
								List<EPGInformation> epgList = new List<EPGInformation>();
								epgList.Add(epg);
								 
								Bitmap logo = epg.LogoBitmap ?? findServiceLogos(epgAccess, broadcast, epg.ServiceID);
								services.Add(new EPGServiceData(now, now, epgList, rch, svc, logo));
							}
						}
					}

					serviceData_.Add(new ServiceDataHolder { Broadcast=bd, ServiceType=svcType, ServiceData=services.ToArray() });
					return services.ToArray();
			}
			// Any broadcast other than TD, CS or BS falls through to this exception.
			throw new ArgumentException();
		}


		public Bitmap GetServiceLogo(PDBROADCAST bd, ushort svcId) {
			return findServiceLogos(dataAccess_.GetIEPG(), (BROADCAST)bd, svcId);
		}

		/// <summary>
		/// Tries each size in the listed order and returns the first non-null bitmap. An exception
		/// for one size is logged and the next size is tried. Returns null if every size fails.
		/// </summary>
		private Bitmap findServiceLogos(IEPG epgAccess, BROADCAST broadcast, ushort svcId) {
			LOGO_SIZE[] logoSize = new LOGO_SIZE[] {
				LOGO_SIZE.LANDSCAPE_3,
				LOGO_SIZE.LANDSCAPE_2,
				LOGO_SIZE.SEASONAL_3,
				LOGO_SIZE.SEASONAL_2,
				LOGO_SIZE.SEASONAL_STRAIGHT,
				LOGO_SIZE.SEASONAL_1,
			};

			foreach(LOGO_SIZE ls in logoSize) {
				try {
					Bitmap bitmap;
					if((bitmap = epgAccess.GetLogoBitmap(broadcast, svcId, ls)) != null) return bitmap;
				} catch(Exception e) {
					ErrorTrap.LogException(e);
				}
			}
			return null;
		}
		#endregion

		#region リモコン番号
		internal ushort GetRemoteChannel(PDBROADCAST bd, ushort svcId) {
			ushort[] svcArr = GetRemoteChannelMap(bd);
			return getRemoteChannel(svcArr, svcId);
		}

		/// <summary>
		/// Slot index i maps to remote button i+1; for example, svcArr[2] == svcId gives 3. The
		/// scan always reads 12 slots, so the array needs at least 12 entries, and 0 means the
		/// service has no button.
		/// </summary>
		private ushort getRemoteChannel(ushort[] svcArr, ushort svcId) {
			for(int i = 0; i < 12; i++) {
				if(svcArr[i] == svcId) {
					return (ushort)(i+1);
				}
			}
			return 0;
		}

		/// <summary>
		/// If the broadcast is not TD, CS or BS, or the environment query throws, this returns 12
		/// slots of 0xFFFF. With that fallback, getRemoteChannel returns 0 for every service ID
		/// except 0xFFFF.
		/// </summary>
		internal ushort[] GetRemoteChannelMap(PDBROADCAST bd) {
			try {
				switch(bd) {
					case PDBROADCAST.TD:
						return tunerPlayer_.GetIEnvironment().RemoteControlAssignmentTD;
					case PDBROADCAST.CS:
						return tunerPlayer_.GetIEnvironment().RemoteControlAssignmentCS;
					case PDBROADCAST.BS:
						return tunerPlayer_.GetIEnvironment().RemoteControlAssignmentBS;
				}
			} catch(Exception e) {
				ErrorTrap.LogException(e);
			}
			ushort[] a = new ushort[12];
			for(int i=0; i<12; i++) a[i]=0xFFFF;
			return a;
		}
		#endregion
	}
}
