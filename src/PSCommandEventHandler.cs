using daldenia.PSResourceLib;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// PSCommand通知用
	/// </summary>
	internal delegate void PSCommandEventHandler(object sender, PSCommandEventArgs arg);
}
