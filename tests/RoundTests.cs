using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
	/// Rounds and music, played by two peers.
	public class RoundTests
	{
		[Fact]
		public void ReachingTheOrbsNeededEndsTheRoundAndItResetsAfterTheDelay()
		{
			using Session s = Duel();
			string host = s.Name(1);
			s.HostGathers(20);
			Assert.Contains("sound jingle_victory", s.Do("@1 log"));
			Assert.Contains("sound jingle_defeat", s.Do("@2 log"));

			// Players are stopped and, two seconds on, the scoreboard is shown with the winner's win.
			float[] guest = s.Player(2, 2);
			s.Do("@2 mouse 700 420", "@2 down mouse0", "wait 2", "@2 up mouse0");
			Assert.True(Distance(guest, s.Player(2, 2)) < 0.1f, "the loser still walks");
			Assert.Contains("[347,28,330,20] orb_bar", s.Do("@1 screen"));
			foreach (int peer in new[] { 1, 2 })
				Assert.True(Row(s.Do("@" + peer + " screen").Split("] Ping")[1], host, "20", "1", "#"));

			// resetDelay (10 s) after the win: empty wallets and experience, no scoreboard, the map song again. The host
			// still stands on a power-up point, where a new orb pack may come: it is read at the reset, then steps off.
			for (int i = 0; i < 40 && s.Orbs(1, host) != 0; i++) s.Do("frames 15");
			foreach (int peer in new[] { 1, 2 })
			{
				Assert.Equal(0, s.Orbs(peer, host));
				Assert.DoesNotContain("] Win Count", s.Do("@" + peer + " screen"));
			}
			s.WalkTo(1, 2, -2, 0.5f);
			s.Do("wait 1");
			foreach (int peer in new[] { 1, 2 }) Assert.Contains("sound music_meadow", s.Do("@" + peer + " log"));
			Assert.DoesNotContain("experience_box", s.Do("@1 screen"));
			Assert.DoesNotMatch(@"\[347,28,([5-9]|\d{2,}),20\] orb_bar", s.Do("@1 screen")); // emptied: under 5 px, or gone
			// And the players can move again.
			s.Do("@2 mouse 700 420", "@2 down mouse0", "wait 1", "@2 up mouse0");
			Assert.True(Distance(guest, s.Player(2, 2)) > 1, "the players stay stopped after the reset");
		}

		[Fact]
		public void SuddenDeathStartsWhenTheRoundRunsOutOfTime()
		{
			using Session s = Duel();
			string[] log = { "", "" };
			for (int i = 0; i < 40 && !log[1].Contains("jingle_sudden_death"); i++)
			{
				s.Do("wait 10");
				log[0] += s.Do("@1 log") + "\n";
				log[1] += s.Do("@2 log") + "\n";
			}
			s.Do("wait 4");
			foreach (int peer in new[] { 1, 2 })
			{
				string all = log[peer - 1] + s.Do("@" + peer + " log");
				int jingle = all.IndexOf("sound jingle_sudden_death");
				Assert.True(jingle >= 0 && all.IndexOf("sound music_sudden_death", jingle) > jingle, all);
			}
		}

		[Fact]
		public void MusicGoesFromTheMenuSongToTheMapSongCrossfadesAndBack()
		{
			using Session s = Hosted(2);
			Assert.Matches("(?s)sound music_main_menu on MusicSource1.*sound music_meadow on MusicSource1", s.Do("@1 log"));
			s.Join(2);
			Assert.Contains("sound music_meadow on MusicSource1", s.Do("@2 log"));
			// The 90 s song crossfades into itself on the other source fadeLength (2 s) before its end.
			Assert.DoesNotContain("music_meadow", s.Do("wait 80", "@2 log"));
			Assert.Contains("sound music_meadow on MusicSource2", s.Do("wait 6", "@2 log"));
			s.Do("@2 key Escape", "frames 2", "@2 click \"Quit Game\"", "frames 2", "@2 click \"Yes\"", "wait 1");
			string log = s.Do("@2 log");
			Assert.Contains("sound stopped music_meadow on MusicSource2", log);
			Assert.Contains("sound music_main_menu", log);
		}
	}
}
