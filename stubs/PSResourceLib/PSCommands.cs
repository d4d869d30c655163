// Replacement for the UI library's command vocabulary: PSCommands (what keys, buttons and info-bar
// entries ask for), PSCommandResult, the remote-key names RCKeys and the command event types.
// Where the program spells one key or command several ways, the spellings are equal values.
using System;

namespace daldenia.PSResourceLib
{
	public enum PSCommands
	{
		None = 0,
		Up, Down, Left, Right, Enter, Back, PageUp, PageDown, Delete,
		// The remote's number keys 1 to 12 in order; the tenth key is 0.
		Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9, Number0, Number11, Number12,
		// Colour keys in the remote's order (A to D).
		Blue, Red, Green, Yellow,
		Menu, Info, Return, Teletext,
		ChannelChangeUp, ChannelChangeDown, RemoteChannelUp, RemoteChannelDown, ChannelUp,
		VolumeUp, VolumeDown, Mute,
		Play, Stop, FastForward, Rewind, Rewind2, Replay, Skip, Forward, Rec,
		AudioChange, DisplayCaptionOption, DataBroadcast, DisplayModeChange, PlayInfo, Exit_Std_0, BmlPad_Back,
		OpenView, WindowExit, PlayView, WindowTop, OpenLiveView, OpenEpg, OpenReserveList, OpenRecordedList, OpenHelp,
		MouseControls, ShowMouseControls, ApplicationShutdown,
		TVView, RecordManager, RecordOperation, StopPlayer, ToggleCATV,

		CursorUp = Up, BmlPad_CursorUp = Up, moveUp = Up,
		CursorDown = Down, BmlPad_CursorDown = Down, moveDown = Down, MoveDown = Down, MoveFocusDown = Down, Next = Down,
		CursorLeft = Left, BmlPad_CursorLeft = Left, moveLeft = Left,
		CursorRight = Right, BmlPad_CursorRight = Right, moveRight = Right, MoveFocusRight = Right,
		OK = Enter, Input = Enter, Information = Enter, enterButton = Enter,
		ViewExit = Back, CANCEL = Back, backButton = BmlPad_Back, Clear = Delete,
		Number10 = Number0, Key1 = Number1, Key0 = Number0, Num1 = Number1, Num12 = Number12,
		UserPreset1 = Number1, UserPreset12 = Number12, ChAssignBegin = Number1, ChAssignEnd = Number12,
		Ch1 = Number1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9, Ch10, Ch11, Ch12,
		numeric1 = Number1, numeric2, numeric3, numeric4, numeric5, numeric6, numeric7, numeric8, numeric9,
		numeric10, numeric11, numeric12,
		A = Blue, blueButton = Blue, Search = Blue,
		B = Red, redButton = Red, Widescreen = Red, DISCBURN_BD_MODE = Red,
		C = Green, greenButton = Green, DISCBURN_DVD_MODE = Green,
		D = Yellow, yellowButton = Yellow, SortList = Yellow, ToggleSidePlayer = Yellow,
		MenuShow = Menu, TVInfo = Info, CallInfo = Info, Display = Info, Record = Info,
		ChUp = ChannelChangeUp, ChPlus = ChannelChangeUp, ChannelPlus = ChannelChangeUp,
		ChDown = ChannelChangeDown, ChMinus = ChannelChangeDown, ChannelMinus = ChannelChangeDown,
		VolUp = VolumeUp, VolumePlus = VolumeUp, VolDown = VolumeDown, VolumeMinus = VolumeDown,
		VolMute = Mute, VolumeMute = Mute, ToggleMute = Mute,
		PSNS_Play = Play, TogglePlayPause = Play, PSNS_Stop = Stop, PSNS_FastForward = FastForward, PSNS_Rewind = Rewind2,
		JumpBackSeveralSec = Replay, PlusPlaybackTime = Skip, DISCBURN_NEXT = Skip, RecStart = Rec, ToggleRec = Rec,
		ChangeAudio = AudioChange, Audio = AudioChange, ChangeSubtitle = DisplayCaptionOption, Caption = DisplayCaptionOption,
		Data = DataBroadcast, dataModeButton = DataBroadcast,
		// Asked of the active view before it is left (true keeps it) and before the window closes.
		GoTo = OpenView, MoveViewOrExitOption = OpenView, Exit = WindowExit,
		MouseCtrl = MouseControls, Hide = MouseControls,
	}

	/// <summary>Answer of a command handler; the first five names mean handled.</summary>
	public enum PSCommandResult
	{
		NOTPROCESSED = 0, Ignored = 0, UnExecuted = 0,
		Success = 1, Handled = 1, Used = 1, Processed = 1, Executed = 1,
	}

	/// <summary>Remote keys shown in the input-info bar; a click raises the command of equal value.</summary>
	public enum RCKeys
	{
		Enter = (int)PSCommands.Enter, ENTER = Enter, Ok = Enter,
		Back = (int)PSCommands.Back, BACK_MENU = Back, CANCEL = Back,
		Blue = (int)PSCommands.Blue, A = Blue, Red = (int)PSCommands.Red, RED = Red, B = Red, Key_B = Red,
		GREEN = (int)PSCommands.Green, C = GREEN, Key_C = GREEN, Yellow = (int)PSCommands.Yellow, D = Yellow,
		Menu = (int)PSCommands.Menu, MENU = Menu, Info = (int)PSCommands.Info, Stop = (int)PSCommands.Stop,
		CHANNEL_UP = (int)PSCommands.ChannelUp, NEXT = (int)PSCommands.DISCBURN_NEXT,
	}

	public class PSCommandEventArgs : EventArgs
	{
		public PSCommands Command { get; set; }
	}

	public delegate void PSCommandEventHandler(object sender, PSCommandEventArgs e);

	/// <summary>Raised with true when mouse movement shows the on-screen controls, false when they hide.</summary>
	public delegate void MouseEventRaisedHandler(bool show);

	/// <summary>A container that takes commands while it holds the focus (asked before the view).</summary>
	public interface IPSCommandReceiver
	{
		PSCommandResult OnPSCommand(PSCommandEventArgs args);
	}
}
