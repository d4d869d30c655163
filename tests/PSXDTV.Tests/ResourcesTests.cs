/*
 * Checks that a string, a bitmap and an icon come out of the embedded resources with content.
 */
using System.Drawing;
using daldenia.PSXDTV.Properties;
using Xunit;

namespace PSXDTV.Tests
{
	public class ResourcesTests
	{
		[Fact]
		public void StringsBitmapsAndIconsLoadFromTheEmbeddedResources()
		{
			Assert.False(string.IsNullOrEmpty(Resources.AppName));
			Bitmap splash = Resources.Splash;
			Assert.True(splash.Width > 0);
			Icon icon = Resources.TVTaskTray_nrm;
			Assert.True(icon.Width > 0);
		}
	}
}
