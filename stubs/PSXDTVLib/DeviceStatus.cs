// Replacement for the tuner-support library's DeviceStatus: the state of the tuner device.
namespace daldenia.PSXDTVLib
{
	public enum DeviceStatus
	{
		Good,
		HasProblem,
		NotFound,
	}
}
