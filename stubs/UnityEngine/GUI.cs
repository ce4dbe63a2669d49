// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, styles and skins): it records each control drawn, lays out GUILayout in a layout pass, and answers clicks and the player's presses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
		public ImagePosition imagePosition;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal.background = other.normal.background;
			active.background = other.active.background;
			imagePosition = other.imagePosition;
		}

		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	/// <summary>A skin's styles are made by name as they are first asked for: the art they hold is not shipped.</summary>
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style)) styles[styleName] = style = new GUIStyle { name = styleName };
			return style;
		}
	}

	public class GUIContent
	{
		internal string text, tooltip;
		internal Texture image;

		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) : this(text, tooltip) { this.image = image; }
	}

	public sealed class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static int pressSeen;

		/// <summary>The controls drawn in this frame, as the screen shows them.</summary>
		internal static readonly List<string> controls = new List<string>();
		internal static string pressName;
		internal static int pressIndex;
		// The player's `type #N TEXT`: what the Nth text field of the next frame gets.
		internal static int typeIndex;
		internal static string typeText;
		internal static int textFieldsSeenCount;
		internal static bool layoutPass;

		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
		public static Matrix4x4 matrix { get; set; }
		public static Color color { get; set; }
		public static bool changed { get; set; }

		internal static void BeginFrame()
		{
			controls.Clear();
			pressSeen = textFieldsSeenCount = 0;
		}

		/// <summary>Unity runs OnGUI for the layout event, then for the input event; so does this.</summary>
		internal static void Run(MonoBehaviour mb)
		{
			foreach (bool layout in new[] { true, false })
			{
				layoutPass = layout;
				currentSkin = null;
				matrix = Matrix4x4.identity;
				color = new Color(1, 1, 1);
				changed = false;
				groups.Clear();
				GUILayout.Begin(layout);
				Engine.Call(mb, "OnGUI");
				if (layout) GUILayout.Arrange();
			}
		}

		static Rect ToScreen(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		/// <summary>Records a control; a clickable one answers a press naming it, or a click (a held pointer for a repeat button) inside it.</summary>
		internal static bool Control(string kind, Rect r, string text, Texture image, GUIStyle style, bool clickable, bool repeat)
		{
			if (layoutPass) return false;
			Texture shown = image ?? (style != null ? style.normal.background : null);
			string[] names = { text, shown ? shown.name : null, style != null ? style.name : null };
			Rect screen = ToScreen(r);
			controls.Add(kind + " " + string.Join(" ", names.Where(n => !string.IsNullOrEmpty(n)).Select(n => "\"" + n + "\"")) + " " + screen);
			if (!clickable) return false;
			bool hit;
			if (pressName != null)
				hit = names.Contains(pressName) && pressSeen++ == pressIndex;
			else
			{
				Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				// A release of the button over the rect is enough for a click here; Unity also
				// needs the press to have started on that same control.
				hit = (repeat ? Input.mouseHeld : Input.GetMouseButtonUp(0)) && screen.Contains(p);
			}
			if (hit)
			{
				if (pressName != null) pressName = null;
				changed = true;
			}
			return hit;
		}

		public static bool Button(Rect r, string text) { return Control("button", r, text, null, null, true, false); }
		public static bool RepeatButton(Rect r, string text, GUIStyle style) { return Control("repeat-button", r, text, null, style, true, true); }
		public static void Label(Rect r, string text) { Control("label", r, text, null, null, false, false); }
		public static void Box(Rect r, string text) { Control("box", r, text, null, null, false, false); }
		public static void DrawTexture(Rect r, Texture image) { Control("texture", r, null, image, null, false, false); }

		/// <summary>A pointer held on the slider sets the value under it.</summary>
		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue)
		{
			Control("slider " + value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture), r, null, null, null, false, false);
			Rect screen = ToScreen(r);
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (layoutPass || !Input.mouseHeld || !screen.Contains(p)) return value;
			changed = true;
			return leftValue + (rightValue - leftValue) * Mathf.Clamp01((p.x - screen.x) / screen.width);
		}

		/// <summary>Each cell is a control; a hit cell becomes the selection.</summary>
		internal static int Grid(Rect r, int selected, string[] texts, Texture[] images, int xCount, GUIStyle style)
		{
			int count = texts != null ? texts.Length : images.Length, rows = Math.Max(1, (count + xCount - 1) / xCount);
			float w = r.width / xCount, h = r.height / rows;
			for (int i = 0; i < count; i++)
				if (Control(i == selected ? "grid-cell (selected)" : "grid-cell", new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h),
					texts != null ? texts[i] : null, images != null ? images[i] : null, style, true, false))
					selected = i;
			return selected;
		}

		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) { return Grid(r, selected, texts, null, xCount, null); }
		public static int SelectionGrid(Rect r, int selected, Texture[] images, int xCount, GUIStyle style) { return Grid(r, selected, null, images, xCount, style); }

		public static void BeginGroup(Rect r, string text, GUIStyle style)
		{
			Control("group", r, text, null, style, false, false);
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			groups.Push(new Vector2(o.x + r.x, o.y + r.y));
		}

		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		// Windows are not drawn: there is nothing to drag.
		public static void DragWindow() { }
	}

	/// <summary>Automatic layout: the layout pass notes each entry and its size; the input pass gets each entry's rect in the same order.</summary>
	public static class GUILayout
	{
		class Entry
		{
			internal bool group, horizontal, flexible;
			internal float width, height;
			internal Rect rect;
			internal Entry parent;
			internal readonly List<Entry> children = new List<Entry>();
		}

		static readonly List<Entry> entries = new List<Entry>(), areas = new List<Entry>();
		static Entry current;
		static int cursor;
		static bool layout;

		internal static void Begin(bool layoutPass)
		{
			layout = layoutPass;
			cursor = 0;
			if (!layout) return;
			entries.Clear();
			areas.Clear();
			current = null;
		}

		static Entry Next(bool group, bool horizontal, float width, float height, GUILayoutOption[] options)
		{
			if (!layout) return cursor < entries.Count ? entries[cursor++] : new Entry();
			foreach (GUILayoutOption o in options ?? new GUILayoutOption[0])
				if (o.isWidth) width = o.value; else height = o.value;
			if (current == null) areas.Add(current = new Entry { group = true, rect = new Rect(0, 0, Screen.width, Screen.height) });
			Entry e = new Entry { group = group, horizontal = horizontal, width = width, height = height, parent = current };
			current.children.Add(e);
			entries.Add(e);
			return e;
		}

		static Rect Place(string text, Texture image, GUIStyle style, GUILayoutOption[] options)
		{
			Texture t = image ?? (style != null ? style.normal.background : null);
			// Sizes come from a fixed estimate rather than from the style's font and padding as in
			// Unity: a 5-character text with no image is 10 + 8 * 5 = 50 wide and 22 high, and an
			// image or style background takes its texture's own size.
			float w = t ? t.width : 10 + 8 * (text ?? string.Empty).Length, h = t ? t.height : 22;
			return Next(false, false, w, h, options).rect;
		}

		internal static void Arrange()
		{
			foreach (Entry area in areas)
				Arrange(area, area.rect);
		}

		static float Natural(Entry e, bool horizontal)
		{
			if (!e.group) return horizontal ? e.width : e.height;
			IEnumerable<float> sizes = e.children.Select(c => Natural(c, horizontal));
			return e.horizontal == horizontal ? sizes.Sum() : sizes.DefaultIfEmpty(0).Max();
		}

		static bool Flexible(Entry e, bool horizontal)
		{
			return e.flexible && e.parent.horizontal == horizontal || e.group && e.children.Any(c => Flexible(c, horizontal));
		}

		static void Arrange(Entry g, Rect r)
		{
			g.rect = r;
			bool h = g.horizontal;
			float[] sizes = g.children.Select(c => Natural(c, h)).ToArray();
			int flex = g.children.Count(c => Flexible(c, h));
			float extra = flex == 0 ? 0 : Math.Max(0, (h ? r.width : r.height) - sizes.Sum()) / flex, at = h ? r.x : r.y;
			for (int i = 0; i < g.children.Count; i++)
			{
				Entry c = g.children[i];
				float size = sizes[i] + (Flexible(c, h) ? extra : 0), cross = c.group ? (h ? r.height : r.width) : Natural(c, !h);
				Rect cr = h ? new Rect(at, r.y, size, cross) : new Rect(r.x, at, cross, size);
				if (c.group) Arrange(c, cr); else c.rect = cr;
				at += size;
			}
		}

		static void Open(Entry e) { if (layout) current = e; }
		static void Close() { if (layout && current != null) current = current.parent; }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { isWidth = true, value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { value = h }; }

		public static void BeginArea(Rect r) { BeginArea(r, null, null); }
		public static void BeginArea(Rect r, GUIStyle style) { BeginArea(r, null, style); }

		public static void BeginArea(Rect r, string text, GUIStyle style)
		{
			GUI.Control("area", r, text, null, style, false, false);
			if (!layout)
			{
				cursor++;
				return;
			}
			current = new Entry { group = true, rect = r };
			entries.Add(current);
			areas.Add(current);
		}

		/// <summary>
		/// Ending an area leaves no area open, so a later GUILayout control starts a new
		/// full-screen area even inside an outer BeginArea; Unity returns to the outer area
		/// instead.
		/// </summary>
		public static void EndArea() { current = null; }

		public static void BeginHorizontal(params GUILayoutOption[] options) { Open(Next(true, true, 0, 0, options)); }
		public static void BeginVertical(params GUILayoutOption[] options) { Open(Next(true, false, 0, 0, options)); }
		public static void EndHorizontal() { Close(); }
		public static void EndVertical() { Close(); }

		public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] options)
		{
			// The position comes back unchanged and the contents are laid out as a plain vertical
			// group, neither clipped nor scrolled; Unity returns the position moved by the
			// player's scrolling.
			Open(Next(true, false, 0, 0, options));
			return position;
		}

		public static void EndScrollView() { Close(); }

		public static void FlexibleSpace()
		{
			Entry e = Next(false, false, 0, 0, null);
			e.flexible = true;
		}

		public static void Space(float pixels)
		{
			bool h = layout && current != null && current.horizontal;
			Next(false, false, h ? pixels : 0, h ? 0 : pixels, null);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Control("button", Place(text, null, style, options), text, null, style, true, false);
		}

		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Control("button", Place(null, image, style, options), null, image, style, true, false);
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Control("label", Place(text, null, null, options), text, null, null, false, false); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Control("box", Place(text, null, null, options), text, null, null, false, false); }

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			Rect r = Place(text, null, null, options);
			// A text field takes no keys: only a pending typeText reaches it, and only the field
			// whose count from 1 in this frame equals typeIndex, where Unity edits the focused
			// field from the keyboard.
			if (!GUI.layoutPass && GUI.typeText != null && ++GUI.textFieldsSeenCount == GUI.typeIndex)
			{
				text = GUI.typeText;
				GUI.typeText = null;
				GUI.changed = true;
			}
			GUI.Control("text-field", r, text, null, null, false, false);
			return text;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			// Cells get a fixed 100 width and 22 height in place of measured ones: 5 texts in 2
			// columns give 100 * 2 = 200 wide and 22 * 3 = 66 high.
			Rect r = Next(false, false, 100 * xCount, 22 * ((texts.Length + xCount - 1) / Math.Max(1, xCount)), options).rect;
			return GUI.Grid(r, selected, texts, null, xCount, null);
		}
	}
}
