/*
 * A floating, draggable panel of command buttons that hands each button's command to the
 * application through RaiseCommand. Its position is kept in a static field shared by all
 * instances. The position is saved on closing or disposal, but only once ShowControl has run, and
 * ShowControl restores it on the next show. The first show places the panel against the main
 * form's right edge, and ClipBounds then pulls it back onto the screen. Left-button dragging uses
 * mouse capture and keeps the panel inside the screen. Closing raises HideRequest.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using daldenia.PSXDTV.Controls;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.LiveView
{
	internal class DataControlPanel : TVControlForm
	{
		/// <summary>
		/// Point is a struct and cannot be null, so this value marks "no position saved yet".
		/// </summary>
		private static readonly Point InvalidLocation = new Point(int.MinValue, int.MinValue);
		/// <summary>
		/// Static, so a position saved by a disposed panel is reused by the next instance.
		/// </summary>
		private static Point lastLocation_ = InvalidLocation;

		private IDTVApp app_;
		private bool nowDragging_;
		private Point dragOffset_;
		/// <summary>
		/// Set only in ShowControl; it stops a panel that was never shown from overwriting the
		/// saved position with its default location.
		/// </summary>
		private bool visibled_;

		public event EventHandler HideRequest;

		public DataControlPanel() : base("DataCtrlBox")
		{
			InitializeComponent();
		}

		internal DataControlPanel(Control parent, IDTVApp app)
			: this()
		{
			Visible = false; // for preventing Visible=true when Show is called.
			app_ = app;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Disposal also saves the position, which covers a panel disposed without going
			// through FormClosing.
			if (visibled_)
			{
				lastLocation_ = Location;
			}
			base.Dispose(disposing);
		}

		#region 表示制御

		internal void ShowControl()
		{
			if (lastLocation_ == InvalidLocation)
			{
				// 初回表示
				Rectangle screen = app_.MainForm.Bounds;
				// Example: main form bounds X=0, Y=0, W=800, H=600 give Location (800,
				// 600-Height), which is bottom-aligned and just right of the form.
				Location = new Point(screen.Right, screen.Bottom - Height);
				lastLocation_ = Location;
			}
			else
			{
				// 前回値で表示
				Location = lastLocation_;
			}
			visibled_ = true;
			// Runs before Show; reading Handle inside ClipBounds creates the window handle if it
			// does not exist yet.
			ClipBounds();
			Show();
			BringToFront();
		}

		internal void ClipBounds()
		{
			// Right and bottom overflow are shifted back first, and left and top are clamped to 0
			// last, so 0 wins when the panel is larger than the screen. Example: screen right
			// 1920, X=1900, width 132 gives X = 1900-112 = 1788.
			Rectangle myBounds = Bounds;
			Rectangle screenBounds = Screen.FromHandle(Handle).Bounds;
			if (myBounds.Right > screenBounds.Right)
			{
				myBounds.X -= myBounds.Right - screenBounds.Right;
			}
			if (myBounds.Bottom > screenBounds.Bottom)
			{
				myBounds.Y -= myBounds.Bottom - screenBounds.Bottom;
			}
			if (myBounds.Left < 0)
			{
				myBounds.X = 0;
			}
			if (myBounds.Top < 0)
			{
				myBounds.Y = 0;
			}
			Bounds = myBounds;
		}

		/// <summary>
		/// closeButton has Command None and this handler of its own, so it closes the panel instead
		/// of forwarding a command.
		/// </summary>
		private void closeButton_PSCommandEvent(object sender, PSCommandEventArgs arg)
		{
			Close();
		}

		private void DataControlPanel_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (visibled_)
			{
				lastLocation_ = Location;
			}
			if (HideRequest != null)
			{
				HideRequest(this, EventArgs.Empty);
			}
		}
		#endregion

		private void DataControlPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				nowDragging_ = true;
				// Capture keeps MouseMove arriving when the cursor leaves the panel during a fast
				// drag.
				Capture = true;
				dragOffset_ = e.Location;
			}
		}

		private void DataControlPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (nowDragging_)
			{
				// Example: Location (500,300), grab point (10,10), cursor at client point (25,18)
				// gives (515,308).
				Point loc = Location + (Size)e.Location - (Size)dragOffset_;
				loc.X = Math.Max(0, loc.X);
				loc.Y = Math.Max(0, loc.Y);
	
				Rectangle bounds = new Rectangle(loc, ClientSize);
				Rectangle screenBounds = Screen.FromHandle(Handle).Bounds;
				if (bounds.Right > screenBounds.Right)
				{
					bounds.X -= bounds.Right - screenBounds.Right;
				}
				if (bounds.Bottom > screenBounds.Bottom)
				{
					bounds.Y -= bounds.Bottom - screenBounds.Bottom;
				}
				if (bounds.Left < 0)
				{
					bounds.X = 0;
				}
				if (bounds.Top < 0)
				{
					bounds.Y = 0;
				}

				Location = bounds.Location;
			}
		}

		private void DataControlPanel_MouseUp(object sender, MouseEventArgs e)
		{
			if (nowDragging_)
			{
				nowDragging_ = false;
				Capture = false;
			}
		}

		private void DataControlPanel_MouseCaptureChanged(object sender, EventArgs e)
		{
			// Losing capture to another window ends the drag, so later mouse moves no longer move
			// the panel.
			if (nowDragging_)
			{
				nowDragging_ = false;
				Capture = false;
			}
		}

		private void PSCommandEventRaised(object sender, PSCommandEventArgs arg)
		{
			RaiseCommand(arg.Command);
		}

		protected override bool RaiseCommand(PSCommands cmd)
		{
			// Returns true after forwarding, whatever the application does with the command.
			app_.RaiseCommand(cmd);
			return true;
		}

		private System.ComponentModel.IContainer components;
		private daldenia.PSXDTV.Controls.PSCommandImageButton closeButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton1;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton2;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton3;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton4;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton5;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton6;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton7;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton10;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton11;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton12;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton8;
		private daldenia.PSXDTV.Controls.PSCommandImageButton chButton9;
		private daldenia.PSXDTV.Controls.PSCommandImageButton dataButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton leftButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton upButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton downButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton rightButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton backButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton enterButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton blueButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton redButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton greenButton;
		private daldenia.PSXDTV.Controls.PSCommandImageButton yellowButton;

		private void InitializeComponent()
		{
			this.closeButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton1 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton2 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton3 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton4 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton5 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton6 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton7 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton10 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton11 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton12 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton8 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.chButton9 = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.dataButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.leftButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.upButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.downButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.rightButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.backButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.enterButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.blueButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.redButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.greenButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.yellowButton = new daldenia.PSXDTV.Controls.PSCommandImageButton();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.Command = PSResourceLib.PSCommands.None;
			this.closeButton.Location = new System.Drawing.Point(100, 2);
			this.closeButton.Name = "closeButton";
			this.closeButton.ResourceName = "DataCtrlBox/closeButton";
			this.closeButton.Selectable = false;
			this.closeButton.Size = new System.Drawing.Size(20, 20);
			this.closeButton.TabIndex = 0;
			this.closeButton.PSCommandEvent += new PSCommandEventHandler(closeButton_PSCommandEvent);
			// 
			// chButton1
			// 
			this.chButton1.Command = PSResourceLib.PSCommands.numeric1;
			this.chButton1.Location = new System.Drawing.Point(6, 30);
			this.chButton1.Name = "chButton1";
			this.chButton1.ResourceName = "DataCtrlBox/ch1Button";
			this.chButton1.Selectable = false;
			this.chButton1.Size = new System.Drawing.Size(38, 24);
			this.chButton1.TabIndex = 0;
			this.chButton1.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton2
			// 
			this.chButton2.Command = PSResourceLib.PSCommands.numeric2;
			this.chButton2.Location = new System.Drawing.Point(44, 30);
			this.chButton2.Name = "chButton2";
			this.chButton2.ResourceName = "DataCtrlBox/ch2Button";
			this.chButton2.Selectable = false;
			this.chButton2.Size = new System.Drawing.Size(38, 24);
			this.chButton2.TabIndex = 0;
			this.chButton2.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton3
			// 
			this.chButton3.Command = PSResourceLib.PSCommands.numeric3;
			this.chButton3.Location = new System.Drawing.Point(82, 30);
			this.chButton3.Name = "chButton3";
			this.chButton3.ResourceName = "DataCtrlBox/ch3Button";
			this.chButton3.Selectable = false;
			this.chButton3.Size = new System.Drawing.Size(38, 24);
			this.chButton3.TabIndex = 0;
			this.chButton3.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton4
			// 
			this.chButton4.Command = PSResourceLib.PSCommands.numeric4;
			this.chButton4.Location = new System.Drawing.Point(6, 54);
			this.chButton4.Name = "chButton4";
			this.chButton4.ResourceName = "DataCtrlBox/ch4Button";
			this.chButton4.Selectable = false;
			this.chButton4.Size = new System.Drawing.Size(38, 24);
			this.chButton4.TabIndex = 0;
			this.chButton4.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton5
			// 
			this.chButton5.Command = PSResourceLib.PSCommands.numeric5;
			this.chButton5.Location = new System.Drawing.Point(44, 54);
			this.chButton5.Name = "chButton5";
			this.chButton5.ResourceName = "DataCtrlBox/ch5Button";
			this.chButton5.Selectable = false;
			this.chButton5.Size = new System.Drawing.Size(38, 24);
			this.chButton5.TabIndex = 0;
			this.chButton5.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton6
			// 
			this.chButton6.Command = PSResourceLib.PSCommands.numeric6;
			this.chButton6.Location = new System.Drawing.Point(82, 54);
			this.chButton6.Name = "chButton6";
			this.chButton6.ResourceName = "DataCtrlBox/ch6Button";
			this.chButton6.Selectable = false;
			this.chButton6.Size = new System.Drawing.Size(38, 24);
			this.chButton6.TabIndex = 0;
			this.chButton6.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton7
			// 
			this.chButton7.Command = PSResourceLib.PSCommands.numeric7;
			this.chButton7.Location = new System.Drawing.Point(6, 78);
			this.chButton7.Name = "chButton7";
			this.chButton7.ResourceName = "DataCtrlBox/ch7Button";
			this.chButton7.Selectable = false;
			this.chButton7.Size = new System.Drawing.Size(38, 24);
			this.chButton7.TabIndex = 0;
			this.chButton7.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton10
			// 
			this.chButton10.Command = PSResourceLib.PSCommands.numeric10;
			this.chButton10.Location = new System.Drawing.Point(6, 102);
			this.chButton10.Name = "chButton10";
			this.chButton10.ResourceName = "DataCtrlBox/ch10Button";
			this.chButton10.Selectable = false;
			this.chButton10.Size = new System.Drawing.Size(38, 24);
			this.chButton10.TabIndex = 0;
			this.chButton10.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton11
			// 
			this.chButton11.Command = PSResourceLib.PSCommands.numeric11;
			this.chButton11.Location = new System.Drawing.Point(44, 102);
			this.chButton11.Name = "chButton11";
			this.chButton11.ResourceName = "DataCtrlBox/ch11Button";
			this.chButton11.Selectable = false;
			this.chButton11.Size = new System.Drawing.Size(38, 24);
			this.chButton11.TabIndex = 0;
			this.chButton11.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton12
			// 
			this.chButton12.Command = PSResourceLib.PSCommands.numeric12;
			this.chButton12.Location = new System.Drawing.Point(82, 102);
			this.chButton12.Name = "chButton12";
			this.chButton12.ResourceName = "DataCtrlBox/ch12Button";
			this.chButton12.Selectable = false;
			this.chButton12.Size = new System.Drawing.Size(38, 24);
			this.chButton12.TabIndex = 0;
			this.chButton12.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton8
			// 
			this.chButton8.Command = PSResourceLib.PSCommands.numeric8;
			this.chButton8.Location = new System.Drawing.Point(44, 78);
			this.chButton8.Name = "chButton8";
			this.chButton8.ResourceName = "DataCtrlBox/ch8Button";
			this.chButton8.Selectable = false;
			this.chButton8.Size = new System.Drawing.Size(38, 24);
			this.chButton8.TabIndex = 0;
			this.chButton8.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// chButton9
			// 
			this.chButton9.Command = PSResourceLib.PSCommands.numeric9;
			this.chButton9.Location = new System.Drawing.Point(82, 78);
			this.chButton9.Name = "chButton9";
			this.chButton9.ResourceName = "DataCtrlBox/ch9Button";
			this.chButton9.Selectable = false;
			this.chButton9.Size = new System.Drawing.Size(38, 24);
			this.chButton9.TabIndex = 0;
			this.chButton9.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// dataButton
			// 
			this.dataButton.Command = PSResourceLib.PSCommands.dataModeButton;
			this.dataButton.Location = new System.Drawing.Point(94, 130);
			this.dataButton.Name = "dataButton";
			this.dataButton.ResourceName = "DataCtrlBox/dataButton";
			this.dataButton.Selectable = false;
			this.dataButton.Size = new System.Drawing.Size(26, 24);
			this.dataButton.TabIndex = 0;
			this.dataButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// leftButton
			// 
			this.leftButton.Command = PSResourceLib.PSCommands.moveLeft;
			this.leftButton.Location = new System.Drawing.Point(6, 154);
			this.leftButton.Name = "leftButton";
			this.leftButton.ResourceName = "DataCtrlBox/leftButton";
			this.leftButton.Selectable = false;
			this.leftButton.Size = new System.Drawing.Size(38, 24);
			this.leftButton.TabIndex = 0;
			this.leftButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// upButton
			// 
			this.upButton.Command = PSResourceLib.PSCommands.moveUp;
			this.upButton.Location = new System.Drawing.Point(44, 132);
			this.upButton.Name = "upButton";
			this.upButton.ResourceName = "DataCtrlBox/upButton";
			this.upButton.Selectable = false;
			this.upButton.Size = new System.Drawing.Size(38, 24);
			this.upButton.TabIndex = 0;
			this.upButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// downButton
			// 
			this.downButton.Command = PSResourceLib.PSCommands.moveDown;
			this.downButton.Location = new System.Drawing.Point(44, 176);
			this.downButton.Name = "downButton";
			this.downButton.ResourceName = "DataCtrlBox/downButton";
			this.downButton.Selectable = false;
			this.downButton.Size = new System.Drawing.Size(38, 24);
			this.downButton.TabIndex = 0;
			this.downButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// rightButton
			// 
			this.rightButton.Command = PSResourceLib.PSCommands.moveRight;
			this.rightButton.Location = new System.Drawing.Point(82, 154);
			this.rightButton.Name = "rightButton";
			this.rightButton.ResourceName = "DataCtrlBox/rightButton";
			this.rightButton.Selectable = false;
			this.rightButton.Size = new System.Drawing.Size(38, 24);
			this.rightButton.TabIndex = 0;
			this.rightButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// backButton
			// 
			this.backButton.Command = PSResourceLib.PSCommands.backButton;
			this.backButton.Location = new System.Drawing.Point(6, 236);
			this.backButton.Name = "backButton";
			this.backButton.ResourceName = "DataCtrlBox/backButton";
			this.backButton.Selectable = false;
			this.backButton.Size = new System.Drawing.Size(38, 24);
			this.backButton.TabIndex = 0;
			this.backButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// enterButton
			// 
			this.enterButton.Command = PSResourceLib.PSCommands.enterButton;
			this.enterButton.Location = new System.Drawing.Point(44, 236);
			this.enterButton.Name = "enterButton";
			this.enterButton.ResourceName = "DataCtrlBox/enterButton";
			this.enterButton.Selectable = false;
			this.enterButton.Size = new System.Drawing.Size(76, 24);
			this.enterButton.TabIndex = 0;
			this.enterButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// blueButton
			// 
			this.blueButton.Command = PSResourceLib.PSCommands.blueButton;
			this.blueButton.Location = new System.Drawing.Point(7, 206);
			this.blueButton.Name = "blueButton";
			this.blueButton.ResourceName = "DataCtrlBox/blueButton";
			this.blueButton.Selectable = false;
			this.blueButton.Size = new System.Drawing.Size(28, 24);
			this.blueButton.TabIndex = 0;
			this.blueButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// redButton
			// 
			this.redButton.Command = PSResourceLib.PSCommands.redButton;
			this.redButton.Location = new System.Drawing.Point(35, 206);
			this.redButton.Name = "redButton";
			this.redButton.ResourceName = "DataCtrlBox/redButton";
			this.redButton.Selectable = false;
			this.redButton.Size = new System.Drawing.Size(28, 24);
			this.redButton.TabIndex = 0;
			this.redButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// greenButton
			// 
			this.greenButton.Command = PSResourceLib.PSCommands.greenButton;
			this.greenButton.Location = new System.Drawing.Point(63, 206);
			this.greenButton.Name = "greenButton";
			this.greenButton.ResourceName = "DataCtrlBox/greenButton";
			this.greenButton.Selectable = false;
			this.greenButton.Size = new System.Drawing.Size(28, 24);
			this.greenButton.TabIndex = 0;
			this.greenButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// yellowButton
			// 
			this.yellowButton.Command = PSResourceLib.PSCommands.yellowButton;
			this.yellowButton.Location = new System.Drawing.Point(91, 206);
			this.yellowButton.Name = "yellowButton";
			this.yellowButton.ResourceName = "DataCtrlBox/yellowButton";
			this.yellowButton.Selectable = false;
			this.yellowButton.Size = new System.Drawing.Size(28, 24);
			this.yellowButton.TabIndex = 0;
			this.yellowButton.PSCommandEvent += new PSCommandEventHandler(PSCommandEventRaised);
			// 
			// DataControlPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.ClientSize = new System.Drawing.Size(126, 266);
			this.Controls.Add(this.chButton9);
			this.Controls.Add(this.chButton3);
			this.Controls.Add(this.chButton8);
			this.Controls.Add(this.chButton2);
			this.Controls.Add(this.chButton12);
			this.Controls.Add(this.chButton6);
			this.Controls.Add(this.chButton11);
			this.Controls.Add(this.chButton5);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.rightButton);
			this.Controls.Add(this.enterButton);
			this.Controls.Add(this.backButton);
			this.Controls.Add(this.leftButton);
			this.Controls.Add(this.yellowButton);
			this.Controls.Add(this.redButton);
			this.Controls.Add(this.greenButton);
			this.Controls.Add(this.blueButton);
			this.Controls.Add(this.dataButton);
			this.Controls.Add(this.chButton10);
			this.Controls.Add(this.chButton4);
			this.Controls.Add(this.chButton7);
			this.Controls.Add(this.chButton1);
			this.Controls.Add(this.closeButton);
			this.Name = "DataControlPanel";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DataControlPanel_MouseUp);
			this.MouseCaptureChanged += new System.EventHandler(this.DataControlPanel_MouseCaptureChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DataControlPanel_MouseDown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataControlPanel_FormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DataControlPanel_MouseMove);
			this.ResumeLayout(false);

		}
	}
}
