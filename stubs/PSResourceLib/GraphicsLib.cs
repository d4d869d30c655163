// Replacement for the UI library's drawing helpers: GraphicsLib with the Rectangle extension methods
// AddMargin and Multiply, the StringFormats and ClipRegionHolder.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace daldenia.PSResourceLib
{
	public static class GraphicsLib
	{
		/// <summary>Draws the image element stretched into rec.</summary>
		public static void DrawImage(Graphics g, Rectangle rec, ImageElement ie)
		{
			if (ie != null && ie.Image != null)
				g.DrawImage(ie.Image, rec, ie.Rect, GraphicsUnit.Pixel);
		}

		public static Rectangle AddMargin(this Rectangle rec, Padding margin)
		{
			return new Rectangle(rec.X + margin.Left, rec.Y + margin.Top, rec.Width - margin.Horizontal, rec.Height - margin.Vertical);
		}

		public static Rectangle Multiply(this Rectangle rec, float ratio)
		{
			return new Rectangle((int)(rec.X * ratio), (int)(rec.Y * ratio), (int)(rec.Width * ratio), (int)(rec.Height * ratio));
		}

		/// <summary>The largest rectangle of source's aspect ratio centred in bounds.</summary>
		public static Rectangle CalcFitRectangle(Rectangle bounds, Rectangle source)
		{
			if (source.Width <= 0 || source.Height <= 0)
				return bounds;
			float scale = Math.Min((float)bounds.Width / source.Width, (float)bounds.Height / source.Height);
			int w = (int)(source.Width * scale), h = (int)(source.Height * scale);
			return new Rectangle(bounds.X + (bounds.Width - w) / 2, bounds.Y + (bounds.Height - h) / 2, w, h);
		}

		public static void DrawBorderedRectangle(Graphics g, Rectangle rec, Color fill, Color border)
		{
			using (SolidBrush b = new SolidBrush(fill))
				g.FillRectangle(b, rec);
			using (Pen p = new Pen(border))
				g.DrawRectangle(p, rec.X, rec.Y, rec.Width - 1, rec.Height - 1);
		}

		/// <summary>Single-line formats, vertically centred, trimmed with an ellipsis.</summary>
		public static class StringFormats
		{
			public static StringFormat MiddleLeft { get; } = make(StringAlignment.Near);
			public static StringFormat MiddleCenter { get; } = make(StringAlignment.Center);
			public static StringFormat MiddleRight { get; } = make(StringAlignment.Far);

			static StringFormat make(StringAlignment align)
			{
				return new StringFormat(StringFormatFlags.NoWrap) {
					Alignment = align, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter,
				};
			}
		}

		/// <summary>Narrows the clip of g to clip until disposed.</summary>
		public class ClipRegionHolder : IDisposable
		{
			readonly Graphics g_;
			readonly Region saved_;

			public ClipRegionHolder(Graphics g, Rectangle clip)
			{
				g_ = g;
				saved_ = g.Clip;
				g.SetClip(clip, CombineMode.Intersect);
			}

			public void Dispose()
			{
				g_.Clip = saved_;
				saved_.Dispose();
			}
		}
	}
}
