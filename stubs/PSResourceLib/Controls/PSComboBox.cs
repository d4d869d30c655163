// Replacement for the UI library's drop-down list: shows the selected item's text; a click or
// Enter opens the list as a menu, Left/Right step through the items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSComboBox : PSControl
	{
		public class ComboBoxItemData
		{
			public ComboBoxItemData()
			{
			}

			public ComboBoxItemData(string text)
			{
				Text = text;
			}

			public ComboBoxItemData(string text, object tag)
			{
				Text = text;
				Tag = tag;
			}

			public string Text { get; set; }
			public object Tag { get; set; }

			public override string ToString()
			{
				return Text;
			}
		}

		public class ComboBoxItemCollection : List<ComboBoxItemData>
		{
			public void Add(string text)
			{
				Add(new ComboBoxItemData(text));
			}

			public void Add(string text, object tag)
			{
				Add(new ComboBoxItemData(text, tag));
			}
		}

		private ComboBoxItemCollection items_ = new ComboBoxItemCollection();
		private int selected_ = -1;

		public event EventHandler SelectedItemChanged;

		public ComboBoxItemCollection Items
		{
			get { return items_; }
		}

		public ComboBoxItemData SelectedItem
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
				if (SelectedItemChanged != null)
					SelectedItemChanged(this, EventArgs.Empty);
			}
		}

		public void BeginUpdate()
		{
		}

		/// <summary>Drops a selection the new items no longer reach, and repaints.</summary>
		public void EndUpdate()
		{
			if (selected_ >= items_.Count)
				SelectedItemIndex = -1;
			Invalidate();
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (Brush b = new SolidBrush(FaceColor(Hilite && Enabled)))
				g.FillRectangle(b, rec);
			using (Pen p = new Pen(Color.FromArgb(110, ForeColor)))
				g.DrawRectangle(p, rec.X, rec.Y, rec.Width - 1, rec.Height - 1);
			int arrow = rec.Height;
			DrawText(g, "\u25bc", new Rectangle(rec.Right - arrow, rec.Y, arrow, rec.Height), ContentAlignment.MiddleCenter);
			ComboBoxItemData item = SelectedItem;
			if (item != null)
				DrawText(g, item.Text, new Rectangle(rec.X + 6, rec.Y, rec.Width - arrow - 6, rec.Height), ContentAlignment.MiddleLeft);
		}

		private void dropDown()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Font = Font;
			menu.MinimumSize = new Size(Width, 0);
			for (int i = 0; i < items_.Count; i++)
			{
				int index = i;
				ToolStripMenuItem mi = new ToolStripMenuItem(items_[i].Text);
				mi.Checked = i == selected_;
				mi.Click += delegate { SelectedItemIndex = index; };
				menu.Items.Add(mi);
			}
			menu.Closed += delegate { BeginInvoke((MethodInvoker)menu.Dispose); };
			menu.Show(this, new Point(0, Height));
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (items_.Count > 0)
				dropDown();
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			int step = HorizontalStep(cmd);
			if (step != 0)
			{
				int v = selected_ + step;
				if (v < 0 || v >= items_.Count)
					return false;
				SelectedItemIndex = v;
				return true;
			}
			if (cmd == PSCommands.Enter && items_.Count > 0)
			{
				dropDown();
				return true;
			}
			return false;
		}
	}
}
