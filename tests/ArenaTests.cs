/*
 * Each test opens a Session of numbered peers with using, so the session is disposed when the test
 * ends. The peers are driven by script commands passed to Do, where a leading @k sends a command
 * to peer k. Assertions read back only text: screen dumps whose lines give an element's [x,y,w,h]
 * rect before its text, log lines, and lists of world objects. Rect pulls one rect out of a dump,
 * Lines counts the entries of a reply, and AtASpawnPoint checks an [x,y,z] position against the
 * spawn points that Where reports.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
	/// Rooms, several players and the arena, played
	/// through the start program's peers, and the network rules they rest on.
	public class ArenaTests
	{
		/// <summary>
		/// Empty entries are dropped, so an empty reply gives zero lines and a world query's line
		/// count equals the number of matching objects.
		/// </summary>
		static string[] Lines(string text) { return text.Split('\n', StringSplitOptions.RemoveEmptyEntries); }

		/// The rect of the first drawn element with that text, or null.
		static float[] Rect(string screen, string text)
		{
			// x and y may be negative, width and height not; the text is escaped so parentheses
			// match literally, and it must be followed by a space or a line end, so "dash_bar"
			// does not match a longer name that begins with it. Example: "texture [10,-5,330,20]
			// dash_bar" gives {10, -5, 330, 20}.
			Match m = Regex.Match(screen, @"\[(-?\d+),(-?\d+),(\d+),(\d+)\] " + Regex.Escape(text) + "( |$)", RegexOptions.Multiline);
			return m.Success ? new[] { 1, 2, 3, 4 }.Select(g => float.Parse(m.Groups[g].Value)).ToArray() : null;
		}

		static void AtASpawnPoint(Session s, float[] p)
		{
			// The height must be 0 to two decimals; only x and z are compared with the spawn
			// points, each within 0.02.
			Assert.Equal(0, p[1], 2);
			Assert.Contains(s.Where(1, "SpawnPoint"), q => MathF.Abs(q[0] - p[0]) < 0.02f && MathF.Abs(q[2] - p[2]) < 0.02f);
		}

		// ---------------------------------------------------------------- jobs

		[Fact]
		public void LobbyListsTheRoomWithPlayersAndPingKeepsTheSelectionAndJoinsOnDoubleClick()
		{
			using Session s = Hosted(2);
			string lobby = s.Lobby(2);
			Assert.Contains("] " + Room + " ...", lobby);
			// Two "1 / 4" rows, then a row holding a whole number of 1 or more, so a reading of 0
			// fails.
			Assert.Matches(@"\] 1 / 4\n.*\] 1 / 4\n.*\] [1-9]\d*\n", lobby);
			Assert.DoesNotContain("game_selection_effect", lobby);
			s.Do("@2 click \"" + Room + "\"", "@2 frames 3", "@2 click \"Refresh Game List\"", "@2 wait 1.5");
			Assert.Contains("game_selection_effect", s.Do("@2 screen"));
			// The log is read first, which leaves the later read with only what the clicks caused;
			// two clicks three frames apart make the double click.
			s.Do("@2 log", "@2 click \"" + Room + "\"", "@2 frames 3", "@2 click \"" + Room + "\"", "@2 wait 3");
			Assert.Contains("network: connected to server", s.Do("@2 log"));
			Assert.Equal(2, Lines(s.Do("@2 world Player")).Length);
		}

		[Fact]
		public void JoiningLoadsTheHostsMapAndSpawnsTheGuestUntilTheRoomIsFull()
		{
			using Session s = Hosted(5);
			for (int k = 2; k <= 4; k++)
			{
				// After joining, peer k sees k players: for k = 4, the host and three guests.
				s.Join(k);
				Assert.Contains("Loading level level_1_1", s.Do($"@{k} log"));
				Assert.Equal(k, Lines(s.Do($"@{k} world Player")).Length);
			}
			Assert.Contains("] 4 / 4", s.Lobby(5));
			// Peer 5 sees 4 / 4 and tries anyway: the refusal shows on its screen, no network line
			// appears even two seconds later, and the host keeps four players.
			s.Do("@5 log", "@5 click \"" + Room + "\"", "@5 frames 3", "@5 click \"Join Game\"", "@5 frames 3");
			Assert.Contains("] The game room is already full.", s.Do("@5 screen"));
			Assert.DoesNotContain("network:", s.Do("@5 wait 2", "@5 log"));
			Assert.Equal(4, Lines(s.Do("@1 world Player")).Length);
		}

		[Fact]
		public void StartRegistersMusicAndMapThatTheJoinerPreviewsAndPlays()
		{
			using Session s = Hosted(2, "Volcano Peak");
			string host = s.Do("@1 log");
			// Seven connections plus the host give the eight places the lobby shows as "1 / 8".
			Assert.Contains("network: server started on port 22000 for 7 connections", host);
			Assert.Contains("Loading level level_1_3", host);
			Assert.Contains("sound music_volcano", host);
			const string room = " - Volcano Peak";
			string lobby = s.Lobby(2);
			Assert.Contains("] " + room + " ...", lobby);
			Assert.Contains("] 1 / 8", lobby);
			Assert.DoesNotContain("map_image_level_1_3", lobby);
			float[] row = Rect(lobby, room + " ...");
			// The map preview appears only once the mouse rests inside the room's row, offset (20,
			// 10) from the corner of the row's rect.
			Assert.Contains("map_image_level_1_3", s.Do($"@2 mouse {row[0] + 20} {row[1] + 10}", "@2 frames 2", "@2 screen"));
			s.Join(2, room);
			string guest = s.Do("@2 log");
			Assert.Contains("sound music_volcano", guest);
			Assert.Contains("Loading level level_1_3", guest);
		}

		[Fact]
		public void TheLevelLoadsAndThePetStandsAtASpawnPointWithItsHud()
		{
			using Session s = Hosted();
			string log = s.Do("log");
			Assert.Contains("network: server started", log);
			Assert.Contains("Loading level level_1_1 with prefix 1", log);
			string[] players = Lines(s.Do("world Player"));
			Assert.Single(players);
			Assert.StartsWith("player AllocatedID: 1 [Player]", players[0]);
			AtASpawnPoint(s, s.Player(1, 1));
			string screen = s.Do("screen");
			foreach (string hud in new[] { "] Disconnet", "] radar_background", "] blip_self", "] dash_bar", "] poco_bar", "] Fox_1" })
				Assert.Contains(hud, screen);
		}

		[Fact]
		public void GuestsAreNamedAfterPetAndViewIdAndLabelledForTheOthers()
		{
			using Session s = Duel(); // the players stand in each other's view
			string host = s.Name(1), guest = s.Name(2);
			Assert.Equal("Fox_1", host);
			Assert.NotEqual(host, guest);
			// With two players, each peer holds exactly one PlayerLabel: the one over the other
			// player.
			Assert.Single(Lines(s.Do("@1 world")), l => l.StartsWith("PlayerLabel(Clone)"));
			Assert.Single(Lines(s.Do("@2 world")), l => l.StartsWith("PlayerLabel(Clone)"));
			s.Do("@1 frames 30");
			Assert.Matches(@"guitext \[.*\] " + host + "\n", s.Do("@2 screen"));
			Assert.Matches(@"guitext \[.*\] " + guest + "\n", s.Do("@1 screen"));
		}

		[Fact]
		public void HoldingTheMouseWalksToTheGroundPointAndJumpLands()
		{
			using Session s = Hosted();
			float[] start = s.Player(1, 1);
			// Walking toward z = 0 (negative when starting at z > 0) must change z by 2.4 and
			// leave x unchanged, both to one decimal.
			s.Walk(1, 0, start[2] > 0 ? -1 : 1, 2.4f);
			float[] walked = s.Player(1, 1);
			Assert.Equal(2.4f, MathF.Abs(walked[2] - start[2]), 1);
			Assert.Equal(start[0], walked[0], 1);
			s.Walk(1, start[0] > 0 ? -1 : 1, 0, 2.4f);
			Assert.Equal(2.4f, MathF.Abs(s.Player(1, 1)[0] - start[0]), 1);
			s.Do("log", "tap Jump", "frames 10");
			// Ten frames after the tap the pet is 0.2 to 2 units up; sixty frames later it is back
			// at height 0.
			Assert.InRange(s.Player(1, 1)[1], 0.2f, 2f);
			Assert.Contains("sound jump", s.Do("log"));
			s.Do("frames 60");
			Assert.Equal(0, s.Player(1, 1)[1], 2);
			// Jump pressed as the menu button is clicked: one jump, then the pet stays down while the menu is open.
			s.Do("mouse 30 68", "tap Jump", "tap mouse0", "wait 3");
			// A single match counts only lines logged since the last read, so the earlier jump is
			// not included.
			Assert.Single(Regex.Matches(s.Do("log"), "sound jump"));
			Assert.Contains("] Disconnet", s.Do("screen"));
		}

		[Fact]
		public void DashBurnsItsFuelWhileBoostingThenOverheatsAndRefills()
		{
			using Session s = Hosted();
			Assert.Equal(330, Rect(s.Do("wait 2", "screen"), "dash_bar")[2]);
			float[] start = s.Player(1, 1);
			int way = start[2] > 0 ? -1 : 1; // the pet faces the middle: the boost carries it ahead
			s.Walk(1, 0, way, 0.08f);
			s.Do("log", "tap Dash", "wait 1");
			// One second into the dash the bar has shrunk from 330 to between 100 and 300 px.
			Assert.InRange(Rect(s.Do("screen"), "dash_bar")[2], 100, 300);
			Assert.Contains("sound dash_loop", s.Do("log"));
			s.Do("wait 2");
			// Multiplying by way turns the z change into distance ahead: starting at z = 5 with
			// way = -1 and ending at z = -3 gives 8.
			Assert.InRange((s.Player(1, 1)[2] - start[2]) * way, 6, 10);
			// A bar that is not drawn makes Rect return null, which counts as width 0.
			Assert.True((Rect(s.Do("wait 2", "screen"), "dash_bar")?[2] ?? 0) < 10); // overheated: no refill
			Assert.Equal(330, Rect(s.Do("wait 3", "screen"), "dash_bar")[2]);
		}

		[Fact]
		public void FallingIntoTheWaterOrOffTheEdgeRespawnsAFlashingPlayer()
		{
			using Session s = Duel(walk: false);
			// Peer 1's log is appended here on every check, because each read returns only new
			// lines and the sound could otherwise be read and lost between checks.
			string log = "";
			// Walks straight east (1) or west (-1) until the sound plays.
			void WalkUntil(int way, string sound) { s.WalkTo(1, 99 * way, s.Player(1, 1)[2], 0, () => (log += s.Do("@1 log")).Contains(sound)); }
			WalkUntil(1, "fall_water");
			Assert.Contains("sound fall_water", log);
			Assert.Contains("WaterSplash(Clone)", s.Do("@1 world"));
			s.Do("wait 1.5");
			float[][] invulnerable = s.Where(1, "InvuPlayer");
			Assert.Single(invulnerable);
			AtASpawnPoint(s, invulnerable[0]);
			// The other peer hears the splash; on neither does the way back to the spawn point cross a death platform.
			string other = s.Do("@2 log");
			Assert.Contains("sound fall_water", other);
			Assert.DoesNotContain("fall_cliff", other + log + s.Do("@1 log"));
			// Three seconds on, no invulnerable player is left, and the respawn has not added a
			// third player.
			Assert.Equal("", s.Do("@1 wait 3", "@1 world InvuPlayer"));
			Assert.Equal(2, Lines(s.Do("@1 world Player")).Length);
			WalkUntil(-1, "fall_cliff");
			Assert.Contains("sound fall_cliff", log);
			s.Do("wait 1.5");
			AtASpawnPoint(s, s.Where(1, "InvuPlayer")[0]);
		}

		[Theory, InlineData("Green Meadow"), InlineData("Volcano Peak")] // Volcano Peak moves the camera pivot
		public void MinimapPlacesTheOtherPlayerAroundSelfAndFollowsHim(string map)
		{
			using Session s = Hosted(2, map);
			s.Join(2, " - " + map);
			s.Walk(2, s.Player(2, 2)[0] > 0 ? -1 : 1, 0, 2.4f);
			s.Do("@1 frames 10");
			// The first listed player is used as the host itself and the second as the guest.
			float[][] p = s.Where(1, "Player");
			string screen = s.Do("@1 screen");
			float[] self = Rect(screen, "blip_self"), other = Rect(screen, "blip_player");
			Assert.Equal(new float[] { 77, 691 }, self.Take(2)); // the radar's centre
			// 3 px a unit (mapScale), east to the right, north up
			Assert.InRange(other[0] - self[0] - 3 * (p[1][0] - p[0][0]), -3, 3);
			// Screen y grows downward, so a guest further north sits higher and the z term is
			// added: 2 units east and 1 north puts the guest 6 px right of and 3 px above
			// blip_self, with 3 px (one unit) of slack.
			Assert.InRange(other[1] - self[1] + 3 * (p[1][2] - p[0][2]), -3, 3);
		}

		[Fact]
		public void APlayerWhoQuitsGoesToTheLobbyAndIsGoneFromBothWorlds()
		{
			using Session s = Duel(walk: false);
			string guest = s.Name(2);
			s.Do("@2 key Escape", "@2 frames 3", "@2 click \"Quit Game\"", "@2 frames 3", "@2 click \"Yes\"", "@2 wait 2");
			string lobby = s.Do("@2 screen");
			Assert.Contains("] Refresh Game List", lobby);
			// The room falls back to 1 / 4, and the guest's own world has no players left.
			Assert.Contains("] 1 / 4", lobby);
			Assert.Equal("", s.Do("@2 world Player"));
			Assert.Contains("] " + guest + " has left the game.", s.Do("@1 screen"));
			Assert.Single(Lines(s.Do("@1 world Player")));
			Assert.DoesNotContain("PlayerLabel", s.Do("@1 world"));
			// The pattern needs the name to end its line, so the left-the-game message, where more
			// text follows the name, does not match.
			Assert.DoesNotMatch(@"\] " + guest + "\n", s.Do("@1 wait 5", "@1 screen")); // the top chart
		}

		[Fact]
		public void TheDisconnectButtonLeavesTheRoomForTheLobby()
		{
			using Session s = Hosted(2);
			Assert.Contains("] " + Room, s.Lobby(2));
			s.Do("@1 log", "@1 click \"Disconnet\"", "@1 wait 1");
			Assert.Contains("network: disconnected", s.Do("@1 log"));
			Assert.Contains("] Refresh Game List", s.Do("@1 screen"));
			Assert.Equal("", s.Do("@1 world Player"));
			// On refreshing, peer 2 finds the room gone from the list.
			Assert.Contains("] No room found, would you", s.Do("@2 click \"Refresh Game List\"", "@2 wait 1.5", "@2 screen"));
		}

		[Fact]
		public void SmallSceneScriptsShowThroughTheCommands()
		{
			using Session s = Hosted(2);
			string screen = s.Do("screen");
			Assert.Matches(@"guitext \[.*\] 60\.00\n", screen); // ShowFramePerSecond
			Assert.Contains("level_objective a=1.00", screen);
			// FadeEffect: Jump skips the wait: the goal is gone before it would have faded by itself.
			Assert.DoesNotContain("level_objective", s.Do("tap Jump", "frames 130", "screen"));
			Assert.DoesNotContain("LevelObjective", s.Do("world"));
			// TooltipsManager while Tooltips is held; CustomMouseCursor next to the mouse.
			screen = s.Do("mouse 300 200", "down Tooltips", "frames 2", "screen");
			// The tooltips texture covers the whole 800 x 600 screen; the cursor window sits 1 px
			// right of and below the mouse at (300, 200) and is 25 px square.
			Assert.Contains("texture [0,0,800,600] tooltips", screen);
			Assert.Contains("window [301,201,25,25]", screen);
			Assert.DoesNotContain("tooltips", s.Do("up Tooltips", "frames 2", "screen"));
			// The camera pivot turns with Mouse X: 90 degrees a second to the right, the camera swings west.
			float[] player = s.Player(1, 1), camera = s.Where(1, "MainCamera")[0];
			// Before the turn the camera is 14 units south of the player (z − 14); after sixty
			// frames of Mouse X it is 14 units west (x − 14) at the player's z.
			Assert.Equal(player[2] - 14, camera[2], 1);
			s.Do("axis Mouse X 1", "frames 60", "axis Mouse X 0", "frames 1");
			camera = s.Where(1, "MainCamera")[0];
			Assert.Equal(player[0] - 14, camera[0], 1);
			Assert.Equal(player[2], camera[2], 1);
			// Mouse Y pitches it within its limits: held either way, the camera stops there, above the ground.
			float Height(int way) { s.Do("@1 axis Mouse Y " + way, "wait 4"); return s.Where(1, "MainCamera")[0][1]; }
			float high = Height(1), low = Height(-1);
			Assert.True(low > 1 && high > low + 5, low + " " + high);
			// Holding the same way again leaves the height unchanged, so both readings are limits
			// and not points reached on the way.
			Assert.Equal(low, Height(-1), 2);
			Assert.Equal(high, Height(1), 2);
			// CharacterAnimation on another peer follows the player's state: the dash loop plays there and stops.
			s.Do("@1 axis Mouse Y 0");
			s.Join(2);
			s.Do("@2 log", "@1 tap Dash", "wait 1");
			Assert.Contains("sound dash_loop on DashComponent", s.Do("@2 log"));
			Assert.Contains("sound stopped dash_loop on DashComponent", s.Do("wait 3", "@2 log"));
		}

		// ---------------------------------------------------------------- rules under them

		[Fact]
		public void OfTwoJoinsOnTheLastFreeSlotTheServerRefusesOne()
		{
			using Session s = Hosted(5);
			s.Join(2);
			s.Join(3);
			s.Lobby(4);
			Assert.Contains("] 3 / 4", s.Lobby(5));
			s.Do("@4 click \"" + Room + "\"", "@5 click \"" + Room + "\"", "@5 frames 3", "@4 log", "@5 log");
			// Both Join clicks go in one Do call, so the two requests compete for the one place
			// left.
			s.Do("@4 click \"Join Game\"", "@5 click \"Join Game\"", "@5 wait 3");
			string logs = s.Do("@4 log") + s.Do("@5 log");
			// Exactly one connects; the server refuses the other, and the host ends with four
			// players.
			Assert.Single(Regex.Matches(logs, "network: connected to server"));
			Assert.Contains("network: failed to connect (TooManyConnectedPlayers)", logs);
			Assert.Equal(4, Lines(s.Do("@1 world Player")).Length);
		}

		[Fact]
		public void ALateJoinerSeesThePlayersAlreadyThereWhereTheyStand()
		{
			using Session s = Hosted(3);
			s.Join(2);
			float[] before = s.Player(2, 2);
			s.Walk(2, 0, before[2] > 0 ? -1 : 1, 2.4f);
			s.Do("@1 frames 10");
			float[][] host = s.Where(1, "Player");
			// The walk must first show on the host, so the late joiner is compared with positions
			// the host already agrees on.
			Assert.Equal(2.4f, MathF.Abs(host[1][2] - before[2]), 1); // the walk shows on the host
			s.Join(3);
			float[][] late = s.Where(3, "Player");
			Assert.Equal(3, late.Length);
			for (int i = 0; i < 2; i++)
				for (int j = 0; j < 3; j++) Assert.Equal(host[i][j], late[i][j], 1);
			Assert.Equal(2, Lines(s.Do("@3 world")).Count(l => l.StartsWith("PlayerLabel(Clone)")));
		}

		[Fact]
		public void APlayerWhoLeftIsNotRecreatedForALateJoiner()
		{
			using Session s = Hosted(3);
			s.Join(2);
			s.Do("@2 key Escape", "@2 frames 3", "@2 click \"Quit Game\"", "@2 frames 3", "@2 click \"Yes\"", "@2 wait 2");
			s.Join(3);
			string[] players = Lines(s.Do("@3 world Player"));
			Assert.Equal(2, players.Length);
			// Players are compared in order by the text before " [", e.g. "player AllocatedID: 1"
			// from "player AllocatedID: 1 [Player]".
			Assert.Equal(Lines(s.Do("@1 world Player")).Select(l => l.Split(" [")[0]), players.Select(l => l.Split(" [")[0]));
			Assert.Single(Lines(s.Do("@3 world")), l => l.StartsWith("PlayerLabel(Clone)"));
		}

		[Fact]
		public void JoiningARoomWhoseHostLeftFailsAndStaysInTheLobby()
		{
			using Session s = Hosted(2);
			Assert.Contains("] " + Room, s.Lobby(2));
			s.Do("@1 click \"Disconnet\"", "@1 frames 3");
			// Peer 2's lobby still lists the room from before the host left, so the join goes to a
			// server that is gone.
			s.Do("@2 log", "@2 click \"" + Room + "\"", "@2 frames 3", "@2 click \"Join Game\"", "@2 wait 1");
			Assert.Contains("network: failed to connect (ConnectionFailed)", s.Do("@2 log"));
			string lobby = s.Do("@2 screen");
			Assert.Contains("] Join Game", lobby);
			Assert.Contains("] The selected game has already ended or closed.", lobby);
			Assert.Equal("", s.Do("@2 world Player"));
		}
	}
}
