/*
 * Checks which screen a start that asks for the top menu ends on: the top menu once setup is
 * recorded as completed, otherwise the initial-setting wizard.
 */
using daldenia.PSXDTV;
using daldenia.PSXDTV.InitSettings;
using daldenia.PSXDTV.TopMenu;
using Xunit;

namespace PSXDTV.Tests
{
	public class StartTests
	{
		[Fact]
		public void OpensTheTopMenuOnceSetupIsDone()
		{
			using (App app = App.Start(TVViewType.TopMenu)) {
				app.WaitFor(() => app.Form.Visible && app.Form.ActiveView is TopMenuView);
			}
		}

		[Fact]
		public void OpensTheSetupWizardInsteadUntilSetupIsDone()
		{
			using (App app = App.Start(TVViewType.TopMenu, setupCompleted: false)) {
				app.WaitFor(() => app.Form.ActiveView is InitialSettingView);
			}
		}
	}
}
