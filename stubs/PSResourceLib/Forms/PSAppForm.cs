// Replacement for the UI library's main window PSAppForm: it hosts the active view in viewParentPanel,
// turns key presses into PSCommands and routes every command (dialog, focused receiver, view, focused
// control, focus movement, window), keeps the enabled state of commands, shows the popup menu and the
// mouse-control state, and reports window-mode and power changes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using daldenia.PureSpace.Cooperator;

namespace daldenia.PSResourceLib.Controls
{
	public enum PSWindowMode
	{
		Normal, Maximize, Minimize,
	}

	public enum SystemPowerState
	{
		Suspending, ResumeAutomatic,
	}

	/// <summary>An entry of the popup menu of PSAppForm.ShowMenu.</summary>
	public class PSMenuItem
	{
		public PSMenuItem()
		{
			Enable = true;
		}

		public PSMenuItem(string text, EventHandler click)
			: this()
		{
			Text = text;
			Click = click;
		}

		/// <summary>The separator line.</summary>
		public static PSMenuItem Separator { get; } = new PSMenuItem();

		public string Text { get; set; }
		public EventHandler Click { get; set; }
		public bool Enable { get; set; }
	}

	public class PSAppForm : Form
	{
		/// <summary>Time without mouse movement after which the mouse controls hide.</summary>
		const int MouseControlMilliseconds = 3000;

		/// <summary>The control that holds the active view; it exists before the derived InitializeComponent.</summary>
		protected Control viewParentPanel;

		readonly HashSet<PSCommands> disabled_ = new HashSet<PSCommands>();
		readonly Timer mouseTimer_ = new Timer { Interval = 250 };
		PSView activeView_;
		ContextMenuStrip menu_;
		PSWindowMode mode_;
		Point lastMouse_;
		DateTime mouseMoved_;

		public event MouseEventRaisedHandler OnMouseEventRaised;

		public PSAppForm()
		{
			MinimumSize = PreferedMinimumFormSize;
			viewParentPanel = new Panel { Dock = DockStyle.Fill };
			Controls.Add(viewParentPanel);
			lastMouse_ = Cursor.Position;
			mouseTimer_.Tick += delegate { checkMouse(); };
			mouseTimer_.Start();
			SystemEvents.PowerModeChanged += powerModeChanged;
		}

		/// <summary>The views' design size: they are shown at ratio 1, not scaled to the window.</summary>
		public static Size PreferedMinimumFormSize { get { return new Size(960, 540); } }

		public PSView ActiveView { get { return activeView_; } }

		public PSWindowMode WindowMode
		{
			get
			{
				return WindowState == FormWindowState.Minimized ? PSWindowMode.Minimize
					: WindowState == FormWindowState.Maximized ? PSWindowMode.Maximize : PSWindowMode.Normal;
			}
		}

		/// <summary>The normal bounds of the window and whether it is maximized.</summary>
		public WindowBoundsData WindowBoundsData
		{
			get
			{
				return new WindowBoundsData {
					Bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds,
					Maximized = WindowState == FormWindowState.Maximized,
				};
			}
			set
			{
				if (!value.Bounds.IsEmpty) {
					StartPosition = FormStartPosition.Manual;
					WindowState = FormWindowState.Normal;
					Bounds = value.Bounds;
				}
				WindowState = value.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
			}
		}

		public bool IsMouseControlShown { get; private set; }

		public bool RaiseCommand(PSCommands cmd)
		{
			return RaiseCommand(new PSCommandEventArgs { Command = cmd });
		}

		/// <summary>
		/// Processes a command; true when someone handled it. A disabled command reaches nobody and
		/// counts as taken, so a disabled OpenView or WindowExit keeps the view or the window.
		/// </summary>
		public bool RaiseCommand(PSCommandEventArgs args)
		{
			return !IsCommandEnabled(args.Command) || ProcessPSCommand(args);
		}

		public bool IsCommandEnabled(PSCommands cmd)
		{
			return !disabled_.Contains(cmd);
		}

		public void SetCommandEnable(PSCommands cmd, bool enable)
		{
			if (enable ? disabled_.Remove(cmd) : disabled_.Add(cmd))
				OnCommandEnableChanged(cmd);
		}

