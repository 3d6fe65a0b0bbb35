/*
 * Runs several copies of the game in one process and routes a script of command lines to them. The
 * constructor loads Play.dll again in a collectible load context per player and keeps each copy's
 * command function from Peer.Create. Execute picks a peer by its @ prefix, or steps every peer for
 * wait and frames. Dispose quits the peers and unloads the contexts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;

namespace Play
{
	/// One run: N peers, each its own copy of engine, game and scenes in its own load context, on one wire.
	public class Run : IDisposable
	{
		static int runs;
		readonly List<Func<string, string>> peers = new List<Func<string, string>>();
		readonly List<AssemblyLoadContext> contexts = new List<AssemblyLoadContext>();
		readonly string wireKey;
		int current = 1;
		public bool Quit;

		public Run(int players, string prefsFolder)
		{
			wireKey = "play-wire-" + System.Threading.Interlocked.Increment(ref runs) + "-" + Guid.NewGuid();
			// AppDomain data is process-wide and seen by every load context, so this key names a
			// dictionary that all peers of the run share. The counter and the GUID keep two runs
			// apart.
			AppDomain.CurrentDomain.SetData(wireKey, new Dictionary<string, object>());
			string dir = Path.GetDirectoryName(typeof(Run).Assembly.Location);
			for (int k = 1; k <= players; k++)
			{
				PeerContext context = new PeerContext(dir);
				contexts.Add(context);
				Type peer = context.LoadFromAssemblyPath(Path.Combine(dir, "Play.dll")).GetType("Play.Peer");
				string prefs = Path.Combine(prefsFolder, "player" + k + ".prefs");
				// The call goes through reflection because each context has its own Peer type,
				// distinct from the one this code was compiled against.
				peers.Add((Func<string, string>)peer.GetMethod("Create").Invoke(null, new object[] { wireKey, k, prefs }));
			}
		}

		/// Runs one command line; `@K` in front addresses peer K (and stays addressed).
		public string Execute(string line)
		{
			line = line.Trim();
			if (line.StartsWith("@"))
			{
				int space = line.IndexOf(' ');
				// "@2 click 3 4" selects peer 2 and runs "click 3 4". "@3" alone only switches
				// peers.
				current = int.Parse(space < 0 ? line.Substring(1) : line.Substring(1, space - 1));
				line = space < 0 ? "" : line.Substring(space + 1).Trim();
			}
			if (line.Length == 0 || line.StartsWith("#")) return "";
			string[] words = line.Split(' ', 2);
			switch (words[0])
			{
				// Each second becomes 60 frames, so "wait 1.5" steps 90 frames.
				case "wait": return Step((int)System.Math.Round(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * 60));
				case "frames": return Step(int.Parse(words[1]));
				case "quit":
					foreach (Func<string, string> p in peers) p("quit");
					Quit = true;
					return "";
				default:
					if (current < 1 || current > peers.Count) return "no peer " + current;
					return peers[current - 1](line);
			}
		}

		string Step(int frames)
		{
			StringBuilder errors = new StringBuilder();
			for (int f = 0; f < frames; f++)
				foreach (Func<string, string> p in peers) errors.Append(p("frame"));
			return errors.ToString().TrimEnd();
		}

		public void Dispose()
		{
			if (!Quit) Execute("quit");
			peers.Clear();
			foreach (AssemblyLoadContext c in contexts) c.Unload();
			AppDomain.CurrentDomain.SetData(wireKey, null);
		}

		class PeerContext : AssemblyLoadContext
		{
			readonly string dir;
			public PeerContext(string dir) : base(true) { this.dir = dir; }
			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(dir, name.Name + ".dll");
				// Only these three assemblies load per peer, so each copy gets its own statics.
				// Any other name returns null, which falls back to the default context shared by
				// all peers.
				return name.Name == "Play" || name.Name == "Game" || name.Name == "UnityEngine" ? LoadFromAssemblyPath(path) : null;
			}
		}
	}
}
