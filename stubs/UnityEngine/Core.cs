// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed, isAsset;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Engine.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return Engine.Live().Where(g => g.activeInHierarchy).ToArray();
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.tag == t; }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }

		public NetworkView networkView { get { return owner.networkView; } }
		public AudioSource audio { get { return owner.audio; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public GUIText guiText { get { return owner.guiText; } }
		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		/// Turning a live behaviour off sends it OnDisable, turning it on sends OnEnable.
		public bool enabled
		{
			get { return m_Enabled; }
			// This stub sends OnEnable or OnDisable whenever the flag changes, even on an inactive
			// GameObject, unlike Unity, which sends them only while the object is active in the
			// hierarchy.
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!destroyed && owner != null && !owner.isAsset && this is MonoBehaviour) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal float waitUntil;
		internal int frame = Time.frameCount;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.stack.Push(routine);
			coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			Coroutine c = new Coroutine { methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName)) c.done = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Log("error: " + message); }
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is always 1/60 times timeScale in this stub, unlike Unity, where it is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.deltaTime * timeScale; } }
		public static float time;
		public static float realtimeSinceStartup;
		public static int frameCount;
		public static float timeScale = 1f;
	}

	/// The engine's frame loop and bookkeeping.
	internal static class Engine
	{
		internal const float deltaTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static List<Component> pendingAwake = new List<Component>();
		internal static int deferAwake;
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool definingAssets;
		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

		internal static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (!methodCache.TryGetValue(key, out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !list.Any(b => b.GetBaseDefinition() == m.GetBaseDefinition() && b.GetParameters().Length == m.GetParameters().Length)));
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		/// The method that takes the given argument: one parameter of a fitting type, else none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo[] ms = Methods(type, name);
			return ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
				?? ms.FirstOrDefault(m => m.GetParameters().Length == 1);
		}

		/// Calls the method on the component: an IEnumerator result runs as its coroutine.
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value != null || !ps[0].ParameterType.IsValueType ? value : Activator.CreateInstance(ps[0].ParameterType) };
			object result;
			try { result = m.Invoke(m.IsStatic ? null : c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException, c, name); return true; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		internal static void Report(Exception e, Object where, string what)
		{
			Host.Log("exception: " + e.GetType().Name + ": " + e.Message + " in " + (where == null ? "" : where.GetType().Name + ".") + what + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		/// Runs the coroutine up to its next yield.
		internal static void Step(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, null, "coroutine"); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine other) c.stack.Push(WaitFor(other));
				return;
			}
			c.done = true;
		}

		static IEnumerator WaitFor(Coroutine other) { while (!other.done) yield return null; }

		internal static void Awake(List<Component> comps)
		{
			foreach (Component c in comps) if (!c.destroyed && c.owner.activeInHierarchy) Call(c, "Awake", null);
			foreach (Component c in comps) if (!c.destroyed && c.owner.activeInHierarchy) Call(c, "Main", null);
		}

		internal static void Added(Component c)
		{
			if (c.owner.isAsset) return;
			if (deferAwake > 0) pendingAwake.Add(c);
			else Awake(new List<Component> { c });
		}

		/// Deep clone of the object's tree, references inside the tree remapped to the clones.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> sources = new List<GameObject>();
			Collect(root.transform, sources);
			deferAwake++;
			foreach (GameObject s in sources)
			{
				GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelf = s.activeSelf };
				map[s] = g;
				map[s.transform] = g.transform;
				foreach (Component sc in s.components.Where(x => !(x is Transform) && !x.destroyed))
					map[sc] = g.AddComponent(sc.GetType());
			}
			foreach (GameObject s in sources)
			{
				GameObject g = (GameObject)map[s];
				g.transform.parentTransform = s == root ? null : (Transform)map[s.transform.parent];
				if (s != root) g.transform.parentTransform.children.Add(g.transform);
				g.transform.localPosition = s.transform.localPosition;
				g.transform.localRotation = s.transform.localRotation;
				g.transform.localScale = s == root ? s.transform.lossyScale : s.transform.localScale;
				foreach (Component sc in s.components.Where(x => !(x is Transform) && !x.destroyed))
					CopyFields(sc, map[sc], map);
			}
			GameObject clone = (GameObject)map[root];
			clone.name = root.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			else clone.transform.position = root.transform.position;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			else clone.transform.rotation = root.transform.rotation;
			deferAwake--;
			if (deferAwake == 0)
			{
				List<Component> comps = sources.SelectMany(s => ((GameObject)map[s]).components).ToList();
				pendingAwake.RemoveAll(comps.Contains);
				Awake(comps);
			}
			return (Object)map[original];
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children) if (!child.destroyed) Collect(child, into);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Every instance field not marked NonSerialized is copied, private ones included,
			// unlike Unity's Instantiate, which copies only public fields and those marked
			// SerializeField.
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && CloneValue(f.GetValue(from), map, out object v)) f.SetValue(to, v);
		}

		/// Copies a serialized value as Unity does: plain data by value, references into the tree remapped.
		static bool CloneValue(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return true;
			if (value is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			Type type = value.GetType();
			if (type.IsValueType) return true;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (CloneValue(a.GetValue(i), map, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) { CloneValue(item, map, out object e); list.Add(e); }
				result = list;
				return true;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
			{
				if (map.TryGetValue(value, out object done)) { result = done; return true; }
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Destroying a Transform does nothing in this stub and reports no error, unlike Unity,
		/// which refuses it with an error.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour mb && mb.enabled) Call(c, "OnDisable", null);
					c.destroyed = true;
				}
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour mb && mb.enabled) Call(c, "OnDisable", null);
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else if (!(obj is Transform)) obj.destroyed = true;
		}
	}
}
