// Stand-in for the tuner SDK's renderer and the parts both players share: the picture (the view given at
// Initialize, painted black with a few lines of text: what is tuned or played), the sound level, the choice of
// video, audio and caption components, and the data-broadcast browser (no BML engine: a data screen that takes the keys).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using PxDTVType;

namespace TVAppUtility
{
	internal sealed class Picture : IAudioControl, IVideoControl
	{
		private readonly Control view_;
		private Func<string[]> text_;
		private int volume_;
		private bool mute_;
		private int overscan_ = 100;

		internal Picture(Control view)
		{
			view_ = view;
			view_.Paint += paint;
		}

		/// <summary>Shows the lines the function gives on every paint; null shows nothing.</summary>
		internal void Show(Func<string[]> text)
		{
			text_ = text;
			Invalidate();
		}

		internal void Invalidate()
		{
			if (!view_.IsDisposed) view_.Invalidate();
		}

		internal void Dispose()
		{
			view_.Paint -= paint;
			Invalidate();
		}

		private void paint(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Black);
			if (text_ == null) return;
			// Overscan above 100 % enlarges the picture, so its edges fall outside the view.
			Rectangle r = view_.ClientRectangle;
			r.Inflate(r.Width * (overscan_ - 100) / 200, r.Height * (overscan_ - 100) / 200);
			using (Font f = new Font(FontFamily.GenericSansSerif, Math.Max(8, r.Height / 16f), GraphicsUnit.Pixel)) {
				e.Graphics.DrawString(string.Join("\n", text_()), f, Brushes.White, r,
					new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
			}
		}

		public bool GetMute() { return mute_; }
		public int SetMute(bool mute) { mute_ = mute; return 0; }
		public int GetVolume() { return volume_; }
		/// <summary>-10000 is silence, 0 full volume.</summary>
		public int SetVolume(int volume) { volume_ = Math.Max(-10000, Math.Min(0, volume)); return 0; }
		public int RepaintVideo() { Invalidate(); return 0; }
		public int SetOverscan(int percent) { overscan_ = percent; Invalidate(); return 0; }
	}
}

namespace Pixela.PxDTVSDK.Player
{
	/// <summary>The components chosen among those of a programme; the source gives {service, programme}
	/// (programme null when nothing is on), a record's details serving as both.</summary>
	internal sealed class Selection : IComponent
	{
		private readonly Func<XElement[]> source_;
		private int video_, audio_, caption_;

		internal Selection(Func<XElement[]> source)
		{
			source_ = source;
		}

		internal void Reset()
		{
			video_ = audio_ = caption_ = 0;
		}

		private List<XElement> items(string name)
		{
			XElement p = source_()[1];
			return p == null ? new List<XElement>() : p.Elements(name).ToList();
		}

		/// <summary>The audio choices: a dual-mono component once for its main and once for its sub language.</summary>
		private List<KeyValuePair<XElement, DUAL_MONO>> audios()
		{
			List<KeyValuePair<XElement, DUAL_MONO>> l = new List<KeyValuePair<XElement, DUAL_MONO>>();
			foreach (XElement a in items("audio")) {
				l.Add(new KeyValuePair<XElement, DUAL_MONO>(a, DUAL_MONO.MAIN));
				if (a.S("lang2") != null) l.Add(new KeyValuePair<XElement, DUAL_MONO>(a, DUAL_MONO.SUB));
			}
			return l;
		}

		/// <summary>No captions, then the languages of the programme's attribute "captions".</summary>
		private List<LANGUAGE> captions()
		{
			List<LANGUAGE> l = new List<LANGUAGE> { LANGUAGE.None };
			string c = source_()[1].S("captions");
			if (c != null) l.AddRange(c.Split(' ').Select(s => (LANGUAGE)Enum.Parse(typeof(LANGUAGE), s)));
			return l;
		}

		public EPGInformation[] GetEventInformation(LOGO_SIZE logo)
		{
			XElement[] s = source_();
			return s[1] == null ? new EPGInformation[0] : new[] { Store.Info(s[0], s[1]) };
		}

