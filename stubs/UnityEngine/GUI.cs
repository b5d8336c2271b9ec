// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, TextAnchor): labels are recorded, not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public struct LabelCall { public Rect position; public string text; public GUIStyle style; }
        // Stand-in reader: the labels drawn in the last frame that drew any (cleared when a new frame draws).
        public static readonly List<LabelCall> labels = new List<LabelCall>();
        static int labelsFrame = -1;
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        // Stand-in reader: the last texture drawn, with the colour it was drawn in.
        public static Texture lastTexture;
        public static Color lastTextureColor;

        public static void DrawTexture(Rect position, Texture image) { lastTexture = image; lastTextureColor = color; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (labelsFrame != Time.frameCount) { labels.Clear(); labelsFrame = Time.frameCount; }
            labels.Add(new LabelCall { position = position, text = text, style = style });
        }
    }
}
