using System.Linq;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
	/// Switch, cast, hit, orbs, levels, poco bar, power-ups and medals, played by two peers.
	public class FightTests
	{
		/// Waits until the host's world has an item with the tag (PowerUp or OrbPowerUp); null if none comes.
		static float[] Item(Session s, string tag, float seconds = 40)
		{
			for (int i = 0; i < seconds; i++, s.Do("wait 1"))
				if (s.Where(1, tag).FirstOrDefault() is float[] item) return item;
			return null;
		}

		[Fact]
		public void SwitchingElementChangesViewsAndMarkAndCostsPoco()
		{
			using Session s = Duel();
			string screen = s.Do("@1 tap Water", "wait 1", "@1 screen");
			Assert.Contains("sound element_select", s.Do("@1 log"));
			Assert.Contains("[782,648,112,112] water_level1", screen);
			Assert.Contains("[680,656,96,96] fire_level1", screen);
			Assert.Contains("mark_water", screen);
			Assert.Matches(@"\[347,698,24\d,14\] poco_bar", screen);
			Assert.True(Distance(s.Where(2, "Untagged", "WaterMark(Clone)")[0], s.Player(2, 1)) < 0.5f);

			// A second switch inside the cooldown only plays the error sound.
			Assert.Contains("sound element_error", s.Do("@1 tap Wood", "frames 2", "@1 log"));
			Assert.Contains("mark_water", s.Do("@1 screen"));

			// After it, two frames of scrolling down move on to wood.
			s.Do("wait 5", "@1 axis Mouse ScrollWheel -1", "frames 2", "@1 axis Mouse ScrollWheel 0", "wait 1");
			Assert.Contains("mark_wood", s.Do("@1 screen"));
			Assert.True(Distance(s.Where(2, "Untagged", "WoodMark(Clone)")[0], s.Player(2, 1)) < 0.5f);
		}

		[Fact]
		public void EachElementIsCastWithARightClickAndSeenByBoth()
		{
			using Session s = Duel();
			s.Do("@1 rclick", "frames 40");
			Assert.Contains("FireBall1(Clone) [ElementAttack]", s.Do("@1 world ElementAttack"));
			Assert.Contains("FireBall1(Clone) [ElementAttack]", s.Do("@2 world ElementAttack"));
			Assert.Contains("sound fire_cast", s.Do("@1 log"));

			s.Do("wait 1", "@1 tap Wood", "frames 2", "@1 rclick", "wait 1");
			Assert.Contains("Tornado [ElementAttack]", s.Do("@1 world ElementAttack"));
			Assert.Contains("Tornado [ElementAttack]", s.Do("@2 world ElementAttack"));

			// Water: held right button aims with a marker north of the player, release launches the ball.
			s.Do("wait 5", "@1 tap Water", "frames 2", "@1 mouse 512 250", "@1 down mouse1", "frames 20");
			Assert.Contains("TargetMarker(Clone)", s.Do("@1 world"));
			s.Do("@1 up mouse1", "wait 2");
			Assert.DoesNotContain("TargetMarker(Clone)", s.Do("@1 world"));
			Assert.Contains("WaterBomb(Clone) [ElementAttack]", s.Do("@1 world ElementAttack"));
			Assert.Contains("WaterBomb(Clone) [ElementAttack]", s.Do("@2 world ElementAttack"));

			// Released while pointing past the island (camera tilted up), the ball falls where the marker last stood.
			s.Do("@1 axis Mouse Y -1", "wait 4", "@1 axis Mouse Y 0", "@1 mouse 512 330", "@1 down mouse1", "frames 20");
			float[] marker = s.Where(1, "", "TargetMarker(Clone)")[0];
			s.Do("@1 mouse 512 0", "frames 2");
			Assert.Empty(s.Where(1, "", "TargetMarker(Clone)"));
			s.Do("@1 up mouse1", "wait 2");
			Assert.True(Distance(marker, s.Where(1, "ElementAttack", "WaterBomb(Clone)").Last()) < 0.5f);
		}

		[Fact]
		public void AHitMarksTheTargetOnBothPeersKnocksItBackAndReversesItsInput()
		{
			using Session s = Duel();
			s.NextTo(2);
			float[] before = s.Player(1, 1);
			s.Do("@1 log", "@2 rclick", "wait 1");
			string hostLog = s.Do("@1 log");
			Assert.Contains("sound hit_fire", hostLog);
			Assert.Contains("sound hit_fire", s.Do("@2 log"));
			Assert.Contains("sound jump on player AllocatedID: 1", hostLog);
			Assert.True(Distance(before, s.Player(1, 1)) > 0.3f, "no knockback");
			Assert.Contains("FireEffect(Clone)", s.Do("@1 world Untagged"));
			Assert.Contains("FireEffect(Clone)", s.Do("@2 world Untagged"));

			// Once it has landed from the knockback, the mouse east of the player walks it west.
			s.Do("wait 1.5");
			float x = s.Player(1, 1)[0];
			s.Do("@1 mouse 700 420", "@1 down mouse0", "frames 20", "@1 up mouse0");
			Assert.True(s.Player(1, 1)[0] < x - 0.3f, "input not reversed");

			// The effect lasts the attacker's effect time (3 s at level 1) from landing, then goes on both peers.
			s.Do("wait 3");
			Assert.DoesNotContain("FireEffect(Clone)", s.Do("@1 world Untagged"));
			Assert.DoesNotContain("FireEffect(Clone)", s.Do("@2 world Untagged"));
		}

		[Fact]
		public void OrbsFillTheWalletOrbBarChartAndScoreboardAndFlyToTheAttacker()
		{
			using Session s = Duel();
			s.HostGathers(5);
			string screen = s.Do("@1 screen");
			foreach (string text in new[] { "] 5", "] combo", "] Good", "[347,680,38,12] experience_box" }) Assert.Contains(text, screen);
			Assert.Matches(@"\[347,28,8\d,20\] orb_bar", screen);
			Assert.Equal(5, s.Orbs(2, s.Name(1)));
			string tab = s.Do("@2 down Tab", "frames 2", "@2 screen");
			Assert.Contains("] Orb Count", tab);
			Assert.True(Row(tab, s.Name(1), "5", "0", "#"));
			s.Do("@2 up Tab");

			// A hit makes the host drop its orbs for the attacker: every peer counts them.
			s.NextTo(2);
			s.Do("@2 rclick", "wait 6");
			int kept = s.Orbs(1, s.Name(1)), won = s.Orbs(1, s.Name(2));
			Assert.True(won > 0 && kept + won == 5, kept + " + " + won);
			Assert.Equal(won, s.Orbs(2, s.Name(2)));
		}

		[Fact]
		public void ALevelUpGivesASkillPointThatRaisesTheElementOnBothPeers()
		{
			using Session s = Duel();
			// Experience comes with orbs: 15 picked up, then 9 or 10 lost to peer 2 (fire beats wood) and won back (fire beats wood).
			s.HostGathers(15);
			s.Do("@1 tap Wood", "wait 1");
			s.NextTo(2);
			s.Do("@2 rclick", "wait 6", "@2 tap Wood", "wait 1", "@1 tap Fire", "wait 1");
			Assert.True(s.Orbs(1, s.Name(2)) >= 9);
			Assert.DoesNotContain("upgrade_button", s.Do("@1 screen"));
			s.NextTo(1);
			s.Do("@1 rclick");
			for (int i = 0; i < 40 && !s.Do("@2 world Untagged").Contains("LevelUpEffect(Clone)"); i++) s.Do("frames 15");
			Assert.Contains("LevelUpEffect(Clone)", s.Do("@2 world Untagged"));
			string screen = s.Do("frames 2", "@1 screen");
			Assert.Contains("guitext [330,678,8,16] 2", screen);
			Assert.Contains("upgrade_button", screen);

			s.Do("@1 tap Upgrade-Fire", "wait 1");
			screen = s.Do("@1 screen");
			Assert.Contains("fire_level2", screen);
			Assert.DoesNotContain("upgrade_button", screen);
			s.Do("@1 rclick", "frames 40");
			Assert.Contains("FireBall2(Clone)", s.Do("@2 world ElementAttack"));
		}

		[Fact]
		public void ThePocoBarDropsByTheCostAndRefillsAfterTwoSeconds()
		{
			using Session s = Duel();
			Assert.Contains("[347,698,330,14] poco_bar", s.Do("@1 screen"));
			s.Do("@1 rclick", "wait 1.8");
			Assert.Matches(@"\[347,698,26\d,14\] poco_bar", s.Do("@1 screen"));
			s.Do("wait 1.7");
			Assert.Contains("[347,698,330,14] poco_bar", s.Do("@1 screen"));
		}

		[Fact]
		public void PowerUpsComeEvery15SecondsWithAClientAndBuffFor10Seconds()
		{
			// The host waits alone for 20 s: nothing spawns until a client is connected for 15 s.
			using Session s = Duel(20, false);
			Assert.Equal("", s.Do("@1 world PowerUp") + s.Do("@1 world OrbPowerUp"));
			Assert.NotNull(Item(s, "PowerUp", 16) ?? Item(s, "OrbPowerUp", 1));

			float[] item = Item(s, "PowerUp", 120); // an orb pack may come first: a power-up comes at a later spawn
			string kind = s.Do("@1 world PowerUp").Split("PowerUp(Clone)")[0];
			// The client picks it up: his buff and message, and the host removes it from both worlds.
			s.WalkTo(2, item[0], item[2], 0.3f);
			s.Do("wait 1");
			Assert.Contains("You gained \"", s.Do("@2 screen"));
			Assert.Equal("", s.Do("@1 world PowerUp") + s.Do("@2 world PowerUp"));
			Assert.Contains(kind + "Buff(Clone)", s.Do("@1 world Untagged"));
			Assert.Contains(kind + "Buff(Clone)", s.Do("@2 world Untagged"));
			s.Do("@2 mouse 512 300", "@2 down mouse0", "wait 0.5", "@2 up mouse0", "wait 7.5"); // off the spot before the next one comes
			Assert.Contains(kind + "Buff(Clone)", s.Do("@2 world Untagged"));
			s.Do("wait 2");
			Assert.DoesNotContain(kind + "Buff(Clone)", s.Do("@1 world Untagged"));
			Assert.DoesNotContain(kind + "Buff(Clone)", s.Do("@2 world Untagged"));
		}

		[Fact]
		public void AchievementsListTheQuestsAndFiveFireHitsGainABronzeMedal()
		{
			using Session s = Duel();
			string screen = s.Do("@2 screen");
			Assert.Contains("window [714,269,300,150] Achievements", screen);
			Assert.Contains("] Use Fire to Attack  ( Bronze ) : 0 / 5", screen);
			Assert.Contains("] Activate Jet Pack for at least 1 second(s) ( Bronze ) : 0 / 3", screen);
			for (int hit = 0; hit < 5; hit++)
			{
				s.NextTo(2);
				s.Do("@2 rclick", "wait 3.2");
			}
			Assert.True(s.Shows(1, "] " + s.Name(2) + " gains 1 Bronze", 1));
			Assert.Contains("] Use Fire to Attack  ( Silver ) : 5 / 15", s.Do("@2 screen"));
		}
	}
}
