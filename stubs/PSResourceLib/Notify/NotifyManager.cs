// Replacement for the UI library's on-screen notices: NotifyManager shows NotifyPanels over a view
// (programme info top left, volume bottom right, messages stacked top right) and hides them on
// request or after a few seconds; MessageNotifyPanel and VolumeNotifyPanel are the plain panels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSResourceLib.Notify
{
	public enum NotifyType
	{
		Undefined = 0, ProgramInfo, Notify, Error, Message,
	}

	public class NotifyPanel : PSControl
	{
		public NotifyPanel()
		{
			Selectable = false;
			ForeColor = Color.White;
		}

		public virtual NotifyType NotifyType { get; set; }
	}

	public class MessageNotifyPanel : NotifyPanel
	{
		public MessageNotifyPanel(NotifyType type, string msg)
			: this(type, msg, null)
		{
		}

		public MessageNotifyPanel(NotifyType type, string msg, string title)
		{
			NotifyType = type;
			Font = new PSFont(SpecialFontType.Default, 12f);
			SetMessage(title, msg);
		}

		public void SetMessage(string title, string msg)
		{
			Text = string.IsNullOrEmpty(title) ? msg : title + "\n" + msg;
			Size text = TextRenderer.MeasureText(Text, Font, new Size(400, 0), TextFormatFlags.WordBreak);
			Size = new Size(Math.Max(text.Width, 120) + 24, text.Height + 20);
			Invalidate();
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (SolidBrush b = new SolidBrush(NotifyType == NotifyType.Error ? Color.FromArgb(220, 110, 30, 30) : Color.FromArgb(220, 24, 32, 56)))
				g.FillRectangle(b, rec);
			TextRenderer.DrawText(g, Text, Font, Rectangle.Inflate(rec, -12, -10), ForeColor, TextFormatFlags.WordBreak);
		}
	}

	public class VolumeNotifyPanel : NotifyPanel
	{
		readonly int min_;
		readonly int max_;
		bool mute_;
		int volume_;

		public VolumeNotifyPanel(int min, int max)
		{
			min_ = min;
			max_ = max;
			Size = new Size(240, 40);
			Font = new PSFont(SpecialFontType.Default, 11f);
		}

		public void SetVolume(bool mute, int volume)
		{
			mute_ = mute;
			volume_ = volume;
			Invalidate();
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			using (SolidBrush b = new SolidBrush(Color.FromArgb(220, 24, 32, 56)))
				g.FillRectangle(b, rec);
			Rectangle bar = new Rectangle(12, rec.Height / 2 - 5, rec.Width - 90, 10);
			g.FillRectangle(Brushes.DimGray, bar);
			bar.Width = max_ > min_ ? bar.Width * (volume_ - min_) / (max_ - min_) : 0;
			g.FillRectangle(mute_ ? Brushes.Gray : Brushes.DodgerBlue, bar);
			TextRenderer.DrawText(g, mute_ ? "Mute" : volume_.ToString(), Font, new Rectangle(rec.Width - 72, 0, 64, rec.Height),
				ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
		}
	}

	public class NotifyManager : IDisposable
	{
		/// <summary>How long a notice stays unless it was shown with hide reason 0 (until hidden).</summary>
		const int DisplayMilliseconds = 5000;

		class Entry
		{
			public NotifyPanel Panel;
			public int Reason;
			public DateTime Until;
		}

		readonly PSView parent_;
		readonly Dictionary<int, Entry> shown_ = new Dictionary<int, Entry>();
		readonly Timer timer_ = new Timer { Interval = 500 };
		NotifyPanel volumeNotify_;
		int nextId_ = 1000;

		public event EventHandler NotifyClosed;

		public NotifyManager(PSView parent)
		{
			parent_ = parent;
			parent_.Resize += delegate { UpdateLayout(); };
			timer_.Tick += delegate {
				foreach (var pair in new List<KeyValuePair<int, Entry>>(shown_))
					if (pair.Value.Reason != 0 && DateTime.Now >= pair.Value.Until)
						HideNotify(pair.Key);
			};
		}

		public NotifyPanel ProgramNotify { get; private set; }

		public void SetProgramNotify(NotifyPanel panel)
		{
			ProgramNotify = panel;
		}

		public void SetVolumeNotify(NotifyPanel panel)
		{
			volumeNotify_ = panel;
		}

		/// <summary>The panel currently shown under id, or null.</summary>
		public NotifyPanel GetNotify(int id)
		{
			Entry e;
			return shown_.TryGetValue(id, out e) ? e.Panel : null;
		}

		public int ShowNotify(NotifyPanel panel)
		{
			return ShowNotify(panel, -1);
		}

		public int ShowNotify(NotifyPanel panel, int hideReason)
		{
			foreach (var pair in shown_)
				if (pair.Value.Panel == panel)
					return ShowNotify(pair.Key, panel, hideReason);
			return ShowNotify(nextId_++, panel, hideReason);
		}

		/// <summary>
		/// Shows panel under id (replacing another panel there). HideNotifyByReason(hideReason) hides it;
		/// unless hideReason is 0 it also hides by itself after a few seconds.
		/// </summary>
		public int ShowNotify(int id, NotifyPanel panel, int hideReason)
		{
			Entry e;
			if (shown_.TryGetValue(id, out e) && e.Panel != panel)
				HideNotify(id);
			shown_[id] = new Entry { Panel = panel, Reason = hideReason, Until = DateTime.Now.AddMilliseconds(DisplayMilliseconds) };
			if (panel.Parent != parent_)
				parent_.Controls.Add(panel);
			panel.Visible = true;
			UpdateLayout();
			panel.Invalidate();
			timer_.Start();
			return id;
		}

		public void HideNotify(int id)
		{
			Entry e;
			if (!shown_.TryGetValue(id, out e))
				return;
			shown_.Remove(id);
			parent_.Controls.Remove(e.Panel);
			if (e.Panel != ProgramNotify && e.Panel != volumeNotify_)
				e.Panel.Dispose();
			if (shown_.Count == 0)
				timer_.Stop();
			UpdateLayout();
			if (NotifyClosed != null)
				NotifyClosed(this, EventArgs.Empty);
		}

		public void HideNotifyByReason(int reason)
		{
			foreach (var pair in new List<KeyValuePair<int, Entry>>(shown_))
				if (pair.Value.Reason == reason)
					HideNotify(pair.Key);
		}

		public void HideAllNotify()
		{
			foreach (int id in new List<int>(shown_.Keys))
				HideNotify(id);
		}

		/// <summary>Places the shown panels over the parent view.</summary>
		public void UpdateLayout()
		{
			const int margin = 16;
			int y = margin;
			foreach (Entry e in shown_.Values) {
				Control p = e.Panel;
				if (p == ProgramNotify)
					p.Location = new Point(margin, margin);
				else if (p == volumeNotify_)
					p.Location = new Point(parent_.ClientSize.Width - p.Width - margin, parent_.ClientSize.Height - p.Height - margin);
				else {
					p.Location = new Point(parent_.ClientSize.Width - p.Width - margin, y);
					y += p.Height + 8;
				}
				p.BringToFront();
			}
		}

		public void Dispose()
		{
			HideAllNotify();
			timer_.Dispose();
			if (ProgramNotify != null)
				ProgramNotify.Dispose();
			if (volumeNotify_ != null)
				volumeNotify_.Dispose();
		}
	}
}
