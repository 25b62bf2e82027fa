// Stand-in for the Unity engine: TextMesh, Font, GUIStyle and GUI. Written from the game's callers;
// draws nothing, GUI.Labels keeps the labels of the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Right }

	public enum TextClipping { Overflow, Clip }

	public class Font : Object { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public Color color = Color.white;
		public float lineSpacing = 1f;
		public bool richText = true;

		// The text's box in the object's space: a line is characterSize * fontSize / 10 high (font
		// size 13 when 0), a character 0.6 of that wide; the anchor places the box at the origin.
		internal Bounds LocalBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			float lineHeight = characterSize * (fontSize > 0 ? fontSize : 13) * 0.1f;
			float width = longest * lineHeight * 0.6f;
			float height = lineHeight * (1f + (lines.Length - 1) * lineSpacing);
			int column = (int)anchor % 3, row = (int)anchor / 3;
			Vector3 center = new Vector3((0.5f - column * 0.5f) * width, (row * 0.5f - 0.5f) * height, 0f);
			return new Bounds(center, new Vector3(width, height, 0f));
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public bool wordWrap;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public TextClipping clipping = TextClipping.Overflow;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUI
	{
		// The labels drawn since GUI.BeginFrame, which the frame loop calls before OnGUI.
		public static readonly List<(Rect position, string text)> Labels = new List<(Rect position, string text)>();

		public static void BeginFrame()
		{
			Labels.Clear();
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Labels.Add((position, text));
		}
	}
}
