/*
 * A black host control holding two full-size child views, an upper one and a lower one, which are
 * resized to its client area on every resize. The constructor creates window handles for itself
 * and both children at once. The upper view either fills an opaque background or paints none,
 * switched by ActivatePlayer and InactivatePlayer, and it also carries the cursor. The lower view
 * never paints a background. ClearImage paints both children black immediately. Freezing only
 * records the flag and the ratio.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using daldenia.Util;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.DTV
{
	[ToolboxItem(false)]
	class TVPlayView : Control, IPSFreezableObject
	{
		/// <summary>
		/// An ARGB value of 0, which is black with zero alpha. Each child view uses it as
		/// BackColor, and the upper view fills with it when EVR is off.
		/// </summary>
		private static readonly Color OverlayColor = Color.FromArgb(0);

		private TVViewIntr upperView_;
		private TVViewIntr lowerView_;
		IContainer components;

		public TVPlayView()
		{
			InitializeComponent();

			// UserMouse makes the control handle mouse input itself. AllPaintingInWmPaint skips
			// WM_ERASEBKGND, so the background is painted only during WM_PAINT.
			SetStyle(ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, false);
			TabStop = false;

			// Added first, so the upper view takes z-order index 0 and sits in front of the lower
			// view.
			upperView_ = new TVViewIntr(true);
			upperView_.Name = "upperView";
			this.Controls.Add(upperView_);
			lowerView_ = new TVViewIntr(false);
			lowerView_.Name = "lowerView";
			this.Controls.Add(lowerView_);

			// プレーヤか生成されるまえに TVView に対して ImageBuilder が Handle を取得するので先に Handle を生成しておく
			// これで Dummy でない TVPlayer の場合の処理が遅くなってしまうかどうかは分からないが遅くなる可能性がある
			this.CreateControl();
			this.upperView_.CreateControl();
			this.lowerView_.CreateControl();

			// Hiding the children at design time leaves the parent's bordered placeholder, with
			// its type name, visible.
			if (PSDebug.IsDesignMode)
			{
				this.upperView_.Visible = false;
				this.lowerView_.Visible = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// upper/lowerともイメージをクリア
		public void ClearImage()
		{
			upperView_.ClearImage();
			lowerView_.ClearImage();
		}

		// 上側のTVViewを取得
		public UserControl UpperView {
			get { return upperView_; }
		}
		// 下側のTVViewを取得
		public UserControl LowerView {
			get { return lowerView_; }
		}

		// UpperView（常設ビュー側のプレーヤー）を前面にする
		public void ActivatePlayer()
		{
			// With the fill turned off, the upper view paints no background, so anything drawn
			// into its window is not painted over.
			upperView_.FillBackground = false;
		}

		public void InactivatePlayer()
		{
			upperView_.FillBackground = true;
		}

		/// <summary>
		/// Hides Control.Cursor and redirects it to the upper view, because that view covers the
		/// whole client area. Callers holding a plain Control reference reach the base property
		/// instead.
		/// </summary>
		public Cursor Cursor
		{
			set { upperView_.Cursor = value; }
			get { return upperView_.Cursor; }
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The null checks matter because InitializeComponent sets Size, and so raises a
			// resize, before the child views exist.
			if (upperView_ != null) upperView_.Bounds = ClientRectangle;
			if (lowerView_ != null) lowerView_.Bounds = ClientRectangle;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (PSDebug.IsDesignMode)
			{
				GraphicsLib.DrawBorderedRectangle(
					e.Graphics, ClientRectangle, Color.White, Color.Gray);
				e.Graphics.DrawString(GetType().Name, Font, Brushes.Black,
					new Point(4, 4));
			}
			else
			{
				e.Graphics.FillRectangle(Brushes.Black, ClientRectangle);
			}
		}

		/// <summary>
		/// Left empty because all visible output comes from OnPaintBackground and the child views.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}

		#region IPSFreezableObject メンバ

		public Rectangle BaseBounds { get; set; }
		public bool Freezed { get; private set; }
		public float SizeRatio { get; set; }
		/// <summary>
		/// Only records the state; nothing here changes layout.
		/// </summary>
		public void Freeze(float sizeRatio)
		{
			Freezed = true;
			SizeRatio = sizeRatio;
		}

		#endregion


		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "TVView";
			this.Size = new System.Drawing.Size(559, 393);
			this.ResumeLayout(false);
		}

		private class TVViewIntr : UserControl
		{
			private bool upper_;

			public TVViewIntr(bool upper)
			{
				upper_ = upper;
				SetStyle(ControlStyles.Selectable, false);
				TabStop = false;
				BackColor = OverlayColor;
				Visible = true;
				FillBackground = true;
			}

			public bool FillBackground { get; set; }

			public void ClearImage()
			{
				try
				{
					// Draws black straight away through a fresh Graphics instead of waiting for a
					// repaint. Any failure clears BackgroundImage and is logged, not rethrown.
					using (Graphics g = CreateGraphics())
					{
						g.FillRectangle(Brushes.Black, ClientRectangle);
					}
				}
				catch (Exception ex)
				{
					BackgroundImage = null;
					ErrorTrap.LogException(ex);
				}
			}

			/// <summary>
			/// Does not call the base method, so this view never raises MouseDown.
			/// </summary>
			protected override void OnMouseDown(MouseEventArgs e)
			{
			}

			protected override void OnPaintBackground(PaintEventArgs e)
			{
				// Only the upper view paints a background, and only while FillBackground is set; the lower view paints none.
				if (upper_ && FillBackground)
				{
					// When built for EVR, the view fills with plain black instead of BackColor.
					if (BuildOptions.UseEvr)
					{
						e.Graphics.FillRectangle(Brushes.Black, ClientRectangle);
						return;
					}
					using (Brush brush = new SolidBrush(BackColor))
					{
						e.Graphics.FillRectangle(brush, ClientRectangle);
					}
				}
			}
		}
	}
}
