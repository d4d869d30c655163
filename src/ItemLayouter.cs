/*
 * Positions the named sub-controls of a layout resource inside a target rectangle. The constructor
 * records each sub-control by ID with its resource bounds, and Layout recomputes every entry's
 * bounds against a new rectangle. GetBounds then returns those results shifted by an offset, and
 * before Layout is called it returns the raw resource bounds.
 */
using System.Collections.Generic;
using System.Drawing;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV
{
	class ItemLayouter
	{
		Rectangle baseBounds_;
		Dictionary<string, LayoutData> layouts_ = new Dictionary<string, LayoutData>();

		public ItemLayouter( ResControl layout )
		{
			// Duplicate sub-control IDs make Dictionary.Add throw.
			foreach( ResControl sub in layout.GetSubControls() )
				this.layouts_.Add( sub.ID, new LayoutData { ResControl = sub, Bounds = sub.Bounds} );
		}

		public void Layout( Rectangle rec )
		{
			this.baseBounds_ = rec;
			// Bounds is assigned on the LayoutData object rather than on the dictionary, which is
			// what allows the change during this enumeration.
			foreach( KeyValuePair<string, LayoutData> pair in this.layouts_ )
				pair.Value.Bounds = this.layoutBounds( rec, pair.Value.ResControl.Bounds );
		}

		public ResControl GetResource(string n)
		{
			// An unknown name throws KeyNotFoundException, here and in GetBounds.
			return this.layouts_[n].ResControl;
		}

		public Rectangle GetBounds( string n, Point offset )
		{
			Rectangle r = this.layouts_[n].Bounds;
			r.Offset( offset );
			return r;
		}

		Rectangle layoutBounds( Rectangle baseRec, Rectangle bounds )
		{
			Rectangle nb;
			nb = new Rectangle();

			// A negative X anchors to the right edge: a base Right of 800 and X of -100 give 700;
			// Y works the same way against Bottom.
			if( bounds.X >= 0 )
			{
				nb.X = baseRec.X + bounds.X;
			}
			else
			{
				nb.X = baseRec.Right + bounds.X;
			}

			if( bounds.Y >= 0 )
			{
				nb.Y = baseRec.Y + bounds.Y;
			}
			else
			{
				nb.Y = baseRec.Bottom + bounds.Y;
			}

			if( bounds.Width >= 0 )
			{
				nb.Width = bounds.Width;
			}
			else
			{
				// Negative width stretches with the base: base Right 800, Width -10, Left 20 gives
				// 800 - 10 - 20 = 770.
				nb.Width = baseRec.Right + bounds.Width - nb.X;
			}

			if( bounds.Height >= 0 )
			{
				nb.Height = bounds.Height;
			}
			else
			{
				nb.Height = baseRec.Bottom + bounds.Height - nb.Y;
			}
			return nb;
		}

		class LayoutData
		{
			public ResControl ResControl;
			public Rectangle Bounds;
		}

	}
}
