using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// Two peers in the first arena and the moves the fight, round and social tests share. Spawn points
	/// are random (the game seeds Random from the clock), so players are walked to known spots.
	static class Duel
	{
		/// Peer 1 hosts level_1_1 (alone for `alone` seconds), peer 2 joins; the players walk to (2, -2) and
		/// (-2, -5) (unless not `walk`) and the logs are emptied.
		public static Session Hosted(float alone = 3, bool walk = true)
		{
			Session s = new Session(2);
			s.Do("wait 7", "click \"Play\"", "frames 5", "click \"Create Game\"", "frames 5", "click \"Start >\"", "wait " + alone);
			Join(s);
			if (walk) WalkTo(s, 2, -2, -5, 0.5f);
			if (walk) WalkTo(s, 1, 2, -2, 0.5f);
			s.Do("@1 log", "@2 log");
			return s;
		}

		/// Peer 2 joins the room (the first row of its list) and spawns.
		public static void Join(Session s)
		{
			s.Do("@2 click \"Play\"", "frames 5", "@2 click \"Refresh Game List\"", "wait 2", "@2 click 500 143", "frames 5", "@2 click \"Join Game\"", "wait 3");
		}

		/// The text of a `screen` line, without its kind, rectangle and alpha.
		public static string Text(string line) { return Regex.Match(line, @"^\w+ \[[-\d,]+\] ?(.*?)( a=[\d.]+)?$").Groups[1].Value; }

		/// True if the screen has elements with these texts one after another ("#" stands for any number).
		public static bool Row(string screen, params string[] cells)
		{
			string[] t = screen.Split('\n').Select(Text).ToArray();
			for (int i = 0; i + cells.Length <= t.Length; i++)
				if (cells.Select((c, j) => c == "#" ? Regex.IsMatch(t[i + j], @"^\d+$") : t[i + j] == c).All(b => b)) return true;
			return false;
		}

		/// (x, z) of the objects whose `world [tag]` line on the peer starts with the prefix.
		public static List<float[]> Where(Session s, int peer, string prefix, string tag = "")
		{
			List<float[]> found = new List<float[]>();
			foreach (Match m in Regex.Matches(s.Do("@" + peer + " world " + tag), @"(?m)^" + Regex.Escape(prefix) + @".*\(([-\d.]+), [-\d.]+, ([-\d.]+)\)"))
				found.Add(new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) });
			return found;
		}

		/// Player k (1 = the host's, 2 = the joiner's) as the peer sees it.
		public static float[] Player(Session s, int peer, int k) { return Where(s, peer, "player ")[k - 1]; }

		public static float Distance(float[] a, float[] b) { return MathF.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1])); }

		/// The player's name: pet name and view id ("Fox_1" for the host).
		public static string Name(Session s, int k) { return "Fox_" + Regex.Matches(s.Do("@1 world"), @"player AllocatedID: (\d+)")[k - 1].Groups[1].Value; }

		/// Walks the peer's own player to within `near` of (x, z), or until `done`: the camera looks north, so
		/// the mouse goes beside the screen centre in the direction to go; blocked steps go sideways.
		public static void WalkTo(Session s, int peer, float x, float z, float near, Func<bool> done = null)
		{
			float last = float.MaxValue;
			for (int i = 0; i < 150 && !(done != null && done()); i++)
			{
				float[] me = Player(s, peer, peer);
				float dx = x - me[0], dz = z - me[1], d = MathF.Sqrt(dx * dx + dz * dz);
				if (d < near) return;
				if (d > last - 0.05f) (dx, dz) = (dz, -dx);
				last = d;
				s.Do("@" + peer + " mouse " + (int)(512 + 150 * dx / d) + " " + (int)(420 - 150 * dz / d), "@" + peer + " down mouse0", "frames " + (d > 1 ? 6 : 2), "@" + peer + " up mouse0", "frames 1");
			}
			if (done == null) throw new Exception("peer " + peer + " could not walk to " + x + ", " + z);
		}

		/// Walks peer's player next to the other one.
		public static void NextTo(Session s, int peer)
		{
			float[] other = Player(s, peer, 3 - peer);
			WalkTo(s, peer, other[0], other[1], 1.1f);
		}

		/// Steps until the peer's screen shows the text; false if it does not within the time.
		public static bool Shows(Session s, int peer, string text, float seconds = 10)
		{
			for (float t = 0; t < seconds; t += 0.25f, s.Do("frames 15"))
				if (s.Do("@" + peer + " screen").Contains(text)) return true;
			return false;
		}

		/// The orb count beside the name in the peer's top chart (-1 if not listed).
		public static int Orbs(Session s, int peer, string name)
		{
			string[] lines = s.Do("@" + peer + " screen").Split('\n');
			int i = Array.FindIndex(lines, l => l.StartsWith("label") && Text(l) == name);
			return i < 0 ? -1 : int.Parse(Text(lines[i + 1]));
		}

		/// Waits until the host's world has an item with the tag (PowerUp or OrbPowerUp); null if none comes.
		public static float[] Item(Session s, string tag, float seconds = 40)
		{
			for (int i = 0; i < seconds; i++, s.Do("wait 1"))
			{
				List<float[]> items = Where(s, 1, "", tag);
				if (items.Count > 0) return items[0];
			}
			return null;
		}

		/// The host picks up power-ups and orb packs as they come until it holds n orbs. After each pickup it
		/// steps back to (2, -2), off the power-up points, and it waits out an infinite dash.
		public static void HostGathers(Session s, int n)
		{
			string host = Name(s, 1);
			for (int i = 0; i < 200 && Orbs(s, 1, host) < n; i++)
			{
				string tag = Where(s, 1, "", "OrbPowerUp").Count > 0 ? "OrbPowerUp" : "PowerUp";
				List<float[]> items = Where(s, 1, "", tag);
				if (items.Count == 0) { s.Do("wait 3"); continue; }
				bool dash = s.Do("@1 world " + tag).StartsWith("InfiniteDash");
				WalkTo(s, 1, items[0][0], items[0][1], 0.3f, () => Where(s, 1, "", tag).Count == 0);
				s.Do(dash ? "wait 11" : "wait 1");
				if (Orbs(s, 1, host) < n) WalkTo(s, 1, 2, -2, 0.5f);
			}
			Assert.True(Orbs(s, 1, host) >= n, "the host did not gather " + n + " orbs");
		}
	}

	/// Jobs 13 to 19 and 27 (switch, cast, hit, orbs, levels, poco bar, power-ups, medals), played by two peers.
	public class FightTests
	{
		[Fact]
		public void SwitchingElementChangesViewsAndMarkAndCostsPoco()
		{
			using Session s = Duel.Hosted();
			string screen = s.Do("@1 tap Water", "wait 1", "@1 screen");
			Assert.Contains("sound element_select", s.Do("@1 log"));
			Assert.Contains("[782,648,112,112] water_level1", screen);
			Assert.Contains("[680,656,96,96] fire_level1", screen);
			Assert.Contains("mark_water", screen);
			Assert.Matches(@"\[347,698,24\d,14\] poco_bar", screen);
			Assert.True(Duel.Distance(Duel.Where(s, 2, "WaterMark(Clone)", "Untagged")[0], Duel.Player(s, 2, 1)) < 0.5f);

			// A second switch inside the cooldown only plays the error sound.
			Assert.Contains("sound element_error", s.Do("@1 tap Wood", "frames 2", "@1 log"));
			Assert.Contains("mark_water", s.Do("@1 screen"));

			// After it, two frames of scrolling down move on to wood.
			s.Do("wait 5", "@1 axis Mouse ScrollWheel -1", "frames 2", "@1 axis Mouse ScrollWheel 0", "wait 1");
			Assert.Contains("mark_wood", s.Do("@1 screen"));
			Assert.True(Duel.Distance(Duel.Where(s, 2, "WoodMark(Clone)", "Untagged")[0], Duel.Player(s, 2, 1)) < 0.5f);
		}

		[Fact]
		public void EachElementIsCastWithARightClickAndSeenByBoth()
		{
			using Session s = Duel.Hosted();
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
		}

		[Fact]
		public void AHitMarksTheTargetOnBothPeersKnocksItBackAndReversesItsInput()
		{
			using Session s = Duel.Hosted();
			Duel.NextTo(s, 2);
			float[] before = Duel.Player(s, 1, 1);
			s.Do("@1 log", "@2 rclick", "wait 1");
			string hostLog = s.Do("@1 log");
			Assert.Contains("sound hit_fire", hostLog);
			Assert.Contains("sound hit_fire", s.Do("@2 log"));
			Assert.Contains("sound jump on player AllocatedID: 1", hostLog);
			Assert.True(Duel.Distance(before, Duel.Player(s, 1, 1)) > 0.3f, "no knockback");
			Assert.Contains("FireEffect(Clone)", s.Do("@1 world Untagged"));
			Assert.Contains("FireEffect(Clone)", s.Do("@2 world Untagged"));

			// Once it has landed from the knockback, the mouse east of the player walks it west.
			s.Do("wait 1.5");
			float x = Duel.Player(s, 1, 1)[0];
			s.Do("@1 mouse 700 420", "@1 down mouse0", "frames 20", "@1 up mouse0");
			Assert.True(Duel.Player(s, 1, 1)[0] < x - 0.3f, "input not reversed");

			// The effect lasts the attacker's effect time (3 s at level 1) from landing, then goes on both peers.
			s.Do("wait 3");
			Assert.DoesNotContain("FireEffect(Clone)", s.Do("@1 world Untagged"));
			Assert.DoesNotContain("FireEffect(Clone)", s.Do("@2 world Untagged"));
		}

		[Fact]
		public void OrbsFillTheWalletOrbBarChartAndScoreboardAndFlyToTheAttacker()
		{
			using Session s = Duel.Hosted();
			Duel.HostGathers(s, 5);
			string screen = s.Do("@1 screen");
			foreach (string text in new[] { "] 5", "] combo", "] Good", "[347,680,38,12] experience_box" }) Assert.Contains(text, screen);
			Assert.Matches(@"\[347,28,8\d,20\] orb_bar", screen);
			Assert.Equal(5, Duel.Orbs(s, 2, Duel.Name(s, 1)));
			string tab = s.Do("@2 down Tab", "frames 2", "@2 screen");
			Assert.Contains("] Orb Count", tab);
			Assert.True(Duel.Row(tab, Duel.Name(s, 1), "5", "0", "#"));
			s.Do("@2 up Tab");

			// A hit makes the host drop its orbs for the attacker: every peer counts them.
			Duel.NextTo(s, 2);
			s.Do("@2 rclick", "wait 6");
			int kept = Duel.Orbs(s, 1, Duel.Name(s, 1)), won = Duel.Orbs(s, 1, Duel.Name(s, 2));
			Assert.True(won > 0 && kept + won == 5, kept + " + " + won);
			Assert.Equal(won, Duel.Orbs(s, 2, Duel.Name(s, 2)));
		}

		[Fact]
		public void ALevelUpGivesASkillPointThatRaisesTheElementOnBothPeers()
		{
			using Session s = Duel.Hosted();
			// Experience comes with orbs: 15 picked up, then 9 or 10 lost to peer 2 (fire beats wood) and won back (fire beats wood).
			Duel.HostGathers(s, 15);
			s.Do("@1 tap Wood", "wait 1");
			Duel.NextTo(s, 2);
			s.Do("@2 rclick", "wait 6", "@2 tap Wood", "wait 1", "@1 tap Fire", "wait 1");
			Assert.True(Duel.Orbs(s, 1, Duel.Name(s, 2)) >= 9);
			Assert.DoesNotContain("upgrade_button", s.Do("@1 screen"));
			Duel.NextTo(s, 1);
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
			using Session s = Duel.Hosted();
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
			using Session s = Duel.Hosted(20, false);
			Assert.Equal("", s.Do("@1 world PowerUp") + s.Do("@1 world OrbPowerUp"));
			Assert.NotNull(Duel.Item(s, "PowerUp", 16) ?? Duel.Item(s, "OrbPowerUp", 1));

			float[] item = Duel.Item(s, "PowerUp");
			string kind = s.Do("@1 world PowerUp").Split("PowerUp(Clone)")[0];
			// The client picks it up: his buff and message, and the host removes it from both worlds.
			Duel.WalkTo(s, 2, item[0], item[1], 0.3f);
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
			using Session s = Duel.Hosted();
			string screen = s.Do("@2 screen");
			Assert.Contains("window [714,269,300,150] Achievements", screen);
			Assert.Contains("] Use Fire to Attack  ( Bronze ) : 0 / 5", screen);
			Assert.Contains("] Activate Jet Pack for at least 1 second(s) ( Bronze ) : 0 / 3", screen);
			for (int hit = 0; hit < 5; hit++)
			{
				Duel.NextTo(s, 2);
				s.Do("@2 rclick", "wait 3.2");
			}
			Assert.True(Duel.Shows(s, 1, "] " + Duel.Name(s, 2) + " gains 1 Bronze", 1));
			Assert.Contains("] Use Fire to Attack  ( Silver ) : 5 / 15", s.Do("@2 screen"));
		}
	}
}
