/*
 * A notify panel that draws the current program's details onto a skin defined by a resource.
 * SetProgramInfo copies the fields it needs from a TVEventInfo and repaints. OnPaintFullImage
 * draws the background image, three text labels and the station logo into sub-control rectangles
 * that it looks up by name. Layout, fonts and brushes all come from the "programInfo" resource
 * control, so a missing sub-control just skips that element.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Notify;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	[ToolboxItem(false)]
	class ProgramInfoPanel : NotifyPanel
	{
		// CV「"programInfo"」
		ResControl resCtrl_;

		string broadcastType_;
		string threeDigitNumber_;
		string stationName_;
		string curProgramName_;
		Image stationLogoImg_;
		
		public ProgramInfoPanel()
		{
			// PSResource.Instance must already be set up. The panel takes its size from the
			// resource's bounds.
			resCtrl_ = PSResource.Instance.GetControl("programInfo");
			Resource = resCtrl_;
			Size = resCtrl_.Bounds.Size;
		}

		public override daldenia.PSResourceLib.Notify.NotifyType NotifyType
		{
			get { return daldenia.PSResourceLib.Notify.NotifyType.ProgramInfo; }
			set
			{
				// The type is fixed as ProgramInfo and cannot be reassigned.
				throw new InvalidOperationException();
			}
		}
		
		public void SetProgramInfo(TVEventInfo pi)
		{
			// A null argument is ignored, so the previous program stays on display.
			if (pi != null)
			{
				broadcastType_ = pi.BroadcastType;
				threeDigitNumber_ = pi.ThreeDigitNumber.ToString();
				stationName_ = pi.StationName;
				curProgramName_ = pi.ProgName;
				stationLogoImg_ = pi.ServiceIcon;
				Refresh();
			}
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			if (DesignMode)
			{
				g.FillRectangle(Brushes.White, rec);
				g.DrawString(GetType().Name,
							 new Font(FontFamily.GenericSansSerif, 10f),
							 Brushes.Black,
							 new Point(0, 0));
				return;
			}
			if (resCtrl_ == null)
				return;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			ImageElement bkgnd = resCtrl_.GetImage("bkgnd");
			GraphicsLib.DrawImage(g, rec, bkgnd);

			drawResCtrlText(g, "broadcastTypeLbl", broadcastType_);
			// The concatenation turns null parts into empty strings, so this label is always
			// drawn, even when both fields are unset.
			drawResCtrlText(g, "stationNameLbl", threeDigitNumber_ + " " + stationName_);
			drawResCtrlText(g, "curProgramNameLbl", curProgramName_);

			// ロゴ描画
			if (stationLogoImg_ != null)
			{
				ResControl logoCtrl = resCtrl_.GetSubControl("stationLogoImg");
				if (logoCtrl != null)
				{
					Rectangle recDes = logoCtrl.Bounds;
					Rectangle recSrc = new Rectangle(new Point(0, 0), stationLogoImg_.Size);
					// 領域が狭いときアスペクト比を保持して狭まらせる
					if (recSrc.Width > recDes.Width)
					{
						// The logo is scaled to fit while keeping its aspect ratio. For example, a
						// 200x100 logo in a 100x80 slot gets a height of 100*100/200 = 50. Since
						// 100 is more than 50, the width becomes 200*50/100 = 100, giving 100x50.
						// The logo is then centred with Y moved by (80-50)/2 = 15.
						recDes.Height = recSrc.Height * recDes.Width / recSrc.Width;
					}
					if (recSrc.Height > recDes.Height)
					{
						recDes.Width = recSrc.Width * recDes.Height / recSrc.Height;
						recSrc.Height = recSrc.Height;
					}
					// 領域のセンタリング配置
					if (recDes.Width < logoCtrl.Bounds.Width)
						recDes.X += (logoCtrl.Bounds.Width - recDes.Width) / 2;
					if (recDes.Height < logoCtrl.Bounds.Height)
						recDes.Y += (logoCtrl.Bounds.Height - recDes.Height) / 2;

					// The source rectangle is always the whole logo image, scaled into recDes.
					g.DrawImage(stationLogoImg_, recDes, recSrc,
						GraphicsUnit.Pixel);
				}
			}
		}

		private void drawResCtrlText(Graphics g, string ctrlName, string text)
		{
			// A null text, or a missing sub-control, draws nothing for that label.
			if (text != null)
			{
				ResControl rCtrl = resCtrl_.GetSubControl(ctrlName);
				if (rCtrl != null)
				{
					Font font = (Font)rCtrl.Props.GetFont("font");
					Brush brush = rCtrl.Props.GetBrush("textBrush");
					g.DrawString(text, font, brush, rCtrl.Bounds);
				}
			}
		}
	}
}
