// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, ScriptableObject, GUIContent, Event): records what is drawn, in screen coordinates; no rendering.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Each pass records drawn controls as clipped screen-space elements between BeginPass and
	/// EndPass, and the host's queued click and typed text go to the first control that takes them.
	/// Nothing is rendered, and styles only set sizes, spacing and window padding.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = new Color(0, 0, 0, 1);
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public RectOffset margin = new RectOffset(), padding = new RectOffset();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			hover = new GUIStyleState { textColor = other.hover.textColor, background = other.hover.background };
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
		}
	}

	public class GUISettings { public Color cursorColor, selectionColor; }

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Unlike Unity's CreateInstance, this needs a public parameterless constructor through the
		/// new() constraint, and it only constructs the object; Awake and OnEnable are not run.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUISettings settings = new GUISettings();
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		/// The style of that name, made on first use (same object later).
		public GUIStyle GetStyle(string styleName)
		{
			// An unknown name is stored here as a new blank style, while Unity's GetStyle only
			// returns styles the skin defines.
			if (styles.TryGetValue(styleName, out GUIStyle s)) return s;
			s = styles[styleName] = new GUIStyle { name = styleName };
			if (styleName.Equals("window", StringComparison.OrdinalIgnoreCase)) s.padding = new RectOffset(8, 8, 20, 8);
			return s;
		}
		public GUIStyle label { get { return GetStyle("label"); } }
		public GUIStyle button { get { return GetStyle("button"); } }
		public GUIStyle box { get { return GetStyle("box"); } }
		public GUIStyle window { get { return GetStyle("window"); } }
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) : this(text, tooltip) { this.image = image; }
	}

	public sealed class GUILayoutOption { }

	public class Event
	{
		public static Event current { get; } = new Event();
		/// The mouse in the coordinates of the current group or window.
		public Vector2 mousePosition { get { return new Vector2(Host.mouseX - GUI.frame.ox, Host.mouseY - GUI.frame.oy); } }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal class Element { public string kind, text; public float x, y, w, h, alpha = -1; }
		/// Origin of the current coordinates and clip rect, in screen pixels.
		internal struct Frame { public float ox, oy, x0, y0, x1, y1; }

		internal static List<Element> record = new List<Element>(), last = new List<Element>();
		internal static Frame frame;
		static readonly Stack<Frame> frames = new Stack<Frame>();
		internal static bool clicking;
		internal static float clickX, clickY;
		internal static string typed;
		static string nextName, focusName;
		static int focusIndex = -1, fieldIndex;
		static bool hadFocus, sawFocus;
		static GUISkin defaultSkin, currentSkin;

		public static GUISkin skin { get { return currentSkin ?? (defaultSkin = defaultSkin ?? ScriptableObject.CreateInstance<GUISkin>()); } set { currentSkin = value; } }
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// Only stored: nothing here orders recording by depth, whereas Unity uses depth to decide
		/// which MonoBehaviour's GUI draws on top.
		/// </summary>
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";

		internal static void BeginPass()
		{
			record = new List<Element>();
			ResetState();
			currentSkin = null;
			tooltip = "";
			fieldIndex = 0;
			sawFocus = false;
			GUILayout.Reset();
		}

		internal static void ResetState()
		{
			frames.Clear();
			frame = new Frame { x1 = Screen.width, y1 = Screen.height };
			color = Color.white;
		}

		internal static void EndPass()
		{
			last = record;
			clicking = false;
			typed = null;
			hadFocus = sawFocus;
		}

		/// Records an element at r (current coordinates), clipped; null when nothing of it shows.
		internal static Element Add(string kind, Rect r, string text)
		{
			float x0 = Math.Max(frame.x0, frame.ox + r.x), y0 = Math.Max(frame.y0, frame.oy + r.y);
			float x1 = Math.Min(frame.x1, frame.ox + r.x + r.width), y1 = Math.Min(frame.y1, frame.oy + r.y + r.height);
			if (x1 <= x0 || y1 <= y0) return null;
			Element e = new Element { kind = kind, text = text ?? "", x = x0, y = y0, w = x1 - x0, h = y1 - y0, alpha = color.a < 0.995f ? color.a : -1 };
			record.Add(e);
			return e;
		}

		static bool Over(Element e, float px, float py) { return e != null && px >= e.x && px < e.x + e.w && py >= e.y && py < e.y + e.h; }

		/// The pending click goes to the first control that contains it.
		internal static bool Hit(Element e)
		{
			if (!clicking || !Over(e, clickX, clickY)) return false;
			clicking = false;
			return true;
		}

		internal static Element Tip(Element e, string tip)
		{
			if (!string.IsNullOrEmpty(tip) && Over(e, Host.mouseX, Host.mouseY)) tooltip = tip;
			return e;
		}

		/// openY leaves y unclipped, for a GUILayout scroll view that clips once its content height is known.
		internal static void Push(Rect r, float scrollX, float scrollY, bool openY = false)
		{
			frames.Push(frame);
			float x = frame.ox + r.x, y = frame.oy + r.y;
			frame = new Frame { ox = x - scrollX, oy = y - scrollY, x0 = Math.Max(frame.x0, x), y0 = openY ? float.MinValue : Math.Max(frame.y0, y), x1 = Math.Min(frame.x1, x + r.width), y1 = openY ? float.MaxValue : Math.Min(frame.y1, y + r.height) };
		}

		/// Scrolls the elements recorded since index first up by dy and clips them to y0..y1.
		internal static void Scroll(int first, float dy, float y0, float y1)
		{
			for (int i = record.Count - 1; i >= first; i--)
			{
				Element e = record[i];
				float top = Math.Max(y0, e.y - dy), bottom = Math.Min(y1, e.y - dy + e.h);
				if (bottom <= top) record.RemoveAt(i); else { e.y = top; e.h = bottom - top; }
			}
		}

		public static void BeginGroup(Rect position) { Push(position, 0, 0); }
		/// <summary>
		/// An unbalanced EndGroup is silently ignored here, while Unity reports an error for it.
		/// </summary>
		public static void EndGroup() { if (frames.Count > 0) frame = frames.Pop(); }

		/// The scroll position comes back clamped to the content, as Unity does.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			// No scrollbars are recorded or clickable here, though Unity draws them when the view
			// rect is larger than the position.
			scrollPosition = new Vector2(Math.Max(0, Math.Min(scrollPosition.x, viewRect.width - position.width)), Math.Max(0, Math.Min(scrollPosition.y, viewRect.height - position.height)));
			Push(position, scrollPosition.x + viewRect.x, scrollPosition.y + viewRect.y);
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }

		public static void Label(Rect position, string text) { Add("label", position, text); }
		/// <summary>
		/// The style argument is ignored, here and in the Button overloads below.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { if (image != null) Add("texture", position, image.name); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Hit(Add("button", position, text)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Hit(Tip(Add("button", position, content.text), content.tooltip)); }

		/// Cells laid out as Unity does (spacing from the style's margins); the selected one is marked " *".
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style)
		{
			int rows = (images.Length + xCount - 1) / xCount;
			float hs = Math.Max(style.margin.left, style.margin.right), vs = Math.Max(style.margin.top, style.margin.bottom);
			float w = (position.width - (xCount - 1) * hs) / xCount, h = style.fixedHeight > 0 ? style.fixedHeight : (position.height - (rows - 1) * vs) / rows;
			int result = selected;
			for (int i = 0; i < images.Length; i++)
			{
				string text = (images[i] != null ? images[i].name : "") + (i == selected ? " *" : "");
				if (Hit(Add("cell", new Rect(position.x + i % xCount * (w + hs), position.y + i / xCount * (h + vs), w, h), text))) result = i;
			}
			return result;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focusName = name; }

		/// Typed text goes to the focused field (by name, or the one clicked); with none focused last pass, to the first field.
		public static string TextField(Rect position, string text, int maxLength)
		{
			string name = nextName;
			int index = fieldIndex++;
			nextName = null;
			text = text ?? "";
			Element e = Add("field", position, text);
			if (Hit(e)) { focusName = name; focusIndex = index; }
			bool focused = name != null ? name == focusName : focusName == null && index == focusIndex;
			sawFocus |= focused;
			if (typed != null && (focused || !hadFocus))
			{
				text += typed.Replace("\r", "").Replace("\n", "");
				if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
				typed = null;
			}
			if (e != null) e.text = text;
			return text;
		}

		/// <summary>
		/// The window function runs at once, inside this call, while Unity calls window functions
		/// after the surrounding OnGUI code. The rect comes back unchanged.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, text, style, false); }

		/// A window's rect is in screen coordinates; its content is relative to its corner, GUILayout inside its padding.
		internal static Rect DoWindow(int id, Rect r, WindowFunction func, string text, GUIStyle style, bool layout)
		{
			Frame outer = frame;
			frame = new Frame { x1 = Screen.width, y1 = Screen.height };
			Element e = Add("window", r, text);
			RectOffset pad = (style ?? skin.window).padding;
			Push(new Rect(r.x, r.y, r.width, layout ? 100000 : r.height), 0, 0);
			GUILayout.BeginRoot(pad.left, pad.top, r.width - pad.left - pad.right, r.height - pad.bottom);
			func(id);
			float used = GUILayout.EndRoot();
			frames.Pop();
			frame = outer;
			if (layout) r.height = Math.Max(r.height, pad.top + used + pad.bottom);
			if (e != null) e.h = Math.Min(r.y + r.height, Screen.height) - e.y;
			return r;
		}

		/// <summary>
		/// Both do nothing here, whereas Unity moves the window to the front or lets it be dragged
		/// with the mouse.
		/// </summary>
		public static void BringWindowToFront(int windowID) { }
		public static void DragWindow() { }
	}

	/// Laid out plainly: vertical stacking, horizontal groups side by side, an item is fixedHeight or fontSize + 8 high.
	public static class GUILayout
	{
		class Group { public bool horizontal; public float x, y, width, bottom, length, thickness, scrollY; public int first; public Rect scrollView; }
		static Group group;
		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void Reset() { groups.Clear(); group = new Group { width = Screen.width, bottom = Screen.height }; }
		internal static void BeginRoot(float x, float y, float width, float bottom) { groups.Push(group); group = new Group { x = x, y = y, width = width, bottom = bottom }; }
		internal static float EndRoot() { float used = group.length; group = groups.Pop(); return used; }

		static Rect Place(float w, float h)
		{
			Rect r = group.horizontal ? new Rect(group.x + group.length, group.y, w, h) : new Rect(group.x, group.y + group.length, w, h);
			group.length += group.horizontal ? w : h;
			group.thickness = Math.Max(group.thickness, group.horizontal ? h : w);
			return r;
		}

		static Rect Item(GUIStyle s, string text, Texture image)
		{
			float size = s.fontSize > 0 ? s.fontSize : 12;
			bool pic = string.IsNullOrEmpty(text) && image != null;
			float w = s.fixedWidth > 0 ? s.fixedWidth : pic ? image.width : !group.horizontal ? group.width : (text ?? "").Length * size * 0.6f + 8;
			return Place(w, s.fixedHeight > 0 ? s.fixedHeight : pic ? image.height : size + 8);
		}

		static void Begin(bool horizontal)
		{
			Group g = new Group { horizontal = horizontal, x = group.horizontal ? group.x + group.length : group.x, y = group.horizontal ? group.y : group.y + group.length, width = group.horizontal ? group.width - group.length : group.width, bottom = group.bottom };
			groups.Push(group);
			group = g;
		}
		static void End()
		{
			Group g = group;
			group = groups.Pop();
			if (g.horizontal) Place(g.length, g.thickness); else Place(g.width, g.length);
		}

		/// <summary>
		/// The options are ignored in every GUILayout call, so GUILayout.Width and similar have no
		/// effect here, unlike Unity.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false); }
		public static void EndVertical() { End(); }

		/// Fills the rest of the enclosing window. The offset is clamped to the content when the view ends
		/// (its elements are moved then, so a click or tooltip inside sees them unscrolled); it comes back unclamped.
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			float top = group.horizontal ? group.y : group.y + group.length;
			Rect r = Place(group.horizontal ? group.width - group.length : group.width, Math.Max(20, group.bottom - top));
			GUI.Push(r, 0, 0, true);
			groups.Push(group);
			group = new Group { width = r.width, bottom = float.MaxValue, scrollView = r, scrollY = Math.Max(0, scrollPosition.y), first = GUI.record.Count };
			return new Vector2(0, group.scrollY);
		}
		public static void EndScrollView()
		{
			Group g = group;
			group = groups.Pop();
			GUI.EndGroup();
			float y = GUI.frame.oy + g.scrollView.y;
			GUI.Scroll(g.first, Math.Min(g.scrollY, Math.Max(0, g.length - g.scrollView.height)), Math.Max(GUI.frame.y0, y), Math.Min(GUI.frame.y1, y + g.scrollView.height));
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Hit(GUI.Add("button", Item(GUI.skin.button, text, null), text)); }
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, GUI.skin.label); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("label", Item(style, text, null), text); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("texture", Item(style, null, image), image != null ? image.name : ""); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			bool pic = string.IsNullOrEmpty(content.text) && content.image != null;
			GUI.Tip(GUI.Add(pic ? "texture" : "label", Item(style, content.text, content.image), pic ? content.image.name : content.text), content.tooltip);
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, text, GUI.skin.window, true); }
	}

	public static partial class Host
	{
		static partial void BeginGUI() { GUI.BeginPass(); }
		static partial void EndGUI() { RecordElements(); GUI.EndPass(); }

		/// The last recorded GUI pass, one element a line in draw order: `kind [x,y,w,h] text`.
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GUI.Element e in GUI.last)
			{
				sb.Append(e.kind).Append(" [").Append((int)Math.Round(e.x)).Append(',').Append((int)Math.Round(e.y)).Append(',').Append((int)Math.Round(e.w)).Append(',').Append((int)Math.Round(e.h)).Append(']');
				if (e.text.Length > 0) sb.Append(' ').Append(e.text.Replace("\r", "").Replace("\n", "\\n"));
				if (e.alpha >= 0) sb.Append(" a=").Append(e.alpha.ToString("0.00", CultureInfo.InvariantCulture));
				sb.Append('\n');
			}
			return sb.ToString();
		}

		/// Clicks the centre of the first element drawn last pass whose text equals (else starts with) text.
		public static bool ClickLabel(string text)
		{
			GUI.Element e = GUI.last.Find(x => x.text == text) ?? GUI.last.Find(x => x.text.StartsWith(text, StringComparison.Ordinal));
			if (e == null) return false;
			Click(e.x + e.w / 2, e.y + e.h / 2);
			return true;
		}
	}
}
