// Replacement for the tuner-support library's TunerDevice: looks for the tuner device, which here is
// the tuner SDK stand-in's.
namespace daldenia.PSXDTVLib
{
	public static class TunerDevice
	{
		public static DeviceStatus FindDevice()
		{
			return Pixela.PxDTVSDK.PxDeviceInfo.DevicePresent ? DeviceStatus.Good : DeviceStatus.NotFound;
		}
	}
}
