/*
 * Checks that a three-digit number prints zero-padded, shows branch 2 after a slash, and sorts a
 * branch after its base number but before the next number.
 */
using daldenia.PSXDTV.DTV;
using Xunit;

namespace PSXDTV.Tests
{
	public class ThreeDigitNumberTests
	{
		[Fact]
		public void BranchNumberOrdersAfterTheNumberAndShowsAfterASlash()
		{
			var plain = new ThreeDigitNumber(12, 0);
			var branch = new ThreeDigitNumber(12, 2);
			Assert.Equal("012", plain.ToString());
			Assert.Equal("012/2", branch.ToString());
			Assert.True(plain.CompareTo(branch) < 0);
			Assert.True(branch.CompareTo(new ThreeDigitNumber(13, 0)) < 0);
		}
	}
}
