/*
 * Draws a capacity bar for a DVD, a Blu-ray disc or both, filling each bar in proportion to a rate
 * kept for each disc type. BarType picks the skin resource and, for single-disc bars, also fixes
 * the active disc. ActiveDiscType can change only on a Both bar. SetRate stores a rate and
 * repaints. OnPaintFullImage draws the active disc's background, then clips each bar image to its
 * filled width and switches to the full image once a rate exceeds 1.
 */
namespace daldenia.PSXDTV.Record.Burning
{
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Utils;
using static daldenia.PSResourceLib.GraphicsLib;

internal class DiscSizeBar : PSControl
{
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if( components != null )
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.SuspendLayout();
		// 
		// DiscSizeBar
		// 
		this.Name = "DiscSizeBar";
		this.Size = new System.Drawing.Size(311, 30);
		this.ResumeLayout(false);
	}
	#endregion
	private DiscBarType barType_;
	private DiscType discType_;
	#region BarRate Class
	/// <summary>
	/// Holds one rate per disc type; any DiscType other than Dvd reads and writes the Bd slot.
	/// </summary>
	class BarRate
	{
		private float dvdRate_;
		private float bdRate_;

		internal float this[DiscType discType]
		{
			set
			{
				if(discType == DiscType.Dvd)
					dvdRate_ = value;
				else
					bdRate_ = value;
			}
			get
			{
				if(discType == DiscType.Dvd)
					return dvdRate_;
				else
					return bdRate_;
			}
		}
	}
	#endregion
	private BarRate barRate_ = new BarRate();

	public DiscSizeBar()
	{
		InitializeComponent();
		Selectable = false;
	}

	[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal DiscBarType BarType
	{
		set{
			// The Resource null check makes the first assignment load a skin even when the value
			// equals the default barType_.
			if(value != barType_
					|| Resource == null) {
				barType_ = value;

				switch(value) {
				// Both leaves discType_ as it was, so the active disc keeps its previous value.
				case DiscBarType.Both:
					ResourceName = "discSizeBar_Both";
					break;
				case DiscBarType.Dvd:
					discType_ = DiscType.Dvd;
					ResourceName = "discSizeBar_Dvd";
					break;
				case DiscBarType.Bd:
					discType_ = DiscType.Bd;
					ResourceName = "discSizeBar_Bd";
					break;
				}
			}
		}
		get{
			return barType_;
		}
	}

	[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal DiscType ActiveDiscType
	{
		set{
			if(value != discType_) {
				// Single-disc bars keep the disc chosen by BarType, so changing it on them throws
				// InvalidOperationException.
				if(BarType != DiscBarType.Both)
					throw new InvalidOperationException();
				discType_ = value;
				Refresh();
			}
		}
		get{
			return discType_;
		}
	}

	protected override void ResourceChanged(ResControl rc)
	{
		base.ResourceChanged(rc);
	}

	internal void SetRate(DiscType discType, float rate)
	{
		// Negative rates are clamped to 0, but values above 1 are kept so painting can choose the
		// overflow image.
		barRate_[discType] = Math.Max(0, rate);
		Refresh();
	}

	protected override void  OnPaintFullImage(System.Drawing.Graphics g, System.Drawing.Rectangle rec)
	{
		ResControl res = Resource;

		ImageElement bkgndIe;
		if(ActiveDiscType == DiscType.Dvd)
			bkgndIe = res.GetImage("dvdBkgnd");
		else
			bkgndIe = res.GetImage("bdBkgnd");
		GraphicsLib.DrawImage(g, rec, bkgndIe);

		ImageElement[] ies = res.GetImages(new string[]{"bar_nrm", "bar_dis", "bar_full"});

		if(BarType == DiscBarType.Both
				|| BarType == DiscBarType.Bd) {
			Rectangle barClip = res.Props.GetRect("bdBarBounds");
			Rectangle bar = barClip;
			// The width is capped at the full bounds. With 200 px bounds, a rate of 0.4 gives 80
			// px and a rate of 1.3 stays at 200 px.
			bar.Width = (int)((float)bar.Width * Math.Min(barRate_[DiscType.Bd], 1.0f));
			ImageElement fgIe;
			// A rate above 1 uses bar_full; otherwise the active disc uses bar_nrm and the other
			// disc uses bar_dis.
			if(barRate_[DiscType.Bd] > 1.0f)
				fgIe = ies[2];
			else if(ActiveDiscType == DiscType.Bd)
				fgIe = ies[0];
			else
				fgIe = ies[1];
			// The image is drawn against the full bounds and only the clipped part shows, so the
			// bar's left portion is revealed rather than scaled.
			using(GraphicsLib.ClipRegionHolder ch
					= new GraphicsLib.ClipRegionHolder(g, bar)) {
				GraphicsLib.DrawImage(g, barClip, fgIe);
			}
		}
		if(BarType == DiscBarType.Both
				|| BarType == DiscBarType.Dvd) {
			Rectangle barClip = res.Props.GetRect("dvdBarBounds");
			Rectangle bar = barClip;
			// The DVD rate is not passed through Math.Min, so the clip width is the bounds width
			// times the raw rate. For example, 200 px at 1.3 gives 260 px.
			bar.Width = (int)((float)bar.Width * barRate_[DiscType.Dvd]);
			ImageElement fgIe;
			if(barRate_[DiscType.Dvd] > 1.0f)
				fgIe = ies[2];
			else if(ActiveDiscType == DiscType.Dvd)
				fgIe = ies[0];
			else
				fgIe = ies[1];
			using(GraphicsLib.ClipRegionHolder ch
					= new GraphicsLib.ClipRegionHolder(g, bar)) {
				GraphicsLib.DrawImage(g, barClip, fgIe);
			}
		}
	}


}
}
