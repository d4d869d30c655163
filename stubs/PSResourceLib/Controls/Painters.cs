// Replacement for the UI library's list and view painters: ViewListPainter (list panel, row lines
// and the selection bar), FlatViewListPainter (plain rows with text) and ViewBackgroundPainter (the
// view's skin background, hooked into the owner's painting).
using System;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSResourceLib.Utils
{
	public class ViewListPainter
	{
		public ViewListPainter()
		{
		}

		public ViewListPainter(ResControl rc)
		{
		}

		public PSListBox.PaintOption PaintOption
		{
			get { return PSListBox.PaintOption.DrawItem; }
		}

		public void DrawBackground(Graphics g, PSListBox.BackgroundPaintData paintData)
		{
			using (Brush b = new SolidBrush(Color.FromArgb(150, paintData.Owner.FaceColor(false))))
				g.FillRectangle(b, paintData.Bounds);
		}

		public void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
		{
			DrawItem(g, paintData, true);
		}

		/// <summary>Draws the row separator and, if drawSelection, the selection bar of a selected row.</summary>
		public void DrawItem(Graphics g, PSListBox.ItemPaintData paintData, bool drawSelection)
		{
			Rectangle r = paintData.ItemBounds;
			if (paintData.Selected && drawSelection)
			{
				using (Brush b = new SolidBrush(paintData.Owner.FaceColor(true)))
					g.FillRectangle(b, r);
			}
			using (Pen p = new Pen(Color.FromArgb(70, paintData.Owner.ForeColor)))
				g.DrawLine(p, r.X + 4, r.Bottom - 1, r.Right - 4, r.Bottom - 1);
		}
	}

	/// <summary>Paints the skin background of a view (and its side area when shown) from the owner's Paint.</summary>
	public class ViewBackgroundPainter
	{
		private Control owner_;
		private ResControl rc_;
		private bool side_;

		public ViewBackgroundPainter(Control owner, string resourceName)
			: this(owner, PSResource.Instance.GetControl(resourceName))
		{
		}

		public ViewBackgroundPainter(Control owner, ResControl rc)
		{
			owner_ = owner;
			rc_ = rc;
			owner.Paint += paint;
			owner.Resize += delegate { owner_.Invalidate(); };
			owner.Invalidate();
		}

		/// <summary>Also paints the skin image of the side (mini player) area.</summary>
		public bool ShowSideArea
		{
			get { return side_; }
			set
			{
				side_ = value;
				owner_.Invalidate();
			}
		}

		private void paint(object sender, PaintEventArgs e)
		{
			Rectangle r = owner_.ClientRectangle;
			GraphicsLib.DrawImage(e.Graphics, r, rc_.GetImage("bkgnd"));
			if (side_)
				GraphicsLib.DrawImage(e.Graphics, r, rc_.GetImage("sideArea"));
		}
	}
}

namespace daldenia.PSResourceLib.Controls
{
	/// <summary>Plain rows: selection bar, separator and the item text (first column bold if asked).</summary>
	public class FlatViewListPainter : PSListBox.ItemPainterBase
	{
		private PSListBox.ItemContentPainter content_;
		private Utils.ViewListPainter rows_ = new Utils.ViewListPainter();

		public FlatViewListPainter(PSListBox owner)
		{
			content_ = new PSListBox.ItemContentPainter(owner);
		}

		public bool FirstColumnEmphasize
		{
			get { return content_.FirstColumnEmphasize; }
			set { content_.FirstColumnEmphasize = value; }
		}

		public override int ItemHeight
		{
			get { return content_.ItemHeight; }
		}

		public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
		{
			rows_.DrawItem(g, paintData);
			content_.DrawItem(g, paintData);
		}
	}
}
