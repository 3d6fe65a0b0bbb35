using System;

namespace Play
{
	/// The start: `play [--players N] [--prefs DIR]`, then one command a line on standard input.
	public static class Program
	{
		public static int Main(string[] args)
		{
			int players = 1;
			string prefs = "profiles";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--players") players = int.Parse(args[++i]);
				else if (args[i] == "--prefs") prefs = args[++i];
			}
			using (Run run = new Run(players, prefs))
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string output = run.Execute(line);
					if (output.Length > 0) Console.WriteLine(output);
					if (run.Quit) break;
				}
			}
			return 0;
		}
	}
}
