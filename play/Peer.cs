/*
 * Runs one player's copy of the game and drives it with text commands. Run calls Create by
 * reflection inside this copy's own load context. Create points the prefs at the player's file,
 * joins the shared wire, registers the scenes and loads Boot, then returns Execute. Execute maps
 * each command onto Host input or queries, and afterFrame carries each tap's release to the next
 * frame command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Play
{
	/// One player's copy of the game, inside its own load context: builds the scenes, boots, runs commands.
	public static class Peer
	{
		static List<Action> afterFrame = new List<Action>();

		public static Func<string, string> Create(string wireKey, int index, string prefsFile)
		{
			Host.SetPrefsFile(prefsFile);
			Host.JoinWire(wireKey);
			Scenes.Register();
			Application.LoadLevel("Boot");
			return Execute;
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// Presses now, releases after the next frame.
		static void Tap(Action<bool> press) { press(true); afterFrame.Add(() => press(false)); }

		static string Execute(string line)
		{
			string[] w = line.Split(' ');
			string rest = line.Length > w[0].Length ? line.Substring(w[0].Length + 1) : "";
			switch (w[0])
			{
				case "frame":
					Host.Frame();
					// The list is swapped out before it runs, so a tap queued by one of these
					// actions waits for the following frame.
					List<Action> due = afterFrame;
					afterFrame = new List<Action>();
					foreach (Action a in due) a();
					return "";
				case "screen": return Host.Screen();
				case "world": return World(rest);
				case "log": return string.Join("\n", Host.TakeLog());
				case "click":
					if (rest.StartsWith("\"")) return Host.ClickLabel(rest.Trim('"')) ? "" : "no label " + rest;
					Host.Click(Number(w[1]), Number(w[2]));
					return "";
				case "rclick": Tap(down => Host.SetMouseButton(1, down)); return "";
				case "mouse": Host.MouseMove(Number(w[1]), Number(w[2])); return "";
				case "down": Press(rest, true); return "";
				case "up": Press(rest, false); return "";
				case "tap": Tap(down => Press(rest, down)); return "";
				case "key": Tap(down => Host.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), rest), down)); return "";
				// The axis name may contain spaces. It is everything up to the last space, and the
				// last word is the value.
				case "axis": Host.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(w[w.Length - 1])); return "";
				case "type": Host.TypeText(rest); return "";
				case "kongregate-login": Host.KongregateLogin(rest); return "";
				case "quit": Host.Quit(); return "";
				default: return "unknown command: " + w[0];
			}
		}

		/// A button by name; mouse0 to mouse2 are the mouse buttons.
		static void Press(string button, bool down)
		{
			// "mouse1" gives button[5] - '0' = 1. Any other name, including "mouse10", goes to
			// SetButton.
			if (button.StartsWith("mouse") && button.Length == 6) Host.SetMouseButton(button[5] - '0', down);
			else Host.SetButton(button, down);
		}

		static string World(string tag)
		{
			StringBuilder s = new StringBuilder();
			foreach (GameObject g in Host.All<GameObject>())
			{
				// An empty tag lists active root objects. A tag lists active objects with that tag
				// at any depth.
				if (!g.activeInHierarchy || (tag.Length > 0 ? g.tag != tag : g.transform.parent != null)) continue;
				Vector3 p = g.transform.position;
				s.AppendLine(g.name + " [" + g.tag + "] (" + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.00", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.00", CultureInfo.InvariantCulture) + ")");
			}
			return s.ToString().TrimEnd();
		}
	}
}
