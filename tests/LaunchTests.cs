/*
 * Checks that a launch with nothing saved opens the default character's scene, and that a later
 * launch opens the scene of whichever character was saved beforehand.
 */
using Prime31;
using Xunit;

namespace Tests
{
	public class LaunchTests : GameTest
	{
		[Fact]
		public void LaunchOpensTheSavedCharactersScene()
		{
			Launch();
			Assert.Equal("Delivery Dude", Scene);

			P31Prefs.SetString("CurrentCharacter", "Busy Bus");
			Launch();
			Assert.Equal("Busy Bus", Scene);
			Assert.NotNull(Find<Player>());
		}
	}
}
