/*
 * Kinds of TV information; as a Flags enum, values combine with bitwise OR.
 */
using System;
using System.Windows.Forms;

using daldenia.Util;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	#region extern type classes	//===============================
	[Flags]
	internal enum TVInfo
	{
		CurrentProgram	= 0x0001,
		Volume			= 0x0002,
		Audio			= 0x0004,
		Language		= 0x0008,
	}
	#endregion
}
