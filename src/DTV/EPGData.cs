using System;
using System.Collections.Generic;
using Pixela.PxDTVSDK.Data;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// The programme guide of one broadcast for a time range: its services in the tuner's order,
	/// each with events covering the range, simulcasts linked.
	/// </summary>
	internal class EPGData
	{
		/// <summary>
		/// Groups the EPG entries by service; a service's remote-control number is its slot in
		/// remoteChMap plus one, or 0 when it has none.
		/// </summary>
		internal EPGData(PDBROADCAST bd, PDSERVICE_TYPE svcType, DateTime startTime, DateTime endTime, EPGInformation[] epgArr, ushort[] remoteChMap)
		{
			StartTime = startTime;
			EndTime = endTime;

			List<List<EPGInformation>> groups = new List<List<EPGInformation>>();
			if(epgArr != null) {
				foreach(EPGInformation ei in epgArr) {
					List<EPGInformation> g = groups.Find(l => l[0].ServiceID == ei.ServiceID);
					if(g == null) groups.Add(g = new List<EPGInformation>());
					g.Add(ei);
				}
			}

			Services = groups.ConvertAll<IServiceData>(g => new EPGServiceData(startTime, endTime, g,
				Array.IndexOf(remoteChMap, g[0].ServiceID) + 1, null, g[0].LogoBitmap)).ToArray();

			EPGEventRelationSolver solver = new EPGEventRelationSolver(Services);
			foreach(IServiceData svc in Services) {
				foreach(EPGEvent ev in svc.Events) ev.SolveRelation(solver);
			}
		}

		private EPGData(EPGData org, IServiceData[] services)
		{
			StartTime = org.StartTime;
			EndTime = org.EndTime;
			Services = services;
			OriginalEPGData = org;
		}

		internal IServiceData[] Services { get; private set; }
		internal DateTime StartTime { get; private set; }
		internal DateTime EndTime { get; private set; }

		/// <summary>
		/// The unfiltered guide this one was filtered from; null when this is not filtered.
		/// </summary>
		internal EPGData OriginalEPGData { get; private set; }
		internal bool IsFiltered { get { return OriginalEPGData != null; } }

		/// <summary>
		/// The guide with only the services that match; filtering a filtered guide starts again from
		/// its original.
		/// </summary>
		internal EPGData FilterService(Predicate<IServiceData> match)
		{
			EPGData org = OriginalEPGData ?? this;
			return new EPGData(org, Array.FindAll(org.Services, match));
		}
	}
}
