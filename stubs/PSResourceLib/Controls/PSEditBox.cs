// Replacement for the UI library's text input (PSEditBox, a borderless TextBox on a plate), text
// view (PSTextView, read-only wrapped text that scrolls) and date/time spinner (PSDateSelectControl).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSEditBox : PSControl
	{
		private TextBox box_ = new TextBox();

		public PSEditBox()
		{
			box_.BorderStyle = BorderStyle.None;
			box_.BackColor = FaceColor(false);
			box_.TextChanged += delegate(object sender, EventArgs e) { OnTextChanged(e); };
			Controls.Add(box_);
		}

		public override string Text
		{
			get { return box_.Text; }
			set { box_.Text = value; }
		}

		public int MaxLength
		{
			get { return box_.MaxLength; }
			set { box_.MaxLength = value; }
		}

		public bool UseSystemPasswordChar
		{
			get { return box_.UseSystemPasswordChar; }
			set { box_.UseSystemPasswordChar = value; }
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			box_.SetBounds(6, (Height - box_.Height) / 2, Math.Max(0, Width - 12), box_.Height);
			base.OnLayout(e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			box_.BackColor = FaceColor(false);
			base.OnForeColorChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			PerformLayout();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box_.Focus();
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (Brush b = new SolidBrush(FaceColor(false)))
				g.FillRectangle(b, rec);
			using (Pen p = new Pen(box_.Focused ? SystemColors.Highlight : Color.FromArgb(110, ForeColor)))
				g.DrawRectangle(p, rec.X, rec.Y, rec.Width - 1, rec.Height - 1);
		}
	}

	public class PSTextView : PSControl
	{
		private int scroll_;

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (Brush b = new SolidBrush(FaceColor(false)))
				g.FillRectangle(b, rec);
			rec.Inflate(-6, -4);
			int h = (int)Math.Ceiling(g.MeasureString(Text, SizedFont, rec.Width).Height);
			scroll_ = Math.Max(0, Math.Min(scroll_, h - rec.Height));
			using (new GraphicsLib.ClipRegionHolder(g, rec))
				DrawText(g, Text, SizedFont, Enabled ? ForeColor : SystemColors.GrayText, new Rectangle(rec.X, rec.Y - scroll_, rec.Width, h), ContentAlignment.TopLeft, true);
		}

		private void scroll(int delta)
		{
			scroll_ += delta;
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			scroll_ = 0;
			base.OnTextChanged(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			scroll(-e.Delta / 120 * SizedFont.Height * 3);
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			if (cmd == PSCommands.PageUp)
				scroll(-(Height - SizedFont.Height));
			else if (cmd == PSCommands.PageDown)
				scroll(Height - SizedFont.Height);
			else
				return false;
			return true;
		}
	}

	/// <summary>
	/// Date and time as day, hour and minute fields: Left/Right (or a click) picks a field, PageUp/
	/// PageDown, +/- or the wheel change it, always within SetDateRange; Up/Down leave the control.
	/// CanEditDate false locks the day field.
	/// </summary>
	public class PSDateSelectControl : PSControl
	{
		private DateTime date_ = DateTime.Now;
		private DateTime min_ = DateTime.MinValue;
		private DateTime max_ = DateTime.MaxValue;
		private int field_;
		private bool canEditDate_ = true;

		public event EventHandler DateTimeChanged;

		public DateTime Date
		{
			get { return date_; }
			set
			{
				DateTime v = value < min_ ? min_ : value > max_ ? max_ : value;
				if (v == date_)
					return;
				date_ = v;
				Invalidate();
				if (DateTimeChanged != null)
					DateTimeChanged(this, EventArgs.Empty);
			}
		}

		public bool CanEditDate
		{
			get { return canEditDate_; }
			set
			{
				canEditDate_ = value;
				if (!value && field_ == 0)
					field_ = 1;
				Invalidate();
			}
		}

		public void SetDateRange(DateTime min, DateTime max)
		{
			min_ = min;
			max_ = max;
			Date = date_;
		}

		private Rectangle fieldBounds(int field)
		{
			int w = ClientSize.Width;
			int x = field == 0 ? 0 : field == 1 ? w / 2 : w * 3 / 4;
			return new Rectangle(x, 0, field == 0 ? w / 2 : w / 4, ClientSize.Height);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			string[] texts = { date_.ToString("yyyy/MM/dd (ddd)"), date_.ToString("HH") + " :", date_.ToString("mm") };
			for (int i = 0; i < 3; i++)
			{
				Rectangle r = fieldBounds(i);
				r.Width -= 2;
				using (Brush b = new SolidBrush(FaceColor(Focused && i == field_)))
					g.FillRectangle(b, r);
				DrawText(g, texts[i], SizedFont, Enabled && (i > 0 || canEditDate_) ? ForeColor : SystemColors.GrayText, r, ContentAlignment.MiddleCenter, false);
			}
		}

		private void change(int step)
		{
			Date = field_ == 0 ? date_.AddDays(step) : field_ == 1 ? date_.AddHours(step) : date_.AddMinutes(step);
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			int h = HorizontalStep(cmd);
			int f = field_ + h;
			if (h != 0 && f >= (canEditDate_ ? 0 : 1) && f <= 2)
			{
				field_ = f;
				Invalidate();
				return true;
			}
			if (cmd == PSCommands.PageUp || cmd == PSCommands.ChannelChangeUp)
				change(1);
			else if (cmd == PSCommands.PageDown || cmd == PSCommands.ChannelChangeDown)
				change(-1);
			else
				return false;
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = canEditDate_ ? 0 : 1; i < 3; i++)
			{
				if (fieldBounds(i).Contains(e.Location))
					field_ = i;
			}
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			change(e.Delta / 120);
		}
	}
}
