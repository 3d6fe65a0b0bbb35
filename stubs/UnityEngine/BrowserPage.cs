// Stand-in for the web page around the player (Application.ExternalEval): answers the Kongregate calls as that
// site does for a visitor who is not signed in (guest, user id 0); a sign-in comes only from the host.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class BrowserPage
	{
		static List<string[]> pending = new List<string[]>();
		static List<string[]> loginListeners = new List<string[]>();

		/// Reads the page calls the game makes: loading the API and listening for a sign-in.
		internal static void Eval(string script)
		{
			Match init = Regex.Match(script, @"initAPI\('([^']*)',\s*'([^']*)'\)");
			if (init.Success) pending.Add(new[] { init.Groups[1].Value, init.Groups[2].Value, "0|Guest|" });
			Match login = Regex.Match(script, @"addEventListener\('login'.*SendMessage\('([^']*)',\s*'([^']*)'", RegexOptions.Singleline);
			if (login.Success) loginListeners.Add(new[] { login.Groups[1].Value, login.Groups[2].Value });
		}

		internal static void SignIn(string userName)
		{
			foreach (string[] l in loginListeners) pending.Add(new[] { l[0], l[1], "1|" + userName + "|token" });
		}

		/// The page answers on the next frame, by SendMessage to the named object.
		internal static void Deliver()
		{
			List<string[]> due = pending;
			pending = new List<string[]>();
			foreach (string[] call in due)
			{
				Host.Log("page: " + call[1] + "(" + call[2] + ")");
				GameObject.Find(call[0])?.SendMessage(call[1], call[2], SendMessageOptions.RequireReceiver);
			}
		}
	}

	public static partial class Host
	{
		static partial void StepPage() { BrowserPage.Deliver(); }

		/// The visitor signs in on the page (the host's kongregate-login command).
		public static void KongregateLogin(string userName) { BrowserPage.SignIn(userName); }
	}
}