		protected virtual void OnCommandEnableChanged(PSCommands cmd)
		{
		}

		/// <summary>
		/// Offers the command, until one takes it, to the open modal dialog, the focused controls that are
		/// IPSCommandReceivers, the active view, the focused PS control, the focus movement (cursor
		/// commands) and last OnPSCommand of the window. ShowMouseControls shows the mouse controls.
		/// </summary>
		protected virtual bool ProcessPSCommand(PSCommandEventArgs args)
		{
			PSCommands cmd = args.Command;
			if (cmd == PSCommands.ShowMouseControls) {
				if (!IsMouseControlShown) {
					IsMouseControlShown = true;
					if (OnMouseEventRaised != null)
						OnMouseEventRaised(true);
				}
				return true;
			}
			PSDialog dlg = PSDialog.Current;
			if (dlg != null && dlg.ProcessCommand(cmd))
				return true;
			Control focused = Navigation.Focused(this);
			for (Control c = focused; c != null; c = c.Parent) {
				IPSCommandReceiver r = c as IPSCommandReceiver;
				if (r != null && r.OnPSCommand(args) != PSCommandResult.NOTPROCESSED)
					return true;
			}
			if (activeView_ != null && activeView_.OnPSCommand(args))
				return true;
			if (PSControl.OfferCommand(focused, cmd))
				return true;
			if (activeView_ != null && Navigation.IsMove(cmd)) {
				activeView_.MoveFocus(cmd);
				return true;
			}
			return OnPSCommand(cmd);
		}

