// Stand-in for the Unity engine's textures, fonts and GUI elements (Texture, Texture2D, Font, GUITexture, GUIText): blank placeholders, recorded with the GUI pass; no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { public Font(string name) { this.name = name; } }

	/// As Unity: the transform's scale is the size in viewport units, centred on its position, plus pixelInset (pixels, y up).
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// Top-left-origin screen rect.
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width + pixelInset.width, h = s.y * Screen.height + pixelInset.height;
			float x = (p.x - s.x / 2) * Screen.width + pixelInset.x, y = (p.y - s.y / 2) * Screen.height + pixelInset.y;
			return new Rect(x, Screen.height - y - h, w, h);
		}
	}

	/// Anchored at its transform's viewport position plus pixelOffset.
	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor;
		public Vector2 pixelOffset;
	}

	public static partial class Host
	{
		static readonly HashSet<GUITexture> mouseOver = new HashSet<GUITexture>();

		static bool Shown(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		/// Every shown GUITexture and GUIText, after the OnGUI pass (the text box is estimated at 8 x 16 px a character).
		static void RecordElements()
		{
			GUI.ResetState();
			foreach (GUITexture g in All<GUITexture>())
				if (Shown(g) && g.texture != null)
				{
					GUI.Element e = GUI.Add("guitexture", g.ScreenRect(), g.texture.name);
					if (e != null) e.alpha = g.color.a;
				}
			foreach (GUIText t in All<GUIText>())
				if (Shown(t))
				{
					Vector3 p = t.transform.position;
					float w = (t.text ?? "").Length * 8, h = 16;
					float x = p.x * UnityEngine.Screen.width + t.pixelOffset.x - w * ((int)t.anchor % 3) / 2;
					float y = UnityEngine.Screen.height - (p.y * UnityEngine.Screen.height + t.pixelOffset.y) - h * ((int)t.anchor / 3) / 2;
					GUI.Add("guitext", new Rect(x, y, w, h), t.text);
				}
		}

		/// OnMouseEnter / OnMouseOver / OnMouseExit to the GUITextures under the mouse.
		static partial void StepMouseOver()
		{
			foreach (GUITexture g in All<GUITexture>())
			{
				Rect r = g.ScreenRect();
				if (Shown(g) && mouseX >= r.x && mouseX < r.x + r.width && mouseY >= r.y && mouseY < r.y + r.height)
				{
					if (mouseOver.Add(g)) g.gameObject.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
					if (!g.destroyed) g.gameObject.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
				}
				else if (mouseOver.Remove(g)) g.gameObject.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
			}
			mouseOver.RemoveWhere(g => g == null);
		}
	}
}
