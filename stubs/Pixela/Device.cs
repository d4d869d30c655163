// Stand-in for the tuner SDK's entry points and plumbing: the device query, the authentication object, the
// exceptions, the event arguments and delegates, and the IC card in the stand-in tuner's slot.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Info;
using PxDTVType;

namespace Pixela.PxDTVSDK
{
	public static class PxDeviceInfo
	{
		/// <summary>Whether the tuner is connected: the stand-in tuner is, when its broadcast file is there.</summary>
		public static bool DevicePresent
		{
			get { return File.Exists(Store.BroadcastFile); }
		}

		public static int GetNumOfRecorder()
		{
			return DevicePresent ? 1 : 0;
		}

		/// <summary>The stand-in has one sound output (it plays no sound).</summary>
		public static string[] GetSoundDeviceList()
		{
			return new[] { "Stand-in sound output" };
		}

		/// <summary>ISDB for terrestrial, and DVB as well when the broadcast has satellite services.</summary>
		public static TUNER_TYPE[] GetTunerType(uint recorder)
		{
			bool satellite = Store.Instance.Broadcast.Elements("service").Any(s => s.Band() != BROADCAST.Terrestrial);
			return satellite ? new[] { TUNER_TYPE.ISDB, TUNER_TYPE.DVB } : new[] { TUNER_TYPE.ISDB };
		}
	}

	public class DTVResourceUnavailableException : Exception
	{
		internal DTVResourceUnavailableException(RESOURCE_TYPE type) : base(type + " unavailable")
		{
			Data["ResourceType"] = type;
		}
	}

	public class DTVDiscAccessException : Exception
	{
		internal DTVDiscAccessException(DISC_ERROR error) : base(error.ToString())
		{
			Data["ErrorCode"] = error;
		}
	}
}

namespace Pixela.PxDTVSDK.Event
{
	public delegate void DTVEventHandler(object sender, DTVEventArgs args);
	public delegate void OpenKeyboardDlgDelegate(string type, bool isPassword, int maxLength, string initVal);
	public delegate void CloseKeyboardDlgDelegate();

	public class DTVEventArgs : EventArgs
	{
		internal DTVEventArgs(DTV_EVENT id, uint recorder, object[] parameters)
		{
			EventID = id;
			RecorderID = recorder;
			Parameters = parameters;
		}

		public DTV_EVENT EventID { get; private set; }
		public uint RecorderID { get; private set; }
		public object[] Parameters { get; private set; }
		/// <summary>The answer the program gives to a request event.</summary>
		public object Result { get; set; }
	}
}

namespace Pixela.PxDTVSDK.CAS
{
	/// <summary>The IC card in the stand-in tuner's slot: the element "card" of the broadcast file, if any.</summary>
	internal static class Card
	{
		internal static ICCARD_STATE State
		{
			get { return Store.Instance.Broadcast.Element("card") == null ? ICCARD_STATE.Idle : ICCARD_STATE.Available; }
		}

		internal static ICCardInfo Info()
		{
			XElement c = Store.Instance.Broadcast.Element("card");
			if (c == null) throw new InvalidOperationException("No IC card");
			return new ICCardInfo {
				CardID = c.S("id"), CardType = c.S("type"),
				GroupID = (c.S("groups") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) };
		}
	}
}

namespace PSXDTVAuth
{
	public class PSXDTVAuthentication
	{
		private readonly byte[] challenge_;

		public PSXDTVAuthentication(byte[] challenge)
		{
			challenge_ = challenge;
		}

		/// <summary>Fills the output with the challenge; the stand-in's players check nothing.</summary>
		public void GetAuthentication(byte[] output)
		{
			Array.Copy(challenge_, output, Math.Min(challenge_.Length, output.Length));
		}
	}
}
