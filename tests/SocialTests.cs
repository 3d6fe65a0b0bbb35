using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
	/// Game messages, HUD, chat and emoticons, played by two peers.
	public class SocialTests
	{
		[Fact]
		public void GameMessagesGoToAllOthersOrSelfAndStack()
		{
			// Self: alone, the host is welcomed with two notifications, the second stacked under the first.
			using Session s = Hosted(2, alone: 7);
			string screen = s.Do("@1 screen");
			Assert.Contains("label [10,150,300,618] Welcome to the world of", screen);
			Assert.Contains("label [10,175,300,593] Look for orb which indicate in radar as blue dot to get more tips", screen);
			// Others: the joiner's arrival is told to the host only.
			s.Join(2);
			string name = s.Name(2);
			Assert.Contains("] " + name + " has joined the game.", s.Do("@1 screen"));
			Assert.DoesNotContain("has joined the game.", s.Do("@2 screen"));
			Assert.DoesNotContain("Welcome", s.Do("@2 screen"));
			// All: a new power-up is told to everyone.
			Assert.True(s.Shows(1, "] New power-up!", 20));
			Assert.Contains("] New power-up!", s.Do("@2 screen"));
		}

		[Fact]
		public void TheHudShowsTheChartTheScoreboardTheMenuAndTheDisconnectBox()
		{
			using Session s = Duel(walk: false);
			string host = s.Name(1), guest = s.Name(2);
			string screen = s.Do("wait 5", "@2 screen");
			Assert.True(Row(screen, "crown_gold", host, "0", "crown_silver", guest, "0"));
			Assert.DoesNotContain("Win Count", screen);
			screen = s.Do("@2 down Tab", "frames 2", "@2 screen");
			foreach (string label in new[] { "] Player Name", "] Orb Count", "] Win Count", "] Ping" }) Assert.Contains(label, screen);
			Assert.True(Row(screen, guest, "0", "0", "#"));
			Assert.DoesNotContain("Win Count", s.Do("@2 up Tab", "frames 2", "@2 screen"));

			// Escape: the menu; the volume arrows step the master and music levels; Resume closes it.
			screen = s.Do("@2 key Escape", "frames 2", "@2 screen");
			foreach (string label in new[] { "] Resume Game", "] Settings", "] Quit Game", "] Master Volume", "] Music Volume", "[559,461,250,28] 100%", "[559,499,250,28] 100%" }) Assert.Contains(label, screen);
			screen = s.Do("@2 click 559 475", "frames 2", "@2 click 559 513", "frames 2", "@2 click 559 513", "frames 2", "@2 screen");
			Assert.Contains("[559,461,250,28] 80%", screen);
			Assert.Contains("[559,499,250,28] 60%", screen);
			Assert.DoesNotContain("Resume Game", s.Do("@2 click \"Resume Game\"", "frames 2", "@2 screen"));

			// Quit asks Yes/No; No goes back to the menu.
			s.Do("@2 key Escape", "frames 2", "@2 click \"Quit Game\"", "frames 2");
			Assert.Contains("] Quit Game?", s.Do("@2 screen"));
			Assert.Contains("] Resume Game", s.Do("@2 click \"No\"", "frames 2", "@2 screen"));

			// The host quits with Yes: it is back in its lobby, and the guest gets the error box whose OK leads there too.
			s.Do("@2 key Escape", "@1 key Escape", "frames 2", "@1 click \"Quit Game\"", "frames 2", "@1 click \"Yes\"", "wait 1");
			Assert.Contains("] Lobby", s.Do("@1 screen"));
			screen = s.Do("@2 screen");
			Assert.Contains("] Disconnected from game.", screen);
			Assert.Contains("] Returning to lobby.", screen);
			Assert.Contains("] Lobby", s.Do("@2 click \"OK\"", "wait 1", "@2 screen"));
		}

		[Fact]
		public void ChatLinesReachBothPeersFadeAfterTenSecondsAndKeepFiveRows()
		{
			using Session s = Duel(walk: false);
			string name = s.Name(1);
			Assert.Contains("field [337,644,350,34]", s.Do("@1 tap Chat", "frames 10", "@1 screen"));
			s.Do("@1 type hello", "frames 2", "@1 tap Chat", "frames 10");
			Assert.Contains("] " + name + " : hello", s.Do("@1 screen"));
			Assert.DoesNotContain("field [", s.Do("@1 screen"));
			Assert.Contains("] " + name + " : hello", s.Do("@2 screen"));
			Assert.Contains("sound chat_message", s.Do("@2 log"));
			Assert.Contains(" : hello", s.Do("wait 9", "@2 screen"));
			Assert.DoesNotContain(" : hello", s.Do("wait 2", "@2 screen"));

			for (int i = 1; i <= 6; i++) s.Do("@2 tap Chat", "frames 10", "@2 type line " + i, "frames 2", "@2 tap Chat", "frames 10");
			string[] rows = s.Do("wait 1", "@1 screen").Split('\n').Where(l => l.Contains(" : line ")).ToArray();
			Assert.Equal(Enumerable.Range(2, 5).Select(i => s.Name(2) + " : line " + i), rows.Select(Text));
		}

		[Fact]
		public void AnEmoticonShowsOverItsPlayerOnBothPeers()
		{
			using Session s = Duel();
			s.Do("@1 down Emoticon", "@1 tap Emoticon-Smile", "frames 2", "@1 up Emoticon", "frames 2");
			Assert.Contains("emoticon_smile", s.Do("@1 screen"));
			// On peer 2 it is drawn above the host's name label.
			string screen = s.Do("@2 screen");
			int x = int.Parse(Regex.Match(screen, @"texture \[(-?\d+),-?\d+,64,64\] emoticon_smile").Groups[1].Value);
			int label = int.Parse(Regex.Match(screen, @"guitext \[(-?\d+),-?\d+,\d+,\d+\] " + s.Name(1)).Groups[1].Value);
			Assert.InRange(x, label - 60, label + 60);
			Assert.DoesNotContain("emoticon_smile", s.Do("wait 3", "@2 screen"));
			Assert.DoesNotContain("emoticon_smile", s.Do("@1 screen"));
		}

		[Fact]
		public void SigningInOnThePageDuringAGameRenamesThePlayerForEveryone()
		{
			// KongregateManager.OnKongregateSignInDuringGame, reached through the page's sign-in.
			using Session s = Duel();
			s.Do("@1 kongregate-login Alice", "frames 5");
			Assert.Contains("page: OnKongregateUserSignedIn(1|Alice|token)", s.Do("@1 log"));
			Assert.Contains("] Alice", s.Do("@2 screen"));
			Assert.True(s.Shows(1, "] Alice", 31), "the host's chart keeps the guest name");
		}
	}
}
