/*
 * Builds reservation records from reservation info objects. ReserveData copies broadcast, service,
 * start and end times, drive letter and repeat days from a ReservationInfo and keeps that object
 * for the IDs and the size estimate. UserReserveData adds service naming from an IServiceData and
 * the timer title. EventReserveData adds the service number, name and title from EPG data plus the
 * event flags, and is the only type here that sets IsEventReserve. Repeat days are stored in one
 * byte, with one bit per DayOfWeek.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pixela.PxDTVSDK.Data;

namespace daldenia.PSXDTV.DTV
{
	class ReserveData
	{
		/// <summary>
		/// Returned by ID and OriginalReserveID when the instance was built without a
		/// ReservationInfo.
		/// </summary>
		private const Int64 InvalidReserveId = 0;

		#region ctor

		protected ReserveData() { }
		protected ReserveData(ReservationInfo ri)
		{
			reserveInfo_ = ri;

			Broadcast = (PDBROADCAST)ri.Broadcast;
			ServiceID = ri.ServiceID;
			StartTime = ri.StartTime;
			EndTime = ri.EndTime;
			DriveLetter = ri.DriveLetter;

			// Rebuilds the whole repeat-day mask from the info's day list; see SetRepeatDays for
			// the bit layout.
			SetRepeatDays(ri.RepeatDays);
		}

		#endregion

		#region IsEventReserve

		public bool IsEventReserve { get; protected set; }

		#endregion

		#region ID

		public Int64 ID
		{
			get { return (reserveInfo_ == null) ? InvalidReserveId : reserveInfo_.ReservationID; }
		}

		#endregion

		#region OriginalReserveID

		public Int64 OriginalReserveID
		{
			get { return (reserveInfo_ == null) ? InvalidReserveId : reserveInfo_.OriginalReservationID; }
		}

		#endregion

		#region Broadcast

		public PDBROADCAST Broadcast;

		#endregion

		#region ServiceID

		public UInt16 ServiceID;

		#endregion

		#region ThreeDigitNumber

		public ThreeDigitNumber ThreeDigitNumber { get; protected set; }

		#endregion

		#region ServiceName

		public String ServiceName { get; protected set; }

		#endregion

		#region StartTime

		public DateTime StartTime;

		#endregion

		#region EndTime

		public DateTime EndTime;

		#endregion

		#region Title

		public string Title;

		#endregion

		#region DriveLetter

		public string DriveLetter;

		#endregion

		#region GetEstimatedFileSize

		/// <summary>
		/// Delegates to the stored ReservationInfo, so it needs an instance built with one; after
		/// the parameterless constructor reserveInfo_ is null.
		/// </summary>
		public Int64 GetEstimatedFileSize()
		{
			return reserveInfo_.GetEstimatedFileSize();
		}

		#endregion

		#region RepeatDayBits

		public byte RepeatDayBits
		{
			get { return repeatDays_; }
		}

		#endregion

		#region RepeatDays

		/// <summary>
		/// Decodes the mask Sunday first, with bit i mapping to (DayOfWeek)i, so mask 0x22 (bits 1
		/// and 5) yields Monday, Friday. A new array is built on each read.
		/// </summary>
		public DayOfWeek[] RepeatDays
		{
			get
			{
				List<DayOfWeek> list = new List<DayOfWeek>();
				for (int i = 0; i < 7; i++)
				{
					if ((repeatDays_ & (1 << i)) != 0) {
						list.Add((DayOfWeek)i);
					}
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// Starts from zero, so any day not listed is cleared, and a day listed twice sets the same
		/// bit once. For example, Monday(1) and Friday(5) give 0x02|0x20 = 0x22, and an empty array
		/// gives 0.
		/// </summary>
		public void SetRepeatDays(DayOfWeek[] dow)
		{
			byte repeatDays = 0;
			foreach (DayOfWeek d in dow)
			{
				repeatDays |= (byte)(1 << ((int)d));
			}
			repeatDays_ = repeatDays;
		}

		/// <summary>
		/// Changes one bit and keeps the others: true ORs the bit in, and false ANDs the mask with
		/// its complement.
		/// </summary>
		public void SetRepeatDay(DayOfWeek dow, bool bl)
		{
			if (bl)
			{
				repeatDays_ |= (byte)(1 << ((int)dow));
			}
			else
			{
				repeatDays_ &= (byte)~(1 << ((int)dow));
			}
		}
	
		#endregion

		private ReservationInfo reserveInfo_;
		private byte repeatDays_ = 0;
	}

	class UserReserveData : ReserveData
	{
		#region ctor

		public UserReserveData() { }
		/// <summary>
		/// Service fields come from svc when it is present; otherwise ThreeDigitNumber keeps its
		/// default.
		/// </summary>
		internal UserReserveData(TimerReservationInfo ri, IServiceData svc)
			: base(ri)
		{
			if (svc != null)
			{
				ThreeDigitNumber = svc.ThreeDigitNumber;
				ServiceName = svc.ServiceName;
			}
			else
			{
				ServiceName = "";	// 該当サービスが録画終了の可能性があるのでnullは設定しない
			}
			Title = ri.Title;
		}

		#endregion
	}

	class EventReserveData : ReserveData
	{
		#region ctor

		public EventReserveData() { }
		/// <summary>
		/// Title stays null when epgData is null or has no program entries, and only the first
		/// ProgramBasicInfo supplies it. ThreeDigitNumber is built from the EPG number together
		/// with its branch number.
		/// </summary>
		internal EventReserveData(EventReservationInfo ri, EPGInformation epgData)
			: base(ri)
		{
			if (epgData != null)
			{
				ThreeDigitNumber = new ThreeDigitNumber(epgData.ThreeDigitNumber, epgData.BranchNumber);
				ServiceName = epgData.ServiceName;
				if (epgData.ProgramBasicInfos != null && epgData.ProgramBasicInfos.Length > 0)
				{
					EPGInformation.ProgramBasicInfo pbi = epgData.ProgramBasicInfos[0];
					Title = pbi.EventNameChar;
				}
			}
			DelayFollowingIsEnabled = ri.DelayFollowingIsEnabled;
			EventID = ri.EventID;
			EventRelayIsEnabled = ri.EventRelayIsEnabled;
			IsEventReserve = true;
		}

		#endregion

		#region EventID

		internal UInt16 EventID { get; set; }

		#endregion

		#region DelayFollowingEnabled

		internal Boolean DelayFollowingIsEnabled { get; set; }

		#endregion

		#region EventRelayEnabled

		internal Boolean EventRelayIsEnabled { get; set; }

		#endregion
	}
}
