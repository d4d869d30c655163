/*
 * Acts as the client end of the cooperation service by opening a named-pipe channel factory to a
 * fixed local endpoint and passing each ICooperationService call unchanged to one channel proxy.
 * Calls are meant for the span between construction and Dispose, which closes the factory.
 */
using System;
using System.ServiceModel;
using daldenia.PSXDTV.CoopService ;

namespace daldenia.PSXDTV
{
	// 対TVビューア用 ... 呼び先（クライアント）
	class CooperationCall : IDisposable, ICooperationService  
	{
		private ChannelFactory<ICooperationService> factory ;
		private ICooperationService coopService_ ;
		internal CooperationCall()
		{
			NetNamedPipeBinding b = new NetNamedPipeBinding();
			b.TransferMode = TransferMode.Streamed; // mono's named pipe works only streamed
			factory = new ChannelFactory<ICooperationService>( b, "net.pipe://localhost/velromex/PureSpace/PSXDTV/coop" );
			factory.Open();
			coopService_ = factory.CreateChannel();
		}

		#region IDisposable メンバ

		public void Dispose()
		{
			try
			{
				// Closing a faulted factory throws, so that state is skipped, and any other
				// failure in Close is logged and swallowed so Dispose never throws.
				if ( factory != null &&
					factory.State != CommunicationState.Faulted )
				{
					factory.Close();
				}
			}
			catch ( Exception ex )
			{
				daldenia.Util.ErrorTrap.LogException( ex );
			}
		}

		#endregion

		#region ICooperationService メンバ

		public void StartupRequest( ViewType viewType, StartupOption wbd )
		{
			coopService_.StartupRequest( viewType, wbd );
		}

		public void Terminate( bool appTerminate, bool force )
		{
			coopService_.Terminate( appTerminate, force );
		}

		public EventData[] QueryLiveEvents()
		{
			return coopService_.QueryLiveEvents();
		}

		#endregion
	}

}
