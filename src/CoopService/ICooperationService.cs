// The service another process calls on the running viewer (host: MainForm, client: CooperationCall).
using System.ServiceModel;

namespace daldenia.PSXDTV.CoopService
{
	[ServiceContract]
	public interface ICooperationService
	{
		/// <summary>Opens a view, or a live channel, in the running viewer.</summary>
		[OperationContract]
		void StartupRequest(ViewType viewType, StartupOption option);

		/// <summary>Closes the window, or quits the viewer when appTerminate; force skips the prompt.</summary>
		[OperationContract]
		void Terminate(bool appTerminate, bool force);

		/// <summary>The programmes on air now, or null when there are none.</summary>
		[OperationContract]
		EventData[] QueryLiveEvents();
	}
}
