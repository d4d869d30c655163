using System;
using System.Collections.Generic;
using System.Drawing;
using Pixela.PxDTVSDK.Data;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// A live service with its programmes, built from the tuner's EPG entries: one entry is one
	/// programme and also carries the service's identity.
	/// </summary>
	internal class EPGServiceData : IServiceData
	{
		#region コンストラクタ		//=====================
		/// <summary>
		/// The service with the given programmes, sorted by start time; gaps between startTime and
		/// endTime are filled with empty blocks so the events cover the whole range. svc, when
		/// given, supplies the physical channel.
		/// </summary>
		internal EPGServiceData(DateTime startTime, DateTime endTime, List<EPGInformation> events, int rch, ServiceInfo svc, Bitmap logo)
		{
			EPGInformation ei0 = events[0];
			broadcast_ = (PDBROADCAST)ei0.Broadcast;
			serviceType_ = (PDSERVICE_TYPE)(byte)ei0.ServiceType;
			networkId_ = ei0.NetworkID;
			serviceId_ = ei0.ServiceID;
			serviceName_ = ei0.ServiceName;
			threeDigitNumber_ = new ThreeDigitNumber(ei0.ThreeDigitNumber, ei0.BranchNumber);
			remoteChannel_ = rch;
			logo_ = logo;
			if(svc != null) physicalChannel_ = svc.PhysicalChannel;

			events.Sort((a, b) => a.StartTime.CompareTo(b.StartTime));
			List<EPGEvent> list = new List<EPGEvent>();
			DateTime cur = startTime;
			foreach(EPGInformation ei in events) {
				if(ei.StartTime > cur) list.Add(new EPGEvent(this, cur, ei.StartTime - cur));
				EPGEvent ev = new EPGEvent(this, ei);
				list.Add(ev);
				if(ev.EndTime > cur) cur = ev.EndTime;
			}
			if(cur < endTime) list.Add(new EPGEvent(this, cur, endTime - cur));
			events_ = list.ToArray();
		}

		/// <summary>
		/// The service of one programme, with that programme as its only event.
		/// </summary>
		internal EPGServiceData(EPGInformation ev, int rch, Bitmap logo)
			: this(ev.StartTime, ev.StartTime + ev.Duration, new List<EPGInformation> { ev }, rch, null, logo)
		{
		}
		#endregion

		#region IServiceData メンバー	//=====================
		public PDBROADCAST Broadcast { get { return broadcast_; } }
		public PDSERVICE_TYPE ServiceType { get { return serviceType_; } }
		public ushort NetworkID { get { return networkId_; } }
		public ushort ServiceID { get { return serviceId_; } }
		public string ServiceName { get { return serviceName_; } }
		public ThreeDigitNumber ThreeDigitNumber { get { return threeDigitNumber_; } }
		public int RemoteChannelNumber { get { return remoteChannel_; } }
		public EPGEvent[] Events { get { return events_; } }
		public Bitmap LogoBitmap { get { return logo_; } }
		public int PysicalChannel { get { return physicalChannel_; } }
		#endregion

		#region プライベートデータ	//=====================
		private PDBROADCAST broadcast_;
		private PDSERVICE_TYPE serviceType_;
		private ushort networkId_;
		private ushort serviceId_;
		private string serviceName_;
		private ThreeDigitNumber threeDigitNumber_;
		private int remoteChannel_;
		private Bitmap logo_;
		private int physicalChannel_;
		private EPGEvent[] events_;
		#endregion
	}
}