		public byte GetSelectedVideoComponentTag()
		{
			List<XElement> v = items("video");
			return v.Count == 0 ? (byte)0 : (byte)v[video_ % v.Count].I("tag");
		}

		public byte GetSelectedAudioComponentTag()
		{
			List<KeyValuePair<XElement, DUAL_MONO>> a = audios();
			return a.Count == 0 ? (byte)0 : (byte)a[audio_ % a.Count].Key.I("tag");
		}

		public DUAL_MONO GetDualMono()
		{
			List<KeyValuePair<XElement, DUAL_MONO>> a = audios();
			return a.Count == 0 ? DUAL_MONO.MAIN : a[audio_ % a.Count].Value;
		}

		public LANGUAGE GetSelectedSubtitles()
		{
			List<LANGUAGE> c = captions();
			return c[caption_ % c.Count];
		}

		public int SwitchVideoComponent() { video_++; return 0; }
		public int SwitchAudioComponent() { audio_++; return 0; }
		public int SwitchSubtitles() { caption_++; return 0; }
	}

	/// <summary>The data-broadcast browser: the broadcast carries no data service, so while active it collects an
	/// empty carousel at once (on activation, tuning or request). The Data key shows or hides the data screen, which
	/// then takes the other keys; there Enter asks for text when the service (the source gives it) names a text field
	/// (attributes input, inputMax, inputValue, inputPassword), and the screen shows the text.</summary>
	internal sealed class Browser : IBrowser
	{
		private readonly Action<DTV_EVENT> raise_;
		private readonly TVAppUtility.Picture picture_;
		private readonly Func<XElement> service_;
		private OpenKeyboardDlgDelegate open_;
		private CloseKeyboardDlgDelegate close_;
		private bool active_, asking_;
		private string text_;
		internal bool Shown;

		internal Browser(Action<DTV_EVENT> raise, TVAppUtility.Picture picture, Func<XElement> service)
		{
			raise_ = raise;
			picture_ = picture;
			service_ = service;
		}

		public void SetKeyboardDialogDel(OpenKeyboardDlgDelegate open, CloseKeyboardDlgDelegate close)
		{
			open_ = open;
			close_ = close;
		}

		/// <summary>What the data screen shows: DATA and the text field's text.</summary>
		internal string Screen
		{
			get { return Shown ? ("DATA " + text_).TrimEnd() : ""; }
		}

		/// <summary>Collects anew: the data screen closes, and the text field starts again from its first value.</summary>
		internal void Collect()
		{
			show(false);
			text_ = service_().S("inputValue");
			if (!active_) return;
			raise_(DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_START);
			raise_(DTV_EVENT.DTV_EVT_BROWSER_DATA_COLLECTION_END);
		}

		private void show(bool shown)
		{
			Shown = shown;
			// A data screen that closes takes its request for text with it.
			if (!shown && asking_) {
				asking_ = false;
				close_();
			}
			picture_.Invalidate();
		}

		public int ActivateBrowser() { active_ = true; Collect(); return 0; }
		public int InactivateBrowser() { active_ = false; show(false); return 0; }
		public int StartDataCollection() { Collect(); return active_ ? 0 : -1; }

		public int SetKeyDown(KEY_CODE key)
		{
			if (!active_) return -1;
			if (key == KEY_CODE.BMLBROWSER) show(!Shown);
			else if (!Shown) return -1;
			else if (key == KEY_CODE.ENTER && open_ != null) {
				XElement s = service_();
				if (s.S("input") != null) {
					asking_ = true;
					open_(s.S("input"), s.B("inputPassword"), s.I("inputMax"), text_);
				}
			}
			return 0;
		}

		public int SetKeyUp(KEY_CODE key) { return active_ ? 0 : -1; }

		/// <summary>Keeps the text given; a cancelled answer keeps the text there was.</summary>
		public int SetTextInput(string text, bool cancelled)
		{
			if (!Shown) return -1;
			asking_ = false;
			if (!cancelled) text_ = text;
			picture_.Invalidate();
			return 0;
		}
	}
}
