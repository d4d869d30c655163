using System.Collections.Generic;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// Finds a programme of a guide by service and event ID, so that simulcast programmes can be
	/// linked (EPGEvent.SolveRelation).
	/// </summary>
	internal class EPGEventRelationSolver
	{
		private Dictionary<uint, EPGEvent> events_ = new Dictionary<uint, EPGEvent>();

		internal EPGEventRelationSolver(IServiceData[] services)
		{
			foreach(IServiceData svc in services) {
				foreach(EPGEvent ev in svc.Events) {
					// Empty blocks have no event ID and are not looked up.
					if(ev.HasData) events_[key(svc.ServiceID, ev.EventID)] = ev;
				}
			}
		}

		internal EPGEvent FindEvent(ushort serviceId, ushort eventId)
		{
			EPGEvent ev;
			return events_.TryGetValue(key(serviceId, eventId), out ev) ? ev : null;
		}

		private static uint key(ushort serviceId, ushort eventId)
		{
			return ((uint)serviceId << 16) | eventId;
		}
	}
}
