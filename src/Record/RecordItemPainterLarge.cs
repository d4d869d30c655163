/*
 * Paints one row of the large record list: the selection background, thumbnail, optional check
 * mark, date range with duration, title and lock icon. The constructor picks a check or no-check
 * layout sub-control from the resources. Layout lets ItemLayouter return each sub-area's bounds
 * offset by the row's location, which DrawItem then uses. Recordings that are not Playable use the
 * failure brushes and thumbnail instead of the normal ones.
 */
using System.Drawing;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Utils;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Record;

namespace daldenia.PSXDTV.Record
{
	class RecordItemPainterLarge : RecordItemPainter
	{
		/// <summary>
		/// Keys of the layout sub-controls that are looked up through ItemLayouter.
		/// </summary>
		private struct SubCtrls
		{
			public static readonly string Check = "check";
			public static readonly string Image = "image";
			public static readonly string Time = "time";
			public static readonly string LockedIcon = "lockIcon";
			public static readonly string Title = "title";
		}

		PSXDTV.Resource.PSResControls.recordList_LargeControl res_;
		ItemLayouter layout_;
		private bool hasCheck_;
		/// <summary>
		/// Index 0 is check_off and index 1 is check_on; this stays null when the painter has no
		/// check column.
		/// </summary>
		private ImageElement[] checkImages_;

		private ImageElement recFailThumbnail_;

		public RecordItemPainterLarge(bool hasCheck) :
			base(PSXDTV.Resource.PSResControls.Instance.recordList_Large.ResControl)
		{
			hasCheck_ = hasCheck;

			res_ = PSXDTV.Resource.PSResControls.Instance.recordList_Large;
			
			string layoutCtrl = hasCheck ? "checkLayout" : "noCheckLayout";
			layout_ = new ItemLayouter(res_.ResControl.GetSubControl(layoutCtrl));

			recFailThumbnail_ = res_.recFailThumb;

			if (hasCheck)
			{
				ResControl checkRes = layout_.GetResource(SubCtrls.Check);
				checkImages_ = checkRes.GetImages(new string[]{"check_off", "check_on"});
			}
		}

		public override void Layout(Rectangle viewRec)
		{
			layout_.Layout(viewRec);
		}

		public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
		{
			base.DrawItem (g, paintData);

			if( paintData.Item != null )
			{
				RecordListItemData item = paintData.Item as RecordListItemData;
				RecordData rec = item.RecordData;
				if( paintData.Selected )
				{
					if( rec.Playable )
					{
						g.FillRectangle( res_.itemBrush_sel, paintData.ItemBounds );
					}
					else
					{
						g.FillRectangle( res_.recFail_sel, paintData.ItemBounds );
					}
				}

				// Thumbnails are resolved lazily and stored on the item. A playable record queries
				// ThumbnailCache once, an unwatched one with no cached image gets the unwatched
				// placeholder, and an unplayable one gets the failure thumbnail.
				if (item.Image == null)
				{
					if (rec.Playable)
					{
						if (item.ImageQueried == false)
						{
							item.Image = ThumbnailCache.GetImage(rec);
							item.ImageQueried = true;
						}

						if ((rec.IsWatched == false) &&
							(item.Image == null))
						{
							item.Image = res_.unwatchThumb.Image;
							item.ImageQueried = false;
						}
					}
					else
					{
						item.Image = recFailThumbnail_.Image;
						item.ImageQueried = true;
					}
				}

				// The text brush depends on two things: whether the record is playable and whether
				// the row is selected.
				Brush textBrush;
				Point offsetPoint = paintData.ItemBounds.Location;
				if (rec.Playable)
				{
					if (paintData.Selected)
					{
						textBrush = res_.itemTextBrush_sel;
					}
					else
					{
						textBrush = res_.itemTextBrush_nrm;
					}
				}
				else
				{
					if (paintData.Selected)
					{
						textBrush = res_.recFailBrush_sel;
					}
					else
					{
						textBrush = res_.recFailBrush_nrm;
					}
				}

				//Check
				if (hasCheck_)
				{
					Rectangle checkRec = layout_.GetBounds(SubCtrls.Check, offsetPoint);
					g.DrawImage(checkImages_[(item.Checked ? 1 : 0)].Image, checkRec.Location);
				}

				Rectangle imageRec = layout_.GetBounds(SubCtrls.Image, offsetPoint);
				if (item.Image != null)
				{
					g.DrawImage(item.Image, imageRec, new Rectangle(Point.Empty, item.Image.Size), GraphicsUnit.Pixel);
				}
				else
				{
					// A watched record with no cached thumbnail keeps a null Image and is drawn as
					// a black box.
					g.FillRectangle(Brushes.Black, imageRec);
				}

				Rectangle timeRec = layout_.GetBounds(SubCtrls.Time, offsetPoint);
				// The duration is appended as zero-padded hours and minutes, so 1 h 5 min gives
				// (01:05).
				string timeStr = DateTimeLib.GetDateRangeString(rec.StartTime, rec.EndTime) + "  " +
					string.Format("({0:D2}:{1:D2})", rec.Duration.Hours, rec.Duration.Minutes);
				g.DrawString(timeStr, res_.timeFont, textBrush, timeRec, GraphicsLib.StringFormats.MiddleLeft);

				Rectangle titleRec = layout_.GetBounds(SubCtrls.Title, offsetPoint);
				g.DrawString(rec.Title, res_.titleFont, textBrush, titleRec, GraphicsLib.StringFormats.MiddleLeft);

				// The lock icon is drawn only for records that are both playable and protected.
				if ((rec.Playable) &&
					(rec.IsProtected))
				{
					Rectangle lockIconRect = layout_.GetBounds(SubCtrls.LockedIcon, offsetPoint);
					g.DrawImageUnscaled(res_.lockedIcon.Image, lockIconRect.Location);
				}
			}
		}
	}
}
