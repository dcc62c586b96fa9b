// Part of the engine's plain stand-in: GUI styles and contents (values only; nothing is rendered).
namespace UnityEngine
{
    /// <summary>The look of a GUI control.</summary>
    public class GUIStyle
    {
        /// <summary>A style with nothing set.</summary>
        public static GUIStyle none { get { return new GUIStyle(); } }

        /// <summary>Look of the control normally, under the mouse and pressed.</summary>
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();

        /// <summary>Font size (0: the default).</summary>
        public int fontSize;

        /// <summary>An empty style.</summary>
        public GUIStyle() { }

        /// <summary>A copy of another style (an empty style when other is null).</summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            normal = new GUIStyleState(other.normal);
            hover = new GUIStyleState(other.hover);
            active = new GUIStyleState(other.active);
            fontSize = other.fontSize;
        }
    }

    /// <summary>Background and text color of a style in one state.</summary>
    public class GUIStyleState
    {
        /// <summary>Background image.</summary>
        public Texture2D background;
        /// <summary>Text color.</summary>
        public Color textColor;

        /// <summary>An empty state.</summary>
        public GUIStyleState() { }

        internal GUIStyleState(GUIStyleState other) { background = other.background; textColor = other.textColor; }
    }

    /// <summary>What a control shows: text, image and tooltip.</summary>
    public class GUIContent
    {
        /// <summary>Empty content.</summary>
        public static GUIContent none = new GUIContent("");

        /// <summary>The text.</summary>
        public string text = "";
        /// <summary>The image.</summary>
        public Texture image;
        /// <summary>The tooltip.</summary>
        public string tooltip = "";

        /// <summary>Empty content.</summary>
        public GUIContent() { }
        /// <summary>Content with text.</summary>
        public GUIContent(string text) { this.text = text; }
        /// <summary>Content with text and tooltip.</summary>
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        /// <summary>Content with an image.</summary>
        public GUIContent(Texture image) { this.image = image; }
        /// <summary>Content with text and an image.</summary>
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }
}
