/*
 * Wraps one recording as the SDK's record object plus the IRecordInfo interface that acts on its
 * file. Most properties read straight through to the record. Duration, playability, copy count and
 * genre are derived from it. File size and the service view are computed once and cached.
 * Protection and copy counts go through IRecordInfo using the record's file path. GetVideoData and
 * GetAudioData look up components by tag and turn them into display data through TVLib.
 */
using System;
using System.Collections.Generic;

using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;

using daldenia.Util;



namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// 録画情報
	/// </summary>
	internal class RecordData
	{
		#region コンストラクタ	//=============
		/// <summary>
		/// Both arguments are required; if either is null, an ArgumentNullException is thrown.
		/// </summary>
		internal RecordData(IRecordInfo recordInfo, Pixela.PxDTVSDK.Data.RecordInfo ri)
		{
			if(recordInfo == null || ri == null)
				throw new ArgumentNullException();
			recordInfo_ = recordInfo;
			recordData_ = ri;
		}
		#endregion


		#region プロパティ		//=============
		internal PDBROADCAST Broadcast { get { return (PDBROADCAST)recordData_.Broadcast; } }
		internal ThreeDigitNumber ThreeDigitNumber {
			get { return new ThreeDigitNumber(recordData_.ThreeDigitNumber, recordData_.BranchNumber); }
		}
		internal bool IsWatched { get { return recordData_.HasWatched; } }
		internal bool IsProtected { get { return recordData_.Protection; } }
		internal void SetProtect(bool protect)
		{
			// The cached Protection flag changes only when the SDK call returns 0; otherwise the
			// old value stays.
			if(recordInfo_.ProtectRecordFile(recordData_.FilePath, protect) == 0) {
				recordData_.Protection = protect;
			}
		}

		internal CopyMode	CopyMode { get { return (CopyMode)recordData_.CopyMode; } }

		internal DateTime	StartTime { get { return recordData_.Starttime; } }
		internal DateTime	EndTime { get { return recordData_.Endtime; } }
		internal TimeSpan Duration {
			get {
				// With no stored duration, the start-to-end span is used, or zero if the end is
				// not after the start.
				if(recordData_.Duration <= 0) {
					if(recordData_.Endtime > recordData_.Starttime)
						return recordData_.Endtime - recordData_.Starttime;
					else
						return new TimeSpan(0);
				}
				else {
					TimeSpan t = recordData_.Endtime - recordData_.Starttime;
					TimeSpan t2 = TimeSpan.FromMilliseconds(recordData_.Duration);
					// The shorter of the wall-clock span and the stored duration wins: a span of
					// 30 min with a stored duration of 1,500,000 ms (25 min) gives 25 min.
					return (t < t2)? t: t2;
				}
			}
		}
		/// <summary>
		/// One second, the minimum Duration that Playable requires for backup records.
		/// </summary>
		static TimeSpan sec1_ = new TimeSpan(0, 0, 1);

		internal IServiceData	Service {
			get {
				// Created on first access and reused afterwards.
				if(svcData_ == null)
					svcData_ = new RecServiceData(recordData_);
				return svcData_;
			}
		}
		internal string Title		{ get { return recordData_.EventName; } }
		internal string Description	{ get { return recordData_.EventText; } }

		internal bool	Playable	{
			get {
				// && binds tighter than ||, so a COMPLETE record is always playable, while Backup
				// and BackupForbid records also need a Duration of at least one second.
				return recordData_.RecordStatus == RECORD_STATUS.COMPLETE ||
						(recordData_.RecordStatus == RECORD_STATUS.Backup ||
						recordData_.RecordStatus == RECORD_STATUS.BackupForbid) &&
						Duration >= sec1_;
			}
		}
		// 録画結果
		internal TvRecordResult	RecordResult { get { return (TvRecordResult)recordData_.RecordStatus; } }
		// 録画ステータスメッセージ
		internal string RecordStatusText {
			get {
				return TVLib.GetRecordingStatusMessage(recordData_.RecordStatusDescription);
			}
		}

		internal int GetCopyRemainCount()
        {
            try
            {
                // COPY_FREE and EPN report int.MaxValue, and any other mode reports 0.
                switch (recordData_.CopyMode)
                {
                    case Pixela.PxDTVSDK.Info.COPY_MODE.COPY_FREE:
                        return int.MaxValue;
                    
                    case Pixela.PxDTVSDK.Info.COPY_MODE.COPY_ONCE:
                        return -recordInfo_.GetCopyCount(recordData_.FilePath);

                    case Pixela.PxDTVSDK.Info.COPY_MODE.COPY_TEN:
                        // COPY_TEN counts down from 9: with 3 copies made, 6 remain.
                        return 9 - recordInfo_.GetCopyCount(recordData_.FilePath);

                    case Pixela.PxDTVSDK.Info.COPY_MODE.EPN:
                        return int.MaxValue;

                    default:
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // A failed copy-count query is logged and reported as 0 remaining.
                ErrorTrap.LogException(ex);
                return 0;
            }
        }
		internal byte EventGenre {
			get {
				// Returns the large genre of the first content entry, or 0xff when there are none.
				if(recordData_.classAttrContents != null && recordData_.classAttrContents.Length > 0)
					return recordData_.classAttrContents[0].ContentLargeGenre;
				else
					return 0xff;
			}
		}
		internal GenreData[] GetGenres()
		{
			// Each content entry becomes one GenreData, in order. Null is returned instead of an
			// empty array.
			if(recordData_.classAttrContents != null && recordData_.classAttrContents.Length > 0) {
				List<GenreData> list = new List<GenreData>();
				foreach(RecordInfo.ClassAttrContent cac in recordData_.classAttrContents) {
					list.Add(new GenreData(cac.ContentLargeGenre, cac.ContentMiddleGenre));
				}
				if(list.Count > 0)
					return list.ToArray();
			}
			return null;
		}
		// 予約IDは、録画データにも無いと困る
		internal long	ReservationID { get { return recordData_.ReservationID; } }
		#endregion

		#region 音声映像情報	//=============
		internal string FileName { get { return recordData_.FileName; } }
		internal string FilePath { get { return recordData_.FilePath; } }
		internal long FileSize {
			get {
				// -1 marks "not yet read". A file that cannot be read is cached as 0 and is not
				// retried.
				if(fileSize_ == -1) {
                    try
                    {
                        System.IO.FileInfo f = new System.IO.FileInfo(this.FilePath);
                        fileSize_ = f.Length;
                    }
                    catch
                    {
                        fileSize_ = 0;
                    }
                }
				return fileSize_;
			}
		}
		long fileSize_ = -1;

		internal TVVideoData GetVideoData(byte compTag)
		{
			// Returns data for the first component with the matching tag, or null if no component
			// matches.
			foreach(RecordInfo.VideoComponent vc in recordData_.videoComponents) {
				if(vc.VideoAttrComponentTag == compTag) {
					// A component of Reserve type yields null, not video data.
					if(vc.VideoAttrComponentType == VIDEO_COMPONENT_TYPE.Reserve) {
						return null;
					}
					else {
						TVVideoData vd = new TVVideoData();
						vd.VideoSize = TVLib.GetVideoSize((byte)vc.VideoAttrComponentType);
						vd.AspectRatio = TVLib.GetVideoAspectRatio((byte)vc.VideoAttrComponentType);
						if(vc.NodeOfVideo != null) {
							vd.VideoName = vc.NodeOfVideo;
						}
						else {
							// Without a name on the component, a name is built from the derived
							// size and aspect ratio.
							vd.VideoName = TVLib.GetVideoInfoString(vd.VideoSize, vd.AspectRatio);
						}
						return vd;
					}
				}
			}
			return null;
		}
		internal TVAudioData GetAudioData(byte compTag, DUAL_MONO dualMono)
		{
			foreach(RecordInfo.AudioComponent ac in recordData_.audioComponents) {
				if(ac.AudioAttrComponentTag == compTag) {
					TVAudioData ad = new TVAudioData();
					ad.AudioType = (TVAudioType)(byte)ac.AudioAttrComponentType;
					// Main-component and sampling-rate information are not taken from the record,
					// so they are always false and Reserve.
					ad.IsMainComponent = false;
					ad.IsMultiLanguage = ac.AudioAttrMulLin;
					ad.SamplingRate = TVAudioSamplingRate.Reserve;
					if(ac.NodeOfAudio != null) {
						ad.AudioName = ac.NodeOfAudio;
					}
					else {
						// Dual-mono audio names both languages according to the dualMono
						// selection; other types use only the first language.
						if(ac.AudioAttrComponentType == AUDIO_COMPONENT_TYPE.DUALMONO)
							ad.AudioName = TVLib.GetDualMonoLanguageStr(dualMono, ac.AudioAttrLang1, ac.AudioAttrLang2);
						else
							ad.AudioName = TVLib.GetLanguageStr(ac.AudioAttrLang1);
					}
					return ad;
				}
			}
			return null;
		}
		#endregion

		#region プライベートデータ	//====================
		private IRecordInfo	recordInfo_;
		private Pixela.PxDTVSDK.Data.RecordInfo	recordData_;
		private RecServiceData svcData_ = null;
		#endregion

	}
}
