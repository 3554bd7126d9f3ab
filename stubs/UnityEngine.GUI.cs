// Stand-in for the Unity engine's immediate GUI and GUITexture (namespace UnityEngine): each call
// is recorded in Host.Drawn as the frame's screen; Button and Toggle answer the frame's click.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter }

	public enum FontStyle { Normal, Bold }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }

		internal static void BeginFrame()
		{
			groups.Clear();
			color = Color.white;
			matrix = Matrix4x4.identity;
		}

		static Vector2 Offset()
		{
			return groups.Count == 0 ? new Vector2(0, 0) : groups.Peek();
		}

		static Rect OnScreen(Rect position)
		{
			Vector2 offset = Offset();
			return new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
		}

		static Rect Record(string kind, Rect position, string text, Texture image)
		{
			Rect screen = OnScreen(position);
			Host.Drawn.Add(new DrawCall(kind, screen, text, image, matrix.angle));
			return screen;
		}

		// True when this rect holds the frame's click, which no earlier button took.
		static bool Clicked(Rect screen)
		{
			if (Host.click == null || !screen.Contains(Host.click.Value))
				return false;
			Host.click = null;
			return true;
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text, style.normal.background);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style.normal.background);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Clicked(Record("Button", position, text, style.normal.background));
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(Record("Toggle", position, text, style.normal.background)) ? !value : value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, null, image);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(new Vector2(Offset().x + position.x, Offset().y + position.y));
		}

		public static void EndGroup()
		{
			groups.Pop();
		}
	}

	public static class GUIUtility
	{
		// Turns what is drawn next about the pivot (in the current group).
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = GUI.matrix;
			m.angle += angle;
			m.pivot = pivotPoint;
			GUI.matrix = m;
		}
	}

	// Drawn on the screen rect of its position times the screen size plus pixelInset (bottom-left origin).
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		internal Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}
}
