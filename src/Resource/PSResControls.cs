/*
 * Holds skin resources for custom controls in one process-wide instance. Initialize creates that
 * instance once and must run before Instance is read: Instance returns null until then, and a
 * second Initialize throws. Each nested class is a plain bag of public fields for one kind of
 * control. These fields cover images and brushes per state suffix, bounds, margins and fonts, plus
 * a ResControl reference, and several classes derive from others to share fields. The instance
 * carries six of these bags, created with it, for the EPG grid, the reservation list and two
 * record-list layouts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSXDTV.DTV;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.Resource
{
	#region リソース制御用クラス
	internal class PSResControls
	{
		#region コンストラクタ/デストラクタ
		/// <summary>
		/// Private, so Initialize is the only way to create an instance.
		/// </summary>
		private PSResControls() { }
		#endregion

		#region Initialize_
		/// <summary>
		/// Throws InvalidOperationException on any call after the first; there is no reset.
		/// </summary>
		public static void Initialize() {
			if (instance_ != null) {
				throw new InvalidOperationException();
			}
			instance_ = new PSResControls();
		}
		#endregion

		#region Instance_
		/// <summary>
		/// Null until Initialize has run; nothing is created lazily here.
		/// </summary>
		public static PSResControls Instance
		{
			get { return instance_; }
		}
		#endregion

		#region Button1_
		/// <summary>
		/// Button1のリソース制御用クラス
		/// </summary>
		public class Button1Control
		{
			/// <summary>
			/// Every nested class starts with a ResControl reference and a Bounds rectangle.
			/// Reference fields start null, and Bounds is an empty Rectangle until it is assigned.
			/// Here, each state suffix has one image and one text brush, matched by suffix.
			/// </summary>
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement nrm = null;
			public ImageElement hil = null;
			public ImageElement prs = null;
			public ImageElement dis = null;
			public ImageElement focus = null;
			public Brush textBrush_nrm = null;
			public Brush textBrush_hil = null;
			public Brush textBrush_focus = null;
			public Brush textBrush_prs = null;
			public Brush textBrush_dis = null;
		}
		#endregion
		#region Button_
		/// <summary>
		/// Buttonのリソース制御用クラス
		/// </summary>
		public class ButtonControl : Button1Control
		{
		}
		#endregion

		#region CheckBoxView_
		/// <summary>
		/// Two groups of state images, box_ and chk_, share the same five suffixes; checkInterval
		/// defaults to 0.
		/// </summary>
		public class CheckBoxViewControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement box_nrm = null;
			public ImageElement box_hil = null;
			public ImageElement box_prs = null;
			public ImageElement box_focus = null;
			public ImageElement box_dis = null;
			public ImageElement chk_nrm = null;
			public ImageElement chk_hil = null;
			public ImageElement chk_prs = null;
			public ImageElement chk_focus = null;
			public ImageElement chk_dis = null;
			public int checkInterval;
			public Brush textBrush_nrm = null;
			public Brush textBrush_hil = null;
			public Brush textBrush_focus = null;
			public Brush textBrush_prs = null;
			public Brush textBrush_dis = null;
		}
		#endregion
		#region RadioBoxView_
		/// <summary>
		/// Has the same fields as CheckBoxViewControl but is an unrelated type, so instances of one
		/// cannot be assigned to the other.
		/// </summary>
		public class RadioBoxViewControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement box_nrm = null;
			public ImageElement box_hil = null;
			public ImageElement box_prs = null;
			public ImageElement box_focus = null;
			public ImageElement box_dis = null;
			public ImageElement chk_nrm = null;
			public ImageElement chk_hil = null;
			public ImageElement chk_prs = null;
			public ImageElement chk_focus = null;
			public ImageElement chk_dis = null;
			public int checkInterval;
			public Brush textBrush_nrm = null;
			public Brush textBrush_hil = null;
			public Brush textBrush_focus = null;
			public Brush textBrush_prs = null;
			public Brush textBrush_dis = null;
		}
		#endregion
		#region VScrollBarView_
		/// <summary>
		/// Holds a background image and a bar image; ListBoxViewControl nests a sealed subclass of
		/// this type.
		/// </summary>
		public class VScrollBarViewControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd_nrm = null;
			public ImageElement bar_nrm = null;
			/// <summary>
			/// Padding is a struct, so valueMargin is all zeros until it is set.
			/// </summary>
			public Padding valueMargin;
		}
		#endregion
		#region ListBox_
		/// <summary>
		/// Base of ListBoxViewControl and, through it, of both record-list classes, which inherit
		/// every field below.
		/// </summary>
		public class ListBoxControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd_nrm = null;
			public ImageElement bkgnd_focus = null;
			public ImageElement bkgnd_view = null;
			public Padding innerMargin;
			public Padding itemBoundPadding;
			public Padding itemMargin;

			/// <summary>
			/// Plain ints that default to 0 until assigned.
			/// </summary>
			public int headerHeight;
			public int scrollBarWidth;

			public Brush itemBrush_sel = null;
			public Brush itemTextBrush_nrm = null;
			public Brush itemTextBrush_sel = null;

		}
		#endregion
		#region ListBoxView_
		/// <summary>
		/// Adds two images and a scrollBar created with each instance. The scrollBar is therefore
		/// non-null on every new instance, including each record-list control.
		/// </summary>
		public class ListBoxViewControl : ListBoxControl
		{
			public ImageElement bkgndLine = null;
			public ImageElement itemUnderbar = null;

			#region scrollBar_(引用符)
			/// <summary>
			/// Adds no members to VScrollBarViewControl; it exists only as its own sealed nested
			/// type.
			/// </summary>
			public sealed class scrollBarControl : PSResControls.VScrollBarViewControl
			{
			}
			public scrollBarControl scrollBar = new scrollBarControl();
			#endregion
		}
		#endregion
		#region HeaderView_
		/// <summary>
		/// Holds sort icons for the two directions, plus column and text brushes for three state
		/// suffixes.
		/// </summary>
		public class HeaderViewControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement sortIcon_asc = null;
			public ImageElement sortIcon_desc = null;

			public Brush columnBrush_nrm = null;
			public Brush columnBrush_prs = null;
			public Brush columnBrush_dis = null;
			public int columnInterval;
			public Padding innerMargin;

			public Brush textBrush_nrm = null;
			public Brush textBrush_prs = null;
			public Brush textBrush_dis = null;
		}
		#endregion
		#region DateSelect_
		/// <summary>
		/// Has background images for five suffixes and up and down images for four. Some text
		/// brushes are keyed by edit mode rather than by state suffix, and editAreaBrush stands on
		/// its own.
		/// </summary>
		public class DateSelectControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd_nrm = null;
			public ImageElement bkgnd_hil = null;
			public ImageElement bkgnd_focus = null;
			public ImageElement bkgnd_edit = null;
			public ImageElement bkgnd_dis = null;
			public ImageElement up_nrm = null;
			public ImageElement up_hil = null;
			public ImageElement up_prs = null;
			public ImageElement up_dis = null;
			public ImageElement down_nrm = null;
			public ImageElement down_hil = null;
			public ImageElement down_prs = null;
			public ImageElement down_dis = null;

			public Brush textBrush_nrm = null;
			public Brush textBrush_focus = null;
			public Brush textBrush_editMode = null;
			public Brush textBrush_editVal = null;
			public Brush textBrush_dis = null;
			public Brush editAreaBrush = null;

			public Padding innerMargin;

		}
		#endregion
		#region NotifyBase_
		/// <summary>
		/// The smallest bag here: bounds and a single background image.
		/// </summary>
		public class NotifyBaseControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd = null;
		}
		#endregion
		#region FramedViewBase_
		/// <summary>
		/// hasSideArea is an int that defaults to 0, not a bool; the side-area image and location
		/// sit beside it.
		/// </summary>
		public class FramedViewBaseControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd = null;
			public ImageElement sideAreaImage = null;
			public Point titleLocation;
			public int hasSideArea = 0;
			public Point sideAreaLocation;
		}
		#endregion
		#region FlatViewBase_
		/// <summary>
		/// Like FramedViewBaseControl, but without the side-area image and location; only the int
		/// hasSideArea remains.
		/// </summary>
		public class FlatViewBaseControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement bkgnd = null;
			public Point titleLocation;
			public int hasSideArea = 0;
		}
		#endregion

		#region epgTimeHdr_(引用符)
		/// <summary>
		/// Sealed and held by the instance as epgTimeHdr; it uses brushes, margins and a PSFont
		/// rather than images.
		/// </summary>
		public sealed class epgTimeHdrControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public Brush bkgndBrush_nrm = null;
			public Brush bkgndBrush_sel = null;
			public Padding bkgndMargin;
			public Padding textOffset;
			public PSFont font;
			public Brush textBrush_nrm = null;
			public Brush textBrush_sel = null;
		}
		#endregion
		#region epgServiceHdr_(引用符)
		/// <summary>
		/// Sealed and held as epgServiceHdr. Its four Rectangle fields lay out parts of each
		/// service header and start empty, and it has two separate fonts.
		/// </summary>
		public sealed class epgServiceHdrControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public Brush bkgndBrush_nrm = null;
			public Brush bkgndBrush_sel = null;
			public Padding bkgndMargin;
			public Padding svcInnerMargin;
			public Brush textBrush_nrm = null;
			public Brush textBrush_sel = null;
			public Rectangle chRec;
			public Rectangle logoRec;
			public Rectangle tdnRec;
			public Rectangle svcNameRec;
			public PSFont tdnFont;
			public PSFont svcNameFont;
		}
		#endregion
		#region epg_(引用符)
		/// <summary>
		/// Sealed and held as epg. Brushes and pens are grouped by prefix, and each group pairs a
		/// background with a border, title and description colour.
		/// </summary>
		public sealed class epgControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public Padding eventInnerMargin;
			public Brush emptyBkgndBrush = null;
			public Brush emptyMsgBrush = null;
			public PSFont emptyFont;
			public PSFont timeFont;
			public PSFont eventFont;
			public PSFont descFont;

			public Brush noDataBkgnd = null;
			public Pen noDataBorder = null;
			public Brush noDataTitleBrush = null;
			public Brush noDataDescBrush = null;
			public Brush selEventBkgnd = null;
			public Pen selEventBorder = null;
			public Brush selEventTitleBrush = null;
			public Brush selEventDescBrush = null;
			public Brush endEventBkgnd = null;
			public Pen endEventBorder = null;
			public Brush endEventTitleBrush = null;
			public Brush endEventDescBrush = null;
			public Brush nrmEventTitleBrush = null;
			public Brush nrmEventDescBrush = null;
			public Brush unkNibbleBkgnd = null;
			public Pen unkNibbleBorder = null;

			/// <summary>
			/// Sixteen numbered background brushes, matched by number with the sixteen border pens
			/// below. They are declared out of numeric order, but code reaches them only by name.
			/// </summary>
			public Brush nibbleBkgnd1 = null;
			public Brush nibbleBkgnd2 = null;
			public Brush nibbleBkgnd3 = null;
			public Brush nibbleBkgnd4 = null;
			public Brush nibbleBkgnd8 = null;
			public Brush nibbleBkgnd5 = null;
			public Brush nibbleBkgnd6 = null;
			public Brush nibbleBkgnd7 = null;
			public Brush nibbleBkgnd10 = null;
			public Brush nibbleBkgnd9 = null;
			public Brush nibbleBkgnd11 = null;
			public Brush nibbleBkgnd12 = null;
			public Brush nibbleBkgnd13 = null;
			public Brush nibbleBkgnd14 = null;
			public Brush nibbleBkgnd15 = null;
			public Brush nibbleBkgnd16 = null;

			public Pen nibbleBorder1 = null;
			public Pen nibbleBorder2 = null;
			public Pen nibbleBorder3 = null;
			public Pen nibbleBorder4 = null;
			public Pen nibbleBorder5 = null;
			public Pen nibbleBorder6 = null;
			public Pen nibbleBorder7 = null;
			public Pen nibbleBorder8 = null;
			public Pen nibbleBorder9 = null;
			public Pen nibbleBorder10 = null;
			public Pen nibbleBorder11 = null;
			public Pen nibbleBorder12 = null;
			public Pen nibbleBorder13 = null;
			public Pen nibbleBorder14 = null;
			public Pen nibbleBorder15 = null;
			public Pen nibbleBorder16 = null;

		}
		#endregion
		#region reserveList_(引用符)
		/// <summary>
		/// Sealed and held as reserveList. It has four repeat images and fonts with brush pairs,
		/// and itemHeight and columnMargin default to zero.
		/// </summary>
		public sealed class reserveListControl
		{
			public ResControl ResControl = null;
			public Rectangle Bounds;
			public ImageElement repeatOnce = null;
			public ImageElement repeatEveryWeek = null;
			public ImageElement repeatOnce_rec = null;
			public ImageElement repeatEveryWeek_rec = null;
			public PSFont notifyFont;
			public Brush notifyTextBrush = null;
			public PSFont itemFont;
			public Brush itemTextBrush_nrm = null;
			public Brush itemTextBrush_sel = null;
			public PSFont addReserveFont;
			public Brush addReserveTextBrush_nrm = null;
			public Brush addReserveTextBrush_sel = null;
			public int itemHeight;
			public Padding columnMargin;
		}
		#endregion
		#region recordList_(継承用)
		/// <summary>
		/// Shared base of the two record-list layouts. It inherits every ListBoxControl field and
		/// the scrollBar from ListBoxViewControl.
		/// </summary>
		public class recordList_baseControl : ListBoxViewControl
		{
			public Brush recFail_sel = null;
			public PSFont notifyFont;
			public Brush notifyTextBrush = null;
			public Brush recFailBrush_nrm = null;
			public Brush recFailBrush_sel = null;
		}
		#endregion
		#region recordList_Large_
		/// <summary>
		/// Held as recordList_Large; adds check, icon and thumbnail images, its own itemHeight and
		/// two fonts.
		/// </summary>
		public sealed class recordList_LargeControl : recordList_baseControl
		{
			public ImageElement check_off = null;
			public ImageElement check_on = null;
			public ImageElement unwatchIcon = null;
			public ImageElement lockedIcon = null;
			public ImageElement unwatchThumb = null;
			public ImageElement recFailThumb = null;
			public int itemHeight;
			public PSFont timeFont;
			public PSFont titleFont;

		}
		#endregion
		#region recordList_Report_
		/// <summary>
		/// Held as recordList_Report; adds twelve numbered genre images plus unknownGenre, an
		/// itemFont and a column margin.
		/// </summary>
		public sealed class recordList_ReportControl : recordList_baseControl
		{
			public ImageElement genre01 = null;
			public ImageElement genre02 = null;
			public ImageElement genre03 = null;
			public ImageElement genre04 = null;
			public ImageElement genre05 = null;
			public ImageElement genre06 = null;
			public ImageElement genre07 = null;
			public ImageElement genre08 = null;
			public ImageElement genre09 = null;
			public ImageElement genre10 = null;
			public ImageElement genre11 = null;
			public ImageElement genre12 = null;
			public ImageElement unknownGenre = null;
			public int itemHeight;
			public PSFont itemFont;
			public Padding columnMargin;
		}
		#endregion

		/// <summary>
		/// Created together with the singleton, so these six are non-null after Initialize unless
		/// they are reassigned. The other nested classes have no field on the instance.
		/// </summary>
		public epgTimeHdrControl epgTimeHdr = new epgTimeHdrControl();
		public epgServiceHdrControl epgServiceHdr = new epgServiceHdrControl();
		public epgControl epg = new epgControl();
		public reserveListControl reserveList = new reserveListControl();
		public recordList_LargeControl recordList_Large = new recordList_LargeControl();
		public recordList_ReportControl recordList_Report = new recordList_ReportControl();

		/// <summary>
		/// Set once by Initialize and read through Instance.
		/// </summary>
		static PSResControls instance_;
	}
	#endregion
}
