// How a StartupOption names the live channel. None (the default) names none.
namespace daldenia.PSXDTV.CoopService
{
	public enum ServiceSpecType
	{
		None,
		RemoteControlType,
		ThreeDigitNumberType,
		ServiceIDType,
	}
}
