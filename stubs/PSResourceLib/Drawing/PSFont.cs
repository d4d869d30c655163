// Replacement for the UI library's fonts: PSFont (a logical font type and size that converts to a
// System.Drawing.Font), PSSizedFont (follows a control's size ratio) and the logical types. Every type
// resolves to the first installed Japanese-capable UI family.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Drawing
{
	public enum SpecialFontType
	{
		Inherit = 0, Default, DefaultSolid, UIFont, DefaultRound, DefaultString, DialogFont, Gothic, Japanese, Main,
		Medium, Meiryo, Message, Normal, NormalMenu, PSDefaultFont, Standard, POPJapanese, BD, BrowallayaNew,
		Construction, JDL_GOTHIC_M, PlayStation, TechGulim, UDTieHei,
	}

	public class PSFont
	{
		static readonly string[] families_ = {
			"Meiryo UI", "Meiryo", "Yu Gothic UI", "MS UI Gothic", "Noto Sans CJK JP", "Noto Sans JP",
			"IPAPGothic", "IPAGothic", "VL PGothic", "TakaoPGothic", "DejaVu Sans",
		};
		static FontFamily family_;
		readonly Font font_;

		/// <summary>The type that Inherit stands for; set from the command line before any control exists.</summary>
		public static SpecialFontType DefaultFontType { get; set; }

		public PSFont(SpecialFontType type, float size)
			: this(type, size, FontStyle.Regular, GraphicsUnit.Point)
		{
		}

		public PSFont(SpecialFontType type, float size, FontStyle style)
			: this(type, size, style, GraphicsUnit.Point)
		{
		}

		public PSFont(SpecialFontType type, float size, FontStyle style, GraphicsUnit unit)
		{
			font_ = new Font(Family, size, style, unit);
		}

		public PSFont(PSFont prototype, float size)
		{
			font_ = new Font(prototype.font_.FontFamily, size, prototype.font_.Style, prototype.font_.Unit);
		}

		public float Size { get { return font_.Size; } }

		public static implicit operator Font(PSFont font)
		{
			return font == null ? null : font.font_;
		}

		static FontFamily Family
		{
			get
			{
				if (family_ == null) {
					foreach (string name in families_) {
						try {
							FontFamily f = new FontFamily(name);
							if (f.Name == name) {
								family_ = f;
								break;
							}
						} catch (ArgumentException) {
						}
					}
					family_ = family_ ?? SystemFonts.MessageBoxFont.FontFamily;
				}
				return family_;
			}
		}
	}

	/// <summary>A PSFont scaled by the size ratio of its control; Update() follows a ratio change.</summary>
	public class PSSizedFont
	{
		readonly Control owner_;
		readonly PSFont font_;
		Font sized_;

		public PSSizedFont(Control owner, PSFont font)
		{
			owner_ = owner;
			font_ = font;
			Update();
		}

		public Font Font { get { return sized_; } }

		public void Update()
		{
			IPSFreezableObject f = owner_ as IPSFreezableObject;
			float ratio = f == null || f.SizeRatio <= 0 ? 1f : f.SizeRatio;
			Font baseFont = font_;
			sized_ = ratio == 1f ? baseFont : new Font(baseFont.FontFamily, baseFont.Size * ratio, baseFont.Style, baseFont.Unit);
		}
	}
}
