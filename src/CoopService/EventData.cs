// A programme on air now, as QueryLiveEvents returns it.
using System;
using System.Runtime.Serialization;

namespace daldenia.PSXDTV.CoopService
{
	/// <summary>
	/// Only members marked DataMember are serialized into the reply sent to the calling process, so
	/// a new field needs the attribute to reach the caller.
	/// </summary>
	[DataContract]
	public class EventData
	{
		[DataMember] public ushort BranchNumber;
		[DataMember] public ushort ThreeDigitNumber;
		[DataMember] public ushort ServiceID;
		[DataMember] public string ServiceName;
		[DataMember] public DateTime StartTime;
		[DataMember] public DateTime EndTime;
		[DataMember] public string EventName;
		[DataMember] public string Description;
	}
}
