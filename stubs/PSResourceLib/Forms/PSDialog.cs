// Replacement for the UI library's PSDialog: a modal dialog window with a close button; while it is
// open its keys become PSCommands for OnPSCommand, then the focused control, then focus movement.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public class PSDialog : Form
	{
		static readonly List<PSDialog> open_ = new List<PSDialog>();

		/// <summary>The top right close button; it closes the dialog with Cancel.</summary>
		protected Control dlgCloseButton;

		public PSDialog()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(232, 236, 244);
			DesignTimeLayoutRatio = 1f;
			dlgCloseButton = new Button { Text = "\u00d7", Size = new Size(24, 24), TabStop = false, FlatStyle = FlatStyle.Flat };
			dlgCloseButton.Click += delegate { DialogResult = DialogResult.Cancel; };
			Controls.Add(dlgCloseButton);
		}

		/// <summary>The ratio the designer layout was drawn at; layouts stay at design size here.</summary>
		public float DesignTimeLayoutRatio { get; set; }

		/// <summary>The innermost modal PSDialog that is open, or null.</summary>
		internal static PSDialog Current { get { return open_.Count > 0 ? open_[open_.Count - 1] : null; } }

		/// <summary>Takes the design layout as final; with ratio 1 nothing moves.</summary>
		protected void FreezeBounds()
		{
		}

		protected DialogResult ShowSubDialog(PSDialog dlg)
		{
			return dlg.ShowDialog(this);
		}

		/// <summary>A command for the dialog; anything but NOTPROCESSED means handled.</summary>
		public virtual PSCommandResult OnPSCommand(PSCommands cmd)
		{
			return PSCommandResult.NOTPROCESSED;
		}

		/// <summary>A cursor command nobody took: moves the focus to the nearest selectable control that way.</summary>
		protected virtual void OnMoveFocus(PSCommands cmd)
		{
			Control to = Navigation.Next(this, Navigation.Focused(this), cmd);
			if (to != null)
				to.Focus();
		}

		/// <summary>Offers cmd to OnPSCommand, the focused control, the focus movement and the close button.</summary>
		internal bool ProcessCommand(PSCommands cmd)
		{
			if (OnPSCommand(cmd) != PSCommandResult.NOTPROCESSED || PSControl.OfferCommand(Navigation.Focused(this), cmd))
				return true;
			if (Navigation.IsMove(cmd)) {
				OnMoveFocus(cmd);
				return true;
			}
			if (cmd == PSCommands.Back && dlgCloseButton.Visible && dlgCloseButton.Enabled) {
				DialogResult = DialogResult.Cancel;
				return true;
			}
			return false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			PSCommands cmd = KeyMap.Map(keyData, Navigation.Focused(this));
			if (cmd != PSCommands.None && ProcessCommand(cmd))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnLoad(EventArgs e)
		{
			if (Modal)
				open_.Add(this);
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			open_.Remove(this);
			base.OnFormClosed(e);
		}
	}
}
