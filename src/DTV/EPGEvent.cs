/*
 * Wraps one program guide event for a service, built from EPGInformation data or as a placeholder
 * with only a start time and duration, and exposes its name, genres, copy-control state,
 * components and extended items. Events that describe the same broadcast on several services are
 * joined into a circular ring through relNextEvents_. SolveRelation looks up common-group shared
 * entries through a solver and calls addLink, which splices rings together. LinkCount, LinkIndex,
 * LinkEvents and IsLinkedEvent then walk that ring. An event whose link field is null stands alone
 * and counts as a ring of one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// 番組情報（IEitEventデータ）
	/// </summary>
	sealed class EPGEvent
	{
		IServiceData svcData_;
		/// <summary>
		/// Null for placeholder events built from a time range; every member that reads it checks
		/// for null first and falls back.
		/// </summary>
		EPGInformation eventData_;
		/// <summary>
		/// Next event in the ring of linked events, or null while unlinked; addLink keeps every
		/// chain of these a closed cycle that leads back to its start.
		/// </summary>
		EPGEvent relNextEvents_;

		/// <summary>
		/// 番組
		/// </summary>
		/// <param name="svcData">サービス</param>
		/// <param name="org">コピー元の番組</param>
		/// <remarks>EITなしの番組ブロックで使用</remarks>
		internal EPGEvent( IServiceData svcData, EPGEvent org )
		{
			if ( svcData == null || org == null )
			{
				throw new ArgumentNullException();
			}

			this.svcData_ = svcData;
			// The copy takes org's event data, times, name and genres but is attached to svcData,
			// and it starts unlinked because relNextEvents_ is not copied.
			this.eventData_ = org.eventData_;
			this.StartTime = org.StartTime;
			this.Duration = org.Duration;
			this.EventName = org.EventName;
			this.EventGenre = org.EventGenre;
			this.EventSubGenre = org.EventSubGenre;
		}

		/// <summary>
		/// 番組
		/// </summary>
		/// <param name="svcData">サービス</param>
		/// <param name="eventData">番組情報データ</param>
		internal EPGEvent( IServiceData svcData, EPGInformation eventData )
		{
			if ( svcData == null || eventData == null )
			{
				throw new ArgumentNullException();
			}

			this.svcData_ = svcData;
			this.eventData_ = eventData;

			this.StartTime = eventData.StartTime;
			this.Duration = eventData.Duration;
			// Name and genre come only from the first basic-info entry; with no entries EventName
			// stays null.
			if ( eventData.ProgramBasicInfos != null && eventData.ProgramBasicInfos.Length > 0 )
			{
				EPGInformation.ProgramBasicInfo info = eventData.ProgramBasicInfos[0];
				this.EventName = info.EventNameChar;
				// EventGenre stays 0xff unless the first content descriptor has at least one loop.
				this.EventGenre = 0xff;
				if ( info.Contents != null && info.Contents.Length > 0
					&& info.Contents[0].Loops != null && info.Contents[0].Loops.Length > 0 )
				{
					this.EventGenre = info.Contents[0].Loops[0].ContentLargeGenre;
					this.EventSubGenre = info.Contents[0].Loops[0].ContentMiddleGenre;
				}
			}
		}

		internal EPGEvent( IServiceData svcData, DateTime startTime, TimeSpan dur )
		{
			if ( svcData == null )
			{
				throw new ArgumentNullException();
			}

			this.svcData_ = svcData;
			// A placeholder without event data: EventName stays null, EventID reads 0xffff,
			// Description reads empty and no links can be resolved.
			this.eventData_ = null;

			this.StartTime = startTime;
			this.Duration = dur;
			this.EventGenre = 0xff;
			this.EventSubGenre = 0xff;
		}


		internal void SolveRelation( EPGEventRelationSolver solver )
		{
			// An event already in a ring is not resolved again, so repeated calls do nothing once
			// a link exists.
			if ( this.relNextEvents_ != null )
			{
				return;
			}

			if ( this.eventData_ != null && this.eventData_.ProgramBasicInfos != null )
			{
				foreach ( EPGInformation.ProgramBasicInfo bs in this.eventData_.ProgramBasicInfos )
				{
					if ( bs.SharedInfos == null ) continue;

					ushort svcid = this.svcData_.ServiceID;

					foreach ( EPGInformation.ProgramBasicInfo.SharedInformation sh in bs.SharedInfos )
					{
						// Only shared entries of the common event group type are followed.
						if ( sh.Loops == null || sh.GroupType != EVENT_GROUP_TYPE.EVENT_GROUP_TYPE_COMMON )
							continue;

						foreach ( EPGInformation.ProgramBasicInfo.SharedInformation.Loop lp in sh.Loops )
						{
							EPGEvent nev = solver.FindEvent( lp.ServiceId, lp.EventId );
							// A listed event is linked only if the solver finds it and it has
							// exactly the same start and duration; the break stops after the first
							// match within this shared entry, but later shared entries are still
							// checked.
							if ( nev == null || nev.StartTime != this.StartTime || nev.Duration != this.Duration )
								continue;

							this.addLink( nev );
							break;
						}

					}
				}
			}
		}

		/// <summary>
		/// Reports whether this event's common-group shared entries name ev by service ID and event
		/// ID; unlike SolveRelation it compares no times and leaves the ring untouched.
		/// </summary>
		internal bool IsSameEvent(EPGEvent ev)
		{
			if (this.eventData_ != null && this.eventData_.ProgramBasicInfos != null)
			{
				foreach (EPGInformation.ProgramBasicInfo bs in this.eventData_.ProgramBasicInfos)
				{
					if (bs.SharedInfos == null) continue;

					ushort svcid = this.svcData_.ServiceID;

					foreach (EPGInformation.ProgramBasicInfo.SharedInformation sh in bs.SharedInfos)
					{
						if (sh.Loops == null || sh.GroupType != EVENT_GROUP_TYPE.EVENT_GROUP_TYPE_COMMON)
							continue;

						foreach (EPGInformation.ProgramBasicInfo.SharedInformation.Loop lp in sh.Loops)
						{
							if (lp.ServiceId == ev.Service.ServiceID &&
								 lp.EventId == ev.EventID)
								return true;
						}

					}
				}
			}
			return false;
		}

		/// <summary>
		/// Merges ev's ring with this event's ring so the result is one closed cycle; a self-link,
		/// and an ev that is already in this ring, leave everything unchanged.
		/// </summary>
		void addLink( EPGEvent ev )
		{
			if ( object.ReferenceEquals( ev, this ) )
				return;

			if ( this.relNextEvents_ == null )
			{
				if ( ev.relNextEvents_ == null )
				{
					//お互いにフリー
					ev.relNextEvents_ = this;
					// Two unlinked events form a two-member ring pointing at each other.
					this.relNextEvents_ = ev;
				}
				else if ( !ev.IsLinkedEvent( this ) )
				{
					//this(フリー) -> ev -> ev.0
					this.relNextEvents_ = ev.relNextEvents_;
					// Inserts this right after ev, so ev's ring grows by one and stays closed.
					ev.relNextEvents_ = this;
				}
			}
			else if ( ev.relNextEvents_ == null )
			{
				if ( !this.IsLinkedEvent( ev ) )
				{
					//ev(フリー) -> this -> this.0
					ev.relNextEvents_ = this.relNextEvents_;
					this.relNextEvents_ = ev;
				}
			}
			else if ( !ev.IsLinkedEvent( this ) )
			{
				//this -> this.0
				//ev   -> ev.0
				//  ↓
				//this -> ev.0
				//ev -> this.0
				EPGEvent tmp = this.relNextEvents_;
				// Swapping the two next pointers joins two separate cycles into one: rings A->B->A
				// and C->D->C with this=A and ev=C become A->D->C->B->A. The guard above matters
				// because the same swap inside one ring would split it in two.
				this.relNextEvents_ = ev.relNextEvents_;
				ev.relNextEvents_ = tmp;
			}
		}

		/// <summary>
		/// Number of events in the ring including this one, 1 when unlinked; for
		/// this-&gt;x-&gt;y-&gt;this the walk counts 2 steps and returns 3. More than 100 steps
		/// throws ApplicationException.
		/// </summary>
		internal int LinkCount
		{
			get
			{
				int cnt = 0;
				if ( this.relNextEvents_ != null )
				{
					EPGEvent ev = this.relNextEvents_;
					while ( !object.ReferenceEquals( ev, this ) )
					{
						++cnt;
						ev = ev.relNextEvents_;
						if ( cnt > 100 )
						{
							//無限ループを防ぐ
							throw new System.ApplicationException();
						}
					}
				}
				return cnt + 1;
			}
		}

		/// <summary>
		/// Counts ring members whose service ID is lower than this event's, which is this event's
		/// position when the ring is ordered by service ID; with service IDs 101, 102 and 103 and
		/// this at 103 the result is 2, and an unlinked event gives 0.
		/// </summary>
		internal int LinkIndex
		{
			get
			{
				int cnt = 0;
				if ( this.relNextEvents_ != null )
				{
					ushort minimumSvcId = this.Service.ServiceID;
					EPGEvent ev = this.relNextEvents_;

					while ( !object.ReferenceEquals( ev, this ) )
					{
						if ( ev.Service.ServiceID < minimumSvcId )
						{
							++cnt;
						}

						ev = ev.relNextEvents_;
						if ( cnt > 100 )
						{
							//無限ループを防ぐ
							throw new System.ApplicationException();
						}
					}
				}
				return cnt;
			}
		}

		/// <summary>
		/// Returns the ring starting with this event and following relNextEvents_; the single and
		/// two-member cases are answered without the list walk.
		/// </summary>
		internal EPGEvent[] LinkEvents
		{
			get
			{
				if ( this.relNextEvents_ == null )
				{
					return new EPGEvent[] { this };
				}
				else if ( this.relNextEvents_.relNextEvents_ == this )
				{
					return new EPGEvent[] { this, this.relNextEvents_ };
				}

				List<EPGEvent> list = new List<EPGEvent>();
				EPGEvent ev = this.relNextEvents_;
				list.Add( this );
				while ( !object.ReferenceEquals( ev, this ) )
				{
					list.Add( ev );
					ev = ev.relNextEvents_;
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// Walks the ring once starting from this, so the result is true for this itself and for
		/// any member of the same ring; an unlinked event matches only itself.
		/// </summary>
		internal bool IsLinkedEvent( EPGEvent ev )
		{
			if ( this.relNextEvents_ == null )
			{
				return object.ReferenceEquals( ev, this );
			}

			EPGEvent tmp;
			tmp = this;
			do
			{
				if ( object.ReferenceEquals( tmp, ev ) )
				{
					return true;
				}
			} while ( !object.ReferenceEquals( tmp = tmp.relNextEvents_, this ) );

			return false;
		}


		#region プロパティ

		/// <summary>
		///	録画許可か録画のみ許可かを返す
		/// </summary>
		/// <returns>true: 録画許可  false: 録画禁止</returns>
		internal bool IsRecordingAllowed
		{
			get {
				// Returns false when event data or the basic-info array is absent.
				if(eventData_ != null && eventData_.ProgramBasicInfos != null && eventData_.ProgramBasicInfos.Length>0 && eventData_.ProgramBasicInfos[0].DigitalCopyControls != null && eventData_.ProgramBasicInfos[0].DigitalCopyControls.Length>0)
				{
					EPGInformation.ProgramBasicInfo.DigitalCopyControlDescriptor CopyControl = eventData_.ProgramBasicInfos[0].DigitalCopyControls[0];
					if( CopyControl.DigitalRecordingControlData == 0x00 ||	//録画許可
						 CopyControl.DigitalRecordingControlData == 0x02 ) {	//録画のみ許可
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// イベントID
		/// </summary>
		internal ushort EventID
		{
			get
			{
				if ( this.eventData_ == null )
				{
					return 0xffff;
				}
				return this.eventData_.EventID;
			}
		}

		/// <summary>
		/// サービス
		/// </summary>
		internal IServiceData Service
		{
			get
			{
				return this.svcData_;
			}
		}

		/// <summary>
		/// 番組情報が存在するか
		/// </summary>
		internal bool HasData
		{
			get
			{
				return this.eventData_ != null;
			}
		}

		/// <summary>
		/// 開始日時（ローカル日時、DateTimeKind.Unspecified）
		/// </summary>
		internal DateTime StartTime
		{
			get;
			private set;
		}

		/// <summary>
		/// 終了日時（ローカル日時、DateTimeKind.Unspecified）
		/// </summary>
		internal DateTime EndTime
		{
			// Computed on each read from StartTime and Duration; a 21:00 start with 54 minutes
			// gives 21:54.
			get
			{
				return this.StartTime + this.Duration;
			}
		}

		/// <summary>
		/// 番組長
		/// </summary>
		internal TimeSpan Duration
		{
			get;
			private set;
		}

		/// <summary>
		/// 番組名
		/// </summary>
		internal string EventName
		{
			get;
			private set;
		}

		/// <summary>
		/// 概要
		/// </summary>
		internal string Description
		{
			get
			{
				// Uses the text of the first basic-info entry only, and an empty string when there
				// is no data.
				if ( this.eventData_ != null && this.eventData_.ProgramBasicInfos != null && this.eventData_.ProgramBasicInfos.Length > 0 )
				{
					return this.eventData_.ProgramBasicInfos[0].TextChar;
				}
				return "";
			}
		}

		/// <summary>
		/// ジャンル（大分類）
		/// </summary>
		internal Byte EventGenre
		{
			get;
			private set;
		}

		/// <summary>
		/// ジャンル（中分類）
		/// </summary>
		internal Byte EventSubGenre
		{
			get;
			private set;
		}


		/// <summary>
		/// ジャンルデータを取得
		/// </summary>
		/// <returns></returns>
		internal GenreData[] GetGenres()
		{
			// Collects every large and middle genre pair across all basic-info and content
			// entries; returns null rather than an empty array when none are found, so callers
			// need a null check.
			if ( this.eventData_ != null && this.eventData_.ProgramBasicInfos != null )
			{
				List<GenreData> list = new List<GenreData>();
				foreach ( EPGInformation.ProgramBasicInfo bs in this.eventData_.ProgramBasicInfos )
				{
					if ( bs.Contents != null )
					{
						foreach ( EPGInformation.ProgramBasicInfo.ContentDescriptor cd in bs.Contents )
						{
							if ( cd.Loops != null )
							{
								foreach ( EPGInformation.ProgramBasicInfo.ContentDescriptor.Loop lp in cd.Loops )
								{
									list.Add( new GenreData( lp.ContentLargeGenre, lp.ContentMiddleGenre ) );
								}
							}
						}
					}
				}
				if ( list.Count > 0 )
				{
					return list.ToArray();
				}
			}
			return null;
		}

		/// <summary>
		/// ストリーム型を取得
		/// </summary>
		/// <returns></returns>
		internal Byte[] GetVideoStreamTypes()
		{
			// Lists the component type of every video component descriptor, narrowed to a byte;
			// the array is empty when there is no component data.
			List<Byte> list = new List<Byte>();
			if ( this.eventData_ != null && this.eventData_.ComponentInfo != null )
			{
				foreach ( EPGInformation.EpgComponentInfo info in this.eventData_.ComponentInfo )
				{
					if ( info.Components != null )
					{
						foreach ( EPGInformation.EpgComponentInfo.ComponentDescriptor cd in info.Components )
						{
							list.Add( (Byte)cd.ComponentType );
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// ストリーム型を取得
		/// </summary>
		/// <returns></returns>
		internal TVAudioType[] GetAudioStreamType()
		{
			// The same walk over audio component descriptors, with each type narrowed to a byte
			// and then cast to TVAudioType.
			List<TVAudioType> list = new List<TVAudioType>();
			if (this.eventData_ != null && this.eventData_.ComponentInfo != null)
			{
				foreach (EPGInformation.EpgComponentInfo info in this.eventData_.ComponentInfo)
				{
					if(info.AudioComponents!=null){
						foreach (EPGInformation.EpgComponentInfo.AudioComponentDescriptor cd in info.AudioComponents)
						{
							list.Add((TVAudioType)((Byte)cd.ComponentType));
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// 拡張データを参照
		/// </summary>
		/// <returns></returns>
		internal ExtendData[] GetExtendData()
		{
			// Flattens the items of all extended event descriptors into name and text pairs in
			// source order; the array is empty when none exist.
			List<ExtendData> list = new List<ExtendData>();
			if ( this.eventData_ != null && this.eventData_.ProgramBasicInfos != null )
			{
				foreach ( EPGInformation.ProgramBasicInfo info in this.eventData_.ProgramBasicInfos )
				{
					if ( info.ExtendedEvents != null )
					{
						foreach ( EPGInformation.ProgramBasicInfo.ExtendedEventDescriptor ed in info.ExtendedEvents )
						{
							if ( ed.Items != null )
							{
								foreach ( EPGInformation.ProgramBasicInfo.ExtendedEventDescriptor.Item it in ed.Items )
								{
									ExtendData dat;
									dat = new ExtendData();
									dat.Name = it.ItemDescriptionChar;
									dat.Text = it.ItemChar;
									list.Add( dat );
								}
							}
						}
					}
				}
			}
			return list.ToArray();
		}


		/// <summary>
		/// Item description and item text taken from one extended event descriptor item.
		/// </summary>
		internal struct ExtendData
		{
			public string Name;
			public string Text;
		}

		#endregion

	}
}
