// Replacement for the UI library's screens: PSView (a screen shown in the main window), PSPanel (a
// page or side panel inside one) and StackedViewManager (the stack of open screens). Layouts stay at
// their design size (size ratio 1).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public delegate void ViewChangeHandler(PSView view);

	public class PSView : UserControl
	{
		public PSView()
		{
			SizeRatio = 1f;
			BackColor = Color.FromArgb(20, 26, 44);
			ForeColor = Color.White;
		}

		public bool NoResizeUpdateLock { get; set; }

		public float SizeRatio { get; set; }

		/// <summary>Takes the design layout as final; with ratio 1 nothing moves.</summary>
		protected void FreezeBounds()
		{
		}

		/// <summary>
		/// Font scaling (AutoScaleMode.Font) keeps the design size, as with the maker's UI font, which measures
		/// as the designer's.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
		}

		protected override bool ScaleChildren
		{
			get { return false; }
		}

		/// <summary>Called when the view becomes the top of the view stack (after it is shown).</summary>
		public virtual void OnViewActivated()
		{
		}

		/// <summary>Called when the view stops being the top of the view stack.</summary>
		public virtual void OnViewDeactivated()
		{
		}

		/// <summary>A command for this view; true when handled. The base passes it to OnPSCommand(PSCommands).</summary>
		public virtual bool OnPSCommand(PSCommandEventArgs e)
		{
			return OnPSCommand(e.Command);
		}

		public virtual bool OnPSCommand(PSCommands cmd)
		{
			return false;
		}

		/// <summary>A cursor command nobody took: moves the focus to the nearest selectable control that way.</summary>
		protected virtual void OnMoveFocus(PSCommands cmd)
		{
			Control from = Navigation.Focused(this);
			Control to = Navigation.Next(this, from, cmd);
			if (to != null && !FocusControlChanging(from, to))
				to.Focus();
		}

		internal void MoveFocus(PSCommands cmd)
		{
			OnMoveFocus(cmd);
		}

		/// <summary>Before OnMoveFocus moves the focus; true when the view has set the focus itself.</summary>
		protected virtual bool FocusControlChanging(Control oldFocusControl, Control newFocusControl)
		{
			return false;
		}
	}

	public class PSPanel : UserControl, IPSFreezableObject
	{
		public PSPanel()
		{
			SizeRatio = 1f;
		}

		/// <summary>Leaves the background unpainted (for a panel that hosts video).</summary>
		public bool NoPaint { get; set; }

		public bool NoResizeUpdateLock { get; set; }

		public float SizeRatio { get; set; }

		public Rectangle BaseBounds { get; set; }

		public bool Freezed { get; private set; }

		/// <summary>Records the design bounds; the layout stays as designed.</summary>
		public void Freeze(float ratio)
		{
			BaseBounds = Bounds;
			Freezed = true;
		}

		/// <summary>Mono makes no window for a null caption, and a panel's Text may be left null.</summary>
		protected override CreateParams CreateParams
		{
			get { CreateParams cp = base.CreateParams; cp.Caption = cp.Caption ?? ""; return cp; }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!NoPaint)
				base.OnPaintBackground(e);
		}
	}

	/// <summary>
	/// The stack of open views. Each change deactivates the old top view, raises ViewChanged with the
	/// new top (null when empty), activates it, and disposes views that left unless kept as PlayView.
	/// </summary>
	public class StackedViewManager
	{
		readonly List<PSView> stack_ = new List<PSView>();

		public event ViewChangeHandler ViewChanged;

		public PSView CurrentView { get { return stack_.Count > 0 ? stack_[stack_.Count - 1] : null; } }

		/// <summary>The last view opened as a play view, kept to go back to.</summary>
		public PSView PlayView { get; private set; }

		public int StackedViewCount { get { return stack_.Count; } }

		/// <summary>Replaces the whole stack with view.</summary>
		public bool OpenView(PSView view, bool isPlayView)
		{
			change(0, view, isPlayView);
			return true;
		}

		public void PushView(PSView view, bool isPlayView)
		{
			change(stack_.Count, view, isPlayView);
		}

		public void PopView()
		{
			if (stack_.Count > 0)
				change(stack_.Count - 1, null, false);
		}

		public void CloseView()
		{
			change(0, null, false);
		}

		/// <summary>Forgets the play view (disposing it when it is not on the stack).</summary>
		public void ClearPlayingView()
		{
			PSView v = PlayView;
			PlayView = null;
			if (v != null && !stack_.Contains(v))
				v.Dispose();
		}

		/// <summary>Brings the play view back to the top: pops down to it, or pushes it. False without one.</summary>
		public bool RevertPlayingView()
		{
			PSView v = PlayView;
			if (v == null || v.IsDisposed)
				return false;
			int i = stack_.IndexOf(v);
			if (i < 0)
				change(stack_.Count, v, true);
			else if (i < stack_.Count - 1)
				change(i + 1, null, false);
			return true;
		}

		void change(int keep, PSView add, bool isPlayView)
		{
			PSView old = CurrentView;
			if (old != null)
				old.OnViewDeactivated();
			List<PSView> left = stack_.GetRange(keep, stack_.Count - keep);
			stack_.RemoveRange(keep, stack_.Count - keep);
			if (add != null) {
				stack_.Add(add);
				if (isPlayView && PlayView != add) {
					if (PlayView != null && !stack_.Contains(PlayView))
						left.Add(PlayView);
					PlayView = add;
				}
			}
			PSView top = CurrentView;
			if (ViewChanged != null)
				ViewChanged(top);
			if (top != null)
				top.OnViewActivated();
			foreach (PSView v in left)
				if (v != PlayView && !stack_.Contains(v))
					v.Dispose();
		}
	}

	/// <summary>Focus search and cursor-command helpers shared by views, dialogs and the main window.</summary>
	internal static class Navigation
	{
		internal static bool IsMove(PSCommands cmd)
		{
			return cmd == PSCommands.Up || cmd == PSCommands.Down || cmd == PSCommands.Left || cmd == PSCommands.Right;
		}

		/// <summary>The focused control below root, or null.</summary>
		internal static Control Focused(Control root)
		{
			foreach (Control c in root.Controls)
				if (c.ContainsFocus)
					return c.Focused ? c : Focused(c) ?? c;
			return null;
		}

		/// <summary>The selectable control below root nearest to from in the direction of cmd.</summary>
		internal static Control Next(Control root, Control from, PSCommands cmd)
		{
			int dx = cmd == PSCommands.Left ? -1 : cmd == PSCommands.Right ? 1 : 0;
			int dy = cmd == PSCommands.Up ? -1 : cmd == PSCommands.Down ? 1 : 0;
			Rectangle f = from != null ? from.RectangleToScreen(from.ClientRectangle) : root.RectangleToScreen(Rectangle.Empty);
			Control best = null;
			long bestScore = long.MaxValue;
			Stack<Control> todo = new Stack<Control>();
			todo.Push(root);
			while (todo.Count > 0) {
				foreach (Control c in todo.Pop().Controls) {
					todo.Push(c);
					if (c == from || !c.CanSelect || !c.TabStop || c is ContainerControl)
						continue;
					Rectangle r = c.RectangleToScreen(c.ClientRectangle);
					int ax = (r.Left + r.Right - f.Left - f.Right) / 2, ay = (r.Top + r.Bottom - f.Top - f.Bottom) / 2;
					int along = ax * dx + ay * dy;
					long score = along + 2L * Math.Abs(dx != 0 ? ay : ax);
					if (along > 0 && score < bestScore) {
						best = c;
						bestScore = score;
					}
				}
			}
			return best;
		}
	}
}
