/*
 * Drives the game's start program through a Session that runs commands such as wait, click,
 * frames, screen and log and returns their text output. Each test then checks the menus by
 * substrings of that output. Restart runs the program again within the same session, which is how
 * the tests see that the settings and the confirmed pet are kept.
 */
using Xunit;

namespace Game.Tests
{
	/// The menu screens, played through the start program.
	public class MenuTests
	{
		[Fact]
		public void SplashFadesIntoTheMainMenuAsAGuest()
		{
			using Session s = new Session();
			Assert.Contains("guitexture", s.Do("wait 1", "screen"));
			// At 1 s only the splash texture is shown, with no Play button yet.
			Assert.DoesNotContain("Play", s.Do("screen"));
			// The fade to black goes on over the menu, then back out.
			string menu = s.Do("wait 5.2", "screen");
			Assert.Contains("] Play", menu);
			// The black overlay's alpha falls from 0.9 at 5.2 s to 0.4 at 6.2 s and 0.00 at 7.4 s.
			Assert.Contains("black a=0.9", menu);
			Assert.Contains("black a=0.4", s.Do("wait 1", "screen"));
			Assert.Contains("black a=0.00", s.Do("wait 1.2", "screen"));
			string log = s.Do("log");
			// The load callback reports a Guest user.
			Assert.Contains("OnKongregateAPILoaded(0|Guest|)", log);
			Assert.Contains("sound music_main_menu", log);
			Assert.DoesNotContain("exception", log);
		}

		[Fact]
		public void SettingsStartAtTheirDefaultsAndSurviveARestart()
		{
			using Session s = new Session();
			// Waiting 7 s gets past the splash and the fade, so every later test starts this way.
			string menu = s.Do("wait 7", "screen");
			Assert.Contains("] Simple", menu);
			Assert.Contains("] 100%", menu);
			Assert.Contains("quality level 2", s.Do("log"));
			// One click at 787 404 and two at 537 520 leave quality level 3 (Good) and the volume
			// at 60%, which the restart shows kept.
			s.Do("click 787 404", "click 537 520", "frames 3");
			Assert.Contains("quality level 3", s.Do("log"));
			s.Do("click 537 520", "frames 3");
			s.Restart();
			menu = s.Do("wait 7", "screen");
			Assert.Contains("] Good", menu);
			Assert.Contains("] 60%", menu);
			Assert.Contains("quality level 3", s.Do("log"));
		}

		[Fact]
		public void MainMenuOpensTheLobbyAndBackReturns()
		{
			using Session s = new Session();
			string lobby = s.Do("wait 7", "click \"Play\"", "frames 3", "screen");
			foreach (string text in new[] { "] Lobby", "] Create Game", "] Choose Your Pet", "] Refresh Game List", "] No room found, would you" })
				Assert.Contains(text, lobby);
			Assert.Contains("] Play", s.Do("click \"< Back\"", "frames 3", "screen"));
		}

		[Fact]
		public void ConfirmedPetIsKept()
		{
			using Session s = new Session();
			s.Do("wait 7", "click \"Play\"", "frames 3", "click \"Choose Your Pet\"", "frames 3", "click \"pet_owl\"", "frames 3");
			Assert.Contains("] Owl", s.Do("screen"));
			s.Do("click \"Confirm\"", "frames 3");
			Assert.Contains("pet_owl", s.Do("screen"));
			s.Restart();
			string pets = s.Do("wait 7", "click \"Play\"", "frames 3", "click \"Choose Your Pet\"", "frames 3", "screen");
			// The asterisk marks the pet that was kept.
			Assert.Contains("pet_owl *", pets);
		}

		[Fact]
		public void CreateGameShowsModesAndTheMapList()
		{
			using Session s = new Session();
			string create = s.Do("wait 7", "click \"Play\"", "frames 3", "click \"Create Game\"", "frames 3", "screen");
			Assert.Contains("mode_free_for_all", create);
			Assert.Contains("map_thumb_level_1_1", create);
			string maps = s.Do("click \"map_thumb_level_1_1\"", "frames 3", "screen");
			foreach (string text in new[] { "Green Meadow", "Sunny Beach", "Volcano Peak", "Suggested Players:", "Suggested Game Modes:" })
				Assert.Contains(text, maps);
			Assert.Contains("map_image_level_1_3", s.Do("click \"Volcano Peak\"", "frames 3", "screen"));
			Assert.Contains("map_thumb_level_1_1", s.Do("click \"< Back\"", "frames 3", "screen"));
			s.Do("click \"map_thumb_level_1_1\"", "frames 3", "click \"Sunny Beach\"", "frames 3");
			// A second click on the chosen map returns to the mode screen with that map's
			// thumbnail.
			Assert.Contains("map_thumb_level_1_2", s.Do("click \"Sunny Beach\"", "frames 3", "screen"));
			s.Do("click \"map_thumb_level_1_2\"", "frames 3", "click \"Volcano Peak\"", "frames 3");
			// Confirm > also returns with the chosen map's thumbnail.
			Assert.Contains("map_thumb_level_1_3", s.Do("click \"Confirm >\"", "frames 3", "screen"));
		}
	}
}
