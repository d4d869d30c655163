// Stand-in for the tuner SDK: reading the attributes of the stand-in's XML files (the broadcast and its own
// memory). Numbers may be written in decimal or as 0x hex.
using System;
using System.Globalization;
using System.Xml.Linq;
using Pixela.PxDTVSDK.Info;

namespace PxDTVType
{
	internal static class X
	{
		internal static string S(this XElement e, string name)
		{
			XAttribute a = e == null ? null : e.Attribute(name);
			return a == null ? null : a.Value;
		}

		internal static int I(this XElement e, string name)
		{
			string s = e.S(name);
			if (s == null) return 0;
			return s.StartsWith("0x") ? Convert.ToInt32(s, 16) : int.Parse(s, CultureInfo.InvariantCulture);
		}

		internal static bool B(this XElement e, string name)
		{
			return e.S(name) == "true";
		}

		internal static DateTime T(this XElement e, string name)
		{
			return DateTime.Parse(e.S(name), CultureInfo.InvariantCulture);
		}

		/// <summary>A time of day or a length such as "19:00" or "00:30:00".</summary>
		internal static TimeSpan Span(this XElement e, string name)
		{
			return TimeSpan.Parse(e.S(name), CultureInfo.InvariantCulture);
		}

		internal static BROADCAST Band(this XElement e)
		{
			return (BROADCAST)Enum.Parse(typeof(BROADCAST), e.S("band"));
		}

		internal static string Text(DateTime t)
		{
			return t.ToString("s", CultureInfo.InvariantCulture);
		}
	}
}
