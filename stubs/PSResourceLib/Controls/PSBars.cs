// Replacement for the UI library's bar controls: PSSliderBar, PSProgressBar, PSHScrollBar,
// PSVScrollBar and PSHddSpaceBar.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	/// <summary>Base of the slider and the scroll bars: Value kept within Minimum..Maximum.</summary>
	public abstract class PSRangeBar : PSControl
	{
		protected int min_;
		protected int max_ = 100;
		protected int value_;

		public event EventHandler ValueChanged;

		public int Minimum
		{
			get { return min_; }
			set
			{
				min_ = value;
				Value = value_;
				Invalidate();
			}
		}

		public int Maximum
		{
			get { return max_; }
			set
			{
				max_ = value;
				Value = value_;
				Invalidate();
			}
		}

		public int SmallChange { get; set; }

		public int Value
		{
			get { return value_; }
			set
			{
				int v = Math.Max(min_, Math.Min(value, max_));
				if (v == value_)
					return;
				value_ = v;
				Invalidate();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>Horizontal slider; Left/Right, the wheel, clicks and drags move Value by SmallChange steps.</summary>
	public class PSSliderBar : PSRangeBar
	{
		private bool softDisable_;

		public PSSliderBar()
		{
			SmallChange = 1;
		}

		/// <summary>Greyed look (e.g. while muted) that still accepts input.</summary>
		public bool SoftDisable
		{
			get { return softDisable_; }
			set
			{
				softDisable_ = value;
				Invalidate();
			}
		}

		/// <summary>Takes its skin from the given node instead of ResourceName.</summary>
		public void AttachResource(ResControl rc)
		{
			Resource = rc;
		}

		private Rectangle track
		{
			get { return new Rectangle(6, ClientSize.Height / 2 - 2, Math.Max(1, ClientSize.Width - 12), 4); }
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			Rectangle t = track;
			int x = t.X + (max_ > min_ ? (int)((long)t.Width * (value_ - min_) / (max_ - min_)) : 0);
			Color c = Enabled && !softDisable_ ? ForeColor : SystemColors.GrayText;
			using (Brush b = new SolidBrush(Color.FromArgb(80, c)))
				g.FillRectangle(b, t);
			using (Brush b = new SolidBrush(c))
			{
				g.FillRectangle(b, t.X, t.Y, x - t.X, t.Height);
				g.FillEllipse(b, x - 6, ClientSize.Height / 2 - 6, 12, 12);
			}
		}

		private void step(int n)
		{
			Value = value_ + n * Math.Max(1, SmallChange);
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			int h = HorizontalStep(cmd);
			if (h == 0)
				return false;
			step(h);
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			OnMouseMove(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left)
			{
				Rectangle t = track;
				Value = min_ + (int)Math.Round((double)(e.X - t.X) * (max_ - min_) / t.Width);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			step(e.Delta / 120);
		}
	}

	public class PSProgressBar : PSControl
	{
		private int min_;
		private int max_ = 100;
		private int value_;

		public PSProgressBar()
		{
			Selectable = false;
		}

		public int Minimum
		{
			get { return min_; }
			set
			{
				min_ = value;
				Invalidate();
			}
		}

		public int Maximum
		{
			get { return max_; }
			set
			{
				max_ = value;
				Invalidate();
			}
		}

		public int Value
		{
			get { return value_; }
			set
			{
				value_ = value;
				Invalidate();
			}
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			double rate = max_ > min_ ? Math.Max(0, Math.Min(1, (double)(value_ - min_) / (max_ - min_))) : 0;
			using (Brush b = new SolidBrush(FaceColor(false)))
				g.FillRectangle(b, rec);
			using (Brush b = new SolidBrush(FaceColor(true)))
				g.FillRectangle(b, rec.X, rec.Y, (int)(rec.Width * rate), rec.Height);
			DrawText(g, (int)(rate * 100) + "%", rec, ContentAlignment.MiddleCenter);
		}
	}

	/// <summary>
	/// Scroll bar over Minimum..Maximum with a page of LargeChange: the user can scroll to
	/// Maximum - LargeChange; clicks and drags centre the thumb on the pointer, the wheel moves SmallChange.
	/// </summary>
	public class PSHScrollBar : PSRangeBar
	{
		private bool vertical_;

		public PSHScrollBar()
		{
			Selectable = false;
		}

		internal PSHScrollBar(bool vertical)
			: this()
		{
			vertical_ = vertical;
		}

		public int LargeChange { get; set; }

		private int length
		{
			get { return vertical_ ? ClientSize.Height : ClientSize.Width; }
		}

		private int range
		{
			get { return Math.Max(1, max_ - min_); }
		}

		private int thumb
		{
			get { return Math.Max(8, (int)((long)length * Math.Min(LargeChange, range) / range)); }
		}

		private void scrollTo(int v)
		{
			Value = Math.Max(min_, Math.Min(v, max_ - LargeChange));
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			int pos = (int)((long)(length - thumb) * (value_ - min_) / Math.Max(1, range - LargeChange));
			pos = Math.Max(0, Math.Min(pos, length - thumb));
			using (Brush b = new SolidBrush(Color.FromArgb(60, ForeColor)))
				g.FillRectangle(b, rec);
			using (Brush b = new SolidBrush(Color.FromArgb(170, ForeColor)))
				g.FillRectangle(b, vertical_ ? new Rectangle(0, pos, rec.Width, thumb) : new Rectangle(pos, 0, thumb, rec.Height));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			OnMouseMove(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button != MouseButtons.Left || length <= thumb)
				return;
			int p = (vertical_ ? e.Y : e.X) - thumb / 2;
			scrollTo(min_ + (int)((long)p * (range - LargeChange) / (length - thumb)));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			scrollTo(value_ - e.Delta / 120 * SmallChange);
		}
	}

	public class PSVScrollBar : PSHScrollBar
	{
		public PSVScrollBar()
			: base(true)
		{
		}
	}

	/// <summary>Returns the free part (0 to 1) of the space on the given drives.</summary>
	public delegate float DriveFreeSpaceRatioQueryHandler(object sender, string[] drives);

	/// <summary>Bar of the used disk space on Drives, asked from the query handler every 30 seconds while visible.</summary>
	public class PSHddSpaceBar : PSControl
	{
		private string[] drives_;
		private DriveFreeSpaceRatioQueryHandler query_;
		private float free_ = 1f;
		private Timer timer_ = new Timer();

		public PSHddSpaceBar()
		{
			Selectable = false;
			timer_.Interval = 30000;
			timer_.Tick += delegate { UpdateNow(); };
		}

		public string[] Drives
		{
			get { return drives_; }
			set
			{
				drives_ = value;
				UpdateNow();
			}
		}

		/// <summary>Free bytes to keep in reserve.</summary>
		public long SafeFreeSpace { get; set; }

		public void SetDriveFreeSpaceRatioQueryHandler(DriveFreeSpaceRatioQueryHandler handler)
		{
			query_ = handler;
			UpdateNow();
		}

		public void UpdateNow()
		{
			free_ = drives_ == null || drives_.Length == 0 || query_ == null ? 1f : Math.Max(0f, Math.Min(1f, query_(this, drives_)));
			Invalidate();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			timer_.Enabled = Visible;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer_.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (Brush b = new SolidBrush(Color.FromArgb(70, ForeColor)))
				g.FillRectangle(b, rec);
			using (Brush b = new SolidBrush(free_ < 0.1f ? Color.OrangeRed : Color.FromArgb(90, 170, 250)))
				g.FillRectangle(b, rec.X, rec.Y, (int)(rec.Width * (1 - free_)), rec.Height);
		}
	}
}
