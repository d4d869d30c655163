/*
 * Holds two raw genre bytes exactly as given to the constructor.
 */
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// 番組ジャンル
	/// </summary>
	struct GenreData
	{
		public byte Genre1;
		public byte Genre2;

		public GenreData( byte genre1, byte genre2 )
		{
			Genre1 = genre1;
			Genre2 = genre2;
		}
	}
}