		/// <summary>The window's own handling of a command nobody else took.</summary>
		protected virtual bool OnPSCommand(PSCommands cmd)
		{
			return false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			PSCommands cmd = KeyMap.Map(keyData, Navigation.Focused(this));
			if (cmd != PSCommands.None && RaiseCommand(cmd))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>Shows view filling viewParentPanel in place of the previous one (null shows none).</summary>
		protected void SetActiveView(PSView view)
		{
			if (view == activeView_)
				return;
			PSView old = activeView_;
			activeView_ = view;
			if (view != null) {
				view.Dock = DockStyle.Fill;
				viewParentPanel.Controls.Add(view);
				view.Visible = true;
				view.BringToFront();
				if (view.ActiveControl == null)
					view.SelectNextControl(null, true, true, true, false);
				view.Focus();
			}
			if (old != null)
				viewParentPanel.Controls.Remove(old);
		}

		/// <summary>Returns to the suite's main menu; there is none here, so nothing happens and the answer is false.</summary>
		protected bool RevertToMainMenu()
		{
			return false;
		}

		/// <summary>Brings the window to the front, restoring it when minimized.</summary>
		protected void ForceActivate()
		{
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			Activate();
			BringToFront();
		}

		protected void HideMouseControls()
		{
			if (IsMouseControlShown) {
				IsMouseControlShown = false;
				if (OnMouseEventRaised != null)
					OnMouseEventRaised(false);
			}
		}

		/// <summary>Mouse movement over the window raises ShowMouseControls; stillness hides them again.</summary>
		void checkMouse()
		{
			Point p = Cursor.Position;
			if (p != lastMouse_ && Visible && WindowState != FormWindowState.Minimized && Bounds.Contains(p)) {
				mouseMoved_ = DateTime.Now;
				if (!IsMouseControlShown)
					RaiseCommand(PSCommands.ShowMouseControls);
			} else if (IsMouseControlShown && (DateTime.Now - mouseMoved_).TotalMilliseconds > MouseControlMilliseconds) {
				HideMouseControls();
			}
			lastMouse_ = p;
		}

		/// <summary>Shows the items as a popup menu at the mouse, or in the middle of the window.</summary>
		protected void ShowMenu(PSMenuItem[] items)
		{
			if (menu_ != null)
				menu_.Dispose();
			menu_ = new ContextMenuStrip();
			foreach (PSMenuItem item in items) {
				if (item == PSMenuItem.Separator) {
					menu_.Items.Add(new ToolStripSeparator());
					continue;
				}
				PSMenuItem it = item;
				ToolStripMenuItem mi = new ToolStripMenuItem(it.Text) { Enabled = it.Enable };
				mi.Click += delegate(object sender, EventArgs e) {
					if (it.Click != null)
						it.Click(it, e);
				};
				menu_.Items.Add(mi);
			}
			Point p = PointToClient(Cursor.Position);
			if (!ClientRectangle.Contains(p))
				p = new Point(ClientSize.Width / 2, ClientSize.Height / 2);
			menu_.Show(this, p);
		}

		protected void CloseMenu()
		{
			if (menu_ != null)
				menu_.Close();
		}

		protected virtual void OnWindowModeChanged()
		{
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (WindowMode != mode_) {
				mode_ = WindowMode;
				OnWindowModeChanged();
			}
		}

		protected virtual void OnPowerStateChanged(SystemPowerState state)
		{
		}

		void powerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			if (e.Mode == PowerModes.StatusChange || !IsHandleCreated)
				return;
			SystemPowerState state = e.Mode == PowerModes.Suspend ? SystemPowerState.Suspending : SystemPowerState.ResumeAutomatic;
			if (InvokeRequired)
				Invoke((MethodInvoker)delegate { OnPowerStateChanged(state); });
			else
				OnPowerStateChanged(state);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				SystemEvents.PowerModeChanged -= powerModeChanged;
				mouseTimer_.Dispose();
				if (menu_ != null)
					menu_.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>The keyboard map: keys to the commands the screens handle.</summary>
	internal static class KeyMap
	{
		/// <summary>The command for a key, or None. While a text box has the focus, editing keys stay keys.</summary>
		internal static PSCommands Map(Keys keyData, Control focused)
		{
			if ((keyData & Keys.Alt) != 0)
				return PSCommands.None;
			Keys k = keyData & Keys.KeyCode;
			bool text = focused is TextBoxBase;
			if (k >= Keys.D0 && k <= Keys.D9 || k >= Keys.NumPad0 && k <= Keys.NumPad9) {
				int d = k >= Keys.NumPad0 ? k - Keys.NumPad0 : k - Keys.D0;
				return text ? PSCommands.None : d == 0 ? PSCommands.Number0 : PSCommands.Number1 + d - 1;
			}
			switch (k) {
			case Keys.Up: return PSCommands.Up;
			case Keys.Down: return PSCommands.Down;
			case Keys.Enter: return PSCommands.Enter;
			case Keys.Escape: return PSCommands.Back;
			case Keys.PageUp: return PSCommands.PageUp;
			case Keys.PageDown: return PSCommands.PageDown;
			case Keys.F1: return PSCommands.OpenHelp;
			case Keys.F2: return PSCommands.Menu;
			case Keys.F3: return PSCommands.Info;
			case Keys.F4: return PSCommands.DataBroadcast;
			case Keys.F5: return PSCommands.Blue;
			case Keys.F6: return PSCommands.Red;
			case Keys.F7: return PSCommands.Green;
			case Keys.F8: return PSCommands.Yellow;
			case Keys.F9: case Keys.VolumeDown: return PSCommands.VolumeDown;
			case Keys.F10: case Keys.VolumeUp: return PSCommands.VolumeUp;
			case Keys.F11: case Keys.VolumeMute: return PSCommands.Mute;
			case Keys.MediaPlayPause: return PSCommands.Play;
			case Keys.MediaStop: return PSCommands.Stop;
			case Keys.MediaNextTrack: return PSCommands.Skip;
			case Keys.MediaPreviousTrack: return PSCommands.Replay;
			}
			if (text)
				return PSCommands.None;
			switch (k) {
			case Keys.Left: return PSCommands.Left;
			case Keys.Right: return PSCommands.Right;
			case Keys.Back: return PSCommands.Back;
			case Keys.Delete: return PSCommands.Delete;
			case Keys.Add: case Keys.Oemplus: return PSCommands.ChannelChangeUp;
			case Keys.Subtract: case Keys.OemMinus: return PSCommands.ChannelChangeDown;
			}
			return PSCommands.None;
		}
	}
}
