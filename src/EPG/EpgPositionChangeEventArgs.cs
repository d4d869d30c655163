using System;
using System.Drawing;

namespace daldenia.PSXDTV.EPG
{
	/// <summary>
	/// New scroll position of a guide header or of the guide grid, in unscaled pixels.
	/// </summary>
	internal class EpgPositionChangeEventArgs : EventArgs
	{
		public EpgPositionChangeEventArgs(Point pos)
		{
			X = pos.X;
			Y = pos.Y;
		}

		public int X { get; private set; }
		public int Y { get; private set; }
	}
}
