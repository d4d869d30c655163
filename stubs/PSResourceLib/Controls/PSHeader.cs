// Replacement for the UI library's column header (PSHeader) and tab strip (PSTabHeader).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public delegate void ColumnBoundsCallback(int index, ColumnData column, Rectangle bounds);

	public class ColumnClickEventArgs : EventArgs
	{
		public ColumnClickEventArgs(ColumnData column)
		{
			Column = column;
		}

		public ColumnData Column { get; private set; }
	}

	public class PSHeader : PSControl
	{
		/// <summary>Column sizes are skin units, laid out at the design-time ratio 0.5.</summary>
		private const float ColumnUnit = 0.5f;

		private ColumnData[] columns_;

		public event EventHandler<ColumnClickEventArgs> ColumnClicked;

		public PSHeader()
		{
			Selectable = false;
			ColumnClickable = true;
		}

		public ColumnData[] Column
		{
			get { return columns_; }
			set
			{
				columns_ = value;
				Invalidate();
			}
		}

		public bool ColumnClickable { get; set; }

		/// <summary>Splits itemBounds into the column cells, left to right; -1 columns share what is left.</summary>
		public void EnumColumnBounds(Rectangle itemBounds, ColumnBoundsCallback callback)
		{
			if (columns_ == null)
				return;
			int rest = itemBounds.Width, fills = 0;
			foreach (ColumnData c in columns_)
			{
				if (c.Size < 0)
					fills++;
				else
					rest -= width(c);
			}
			int x = itemBounds.X;
			for (int i = 0; i < columns_.Length; i++)
			{
				int w = columns_[i].Size < 0 ? Math.Max(0, rest / fills) : width(columns_[i]);
				callback(i, columns_[i], new Rectangle(x, itemBounds.Y, w, itemBounds.Height));
				x += w;
			}
		}

		private int width(ColumnData c)
		{
			return (int)(c.Size * ColumnUnit * SizeRatio);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (Brush b = new SolidBrush(FaceColor(false)))
				g.FillRectangle(b, rec);
			EnumColumnBounds(rec, delegate(int index, ColumnData column, Rectangle r)
			{
				string s = column.Text;
				if (column.SortState == ColumnSortState.Ascending)
					s += " \u25b2";
				else if (column.SortState == ColumnSortState.Descending)
					s += " \u25bc";
				DrawText(g, s, r, ContentAlignment.MiddleCenter);
				if (index > 0)
				{
					using (Pen p = new Pen(Color.FromArgb(96, ForeColor)))
						g.DrawLine(p, r.X, r.Y + 3, r.X, r.Bottom - 4);
				}
			});
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (!ColumnClickable || e.Button != MouseButtons.Left)
				return;
			EnumColumnBounds(ClientRectangle, delegate(int index, ColumnData column, Rectangle r)
			{
				if (r.Contains(e.Location) && ColumnClicked != null)
					ColumnClicked(this, new ColumnClickEventArgs(column));
			});
		}
	}

	public class TabInfo
	{
		public string Text { get; set; }
	}

	public class PSTabHeader : PSControl
	{
		private TabInfo[] tabs_ = new TabInfo[0];
		private int selected_;

		public event EventHandler SelectedIndexChanged;

		public TabInfo[] Tabs
		{
			get { return tabs_; }
			set
			{
				tabs_ = value ?? new TabInfo[0];
				Invalidate();
			}
		}

		public int SelectedIndex
		{
			get { return selected_; }
			set
			{
				if (value == selected_ || value < 0 || value >= tabs_.Length)
					return;
				selected_ = value;
				Invalidate();
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		private Rectangle tabBounds(int index)
		{
			int w = ClientSize.Width / Math.Max(1, tabs_.Length);
			return new Rectangle(index * w, 0, w, ClientSize.Height);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			for (int i = 0; i < tabs_.Length; i++)
			{
				Rectangle r = tabBounds(i);
				r.Width -= 2;
				using (Brush b = new SolidBrush(FaceColor(i == selected_)))
					g.FillRectangle(b, r);
				DrawText(g, tabs_[i].Text, r, ContentAlignment.MiddleCenter);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			for (int i = 0; i < tabs_.Length; i++)
			{
				if (tabBounds(i).Contains(e.Location))
					SelectedIndex = i;
			}
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			int step = HorizontalStep(cmd);
			int v = selected_ + step;
			if (step == 0 || v < 0 || v >= tabs_.Length)
				return false;
			SelectedIndex = v;
			return true;
		}
	}
}
