using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// Helpers shared by the TV screens: SDK result codes, receiving areas, free disk space, and the
	/// texts shown for broadcasts, streams, languages and errors.
	/// </summary>
	internal static class TVLib
	{
		#region SDK結果コード	//=====================
		internal const int TVRESULT_SUCCESS = 0;
		internal const int TVRESULT_ERROR = -1;
		#endregion

		#region 地域	//=====================
		/// <summary>
		/// The prefectures, keyed by their JIS code (1 to 47) in that order.
		/// </summary>
		private static Dictionary<int, string> prefectures()
		{
			Dictionary<int, string> map = new Dictionary<int, string>();
			string[] names = ("北海道 青森県 岩手県 宮城県 秋田県 山形県 福島県 茨城県 栃木県 群馬県 埼玉県 千葉県 東京都 神奈川県 "
				+ "新潟県 富山県 石川県 福井県 山梨県 長野県 岐阜県 静岡県 愛知県 三重県 滋賀県 京都府 大阪府 兵庫県 奈良県 和歌山県 "
				+ "鳥取県 島根県 岡山県 広島県 山口県 徳島県 香川県 愛媛県 高知県 福岡県 佐賀県 長崎県 熊本県 大分県 宮崎県 鹿児島県 沖縄県").Split(' ');
			for(int i = 0; i < names.Length; i++) map.Add(i + 1, names[i]);
			return map;
		}

		/// <summary>
		/// Terrestrial receiving areas: area code to name.
		/// </summary>
		internal static readonly Dictionary<int, string> TVAreaMap = prefectures();
		/// <summary>
		/// Data-broadcast areas: area code to name.
		/// </summary>
		internal static readonly Dictionary<int, string> DataAreaMap = prefectures();
		#endregion

		#region HDD空き容量	//=====================
		/// <summary>
		/// Free bytes on the drives holding the given folders, each drive counted once.
		/// </summary>
		internal static long CalcHddFreeSpace(object sender, string[] drives)
		{
			long free = 0;
			foreach(DriveInfo di in readyDrives(drives)) free += di.AvailableFreeSpace;
			return free;
		}

		/// <summary>
		/// Share of those drives' space that is free, from 0 to 1.
		/// </summary>
		internal static float CalcHddFreeSpaceRatio(object sender, string[] drives)
		{
			long free = 0, total = 0;
			foreach(DriveInfo di in readyDrives(drives)) {
				free += di.AvailableFreeSpace;
				total += di.TotalSize;
			}
			return total > 0 ? (float)free / total : 0f;
		}

		private static List<DriveInfo> readyDrives(string[] drives)
		{
			List<DriveInfo> list = new List<DriveInfo>();
			if(drives == null) return list;
			foreach(string d in drives) {
				if(string.IsNullOrEmpty(d)) continue;
				DriveInfo di = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(d)));
				if(di.IsReady && !list.Exists(x => x.Name == di.Name)) list.Add(di);
			}
			return list;
		}
		#endregion

		#region 放送・映像・音声・言語	//=====================
		internal static string GetBroadcastTypeStr(PDBROADCAST bd)
		{
			switch(bd) {
				case PDBROADCAST.TD: return Resources.BroadcastType_TD;
				case PDBROADCAST.BS: return Resources.BroadcastType_BS;
				case PDBROADCAST.CS: return Resources.BroadcastType_CS;
			}
			return "";
		}

		/// <summary>
		/// Size from an ARIB video component_type: the high nibble gives the format (0 480i, A 480p,
		/// B 1080i, C 720p, D 240p), the low one the aspect ratio.
		/// </summary>
		internal static TVVideoSize GetVideoSize(byte componentType)
		{
			switch(componentType >> 4) {
				case 0x0: return TVVideoSize._480i;
				case 0xA: return TVVideoSize._480p;
				case 0xB: return TVVideoSize._1080i;
				case 0xC: return TVVideoSize._720p;
				case 0xD: return TVVideoSize._240p;
			}
			return TVVideoSize.Unknown;
		}

		/// <summary>
		/// Aspect ratio from the low nibble of an ARIB video component_type: 1 is 4:3, 2 16:9 with
		/// pan vector, 3 16:9, 4 wider than 16:9.
		/// </summary>
		internal static TVAspectRatio GetVideoAspectRatio(byte componentType)
		{
			int a = componentType & 0x0F;
			return (a >= 1 && a <= 4) ? (TVAspectRatio)a : TVAspectRatio.Unknown;
		}

		internal static string GetVideoSizeString(VIDEO_COMPONENT_TYPE componentType)
		{
			TVVideoSize size = GetVideoSize((byte)componentType);
			return size == TVVideoSize.Unknown ? Resources.UnknownVideo : size.ToString().TrimStart('_');
		}

		/// <summary>
		/// Format and aspect ratio as shown to the user, e.g. "1080i 16:9".
		/// </summary>
		internal static string GetVideoInfoString(TVVideoSize size, TVAspectRatio aspect)
		{
			if(size == TVVideoSize.Unknown) return Resources.UnknownVideo;
			string s = size.ToString().TrimStart('_');
			switch(aspect) {
				case TVAspectRatio._4_3: return s + " 4:3";
				case TVAspectRatio._16_9:
				case TVAspectRatio._16_9_PanVector: return s + " 16:9";
				case TVAspectRatio._16_9_Greater: return s + " >16:9";
			}
			return s;
		}

		internal static string GetVideoInfoString(byte componentType)
		{
			return GetVideoInfoString(GetVideoSize(componentType), GetVideoAspectRatio(componentType));
		}

		internal static string GetAudioTypeStr(TVAudioType type)
		{
			switch(type) {
				case TVAudioType.SingleMono: return Resources.Audio_SingleMono;
				case TVAudioType.DualMono: return Resources.Audio_DualMono;
				case TVAudioType.Stereo: return Resources.Audio_Stereo;
				case TVAudioType.Mode2_1: return Resources.Audio_Mode2_1;
				case TVAudioType.Mode3_0: return Resources.Audio_Mode3_0;
				case TVAudioType.Mode2_2: return Resources.Audio_Mode2_2;
				case TVAudioType.Mode3_1: return Resources.Audio_Mode3_1;
				case TVAudioType.Mode3_2: return Resources.Audio_Mode3_2;
				case TVAudioType.Mode3_2_LFE: return Resources.Audio_Mode3_2_LFE;
				case TVAudioType.VisualHandicapExplanation: return Resources.Audio_VisualHandicapExplanation;
				case TVAudioType.VisualHandicap: return Resources.Audio_VisualHandicap;
			}
			return Resources.UnknownAudio;
		}

		internal static string GetLanguageStr(LANGUAGE lang)
		{
			return lang == LANGUAGE.None ? Resources.Lang_None : GetLanguageStr(lang.ToString());
		}

		/// <summary>
		/// Name of an ISO 639-2 language code such as "jpn"; an empty code is no language, an
		/// unlisted one a foreign language.
		/// </summary>
		internal static string GetLanguageStr(string iso639)
		{
			if(string.IsNullOrEmpty(iso639)) return Resources.Lang_None;
			switch(iso639.ToLowerInvariant()) {
				case "jpn": return Resources.Lang_Japanese;
				case "eng": return Resources.Lang_English;
				case "zho": case "chi": return Resources.Lang_Chinese;
				case "kor": return Resources.Lang_Korean;
				case "fra": case "fre": return Resources.Lang_French;
				case "deu": case "ger": return Resources.Lang_German;
				case "ita": return Resources.Lang_Italian;
				case "rus": return Resources.Lang_Russian;
				case "spa": return Resources.Lang_Spanish;
			}
			return Resources.Lang_Foreign;
		}

		/// <summary>
		/// The language heard of a dual-mono stream: the main one, or the sub one when chosen.
		/// </summary>
		internal static string GetDualMonoLanguageStr(DUAL_MONO dualMono, string lang1, string lang2)
		{
			return GetLanguageStr(dualMono == DUAL_MONO.SUB ? lang2 : lang1);
		}
		#endregion

		#region 録画・予約・鍵のエラー	//=====================
		/// <summary>
		/// Text of a record's stop reason; the texts are the resources named like the reasons.
		/// </summary>
		internal static string GetRecordingStatusMessage(RECORD_STATUS_DESCRIPTION desc)
		{
			return Resources.ResourceManager.GetString(desc.ToString(), Resources.Culture) ?? Resources.UnknownError;
		}

		/// <summary>
		/// Tells the user that a recording ended without completing. Unless wait is set, the message
		/// is posted so that the caller (an SDK event handler) returns at once.
		/// </summary>
		internal static void RecordingFailureMessage(RECORD_STATUS status, RECORD_STATUS_DESCRIPTION desc, bool wait)
		{
			string msg;
			switch(status) {
				case RECORD_STATUS.ABORT: msg = Resources.Msg_RecAborted; break;
				case RECORD_STATUS.CANCEL: msg = Resources.Msg_RecCancelled; break;
				default: msg = Resources.Msg_RecFailure; break;
			}
			msg += "\n" + GetRecordingStatusMessage(desc);
			SendOrPostCallback show = delegate { MessageDialog.Show(msg, Resources.Record_FailedMsgTitle, MessageBoxIcon.Warning); };
			if(wait || SynchronizationContext.Current == null) show(null);
			else SynchronizationContext.Current.Post(show, null);
		}

		internal static string GetReserveErrorString(RESERVATION_ERROR err)
		{
			switch(err) {
				case RESERVATION_ERROR.BEGUN_PROCESSING: return Resources.ReserveErr_BegunProcessing;
				case RESERVATION_ERROR.DUBBING_FILE_EXISTS: return Resources.ReserveErr_DubbingFileExists;
				case RESERVATION_ERROR.EXCEPTION: return Resources.ReserveErr_Exception;
				case RESERVATION_ERROR.FORBIDDEN_RECORD: return Resources.ReserveErr_ForbiddenRecord;
				case RESERVATION_ERROR.FULL_RESERVATION_CAPACITY: return Resources.ReserveErr_FullReservationCapacity;
				case RESERVATION_ERROR.INVALID_EVENT_ID: return Resources.ReserveErr_InvalidEventID;
				case RESERVATION_ERROR.INVALID_RECORDER_ID: return Resources.ReserveErr_InvalidRecorderID;
				case RESERVATION_ERROR.INVALID_RECORDING_MODE: return Resources.ReserveErr_InvalidRecordingMode;
				case RESERVATION_ERROR.INVALID_SERVICE_ID: return Resources.ReserveErr_InvalidServiceID;
				case RESERVATION_ERROR.INVALID_TIME: return Resources.ReserveErr_InvalidTime;
				case RESERVATION_ERROR.NOT_FOUND_SUPPORTED_RECORDER: return Resources.ReserveErr_NotFoundSupportedRecorder;
				case RESERVATION_ERROR.NOT_IN_TIME: return Resources.ReserveErr_NotInTime;
				case RESERVATION_ERROR.NOT_UNDER_CONTRACT: return Resources.ReserveErr_NotUnderContract;
				case RESERVATION_ERROR.OUT_OF_DISK_SPACE: return Resources.ReserveErr_OutOfDiskSpace;
				case RESERVATION_ERROR.OVERLAPPED_TIME: return Resources.ReserveErr_OverlappedTime;
				case RESERVATION_ERROR.TOO_LONG_DURATION: return Resources.ReserveErr_TooLongDuration;
			}
			return Resources.ReserveErr_Unknown;
		}

		internal static string GetDownloadKeyResultErrorString(DOWNLOAD_KEY_RESULT result)
		{
			switch(result) {
				case DOWNLOAD_KEY_RESULT.DL_FAILED: return Resources.DownloadKey_Failed;
				case DOWNLOAD_KEY_RESULT.DL_FAIL_TO_CONNECT: return Resources.DownloadKey_FailToConnect;
				case DOWNLOAD_KEY_RESULT.DL_INVALID_RESPONSE: return Resources.DownloadKey_InvalidResponse;
				case DOWNLOAD_KEY_RESULT.DL_PROXY_AUTH_FAILURE: return Resources.DownloadKey_ProxyAuthFailure;
				case DOWNLOAD_KEY_RESULT.DL_PROXY_AUTH_UNSUPPORTED: return Resources.DownloadKey_ProxyAuthUnsupported;
				case DOWNLOAD_KEY_RESULT.DL_SERVER_KEY_EMPTY: return Resources.DownloadKey_ServerKeyEmpty;
				case DOWNLOAD_KEY_RESULT.DL_SUPPORT_EXPIRED: return Resources.DownloadKey_SupportExpired;
			}
			return Resources.DownloadKey_UnknownError;
		}

		/// <summary>
		/// How a record may still be copied: freely, by EPN, once by move, or the copies left of
		/// ten.
		/// </summary>
		internal static string GetRecordCopyRemainCountString(RecordData rd)
		{
			switch(rd.CopyMode) {
				case CopyMode.CopyFree: return Resources.CopyType_Free;
				case CopyMode.EPN: return Resources.CopyType_EPN;
				case CopyMode.CopyOnce: return Resources.CopyType_Move;
				case CopyMode.DubbingTen: return string.Format(Resources.CopyType_RemainTimes, rd.GetCopyRemainCount());
			}
			return Resources.CopyType_Unknown;
		}
		#endregion

		#region 文字列	//=====================
		/// <summary>
		/// Writes ARIB's additional symbols (the enclosed letters and ideographs of U+1F100 to
		/// U+1F2FF, such as [字] or [HV]) as bracketed plain text, for places that cannot draw them.
		/// </summary>
		internal static string ReplaceAribSpecChar(string s)
		{
			if(s == null) return null;
			StringBuilder sb = new StringBuilder(s.Length);
			for(int i = 0; i < s.Length; i++) {
				string t = char.IsSurrogatePair(s, i) ? aribSymbolText(char.ConvertToUtf32(s[i], s[i + 1])) : null;
				if(t == null) {
					sb.Append(s[i]);
				}
				else {
					sb.Append('[').Append(t).Append(']');
					i++;
				}
			}
			return sb.ToString();
		}

		private const string SquaredIdeographs = "手字双デ二多解天交映無料前後再新初終生販声吹演投捕一三遊左中右指走打";
		private static readonly string[] SquaredLatin = { "HV", "MV", "SD", "SS", "PPV", "WC" };

		private static string aribSymbolText(int cp)
		{
			if(cp >= 0x1F110 && cp <= 0x1F129) return ((char)('A' + cp - 0x1F110)).ToString();	// (A)..(Z)
			if(cp >= 0x1F130 && cp <= 0x1F149) return ((char)('A' + cp - 0x1F130)).ToString();	// squared A..Z
			if(cp >= 0x1F14A && cp <= 0x1F14F) return SquaredLatin[cp - 0x1F14A];
			if(cp >= 0x1F210 && cp < 0x1F210 + SquaredIdeographs.Length) return SquaredIdeographs[cp - 0x1F210].ToString();
			return null;
		}

		private static readonly Regex urlRegex_ = new Regex(@"https?://[-_.!~*'()a-zA-Z0-9;/?:@&=+$,%#]+");

		/// <summary>
		/// The first http or https address in the text, or null.
		/// </summary>
		internal static string ParseUrlFromString(string text)
		{
			if(text == null) return null;
			Match m = urlRegex_.Match(text);
			return m.Success ? m.Value : null;
		}
		#endregion

		#region 通知	//=====================
		/// <summary>
		/// Shows the notices the flags ask for, from the player's current state.
		/// </summary>
		internal static void ShowPlayingInfo(NotifyManager notify, ITVPlayer player, TVInfo info)
		{
			if((info & TVInfo.CurrentProgram) != 0)
				notify.ShowProgramInfo(player.GetCurrentEventInfo());
			if((info & TVInfo.Volume) != 0)
				notify.ShowVolumeNotify(player.VolumeControl.Mute, player.VolumeControl.Volume);
			if((info & TVInfo.Audio) != 0) {
				TVAudioData ad = player.GetCurrentAudioInfo();
				if(ad != null)
					notify.ShowNotify(WellKnownNotifyID.Audio, string.Format(Resources.Notify_Audio, ad.AudioName ?? Resources.UnknownAudio));
			}
			if((info & TVInfo.Language) != 0) {
				LanguageData ld = player.GetCurrentLanguageData();
				if(ld != null)
					notify.ShowNotify(WellKnownNotifyID.Language, string.Format(Resources.Notify_Caption, ld.LanguageName));
			}
		}
		#endregion
	}
}
