// Stands in for Unity's immediate-mode GUI: what is drawn in a frame is recorded for the
// host to print; a button is clicked when the mouse goes down inside it (GUI y runs down
// from the top); a text field takes the text typed in the frame, "\b" deleting a character.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Bold
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        // Ten pixels a character, a line twenty high.
        public Vector2 CalcSize(GUIContent content)
        {
            return new Vector2(content.text.Length * 10, 20);
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();

        public static void Box(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawn.Add(text);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            var mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButtonDown(0) && position.Contains(mouse);
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            foreach (char c in Input.inputString)
            {
                text = c == '\b' ? text.Substring(0, System.Math.Max(0, text.Length - 1)) : text + c;
            }
            drawn.Add("[" + text + "]");
            return text;
        }
    }
}
