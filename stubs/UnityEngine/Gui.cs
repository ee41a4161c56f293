// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each call of a frame's OnGUI is
// recorded with its rect mapped to screen pixels through GUI.matrix and the open groups, so the
// host can print the screen. Button, Toggle and HorizontalSlider answer the mouse as Unity's do,
// and GUI.tooltip holds the tooltip of a control under the pointer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; normal = new GUIStyleState { textColor = other.normal.textColor }; }
	}

	public class GUIContent
	{
		public string text = string.Empty, tooltip = string.Empty;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public static class GUI
	{
		// One control drawn in the last frame: kind is label, button, picture, toggle or slider.
		public class Record
		{
			public string kind, text;
			public Rect rect;
			public bool isVisible;
			public override string ToString() { return kind + " " + text.Replace("\n", "\\n") + " " + rect; }
		}

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = string.Empty;
		internal static readonly List<Record> theRecords = new List<Record>();
		internal static readonly Stack<Rect> theGroups = new Stack<Rect>();

		// What OnGUI drew in the last frame.
		public static IList<Record> records { get { return theRecords.AsReadOnly(); } }

		// The rect in screen pixels, clipped by the open groups.
		static Rect ScreenRect(Rect r)
		{
			Vector2 offset = Vector2.zero;
			foreach (Rect g in theGroups) offset += new Vector2(g.x, g.y);
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax + offset.x, r.yMax + offset.y, 0));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.yMax + offset.y, 0));
			Vector3 d = matrix.MultiplyPoint3x4(new Vector3(r.xMax + offset.x, r.y + offset.y, 0));
			float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			if (theGroups.Count > 0)
			{
				Rect g = theGroups.Peek();
				Vector3 ga = matrix.MultiplyPoint3x4(new Vector3(offset.x, offset.y, 0)), gb = matrix.MultiplyPoint3x4(new Vector3(offset.x + g.width, offset.y + g.height, 0));
				x0 = Math.Max(x0, Math.Min(ga.x, gb.x)); x1 = Math.Min(x1, Math.Max(ga.x, gb.x));
				y0 = Math.Max(y0, Math.Min(ga.y, gb.y)); y1 = Math.Min(y1, Math.Max(ga.y, gb.y));
			}
			return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
		}

		static Record Add(string kind, string text, Rect r, bool isVisible)
		{
			Record record = new Record { kind = kind, text = text, rect = ScreenRect(r), isVisible = isVisible };
			theRecords.Add(record);
			return record;
		}

		static bool IsUnderPointer(Record record)
		{
			return record.rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		internal static bool isReleasePass;
		/// <summary>
		/// Here a click is any release pass with the pointer over the control, whereas Unity's
		/// Button and Toggle also require the press to have started on that same control.
		/// </summary>
		static bool IsClicked(Record record) { return isReleasePass && IsUnderPointer(record); }

		static void Tooltip(Record record, GUIContent content) { if (content.tooltip != string.Empty && IsUnderPointer(record)) tooltip = content.tooltip; }

		static bool IsShown(string text, GUIStyle style) { return text != string.Empty && (style == null || style.normal.textColor.a > 0); }

		public static void Label(Rect position, string text, GUIStyle style) { Add("label", text, position, IsShown(text, style)); }
		public static void Label(Rect position, GUIContent content) { Tooltip(Add("label", content.text, position, IsShown(content.text, null)), content); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Tooltip(Add("label", content.text, position, IsShown(content.text, style)), content); }

		// A button without text is named by its style.
		public static bool Button(Rect position, string text, GUIStyle style) { return IsClicked(Add("button", text != string.Empty || style == null ? text : "[" + style.name + "]", position, true)); }

		public static void DrawTexture(Rect position, Texture image) { Add("picture", image == null ? "none" : image.name, position, true); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			if (IsClicked(Add("toggle", value ? "on" : "off", position, true))) value = !value;
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Record record = Add("slider", string.Empty, position, true);
			// Unlike Unity's slider, which keeps following a drag that began on it even outside
			// its rect, the value here changes only while the pointer is held inside the rect, and
			// the thumb's width is ignored.
			if (Input.theMouseHeld && IsUnderPointer(record))
				value = leftValue + Mathf.Clamp01((Input.mousePosition.x - record.rect.x) / record.rect.width) * (rightValue - leftValue);
			record.text = value.ToString("F2");
			return value;
		}

		public static void BeginGroup(Rect position) { theGroups.Push(position); }
		/// <summary>
		/// The text is dropped, while Unity shows it as the group's background content.
		/// </summary>
		public static void BeginGroup(Rect position, string text) { theGroups.Push(position); }
		public static void EndGroup() { theGroups.Pop(); }
	}
}
