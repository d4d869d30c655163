// The one instance of the cooperation service that MainForm hosts; each call goes to the handler MainForm sets.
using System;
using System.ServiceModel;

namespace daldenia.PSXDTV.CoopService
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class CooperationService : ICooperationService
	{
		public Action<ViewType, StartupOption> OnStartupRequest;
		public Action<bool, bool> OnTerminateRequest;
		public Func<EventData[]> OnQueryLiveEvents;

		public void StartupRequest(ViewType viewType, StartupOption option)
		{
			OnStartupRequest(viewType, option);
		}

		public void Terminate(bool appTerminate, bool force)
		{
			OnTerminateRequest(appTerminate, force);
		}

		public EventData[] QueryLiveEvents()
		{
			return OnQueryLiveEvents();
		}
	}
}
