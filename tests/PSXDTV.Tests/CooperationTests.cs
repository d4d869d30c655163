using System;
using System.Linq;
using daldenia.PSXDTV;
using daldenia.PSXDTV.CoopService;
using daldenia.PSXDTV.EPG;
using daldenia.PSXDTV.LiveView;
using Xunit;

namespace PSXDTV.Tests
{
	/// <summary>Requests of another process: the client CooperationCall to the host that MainForm opens.</summary>
	public class CooperationTests
	{
		[Fact]
		public void OpensTheGuideTunesByNumberListsWhatIsOnAndQuits()
		{
			using (App app = App.Start(TVViewType.TopMenu)) {
				app.Scan();
				call(c => c.StartupRequest(ViewType.Epg, new StartupOption()));
				app.WaitFor(() => app.Form.ActiveView is EPGView);

				call(c => c.StartupRequest(ViewType.TvLive, new StartupOption { ServiceSpecType = ServiceSpecType.ThreeDigitNumberType, ThreeDigitNumber = 21 }));
				app.WaitFor(() => app.Form.ActiveView is TVLiveView && app.Tuner.GetActiveTVPlayer().LastService == 0x0408);

				EventData[] events = null;
				call(c => events = c.QueryLiveEvents());
				// スタンドイン放送 (041) shows 音楽番組 from 0:00 and スポーツ中継 from 12:00, twelve hours each.
				EventData now = events.Single(e => e.ThreeDigitNumber == 41);
				bool am = DateTime.Now.Hour < 12;
				Assert.Equal(am ? "音楽番組" : "スポーツ中継", now.EventName);
				Assert.Equal(DateTime.Today.AddHours(am ? 0 : 12), now.StartTime);
				Assert.Equal(now.StartTime.AddHours(12), now.EndTime);
				Assert.Equal("スタンドイン放送", now.ServiceName);

				call(c => c.Terminate(true, true));
				Assert.True(app.WaitForEnd());
			}
		}

		/// <summary>One client per call: under mono a second call on the same channel fails.</summary>
		static void call(Action<CooperationCall> f)
		{
			using (CooperationCall c = new CooperationCall())
				f(c);
		}
	}
}
