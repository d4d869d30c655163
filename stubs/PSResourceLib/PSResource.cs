// Replacement for the UI library's skin access: PSResource, ResControl, ResControlProps, ImageElement.
// No skin ships, so every node answers from a small built-in plain layout, with blank placeholder
// images and default fonts, brushes and sizes; nothing the program reads is null.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSResourceLib
{
	/// <summary>One skin image: the part Rect of the bitmap Image.</summary>
	public class ImageElement
	{
		public ImageElement(Image image, Rectangle rect)
		{
			Image = image;
			Rect = rect;
		}

		public Image Image { get; private set; }
		public Rectangle Rect { get; private set; }
		public int Width { get { return Rect.Width; } }
		public int Height { get { return Rect.Height; } }
	}

	public class PSResource
	{
		// The plain layout: "path=x,y,width,height" and ";name=value" integer properties. Boxes inside
		// list items and EPG cells are relative to the item; negative values count from its far edge.
		static readonly string[] layout_ = {
			"programInfo=0,0,520,120", "programInfo/stationLogoImg=10,10,84,50",
			"programInfo/broadcastTypeLbl=104,8,400,24", "programInfo/stationNameLbl=104,34,400,28",
			"programInfo/curProgramNameLbl=10,66,500,48",
			"TopMenu/pushInfoList;itemHeight=64",
			"TopMenu/pushInfo_LiveProgram=0,0,410,64", "TopMenu/pushInfo_LatestRecord=0,0,410,64",
			"recordList_Large;itemHeight=96", "recordList_Report;itemHeight=28", "reserveList;itemHeight=28",
			"discSizeBar_Bd/bdBarBounds=4,10,303,10", "discSizeBar_Dvd/dvdBarBounds=4,10,303,10",
			"discSizeBar_Both/bdBarBounds=4,4,303,9", "discSizeBar_Both/dvdBarBounds=4,17,303,9",
			"epgServiceHdr/chRec=0,0,22,-1", "epgServiceHdr/tdnRec=22,0,38,-1", "epgServiceHdr/logoRec=64,2,48,-3",
			"epgServiceHdr/svcNameRec=116,0,-1,-1",
		};
		static readonly string[] pushItem_ = { "image=4,4,80,56", "service=92,4,310,20", "time=92,24,310,18", "title=92,42,310,20" };
		static readonly string[] recordItem_ = { "image=4,4,128,88", "time=140,8,480,24", "title=140,36,480,28", "lockIcon=620,8,24,24" };

		static PSResource instance_;
		readonly Dictionary<string, ResControl> nodes_ = new Dictionary<string, ResControl>();

		PSResource()
		{
			foreach (string s in layout_)
				define(s);
			foreach (string s in pushItem_) {
				define("TopMenu/pushInfo_LiveProgram/" + s);
				define("TopMenu/pushInfo_LatestRecord/" + s);
			}
			foreach (string s in recordItem_) {
				define("recordList_Large/noCheckLayout/" + s);
				string[] p = s.Split('=', ',');
				define(string.Format("recordList_Large/checkLayout/{0}={1},{2},{3},{4}", p[0], int.Parse(p[1]) + 32, p[2], p[3], p[4]));
			}
			define("recordList_Large/checkLayout/check=4,36,24,24");
		}

		public static PSResource Instance { get { return instance_; } }

		public static bool Initialized { get { return instance_ != null; } }

		/// <summary>Loads the skin of the given name; here always the built-in plain layout.</summary>
		public static void Initialize(string name)
		{
			instance_ = new PSResource();
		}

		void define(string spec)
		{
			string[] parts = spec.Split(';');
			string[] head = parts[0].Split('=');
			ResControl rc = GetControl(head[0]);
			if (head.Length > 1) {
				string[] r = head[1].Split(',');
				rc.Bounds = new Rectangle(int.Parse(r[0]), int.Parse(r[1]), int.Parse(r[2]), int.Parse(r[3]));
			}
			for (int i = 1; i < parts.Length; i++) {
				string[] kv = parts[i].Split('=');
				rc.Props.Ints[kv[0]] = int.Parse(kv[1]);
			}
			int slash = head[0].LastIndexOf('/');
			if (slash > 0)
				GetControl(head[0].Substring(0, slash)).Children.Add(rc);
		}

		/// <summary>The skin node of the given name or "parent/child" path; created on first use.</summary>
		public ResControl GetControl(string name)
		{
			lock (nodes_) {
				ResControl rc;
				if (!nodes_.TryGetValue(name, out rc)) {
					rc = new ResControl(name);
					nodes_.Add(name, rc);
				}
				return rc;
			}
		}

		/// <summary>
		/// Fills the public fields of target from the skin nodes named like them: ResControl, Bounds and
		/// every field of type ImageElement, Brush, Pen, PSFont, int, Padding, Rectangle or a nested class.
		/// </summary>
		public void AttachObjects(object target)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object value = f.GetValue(target);
				if (value != null)
					attach(value, GetControl(f.Name));
			}
		}

		static void attach(object obj, ResControl rc)
		{
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type t = f.FieldType;
				if (t == typeof(ResControl))
					f.SetValue(obj, rc);
				else if (t == typeof(Rectangle))
					f.SetValue(obj, f.Name == "Bounds" ? rc.Bounds : rc.Props.GetRect(f.Name));
				else if (t == typeof(ImageElement))
					f.SetValue(obj, rc.GetImage(f.Name));
				else if (t == typeof(Brush))
					f.SetValue(obj, rc.Props.GetBrush(f.Name));
				else if (t == typeof(Pen))
					f.SetValue(obj, new Pen(((SolidBrush)rc.Props.GetBrush(f.Name)).Color));
				else if (t == typeof(PSFont))
					f.SetValue(obj, rc.Props.GetFont(f.Name));
				else if (t == typeof(int))
					f.SetValue(obj, rc.Props.GetInt(f.Name));
				else if (t == typeof(Padding))
					f.SetValue(obj, new Padding(2));
				else if (t.IsClass && t != typeof(string) && f.GetValue(obj) != null)
					attach(f.GetValue(obj), rc.GetSubControl(f.Name));
			}
		}
	}

	/// <summary>A node of the skin: bounds, typed properties, images and child nodes.</summary>
	public class ResControl
	{
		static readonly Dictionary<string, ImageElement> images_ = new Dictionary<string, ImageElement>();
		readonly string path_;

		internal ResControl(string path)
		{
			path_ = path;
			ID = path.Substring(path.LastIndexOf('/') + 1);
			Props = new ResControlProps(this);
			Children = new List<ResControl>();
		}

		internal List<ResControl> Children { get; private set; }

		public string ID { get; private set; }
		public Rectangle Bounds { get; internal set; }
		public ResControlProps Props { get; private set; }

		public ResControl GetSubControl(string name)
		{
			return PSResource.Instance.GetControl(path_ + "/" + name);
		}

		public ResControl[] GetSubControls()
		{
			return Children.ToArray();
		}

		/// <summary>
		/// A blank 16x16 placeholder per image name: backgrounds dark, bars and knobs light, the rest
		/// transparent.
		/// </summary>
		public ImageElement GetImage(string name)
		{
			lock (images_) {
				ImageElement ie;
				if (!images_.TryGetValue(name, out ie)) {
					string n = name.ToLowerInvariant();
					Color c = n.Contains("bkgnd") || n.Contains("backgnd") ? Color.FromArgb(220, 32, 40, 64)
						: n.Contains("dis") ? Color.Gray
						: n.Contains("bar") || n.Contains("chk") || n.Contains("check_on") ? Color.FromArgb(80, 140, 230)
						: n.Contains("knob") ? Color.FromArgb(230, 230, 240) : Color.Transparent;
					Bitmap bmp = new Bitmap(16, 16);
					using (Graphics g = Graphics.FromImage(bmp))
						g.Clear(c);
					ie = new ImageElement(bmp, new Rectangle(0, 0, 16, 16));
					images_.Add(name, ie);
				}
				return ie;
			}
		}

		public ImageElement TryGetImage(string name)
		{
			return GetImage(name);
		}

		public ImageElement[] GetImages(params string[] names)
		{
			return Array.ConvertAll(names, GetImage);
		}
	}

	/// <summary>The typed properties of a skin node, with plain defaults for names the layout lacks.</summary>
	public class ResControlProps
	{
		internal readonly Dictionary<string, int> Ints = new Dictionary<string, int>();
		readonly Dictionary<string, object> cache_ = new Dictionary<string, object>();
		readonly ResControl owner_;

		internal ResControlProps(ResControl owner)
		{
			owner_ = owner;
		}

		public int GetInt(string name)
		{
			int v;
			if (Ints.TryGetValue(name, out v))
				return v;
			string n = name.ToLowerInvariant();
			return n.Contains("height") ? 28 : n.Contains("width") ? 16 : n.Contains("interval") ? 4 : 0;
		}

		public Rectangle GetRect(string name)
		{
			return owner_.GetSubControl(name).Bounds;
		}

		public PSFont GetFont(string name)
		{
			return (PSFont)cached("font:" + name, () => new PSFont(SpecialFontType.Default, 11f));
		}

		/// <summary>Text brushes white (grey when disabled), selections blue, borders grey, backgrounds dark.</summary>
		public Brush GetBrush(string name)
		{
			return (Brush)cached("brush:" + name, () => {
				string n = name.ToLowerInvariant();
				Color c;
				if (n.Contains("text") || n.Contains("title") || n.Contains("desc") || n.Contains("msg") || n.Contains("failbrush"))
					c = n.EndsWith("dis") ? Color.Gray : n.Contains("fail") ? Color.FromArgb(255, 140, 140) : Color.White;
				else if (n.Contains("fail"))
					c = Color.FromArgb(120, 40, 40);
				else if (n.Contains("sel"))
					c = Color.FromArgb(60, 100, 180);
				else if (n.Contains("border"))
					c = Color.FromArgb(110, 120, 150);
				else
					c = Color.FromArgb(48, 56, 84);
				return new SolidBrush(c);
			});
		}

		public Brush[] GetBrushArray(params string[] names)
		{
			return Array.ConvertAll(names, GetBrush);
		}

		object cached(string key, Func<object> make)
		{
			lock (cache_) {
				object v;
				if (!cache_.TryGetValue(key, out v))
					cache_[key] = v = make();
				return v;
			}
		}
	}
}
