// Replacement for the UI library's key-help bar: each entry shows a remote key and its meaning;
// clicking an entry raises InputInfoDataClicked with the command that key gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace daldenia.PSResourceLib.Controls
{
	public enum InputInfoDataAlign
	{
		Left,
		Right,
	}

	public class InputInfoData
	{
		public InputInfoData(RCKeys key, string text)
			: this(key, text, InputInfoDataAlign.Left)
		{
		}

		public InputInfoData(RCKeys key, string text, InputInfoDataAlign align)
		{
			Key = key;
			Text = text;
			Align = align;
			Visible = true;
		}

		public RCKeys Key { get; set; }
		public string Text { get; set; }
		public InputInfoDataAlign Align { get; set; }
		public bool Visible { get; set; }
	}

	public class InputInfoBarEventArgs : EventArgs
	{
		public InputInfoBarEventArgs(PSCommands command)
		{
			Command = command;
		}

		public PSCommands Command { get; private set; }
	}

	public delegate void InputInfoBarEventHandler(object sender, InputInfoBarEventArgs args);

	public class PSInputInfoBar : PSControl
	{
		private InputInfoData[] infos_ = new InputInfoData[0];
		private List<KeyValuePair<Rectangle, InputInfoData>> hits_ = new List<KeyValuePair<Rectangle, InputInfoData>>();

		public event InputInfoBarEventHandler InputInfoDataClicked;

		public InputInfoData[] Infos
		{
			get { return infos_; }
			set { SetInfo(value); }
		}

		/// <summary>Shows these entries; call again after changing an entry's Text or Visible.</summary>
		public void SetInfo(InputInfoData[] infos)
		{
			infos_ = infos ?? new InputInfoData[0];
			Invalidate();
		}

		private static Color keyColor(RCKeys key)
		{
			if (key == RCKeys.Red)
				return Color.Red;
			if (key == RCKeys.GREEN)
				return Color.LimeGreen;
			if (key == RCKeys.Blue)
				return Color.DodgerBlue;
			if (key == RCKeys.Yellow)
				return Color.Gold;
			return Color.Empty;
		}

		private static string keyLabel(RCKeys key)
		{
			if (key == RCKeys.Enter)
				return "Enter";
			if (key == RCKeys.Back)
				return "Back";
			if (key == RCKeys.CHANNEL_UP)
				return "CH+";
			if (key == RCKeys.NEXT)
				return "Next";
			return key.ToString();
		}

		protected override void OnPaintFullImage(Graphics g, Rectangle rec)
		{
			hits_.Clear();
			int left = rec.X, right = rec.Right, h = rec.Height;
			foreach (InputInfoData info in infos_)
			{
				if (!info.Visible)
					continue;
				Color kc = keyColor(info.Key);
				string key = kc.IsEmpty ? keyLabel(info.Key) : "";
				int kw = Math.Max(h - 6, (int)g.MeasureString(key, SizedFont).Width + 8);
				int w = kw + 6 + (int)Math.Ceiling(g.MeasureString(info.Text ?? "", SizedFont).Width) + 16;
				Rectangle r = new Rectangle(info.Align == InputInfoDataAlign.Right ? right - w : left, rec.Y, w, h);
				if (info.Align == InputInfoDataAlign.Right)
					right -= w;
				else
					left += w;
				Rectangle k = new Rectangle(r.X, r.Y + 3, kw, h - 6);
				using (Brush b = new SolidBrush(kc.IsEmpty ? FaceColor(true) : kc))
					g.FillRectangle(b, k);
				DrawText(g, key, k, ContentAlignment.MiddleCenter);
				DrawText(g, info.Text, new Rectangle(k.Right + 6, r.Y, r.Right - k.Right - 6, h), ContentAlignment.MiddleLeft);
				hits_.Add(new KeyValuePair<Rectangle, InputInfoData>(r, info));
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// A copy: a handler may open a dialog, and painting then refills the list.
			foreach (KeyValuePair<Rectangle, InputInfoData> hit in hits_.ToArray())
			{
				// Each key's value is that of the command it gives.
				if (hit.Key.Contains(e.Location) && InputInfoDataClicked != null)
					InputInfoDataClicked(this, new InputInfoBarEventArgs((PSCommands)hit.Value.Key));
			}
		}
	}
}
