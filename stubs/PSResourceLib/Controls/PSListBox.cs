// Replacement for the UI library's PSListBox: an owner-drawn list over any objects. Rows are drawn
// by an item painter (FlatViewListPainter unless SetItemPainter gives another); the cursor
// commands and the mouse move the selection, Enter and double-click raise SelectionDetected.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public enum ItemTextAlign
	{
		Left,
		Near = Left,
		Center,
		CenterCenter = Center,
	}

	public enum ColumnSortState
	{
		None,
		Ascending,
		Descending,
	}

	/// <summary>One column of a PSHeader. Size is in skin units; -1 takes the remaining width.</summary>
	public class ColumnData
	{
		public int Size { get; set; }
		public string Text { get; set; }
		public ColumnSortState SortState { get; set; }
		public ItemTextAlign ItemTextAlign { get; set; }
		public object Tag { get; set; }
	}

	public class PSListBox : PSControl
	{
		/// <summary>DrawItem: the painter is also called for the empty rows below the last item.</summary>
		[Flags]
		public enum PaintOption
		{
			None = 0,
			DrawItem = 1,
		}

		public class BackgroundPaintData
		{
			internal PSListBox Owner;
			internal Rectangle Bounds;
		}

		public class ForegroundPaintData
		{
			internal PSListBox Owner;
			public Rectangle ItemAreaBounds { get; internal set; }
		}

		public class ItemPaintData
		{
			internal PSListBox Owner;
			public object Item { get; internal set; }
			public Rectangle ItemBounds { get; internal set; }
			public bool Selected { get; internal set; }
		}

		public abstract class ItemPainterBase
		{
			public virtual PaintOption PaintOption
			{
				get { return PaintOption.None; }
			}

			public abstract int ItemHeight { get; }

			/// <summary>Called with the bounds of one row at the origin whenever the row size changes.</summary>
			public virtual void Layout(Rectangle viewRec)
			{
			}

			public virtual void DrawBackground(Graphics g, BackgroundPaintData paintData)
			{
			}

			public virtual void DrawForeground(Graphics g, ForegroundPaintData paintData)
			{
			}

			public abstract void DrawItem(Graphics g, ItemPaintData paintData);
		}

		/// <summary>Draws an item's text: ToString(), or the cells of a ColumnItem along the header's columns.</summary>
		public class ItemContentPainter
		{
			private PSListBox owner_;
			internal bool FirstColumnEmphasize;

			public ItemContentPainter(PSListBox owner)
			{
				owner_ = owner;
			}

			public int ItemHeight
			{
				get { return owner_.Font.Height + 12; }
			}

			public void DrawItem(Graphics g, ItemPaintData paintData)
			{
				object item = paintData.Item;
				if (item == null)
					return;
				Color c = owner_.Enabled ? owner_.ForeColor : SystemColors.GrayText;
				ColumnItem ci = item as ColumnItem;
				PSHeader header = owner_.Header;
				if (ci == null || header == null || header.Column == null)
				{
					DrawText(g, item.ToString(), owner_.Font, c, Rectangle.Inflate(paintData.ItemBounds, -6, 0), ContentAlignment.MiddleLeft, false);
					return;
				}
				header.EnumColumnBounds(paintData.ItemBounds, delegate(int index, ColumnData column, Rectangle r)
				{
					if (index >= ci.Texts.Length)
						return;
					ContentAlignment a = column.ItemTextAlign == ItemTextAlign.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
					if (index > 0 || !FirstColumnEmphasize)
						DrawText(g, ci.Texts[index], owner_.Font, c, Rectangle.Inflate(r, -6, 0), a, false);
					else
						using (Font f = new Font(owner_.Font, FontStyle.Bold))
							DrawText(g, ci.Texts[index], f, c, Rectangle.Inflate(r, -6, 0), a, false);
				});
			}
		}

		/// <summary>An item made of one text per header column.</summary>
		public class ColumnItem
		{
			internal string[] Texts;

			public ColumnItem(params string[] texts)
			{
				Texts = texts;
			}

			public object Tag { get; set; }

			public void SetTextAt(int index, string text)
			{
				if (index >= Texts.Length)
					Array.Resize(ref Texts, index + 1);
				Texts[index] = text;
			}

			public override string ToString()
			{
				return string.Join(" ", Texts);
			}
		}

		private class ItemList : Collection<object>
		{
			internal PSListBox Owner;

			protected override void InsertItem(int index, object item)
			{
				base.InsertItem(index, item);
				if (index <= Owner.selected_)
					Owner.selected_++;
				Owner.itemsChanged();
			}

			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				if (index < Owner.selected_ || Owner.selected_ >= Count)
					Owner.selected_--;
				Owner.itemsChanged();
			}

			protected override void SetItem(int index, object item)
			{
				base.SetItem(index, item);
				Owner.itemsChanged();
			}

			protected override void ClearItems()
			{
				base.ClearItems();
				Owner.selected_ = -1;
				Owner.top_ = 0;
				Owner.itemsChanged();
			}
		}

		private const int ScrollBarWidth = 8;

		private ItemList items_ = new ItemList();
		private ItemPainterBase painter_;
		private PSHeader header_;
		private bool showHeader_ = true;
		private int selected_ = -1;
		private int top_;
		private int updating_;
		private Size layoutSize_;

		public event EventHandler SelectionChanged;
		public event EventHandler SelectionDetected;

		public PSListBox()
		{
			items_.Owner = this;
			painter_ = new FlatViewListPainter(this);
		}

		public IList Items
		{
			get { return items_; }
		}

		public object SelectedItem
		{
			get { return selected_ >= 0 && selected_ < items_.Count ? items_[selected_] : null; }
			set { SelectedItemIndex = value == null ? -1 : items_.IndexOf(value); }
		}

		public int SelectedItemIndex
		{
			get { return selected_; }
			set
			{
				int v = Math.Max(-1, Math.Min(value, items_.Count - 1));
				if (v == selected_)
					return;
				selected_ = v;
				Invalidate();
				if (SelectionChanged != null)
					SelectionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Draws the list's own framed panel behind the rows.</summary>
		public bool HasViewMode { get; set; }

		/// <summary>The list never scrolls: rows past the bottom stay hidden.</summary>
		public bool NoScroll { get; set; }

		public bool ShowHeader
		{
			get { return showHeader_; }
			set
			{
				showHeader_ = value;
				if (header_ != null)
					header_.Visible = value;
				Invalidate();
			}
		}

		/// <summary>Column source for the painters; a header placed inside the list pushes the rows below it.</summary>
		public PSHeader Header
		{
			get { return header_; }
			set
			{
				header_ = value;
				layoutSize_ = Size.Empty;
				Invalidate();
			}
		}

		public void SetItemPainter(ItemPainterBase painter)
		{
			painter_ = painter;
			ResetLayout();
		}

		public void BeginUpdate()
		{
			updating_++;
		}

		public void EndUpdate()
		{
			if (updating_ > 0 && --updating_ == 0)
				ResetLayout();
		}

		/// <summary>Recomputes the rows (height, painter layout) and repaints.</summary>
		public void ResetLayout()
		{
			layoutSize_ = Size.Empty;
			clampTop();
			Invalidate();
		}

		/// <summary>Scrolls so that the selected row is visible.</summary>
		public void VisibleSelection()
		{
			if (selected_ < 0 || NoScroll)
				return;
			int rows = visibleRows;
			if (selected_ < top_)
				top_ = selected_;
			else if (selected_ >= top_ + rows)
				top_ = selected_ - rows + 1;
			Invalidate();
		}

		private void itemsChanged()
		{
			if (updating_ > 0)
				return;
			clampTop();
			Invalidate();
		}

		private int itemHeight
		{
			get { return Math.Max(1, painter_.ItemHeight); }
		}

		private Rectangle itemArea
		{
			get
			{
				Rectangle r = ClientRectangle;
				if (header_ != null && header_.Parent == this && header_.Visible)
				{
					r.Y = header_.Bottom;
					r.Height = Math.Max(0, ClientSize.Height - r.Y);
				}
				if (HasViewMode)
					r.Inflate(-2, -2);
				return r;
			}
		}

		private int visibleRows
		{
			get { return Math.Max(1, itemArea.Height / itemHeight); }
		}

		private bool scrollable
		{
			get { return !NoScroll && items_.Count > visibleRows; }
		}

		private void clampTop()
		{
			top_ = NoScroll ? 0 : Math.Max(0, Math.Min(top_, items_.Count - visibleRows));
		}

		private Rectangle rowBounds(int row)
		{
			Rectangle a = itemArea;
			int w = a.Width - (scrollable ? ScrollBarWidth + 2 : 0);
			return new Rectangle(a.X, a.Y + row * itemHeight, w, itemHeight);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			ItemPainterBase p = painter_;
			Rectangle area = itemArea;
			Rectangle row0 = rowBounds(0);
			if (layoutSize_ != row0.Size)
			{
				layoutSize_ = row0.Size;
				p.Layout(new Rectangle(Point.Empty, row0.Size));
			}
			if (HasViewMode)
			{
				using (Brush b = new SolidBrush(FaceColor(false)))
					g.FillRectangle(b, rec);
			}
			p.DrawBackground(g, new BackgroundPaintData { Owner = this, Bounds = area });
			using (new GraphicsLib.ClipRegionHolder(g, area))
			{
				for (int row = 0; row0.Y + row * row0.Height < area.Bottom; row++)
				{
					int index = top_ + row;
					object item = index < items_.Count ? items_[index] : null;
					if (item == null && (p.PaintOption & PaintOption.DrawItem) == 0)
						break;
					p.DrawItem(g, new ItemPaintData { Owner = this, Item = item, ItemBounds = rowBounds(row), Selected = item != null && index == selected_ });
				}
			}
			p.DrawForeground(g, new ForegroundPaintData { Owner = this, ItemAreaBounds = area });
			if (scrollable)
			{
				Rectangle bar = new Rectangle(area.Right - ScrollBarWidth, area.Y, ScrollBarWidth, area.Height);
				int rows = visibleRows;
				using (Brush b = new SolidBrush(Color.FromArgb(60, ForeColor)))
					g.FillRectangle(b, bar);
				Rectangle knob = new Rectangle(bar.X, bar.Y + bar.Height * top_ / items_.Count, bar.Width, Math.Max(6, bar.Height * rows / items_.Count));
				using (Brush b = new SolidBrush(Color.FromArgb(160, ForeColor)))
					g.FillRectangle(b, knob);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			clampTop();
			base.OnResize(e);
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			int step = cmd == PSCommands.Up ? -1 : cmd == PSCommands.Down ? 1 : 0;
			if (cmd == PSCommands.PageUp)
				step = -visibleRows;
			else if (cmd == PSCommands.PageDown)
				step = visibleRows;
			if (step != 0)
			{
				if (items_.Count == 0)
					return false;
				int v = Math.Max(0, Math.Min(selected_ + step, items_.Count - 1));
				// Moving up from the first row or down from the last leaves the list.
				if (v == selected_ && Math.Abs(step) == 1)
					return false;
				SelectedItemIndex = v;
				VisibleSelection();
				return true;
			}
			if (cmd == PSCommands.Enter && SelectedItem != null)
			{
				detect();
				return true;
			}
			return false;
		}

		private void detect()
		{
			if (SelectionDetected != null)
				SelectionDetected(this, EventArgs.Empty);
		}

		private int indexAt(Point pt)
		{
			Rectangle a = itemArea;
			if (!a.Contains(pt))
				return -1;
			int index = top_ + (pt.Y - a.Y) / itemHeight;
			return index < items_.Count ? index : -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int index = indexAt(e.Location);
			if (e.Button == MouseButtons.Left && index >= 0)
				SelectedItemIndex = index;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (e.Button == MouseButtons.Left && indexAt(e.Location) >= 0)
				detect();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (NoScroll)
				return;
			top_ -= e.Delta / 120;
			clampTop();
			Invalidate();
		}
	}
}
