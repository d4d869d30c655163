// Replacement for the UI library's check box and radio box: a mark plus text; a click or Enter
// toggles a check box and checks a radio box, which unchecks the radio boxes beside it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSCheckBoxBase : PSControl
	{
		public enum CheckBoxTextAlign
		{
			MiddleLeft,
			Bottom,
		}

		private bool checked_;
		private CheckBoxTextAlign align_;

		public event EventHandler CheckStateChanged;

		public bool Checked
		{
			get { return checked_; }
			set
			{
				if (value == checked_)
					return;
				checked_ = value;
				Invalidate();
				if (value && this is PSRadioBox && Parent != null)
				{
					foreach (Control c in Parent.Controls)
					{
						if (c != this && c is PSRadioBox)
							((PSRadioBox)c).Checked = false;
					}
				}
				if (CheckStateChanged != null)
					CheckStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Text right of the mark (MiddleLeft) or under it (Bottom).</summary>
		public CheckBoxTextAlign TextAlign
		{
			get { return align_; }
			set
			{
				align_ = value;
				Invalidate();
			}
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			int size = Math.Min(Math.Min(rec.Height, rec.Width) - 4, SizedFont.Height + 2);
			Rectangle mark, text;
			if (align_ == CheckBoxTextAlign.Bottom)
			{
				mark = new Rectangle(rec.X + (rec.Width - size) / 2, rec.Y + 2, size, size);
				text = new Rectangle(rec.X, mark.Bottom, rec.Width, rec.Bottom - mark.Bottom);
			}
			else
			{
				mark = new Rectangle(rec.X + 2, rec.Y + (rec.Height - size) / 2, size, size);
				text = new Rectangle(mark.Right + 4, rec.Y, rec.Right - mark.Right - 4, rec.Height);
			}
			bool radio = this is PSRadioBox;
			using (Brush b = new SolidBrush(FaceColor(Hilite)))
			using (Brush f = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			using (Pen p = new Pen(Enabled ? ForeColor : SystemColors.GrayText))
			{
				if (radio)
				{
					g.FillEllipse(b, mark);
					g.DrawEllipse(p, mark);
				}
				else
				{
					g.FillRectangle(b, mark);
					g.DrawRectangle(p, mark);
				}
				Rectangle dot = Rectangle.Inflate(mark, -size / 4, -size / 4);
				if (checked_ && radio)
					g.FillEllipse(f, dot);
				else if (checked_)
					g.FillRectangle(f, dot);
			}
			DrawText(g, Text, text, align_ == CheckBoxTextAlign.Bottom ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft);
		}

		private void toggle()
		{
			Checked = this is PSRadioBox || !checked_;
		}

		protected override void OnClick(EventArgs e)
		{
			toggle();
			base.OnClick(e);
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			if (cmd != PSCommands.Enter)
				return false;
			toggle();
			return true;
		}
	}

	public class PSCheckBox : PSCheckBoxBase
	{
	}

	public class PSRadioBox : PSCheckBoxBase
	{
	}
}
