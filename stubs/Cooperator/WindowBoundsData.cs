// Replacement for the cooperation library's WindowBoundsData: the window bounds and maximized flag
// that the settings file saves and that the command line (/bounds, /maximize) or another process gives.
using System;
using System.Drawing;

namespace daldenia.PureSpace.Cooperator
{
	[Serializable]
	public struct WindowBoundsData
	{
		public Rectangle Bounds;
		public bool Maximized;

		/// <summary>
		/// True when neither bounds nor maximize were given.
		/// </summary>
		public bool IsEmpty
		{
			get { return Bounds.IsEmpty && !Maximized; }
		}
	}
}
