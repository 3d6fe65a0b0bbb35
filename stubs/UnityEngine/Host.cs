// Stand-in for the Unity player loop: the host program's handle on the engine (frames, scenes, prefabs, log).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
	public static partial class Host
	{
		static List<string> log = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLevel;
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// True while a scene builder runs and while its objects get Awake.
		public static bool InSceneLoad { get; private set; }

		public static void Log(string line) { log.Add(line); }
		public static List<string> TakeLog() { List<string> lines = log; log = new List<string>(); return lines; }

		/// Every live instance of T in the scene (not destroyed, not an asset), in creation order.
		public static List<T> All<T>() where T : Object
		{
			if (typeof(T) == typeof(GameObject)) return Engine.Live().Cast<T>().ToList();
			return Engine.Live().SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// Objects made inside build are assets: never updated, not in the scene; roots are prefabs by name.
		public static void Assets(Action build)
		{
			Engine.definingAssets = true;
			try { build(); }
			finally { Engine.definingAssets = false; }
		}
		public static void AddPrefab(GameObject prefab) { Engine.prefabs[prefab.name] = prefab; }
		public static GameObject Prefab(string name) { return Engine.prefabs.TryGetValue(name, out GameObject p) ? p : null; }

		public static Type FindType(string name)
		{
			foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly).Assemblies)
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		static void LoadPending()
		{
			string name = pendingLevel;
			pendingLevel = null;
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in Engine.Live()) if (!g.transform.root.gameObject.keep) Engine.Destroy(g);
			InSceneLoad = true;
			Engine.deferAwake++;
			try { build(); }
			finally { Engine.deferAwake--; }
			Application.loadedLevelName = name;
			List<Component> comps = Engine.pendingAwake;
			Engine.pendingAwake = new List<Component>();
			Engine.Awake(comps);
			InSceneLoad = false;
		}

		static void Each(string message, Func<MonoBehaviour, bool> which)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
			{
				if (b.destroyed || !b.owner.activeInHierarchy || !which(b)) continue;
				string key = b.GetType().FullName + ":" + message;
				if (!messages.TryGetValue(key, out MethodInfo m))
					messages[key] = m = Engine.Methods(b.GetType(), message).FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m != null) Engine.Call(b, message, null);
			}
		}

		static partial void BeginInputFrame();
		static partial void StepPhysics();
		static partial void StepNetwork();
		static partial void StepMouseOver();
		static partial void BeginGUI();
		static partial void EndGUI();
		static partial void EndInputFrame();
		static partial void StepPage();

		/// Start for enabled behaviours that have not started yet (also those that Start itself creates).
		static void StartNew()
		{
			for (int round = 0; round < 10; round++)
			{
				List<MonoBehaviour> starting = All<MonoBehaviour>().Where(b => !b.started && b.enabled && b.owner.activeInHierarchy).ToList();
				if (starting.Count == 0) break;
				foreach (MonoBehaviour b in starting) { b.started = true; if (!b.destroyed) Engine.Call(b, "Start", null); }
			}
		}

		/// One frame of the player loop.
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Engine.deltaTime;
			Time.realtimeSinceStartup += Engine.deltaTime;
			if (pendingLevel != null) LoadPending();
			StepPage();
			StartNew();
			BeginInputFrame();
			Each("Update", b => b.enabled && b.started);
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				foreach (Coroutine c in b.coroutines.ToList())
				{
					if (!c.done && c.frame < Time.frameCount && c.waitUntil <= Time.time && !b.destroyed) Engine.Step(c);
					if (c.done) b.coroutines.Remove(c);
				}
			Each("LateUpdate", b => b.enabled && b.started);
			StartNew();
			StepPhysics();
			StepNetwork();
			StepMouseOver();
			BeginGUI();
			// OnGUI runs once a frame in this stub. Unity calls OnGUI several times a frame, once
			// for each GUI event, such as layout, repaint and input.
			Each("OnGUI", b => b.enabled && b.started);
			EndGUI();
			List<KeyValuePair<float, Object>> due = Engine.destroyQueue.Where(d => d.Key <= Time.time).ToList();
			Engine.destroyQueue.RemoveAll(due.Contains);
			foreach (KeyValuePair<float, Object> d in due) Engine.Destroy(d.Value);
			EndInputFrame();
		}

		/// Quitting: OnApplicationQuit to every object.
		public static void Quit()
		{
			foreach (GameObject g in Engine.Live()) g.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.Save();
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// In this stub, no script runs. Only an initAPI call or a login listener in the text is
		/// noted, and the page answers it on a later frame. Unity's web player runs the script in
		/// the page.
		/// </summary>
		public static void ExternalEval(string script) { BrowserPage.Eval(script); }
	}

	/// No rendering: a quality level set is recorded in the host's log.
	public static class QualitySettings
	{
		/// <summary>
		/// In this stub, setting a quality level only writes the index to the log. Unity switches
		/// to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index) { Host.Log("quality level " + index); }
	}
}
