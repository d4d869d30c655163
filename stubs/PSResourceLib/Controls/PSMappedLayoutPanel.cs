// Replacement for the UI library's PSMappedLayoutPanel: InnerMapOffset frames an inner area that
// the Fill child takes; Top/Bottom/Left/Right children fill the offset band on that side, along
// the inner area, less their alignment margin. Other children keep their bounds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public enum ControlAlignment
	{
		None,
		Fill,
		Top,
		Bottom,
		Left,
		Right,
	}

	public class PSMappedLayoutPanel : PSControl
	{
		private Padding offset_;
		private Dictionary<Control, ControlAlignment> positions_ = new Dictionary<Control, ControlAlignment>();
		private Dictionary<Control, Padding> margins_ = new Dictionary<Control, Padding>();

		public PSMappedLayoutPanel()
		{
			Selectable = false;
		}

		public Padding InnerMapOffset
		{
			get { return offset_; }
			set
			{
				offset_ = value;
				PerformLayout();
			}
		}

		public void SetTablePosition(Control c, ControlAlignment align)
		{
			positions_[c] = align;
			PerformLayout();
		}

		public void SetAlignmentMargin(Control c, Padding margin)
		{
			margins_[c] = margin;
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			Size s = ClientSize;
			Rectangle inner = new Rectangle(offset_.Left, offset_.Top, Math.Max(0, s.Width - offset_.Horizontal), Math.Max(0, s.Height - offset_.Vertical));
			foreach (Control c in Controls)
			{
				ControlAlignment a;
				if (!positions_.TryGetValue(c, out a))
					continue;
				Rectangle r;
				switch (a)
				{
					case ControlAlignment.Fill: r = inner; break;
					case ControlAlignment.Top: r = new Rectangle(inner.X, 0, inner.Width, offset_.Top); break;
					case ControlAlignment.Bottom: r = new Rectangle(inner.X, inner.Bottom, inner.Width, offset_.Bottom); break;
					case ControlAlignment.Left: r = new Rectangle(0, inner.Y, offset_.Left, inner.Height); break;
					case ControlAlignment.Right: r = new Rectangle(inner.Right, inner.Y, offset_.Right, inner.Height); break;
					default: continue;
				}
				Padding m;
				if (margins_.TryGetValue(c, out m))
					r = new Rectangle(r.X + m.Left, r.Y + m.Top, Math.Max(0, r.Width - m.Horizontal), Math.Max(0, r.Height - m.Vertical));
				c.Bounds = r;
			}
			base.OnLayout(e);
		}
	}
}
