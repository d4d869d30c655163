// Replacement for the UI library's text-only controls: PSLabel, PSClockLabel, PSPathLabel and the
// image box PSPictureBox.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSLabel : PSControl
	{
		private ContentAlignment align_ = ContentAlignment.TopLeft;
		private bool noWrap_;

		public PSLabel()
		{
			Selectable = false;
			NotifyEvent = true;
		}

		public ContentAlignment TextAlign
		{
			get { return align_; }
			set
			{
				align_ = value;
				Invalidate();
			}
		}

		public bool NoWrap
		{
			get { return noWrap_; }
			set
			{
				noWrap_ = value;
				Invalidate();
			}
		}

		/// <summary>An ampersand marks the next letter as a mnemonic instead of being shown.</summary>
		public bool UseMnemonic { get; set; }

		/// <summary>Whether clicks on the label raise Click.</summary>
		public bool NotifyEvent { get; set; }

		protected override void OnClick(EventArgs e)
		{
			if (NotifyEvent)
				base.OnClick(e);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			if (BackgroundFrame)
			{
				using (Brush b = new SolidBrush(FaceColor(false)))
					g.FillRectangle(b, rec);
				rec.Inflate(-4, 0);
			}
			DrawText(g, Text, SizedFont, Enabled ? ForeColor : SystemColors.GrayText, rec, align_, !noWrap_, UseMnemonic);
		}
	}

	/// <summary>Shows the current date and time, updated every second.</summary>
	public class PSClockLabel : PSControl
	{
		private Timer timer_ = new Timer();

		public PSClockLabel()
		{
			Selectable = false;
			timer_.Interval = 1000;
			timer_.Tick += delegate { Invalidate(); };
			timer_.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer_.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			DrawText(g, DateTime.Now.ToString("M/d (ddd) H:mm"), rec, ContentAlignment.MiddleRight);
		}
	}

	/// <summary>Breadcrumb of a "\"-separated path, each level cut to MaxLevelWidth pixels when that is set.</summary>
	public class PSPathLabel : PSControl
	{
		private string path_;

		public PSPathLabel()
		{
			Selectable = false;
		}

		public int MaxLevelWidth { get; set; }

		public string Path
		{
			get { return path_; }
			set
			{
				path_ = value;
				Invalidate();
			}
		}

		public void SetPath(string path)
		{
			Path = path;
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			if (string.IsNullOrEmpty(path_))
				return;
			int x = rec.X;
			string[] levels = path_.Split('\\');
			for (int i = 0; i < levels.Length; i++)
			{
				string s = i == 0 ? levels[i] : " > " + levels[i];
				int w = (int)Math.Ceiling(g.MeasureString(s, SizedFont).Width);
				if (MaxLevelWidth > 0)
					w = Math.Min(w, MaxLevelWidth);
				DrawText(g, s, new Rectangle(x, rec.Y, w, rec.Height), ContentAlignment.MiddleLeft);
				x += w;
			}
		}
	}

	public class PSPictureBox : PSControl
	{
		private Image image_;

		public PSPictureBox()
		{
			Selectable = false;
		}

		public Image Image
		{
			get { return image_; }
			set
			{
				image_ = value;
				Invalidate();
			}
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			if (image_ != null)
				g.DrawImage(image_, rec);
		}
	}
}
