// Replacement for the UI library's buttons: PSButton (text and optional icon), PSImageButton
// (skin-image button) and PSImageCheckButton (image button showing an on/off state).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSButton : PSControl
	{
		private ImageElement icon_;
		private ContentAlignment align_ = ContentAlignment.MiddleCenter;
		private bool pressed_;

		public ImageElement Icon
		{
			get { return icon_; }
			set
			{
				icon_ = value;
				Invalidate();
			}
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

		/// <summary>Button face: a plate that lights up when hovered, pressed or on.</summary>
		internal void DrawFace(Graphics g, Rectangle rec, bool on)
		{
			using (Brush b = new SolidBrush(FaceColor(on || pressed_ || (Hilite && Enabled))))
				g.FillRectangle(b, rec);
			using (Pen p = new Pen(Color.FromArgb(110, ForeColor)))
				g.DrawRectangle(p, rec.X, rec.Y, rec.Width - 1, rec.Height - 1);
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			DrawFace(g, rec, false);
			rec.Inflate(-6, 0);
			if (icon_ != null && icon_.Image != null)
			{
				int h = Math.Min(rec.Height - 4, icon_.Rect.Height);
				GraphicsLib.DrawImage(g, new Rectangle(rec.X, rec.Y + (rec.Height - h) / 2, h, h), icon_);
				rec.X += h + 4;
				rec.Width -= h + 4;
			}
			DrawText(g, Caption, rec, align_);
		}

		/// <summary>Text, or else the last part of ResourceName (no skin images ship), less a closing "Button".</summary>
		internal string Caption
		{
			get
			{
				string s = Text;
				if (string.IsNullOrEmpty(s) && ResourceName != null)
				{
					s = ResourceName.Substring(ResourceName.LastIndexOf('/') + 1);
					if (s.EndsWith("Button") && s.Length > 6)
						s = s.Substring(0, s.Length - 6);
				}
				return s;
			}
		}

		internal override bool ProcessCommand(PSCommands cmd)
		{
			if (cmd != PSCommands.Enter)
				return false;
			OnClick(EventArgs.Empty);
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			pressed_ = e.Button == MouseButtons.Left;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed_ = false;
			Invalidate();
			base.OnMouseUp(e);
		}
	}

	/// <summary>
	/// Button of the skin's image buttons; no skin images ship, so it shows a plate with its Caption.
	/// </summary>
	public class PSImageButton : PSButton
	{
		/// <summary>Keep the size given instead of following the skin image.</summary>
		public bool NoResize { get; set; }

		internal virtual bool On
		{
			get { return false; }
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			DrawFace(g, rec, On);
			DrawText(g, Caption, rec, ContentAlignment.MiddleCenter);
		}
	}

	/// <summary>Image button showing an on/off state; the owner sets Checked, clicks do not change it.</summary>
	public class PSImageCheckButton : PSImageButton
	{
		private bool checked_;
		private ToolTip tip_;

		public bool Checked
		{
			get { return checked_; }
			set
			{
				checked_ = value;
				Invalidate();
			}
		}

		internal override bool On
		{
			get { return checked_; }
		}

		public string ToolTipText
		{
			get { return tip_ == null ? null : tip_.GetToolTip(this); }
			set
			{
				if (tip_ == null)
					tip_ = new ToolTip();
				tip_.SetToolTip(this, value);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && tip_ != null)
				tip_.Dispose();
			base.Dispose(disposing);
		}
	}
}
