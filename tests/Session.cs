using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Play;
using Xunit;

namespace Game.Tests
{
	/// A run of the start program with its own profile folder, driven by play's commands, and the moves the
	/// play tests share. Spawn points are random (the game seeds Random from the clock), so checks go by
	/// positions read from `world`, and players are walked to known spots.
	public sealed class Session : IDisposable
	{
		/// The room row: the host's name (empty on a first launch), " - ", the map.
		public const string Room = " - Green Meadow";
		public readonly string Prefs;
		Run run;

		public Session(int players = 1, string prefs = null)
		{
			Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "play-tests", Guid.NewGuid().ToString());
			run = new Run(players, Prefs);
		}

		/// Runs each command line; returns what the last one printed.
		public string Do(params string[] lines)
		{
			string output = "";
			foreach (string line in lines) output = run.Execute(line);
			return output;
		}

		/// Quits and starts again on the same profile.
		public void Restart(int players = 1)
		{
			run.Dispose();
			run = new Run(players, Prefs);
		}

		public void Dispose() { run.Dispose(); }

		/// Peer 1 hosts a room on the map given (default the first, Green Meadow) and is in the arena for `alone` seconds.
		public static Session Hosted(int players = 1, string map = null, float alone = 3)
		{
			Session s = new Session(players);
			s.Do("@1 wait 7", "click \"Play\"", "frames 5", "click \"Create Game\"", "frames 5");
			if (map != null) s.Do("click \"map_thumb_level_1_1\"", "frames 3", "click \"" + map + "\"", "frames 3", "click \"Confirm >\"", "frames 3");
			s.Do("click \"Start >\"", "wait " + alone);
			return s;
		}

		/// Peer 1 hosts (alone for `alone` seconds), peer 2 joins; the players walk to (2, -2) and (-2, -5)
		/// (unless not `walk`) and the logs are emptied.
		public static Session Duel(float alone = 3, bool walk = true)
		{
			Session s = Hosted(2, null, alone);
			s.Join(2);
			if (walk) s.WalkTo(2, -2, -5, 0.5f);
			if (walk) s.WalkTo(1, 2, -2, 0.5f);
			s.Do("@1 log", "@2 log");
			return s;
		}

		/// Peer k opens the lobby and refreshes the room list; returns its screen.
		public string Lobby(int k) { return Do($"@{k} click \"Play\"", "frames 5", "click \"Refresh Game List\"", "wait 1.5", "screen"); }

		/// Peer k joins the room from the lobby and spawns.
		public void Join(int k, string room = Room)
		{
			Lobby(k);
			Do($"@{k} click \"{room}\"", "frames 3", "click \"Join Game\"", "wait 3");
		}

		/// (x, y, z) of the objects of the peer's `world tag` whose lines start with the prefix.
		public float[][] Where(int peer, string tag, string prefix = "")
		{
			return Regex.Matches(Do($"@{peer} world {tag}"), "(?m)^" + Regex.Escape(prefix) + @".*\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)")
				.Select(m => new[] { 1, 2, 3 }.Select(g => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray()).ToArray();
		}

		/// Player k (1 = the host's, 2 = the first joiner's) as the peer sees it.
		public float[] Player(int peer, int k) { return Where(peer, "", "player ")[k - 1]; }

		/// The distance on the ground.
		public static float Distance(float[] a, float[] b) { return MathF.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[2] - b[2]) * (a[2] - b[2])); }

		/// Player k's name as a guest (user id 0) gets it: pet name and view id ("Fox_1" for the host).
		public string Name(int k) { return "Fox_" + Regex.Matches(Do("@1 world"), @"player AllocatedID: (\d+)")[k - 1].Groups[1].Value; }

		/// Holds peer k's left button over the ground toward (dx, dz) while the fox walks `units` (0.04 a frame):
		/// the camera looks north, so the mouse goes beside the screen centre that way.
		public void Walk(int k, float dx, float dz, float units)
		{
			float d = MathF.Sqrt(dx * dx + dz * dz);
			Do($"@{k} mouse {(int)(512 + 150 * dx / d)} {(int)(420 - 150 * dz / d)}", "down mouse0", $"frames {(int)MathF.Round(units / 0.04f)}", "up mouse0", "frames 1");
		}

		/// Walks peer k's own player to within `near` of (x, z), or until `done`. Each step is aimed off by as much
		/// as the last one went astray (a respawn leaves the camera turned); a step that does not bring it closer
		/// is followed by one sideways.
		public void WalkTo(int k, float x, float z, float near, Func<bool> done = null)
		{
			float last = float.MaxValue, astray = 0;
			bool aside = false;
			float[] me = Player(k, k), was;
			for (int i = 0; i < 150 && done?.Invoke() != true; i++)
			{
				float dx = x - me[0], dz = z - me[2], d = MathF.Sqrt(dx * dx + dz * dz);
				if (d < near) return;
				aside = d > last - 0.05f && !aside;
				float aim = MathF.Atan2(dz, dx) - astray - (aside ? MathF.PI / 2 : 0);
				last = d;
				Walk(k, MathF.Cos(aim), MathF.Sin(aim), d > 1 ? 0.24f : 0.08f);
				(was, me) = (me, Player(k, k));
				float mx = me[0] - was[0], mz = me[2] - was[2], moved = MathF.Sqrt(mx * mx + mz * mz);
				if (moved > 0.05f && moved < 1) astray = MathF.Atan2(mz, mx) - aim;
			}
			if (done == null) throw new Exception("peer " + k + " could not walk to " + x + ", " + z);
		}

		/// Walks peer k's player next to the other one of a duel.
		public void NextTo(int k)
		{
			float[] other = Player(k, 3 - k);
			WalkTo(k, other[0], other[2], 1.1f);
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

		/// Steps until the peer's screen shows the text; false if it does not within the time.
		public bool Shows(int peer, string text, float seconds = 10)
		{
			for (float t = 0; t < seconds; t += 0.25f, Do("frames 15"))
				if (Do($"@{peer} screen").Contains(text)) return true;
			return false;
		}

		/// The orb count beside the name in the peer's top chart (-1 if not listed).
		public int Orbs(int peer, string name)
		{
			string[] lines = Do($"@{peer} screen").Split('\n');
			int i = Array.FindIndex(lines, l => l.StartsWith("label") && Text(l) == name);
			return i < 0 ? -1 : int.Parse(Text(lines[i + 1]));
		}

		/// The host picks up power-ups and orb packs as they come until it holds n orbs. After each pickup it
		/// steps back to (2, -2), off the power-up points, and it waits out an infinite dash.
		public void HostGathers(int n)
		{
			string host = Name(1);
			for (int i = 0; i < 200 && Orbs(1, host) < n; i++)
			{
				string tag = Where(1, "OrbPowerUp").Length > 0 ? "OrbPowerUp" : "PowerUp";
				float[] item = Where(1, tag).FirstOrDefault();
				if (item == null) { Do("wait 3"); continue; }
				bool dash = Do("@1 world " + tag).StartsWith("InfiniteDash");
				WalkTo(1, item[0], item[2], 0.3f, () => Where(1, tag).Length == 0);
				Do(dash ? "wait 11" : "wait 1");
				if (Orbs(1, host) < n) WalkTo(1, 2, -2, 0.5f);
			}
			Assert.True(Orbs(1, host) >= n, "the host did not gather " + n + " orbs");
		}
	}
}
