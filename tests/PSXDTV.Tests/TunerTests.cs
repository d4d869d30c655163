/*
 * Checks that a scan stores services and programmes that the data access reads back. The named
 * service gets number 011. An EPG query for one minute at 6:00 finds its single programme with
 * data, which runs from 5:00 to 8:00.
 */
using System;
using System.Linq;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using Xunit;

namespace PSXDTV.Tests
{
	public class TunerTests
	{
		[Fact]
		public void ScannedServicesAndProgrammesReadBackThroughTheDataAccess()
		{
			using (App app = App.Start(TVViewType.None)) {
				app.Scan();
				IServiceData[] services = app.Run(() => app.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV));
				IServiceData general = services.Single(s => s.ServiceName == "スタンドイン総合");
				Assert.Equal("011", general.ThreeDigitNumber.ToString());

				DateTime six = DateTime.Today.AddHours(6);
				EPGData epg = app.Run(() => app.Dtv.DataAccess.GetEPGData(PDBROADCAST.TD, PDSERVICE_TYPE.TV, six, six.AddMinutes(1)));
				EPGEvent news = epg.Services.Single(s => s.ServiceID == general.ServiceID).Events.Single(e => e.HasData);
				Assert.Equal("朝のニュース", news.EventName);
				Assert.Equal(DateTime.Today.AddHours(5), news.StartTime);
				Assert.Equal(DateTime.Today.AddHours(8), news.EndTime);
			}
		}
	}
}
