/*
 * Reads the process command line and records the requested start view, background command,
 * logging, splash, font and window placement in static fields. Each argument is split at its first
 * colon into a case-insensitive option and a parameter. Options are handled in order, so a later
 * option overwrites an earlier one, and unknown ones are ignored. Live-view and bounds parameters
 * go to helpers that log and ignore malformed values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.CoopService;
using daldenia.PureSpace.Cooperator;
using daldenia.Util;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// コマンドラインパラメータ解析クラス
	/// </summary>
	static class StartupOptions
	{
		static internal StartupCommands StartupCommand = StartupCommands.Startup;
		static internal TVViewType StartupView = TVViewType.TopMenu;
		static internal bool LogEnabled = true;
		static internal bool NoSplash = false;
		static internal StartupOption LiveStartupOption;
		static internal WindowBoundsData WindowBoundsData;
		static internal SpecialFontType DefaultFontType = SpecialFontType.DefaultSolid;

		static internal bool Parse()
		{
			// GetCommandLineArgs also returns the program path first; it matches no option and
			// falls through the switch.
			foreach (string arg in Environment.GetCommandLineArgs()) {
				string option, parameter;
				// For example, "/view:EPG" gives option "/view" and parameter "EPG"; only the
				// option is lower-cased here.
				if (arg.Contains(":")) {
					int p = arg.IndexOf(':');
					option = arg.Substring(0, p).ToLower();
					parameter = arg.Substring(p + 1);
				} else {
					option = arg.ToLower();
					parameter = string.Empty;
				}
				switch (option) {
				case "/view":
					if (String.IsNullOrEmpty(parameter)) {
						continue;
					}
					StartupOptions.StartupView = parseViewType(parameter);
					break;
				case "/live":
					//	Startup実行時のView
					StartupOptions.StartupView = TVViewType.TvLive;
					if (!String.IsNullOrEmpty(parameter)) {
						parseLiveOption(parameter);
					}
					break;
				case "/log":
					//	Logを取る
					LogEnabled = true;
					break;
				case "/nolog":
					//	終了時にLogを取らない
					LogEnabled = false;
					break;
				case "/roundfont":
					StartupOptions.DefaultFontType = SpecialFontType.DefaultRound;
					break;
				case "/solidfont":
					StartupOptions.DefaultFontType = SpecialFontType.DefaultSolid;
					break;
				case "/nosplash":
					//	初期Splash表示をOFFに
					StartupOptions.NoSplash = true;
					break;
				case "/quit":
					//	Background処理を終了する
					StartupOptions.StartupCommand = StartupCommands.Terminate;
					break;
				case "/quits":
					//	Background処理を終了する
					StartupOptions.StartupCommand = StartupCommands.TerminateForce;
					break;
				case "/clean":
					//	消せないファイルを消す
					StartupOptions.StartupCommand = StartupCommands.Clean;
					// Only "/clean:all", in any case, selects CleanAll; any other parameter keeps
					// plain Clean.
					if (!String.IsNullOrEmpty(parameter) && parameter.ToLower() == "all") {
						StartupOptions.StartupCommand = StartupCommands.CleanAll;
					}
					break;
				case "/maximize":
					StartupOptions.WindowBoundsData.Maximized = true;
					break;
				case "/bounds":
					parseInitialBounds(parameter);
					break;
				case "/version":
					StartupOptions.StartupCommand = StartupCommands.ShowVersion;
					break;
				}
			}
			return true;
		}

		private static void parseInitialBounds(string v)
		{
			try {
				// RectangleConverter reads "x, y, width, height". The size is clamped between the
				// preferred minimum and the primary work area, then the position is clamped so the
				// window stays inside it.
				RectangleConverter conv = new RectangleConverter();
				Rectangle bounds = (Rectangle)conv.ConvertFrom(v);
				Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
				Size minSize = PSAppForm.PreferedMinimumFormSize;
				bounds.Width = Math.Max(minSize.Width, Math.Min(bounds.Width, workArea.Width));
				bounds.Height = Math.Max(minSize.Height, Math.Min(bounds.Height, workArea.Height));
				// For example, with a work area at 0,0 and 1920 wide, bounds 1500, 100, 800, 600
				// give X = max(0, min(1500, 1120)) = 1120.
				bounds.X = Math.Max(workArea.X, Math.Min(bounds.X, workArea.Width - bounds.Width));
				bounds.Y = Math.Max(workArea.Y, Math.Min(bounds.Y, workArea.Height - bounds.Height));
				WindowBoundsData.Bounds = bounds;
			} catch (Exception ex) {
				ErrorTrap.LogException(ex);
			}
		}

		static TVViewType parseViewType(string viewType)
		{
			switch (viewType.ToLower()) {
				case "menu":
					return TVViewType.TopMenu;
				case "live":
					return TVViewType.TvLive;
				case "epg":
					return TVViewType.Epg;
				case "reserve":
					return TVViewType.ReserveList;
				case "record":
					return TVViewType.RecordList;
				case "setting":
					return TVViewType.Setting;
				case "initial-setting":
					return TVViewType.InitialSetting;
				case "startup":
					return TVViewType.None;
				default:
					// Unrecognised names fall back to the top menu; "startup" maps to None.
					return TVViewType.TopMenu;
			}
		}

		static void parseLiveOption(string s)
		{
			try {
				// The first letter picks the spec kind and the rest is the number, so at least one
				// character must follow it.
				if (s.Length > 1) {
					char c = s[0];
					s = s.Substring(1);
					switch (c) {
						case 'R':
						case 'r':
							//	リモコンキーID
							ushort rc = UInt16.Parse(s);
							// Remote key numbers outside 1 to 12 are ignored and leave the option
							// unchanged.
							if (1 <= rc && rc <= 12) {
								LiveStartupOption.ServiceSpecType = ServiceSpecType.RemoteControlType;
								LiveStartupOption.RemoteControlNumber = rc;
							}
							break;
						case 'T':
						case 't':
							//	3桁指定
							if (s.Length == 3 || s.Length == 4) {
								LiveStartupOption.ServiceSpecType = ServiceSpecType.ThreeDigitNumberType;
								LiveStartupOption.ThreeDigitNumber = UInt16.Parse(s.Substring(0, 3));
								if (s.Length == 4) {
									LiveStartupOption.BranchNumber = UInt16.Parse(s.Substring(3));
								}
							}
							break;
						case 'S':
						case 's':
							//	サービスID指定 ネットワークID：サービスID
							LiveStartupOption.ServiceSpecType = ServiceSpecType.ServiceIDType;
							int ps;
							// "S4:1024" sets network 4 and service 1024; without a colon the
							// network ID is 0.
							if ((ps = s.IndexOf(':')) != -1) {
								LiveStartupOption.NetworkID = UInt16.Parse(s.Substring(0, ps));
								LiveStartupOption.ServiceID = UInt16.Parse(s.Substring(ps + 1));
							} else {
								LiveStartupOption.NetworkID = 0;
								LiveStartupOption.ServiceID = UInt16.Parse(s);
							}
							break;
					}
				}
			} catch (Exception ex) {
				// Parse failures such as non-digits or values above 65535 are logged; fields set
				// before the failure keep their values.
				ErrorTrap.LogException(ex);
			}
		}

	}
}
