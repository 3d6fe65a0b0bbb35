using System;
using System.IO;
using Play;

namespace Game.Tests
{
	/// A run of the start program with its own profile folder, driven by play's commands.
	public sealed class Session : IDisposable
	{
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
	}
}
