// The window bounds and live channel sent with a cooperation StartupRequest (also the /live option).
using System.Runtime.Serialization;
using daldenia.PureSpace.Cooperator;

namespace daldenia.PSXDTV.CoopService
{
	[DataContract]
	public struct StartupOption
	{
		[DataMember] public WindowBoundsData BoundsData;
		[DataMember] public ServiceSpecType ServiceSpecType;
		[DataMember] public ushort RemoteControlNumber;
		[DataMember] public ushort ThreeDigitNumber;
		[DataMember] public ushort BranchNumber;
		[DataMember] public ushort NetworkID;
		[DataMember] public ushort ServiceID;
	}
}
