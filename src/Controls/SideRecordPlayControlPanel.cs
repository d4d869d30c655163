/*
 * A strip of four command buttons: play/pause, stop, mute and info. Every button's click goes to
 * one handler, which passes that button's Command to the app. The app in turn pushes mute and play
 * state back in, and these set the buttons' checked and enabled flags. The IDTVApp constructor
 * chains to the parameterless one, so the layout and the Freeze call run before the app is stored.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.Controls
{
	/// <summary>
	/// Summary description for SideRecordPlayControlPanel.
	/// </summary>
	[ToolboxItem(false),
	Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
	class SideRecordPlayControlPanel : PSPanel
	{
		private IDTVApp app_;
		private System.ComponentModel.IContainer components = null;

		private PSCommandImageCheckButton playButton;
		private PSCommandImageButton stopButton;
		private PSCommandImageCheckButton muteButton;
		private PSCommandImageButton infoButton;

		public SideRecordPlayControlPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Freeze(0.5f);
		}

		public SideRecordPlayControlPanel(IDTVApp app)
			:this()
		{
			this.app_ = app;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.playButton = new PSCommandImageCheckButton();
			this.stopButton = new PSCommandImageButton();
			this.muteButton = new PSCommandImageCheckButton();
			this.infoButton = new PSCommandImageButton();
			this.SuspendLayout();
			// 
			// playButton
			// 
			this.playButton.Command = daldenia.PSResourceLib.PSCommands.TogglePlayPause;
			this.playButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.playButton.Location = new System.Drawing.Point(0, 0);
			this.playButton.Name = "playButton";
			this.playButton.ResourceName = "sidePlayer/playButton";
			this.playButton.Selectable = false;
			this.playButton.Size = new System.Drawing.Size(43, 19);
			this.playButton.TabIndex = 0;
			this.playButton.TabStop = false;
			this.playButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEvents);
			// 
			// stopButton
			// 
			this.stopButton.Command = daldenia.PSResourceLib.PSCommands.Stop;
			this.stopButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.stopButton.Location = new System.Drawing.Point(45, 0);
			this.stopButton.Name = "stopButton";
			this.stopButton.ResourceName = "sidePlayer/stopButton";
			this.stopButton.Selectable = false;
			this.stopButton.Size = new System.Drawing.Size(43, 19);
			this.stopButton.TabIndex = 0;
			this.stopButton.TabStop = false;
			this.stopButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEvents);
			// 
			// muteButton
			// 
			this.muteButton.Command = daldenia.PSResourceLib.PSCommands.ToggleMute;
			this.muteButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.muteButton.Location = new System.Drawing.Point(90, 0);
			this.muteButton.Name = "muteButton";
			this.muteButton.ResourceName = "sidePlayer/muteButton";
			this.muteButton.Selectable = false;
			this.muteButton.Size = new System.Drawing.Size(43, 19);
			this.muteButton.TabIndex = 0;
			this.muteButton.TabStop = false;
			this.muteButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEvents);
			// 
			// infoButton
			// 
			this.infoButton.Command = daldenia.PSResourceLib.PSCommands.Info;
			this.infoButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.infoButton.Location = new System.Drawing.Point(135, 0);
			this.infoButton.Name = "infoButton";
			this.infoButton.ResourceName = "sidePlayer/infoButton";
			this.infoButton.Selectable = false;
			this.infoButton.Size = new System.Drawing.Size(43, 19);
			this.infoButton.TabIndex = 0;
			this.infoButton.TabStop = false;
			this.infoButton.PSCommandEvent += new PSCommandEventHandler(this.PSCommandEvents);
			// 
			// SideRecordPlayControlPanel
			// 
			this.Controls.Add(this.infoButton);
			this.Controls.Add(this.muteButton);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.playButton);
			this.Name = "SideRecordPlayControlPanel";
			this.Size = new System.Drawing.Size(178, 19);
			this.ResumeLayout(false);

		}
		#endregion

		private void PSCommandEvents(object sender, PSCommandEventArgs arg)
		{
			// Forwards whatever Command the raising button carries. Any new button only needs its
			// Command set and this handler attached.
			app_.RaiseCommand(arg.Command);
		}

		public void MuteStateChanged(bool mute)
		{
			muteButton.Checked = mute;
		}

		public void SetPlayState(PlayState playState)
		{
			// Stop and mute stay enabled in every state except Stopped, including Paused.
			stopButton.Enabled = playState != PlayState.Stopped;
			muteButton.Enabled = playState != PlayState.Stopped;
			// Play is checked only for states other than Stopped and Paused. For example, Paused
			// leaves stop and mute enabled but play unchecked.
			playButton.Checked = playState != PlayState.Stopped && playState != PlayState.Paused;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
