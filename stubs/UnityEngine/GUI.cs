// Part of the engine's plain stand-in: immediate-mode GUI controls at a Rect, recorded as text by GUIPass.
namespace UnityEngine
{
    /// <summary>GUI controls at a Rect (position and style are not used: controls are recorded in draw order).</summary>
    public static class GUI
    {
        /// <summary>Whether controls drawn now react to input.</summary>
        public static bool enabled { get; set; } = true;

        /// <summary>Drawing order of the current behaviour's GUI.</summary>
        public static int depth { get; set; }

        /// <summary>A text or image label.</summary>
        public static void Label(Rect position, string text, GUIStyle style = null) => GUIPass.Draw("Label", text);
        public static void Label(Rect position, GUIContent content, GUIStyle style = null) => GUIPass.Draw("Label", GUIPass.Text(content));
        public static void Label(Rect position, Texture image, GUIStyle style = null) => GUIPass.Draw("Label", GUIPass.Text(image));

        /// <summary>A box.</summary>
        public static void Box(Rect position, string text, GUIStyle style = null) => GUIPass.Draw("Box", text);
        public static void Box(Rect position, GUIContent content, GUIStyle style = null) => GUIPass.Draw("Box", GUIPass.Text(content));
        public static void Box(Rect position, Texture image, GUIStyle style = null) => GUIPass.Draw("Box", GUIPass.Text(image));

        /// <summary>A button; true on the pass it is clicked.</summary>
        public static bool Button(Rect position, string text, GUIStyle style = null) => GUIPass.Button(text);
        public static bool Button(Rect position, GUIContent content, GUIStyle style = null) => GUIPass.Button(GUIPass.Text(content));
        public static bool Button(Rect position, Texture image, GUIStyle style = null) => GUIPass.Button(GUIPass.Text(image));

        /// <summary>A toggle; returns the value, flipped on the pass it is clicked.</summary>
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null) => GUIPass.Toggle(value, text);
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style = null) => GUIPass.Toggle(value, GUIPass.Text(content));
        public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style = null) => GUIPass.Toggle(value, GUIPass.Text(image));

        /// <summary>A one-line text field; returns the text, or what is typed into it on this pass.</summary>
        public static string TextField(Rect position, string text, GUIStyle style = null) => GUIPass.Field(text, null);

        /// <summary>A text field showing maskChar for each character; returns the text as TextField does.</summary>
        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style = null) => GUIPass.Field(password, maskChar);
    }
}
