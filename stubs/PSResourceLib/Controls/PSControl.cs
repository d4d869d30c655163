// Replacement for the UI library's PSControl: the base of the skinned controls, built on a plain
// Windows Forms Control. The skin node comes from PSResource by name; painting goes through the
// OnPaintFullImage / OnPaintOverImage hooks. Everything stays at size ratio 1 unless set.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	[Flags]
	public enum PSControlOption
	{
		None = 0,
		Transparent = 1,
		OriginalFocusHandling = 2,
		BitmapBuffering = 4,
		ForceComplete = 8,
		HadResource = 16,
	}

	public class PSControl : Control, IPSFreezableObject
	{
		private string resName_;
		private string defResName_;
		private ResControl res_;
		private float ratio_ = 1f;
		private Font sizedFont_;
		private bool hilite_;
		private bool frame_;
		private PSControlOption options_;

		public PSControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		/// <summary>Whether the control takes focus (by mouse, Tab or the cursor commands).</summary>
		public bool Selectable
		{
			get { return GetStyle(ControlStyles.Selectable); }
			set
			{
				SetStyle(ControlStyles.Selectable, value);
				TabStop = value;
			}
		}

		/// <summary>Name of the skin node; setting it loads the node into Resource.</summary>
		public string ResourceName
		{
			get { return resName_; }
			set
			{
				resName_ = value;
				loadResource();
			}
		}

		/// <summary>Skin node used while ResourceName is empty.</summary>
		protected string DefaultResourceName
		{
			get { return defResName_; }
			set
			{
				defResName_ = value;
				loadResource();
			}
		}

		public ResControl Resource
		{
			get { return res_; }
			set
			{
				res_ = value;
				if (value != null)
					ResourceChanged(value);
				Invalidate();
			}
		}

		private void loadResource()
		{
			string name = string.IsNullOrEmpty(resName_) ? defResName_ : resName_;
			if (!string.IsNullOrEmpty(name) && PSResource.Instance != null)
				Resource = PSResource.Instance.GetControl(name);
		}

		/// <summary>Called with the skin node once it is known.</summary>
		protected virtual void ResourceChanged(ResControl rc)
		{
		}

		public float SizeRatio
		{
			get { return ratio_; }
			set
			{
				if (value > 0 && value != ratio_)
				{
					ratio_ = value;
					sizedFont_ = null;
					OnSizeRatioChanged();
					Invalidate();
				}
			}
		}

		protected virtual void OnSizeRatioChanged()
		{
		}

		public Rectangle BaseBounds { get; set; }

		public bool Freezed { get; private set; }

		/// <summary>Records the design bounds; the ratio stays as it is.</summary>
		public void Freeze(float sizeRatio)
		{
			BaseBounds = Bounds;
			Freezed = true;
		}

		/// <summary>Font scaled by SizeRatio.</summary>
		protected Font SizedFont
		{
			get
			{
				if (ratio_ == 1f)
					return Font;
				if (sizedFont_ == null)
					sizedFont_ = new Font(Font.FontFamily, Font.Size * ratio_, Font.Style, Font.Unit);
				return sizedFont_;
			}
		}

		/// <summary>True while the mouse is over the control.</summary>
		public bool Hilite
		{
			get { return hilite_; }
		}

		/// <summary>Take the background from a parent that implements IBackgroundPainter.</summary>
		public bool ParentPainting { get; set; }

		/// <summary>Draws a frame around the control.</summary>
		public bool BackgroundFrame
		{
			get { return frame_; }
			set
			{
				frame_ = value;
				Invalidate();
			}
		}

		protected void SetControlOption(PSControlOption option, bool value)
		{
			options_ = value ? options_ | option : options_ & ~option;
		}

		private bool hasOption(PSControlOption option)
		{
			return (options_ & option) == option;
		}

		/// <summary>Plain face colour that keeps ForeColor readable: light behind dark text, dark behind light text.</summary>
		internal Color FaceColor(bool hot)
		{
			if (ForeColor.GetBrightness() < 0.5f)
				return hot ? Color.FromArgb(190, 212, 250) : Color.FromArgb(236, 240, 247);
			return hot ? Color.FromArgb(62, 104, 186) : Color.FromArgb(36, 52, 96);
		}

		internal static void DrawText(Graphics g, string text, Font font, Color color, Rectangle rec, ContentAlignment align, bool wrap, bool mnemonic = false)
		{
			const int left = 0x111, right = 0x444, top = 0x7, bottom = 0x700;
			using (StringFormat sf = new StringFormat())
			using (Brush b = new SolidBrush(color))
			{
				sf.Alignment = ((int)align & left) != 0 ? StringAlignment.Near : ((int)align & right) != 0 ? StringAlignment.Far : StringAlignment.Center;
				sf.LineAlignment = ((int)align & top) != 0 ? StringAlignment.Near : ((int)align & bottom) != 0 ? StringAlignment.Far : StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.HotkeyPrefix = mnemonic ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.None;
				if (!wrap)
					sf.FormatFlags = StringFormatFlags.NoWrap;
				g.DrawString(text ?? "", font, b, rec, sf);
			}
		}

		/// <summary>Draws Text in the control's font and colour (grey when disabled).</summary>
		internal void DrawText(Graphics g, string text, Rectangle rec, ContentAlignment align)
		{
			DrawText(g, text, SizedFont, Enabled ? ForeColor : SystemColors.GrayText, rec, align, false);
		}

		/// <summary>-1 for Left, 1 for Right (and their other spellings, which are equal values), else 0.</summary>
		internal static int HorizontalStep(PSCommands cmd)
		{
			return cmd == PSCommands.Left ? -1 : cmd == PSCommands.Right ? 1 : 0;
		}

		/// <summary>
		/// Command offered to the focused control when the view did not take it; true when used.
		/// </summary>
		internal virtual bool ProcessCommand(PSCommands cmd)
		{
			return false;
		}

		/// <summary>Offers cmd to the focused control and the PS controls around it, innermost first.</summary>
		internal static bool OfferCommand(Control focused, PSCommands cmd)
		{
			for (Control c = focused; c != null; c = c.Parent)
			{
				PSControl p = c as PSControl;
				if (p != null && p.Enabled && p.ProcessCommand(cmd))
					return true;
			}
			return false;
		}

		/// <summary>Paints the control's face (not its background) into g, in its own coordinates.</summary>
		public void OnPaintFace(Graphics g)
		{
			Rectangle rec = ClientRectangle;
			OnPaintFullImage(g, rec);
			OnPaintOverImage(g, rec, ratio_);
			if (frame_)
			{
				using (Pen p = new Pen(Color.FromArgb(128, ForeColor)))
					g.DrawRectangle(p, 0, 0, rec.Width - 1, rec.Height - 1);
			}
			if (Focused && Selectable && !hasOption(PSControlOption.OriginalFocusHandling))
			{
				using (Pen p = new Pen(SystemColors.Highlight, 2))
					g.DrawRectangle(p, 1, 1, rec.Width - 2, rec.Height - 2);
			}
		}

		protected virtual void OnPaintFullImage(Graphics g, Rectangle rec)
		{
		}

		protected virtual void OnPaintOverImage(Graphics g, Rectangle rec, float sizeRate)
		{
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			IBackgroundPainter bp = Parent as IBackgroundPainter;
			if (ParentPainting && bp != null && bp.PaintBackground(e.Graphics, Bounds))
				return;
			base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			OnPaintFace(e.Graphics);
			base.OnPaint(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			sizedFont_ = null;
			base.OnFontChanged(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			hilite_ = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			hilite_ = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (Selectable && CanFocus)
				Focus();
			base.OnMouseDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			base.OnEnabledChanged(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}
	}
}
