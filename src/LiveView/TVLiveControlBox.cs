/*
 * Live-view control box built on TVControlBox under the name "LiveCtrlBox". Its channel,
 * recording, playback, position and volume hooks are empty virtual methods for subclasses to
 * override. SetServices maps a service list onto remote-control channel slots 1 to 12 and hands
 * each slot's name to the overridable SetServiceName.
 */
using System;
using System.ComponentModel;
using System.Linq;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.LiveView
{
	internal class TVLiveControlBox : TVControlBox
	{
		private IContainer components;

		internal TVLiveControlBox() : base("LiveCtrlBox")
		{
			InitializeComponent();
		}

		internal virtual void OnChannelChanged(int ch)
		{
		}

		internal virtual void OnRecStateChanged(RecordingMode recMode, bool canTimeshift)
		{
		}

		internal virtual void SetPlayState(PlayState state, int rate)
		{
		}

		internal virtual void SetRecPosition(TimeSpan recDur, TimeSpan playTime)
		{
		}

		internal virtual void SetVolume(bool mute, int vol)
		{
		}

		internal void SetServices(IServiceData[] svcs)
		{
			// Each channel 1 to 12 is joined with the services whose RemoteChannelNumber equals
			// it. A channel with no match gets "". When several services share a number, the first
			// one wins. Services numbered outside 1 to 12 are dropped. For example, services on 3
			// and 3 give channel 3 the first name.
			foreach (var x in Enumerable.Range(1, 12).GroupJoin
				(svcs, ch => ch, svc => svc.RemoteChannelNumber, (ch, sn) =>
				new { Channel = ch, ServiceName = sn.Count() == 0 ? "" :
					sn.ElementAt(0).ServiceName }))
			{
				SetServiceName(x.Channel, x.ServiceName);
			}
		}

		protected virtual void SetServiceName(int ch, string svcName)
		{
		}

#region Initialize
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
#endregion
	}
}
