/*
 * Walks the initial-setting wizard through its pages by clicking Next. Page gives the type of the
 * control in settingPagePanel, or null once the wizard is no longer the active view. Next posts
 * the click with BeginInvoke, because a page may open a modal box that would block a synchronous
 * call. It then waits until the click finishes or a modal form appears, closes that form, and ends
 * the invoke.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.InitSettings;
using daldenia.PSXDTV.TopMenu;
using Xunit;

namespace PSXDTV.Tests
{
	public class WizardTests
	{
		/// <summary>
		/// OnClick is protected, so it is looked up once by reflection and reused.
		/// </summary>
		static readonly MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);

		static T Find<T>(App app, string name) where T : Control
		{
			return app.Run(() => (T)app.Form.ActiveView.Controls.Find(name, true)[0]);
		}

		static Type Page(App app)
		{
			return app.Run(() => app.Form.ActiveView is InitialSettingView ? Find<Control>(app, "settingPagePanel").Controls[0].GetType() : null);
		}

		/// <summary>Clicks the wizard's Next button; an answer the page shows is closed.</summary>
		static void Next(App app)
		{
			Control next = Find<Control>(app, "nextButton");
			IAsyncResult click = app.Form.BeginInvoke((Action)(() => onClick.Invoke(next, new object[] { EventArgs.Empty })));
			// Waits for one of two outcomes: the main form itself when the click has returned, or
			// the first modal form shown while the click is pending.
			Form box = App.Wait(() => click.IsCompleted ? app.Form : app.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)));
			if (box != app.Form)
				app.Run(() => box.Close());
			app.Form.EndInvoke(click);
		}

		[Fact]
		public void GoesPageByPageToTheScannedServicesThenSavesSetupAndOpensTheTopMenu()
		{
			using (App app = App.Start(TVViewType.TopMenu, setupCompleted: false)) {
				app.WaitFor(() => app.Form.ActiveView is InitialSettingView);
				Type[] pages = { typeof(WelcomePage), typeof(HDDSelectPage), typeof(SoundDeviceSelectPage), typeof(TVAreaSelectPage), typeof(DataAreaSelectPage), typeof(ScanNotifyPage) };
				foreach (Type page in pages) {
					Assert.Equal(page, Page(app));
					if (page == typeof(TVAreaSelectPage))
						app.Run(() => Find<PSComboBox>(app, "tvAreaCombo").SelectedItemIndex = 12);
					if (page == typeof(DataAreaSelectPage))
						app.Run(() => { Find<PSComboBox>(app, "dataAreaCombo").SelectedItemIndex = 12; Find<Control>(app, "zipCodeInput").Text = "1000001"; });
					Next(app);
				}
				Assert.Equal(typeof(ScanPage), Page(app));
				// The scan page advances by itself; the wait allows up to 60 seconds for the
				// result page.
				app.WaitFor(() => Page(app) == typeof(ResultPage), 60000);
				string[] services = app.Run(() => app.Dtv.DataAccess.GetServiceList(PDBROADCAST.TD, PDSERVICE_TYPE.TV).Select(s => s.ServiceName).ToArray());
				string[] listed = app.Run(() => Find<PSListBox>(app, "resultList").Items.Cast<object>().Select(i => i.ToString()).ToArray());
				Assert.NotEmpty(services);
				Assert.Equal(services.Length, listed.Length);
				// One result row per scanned service, each ending with a space and that service's
				// name.
				Assert.All(services, s => Assert.Contains(listed, l => l.EndsWith(" " + s)));

				Next(app);
				app.WaitFor(() => app.Form.ActiveView is TopMenuView);
				// What a restart reads: the saved settings file.
				Assert.True(app.Run(() => { PDSetting.Load(); return PDSetting.Settings.InitialSettingCompleted; }));
			}
		}

		[Fact]
		public void NextIsRefusedWithNoRecordingDrive()
		{
			using (App app = App.Start(TVViewType.TopMenu, setupCompleted: false)) {
				app.WaitFor(() => app.Form.ActiveView is InitialSettingView);
				// Moves from the welcome page to the drive page.
				Next(app);
				// As on a machine without a fixed drive: nothing to choose as the first drive.
				app.Run(() => Find<PSComboBox>(app, "hdd1Combo").Items.Clear());
				Next(app);
				// With no first drive to choose, Next must leave the wizard on the drive page.
				Assert.Equal(typeof(HDDSelectPage), Page(app));
			}
		}
	}
}
