// Part of the engine's plain stand-in: automatic-layout GUI, recorded as text by GUIPass (no layout is computed).
namespace UnityEngine;

/// <summary>GUI controls placed by automatic layout; Begin/End calls only group, styles and options are not used.</summary>
public static class GUILayout
{
    static void Begin(string group) => GUIPass.groups.Add(group);
    // A mismatched End pops the last open group, as the engine does.
    static void End() { if (GUIPass.groups.Count > 0) GUIPass.groups.RemoveAt(GUIPass.groups.Count - 1); }

    public static void BeginArea(Rect screenRect, GUIStyle style = null) => Begin("Area");
    public static void EndArea() => End();
    public static void BeginHorizontal(params GUILayoutOption[] options) => Begin("Horizontal");
    public static void EndHorizontal() => End();
    public static void BeginVertical(params GUILayoutOption[] options) => Begin("Vertical");
    public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => Begin("Vertical");
    public static void EndVertical() => End();

    /// <summary>Fixed or flexible space (nothing is laid out).</summary>
    public static void Space(float pixels) { }
    public static void FlexibleSpace() { }

    /// <summary>Fixed width / height options.</summary>
    public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
    public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);

    public static void Label(string text, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Draw("Label", text);
    public static void Label(GUIContent content, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Draw("Label", GUIPass.Text(content));
    public static void Label(Texture image, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Draw("Label", GUIPass.Text(image));
    /// <summary>A button; true on the pass it is clicked.</summary>
    public static bool Button(string text, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Button(text);
    public static bool Button(GUIContent content, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Button(GUIPass.Text(content));
    /// <summary>A toggle; returns the value, flipped on the pass it is clicked.</summary>
    public static bool Toggle(bool value, string text, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Toggle(value, text);
    public static bool Toggle(bool value, GUIContent content, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Toggle(value, GUIPass.Text(content));
    /// <summary>A one-line text field; returns the text, or what is typed into it on this pass.</summary>
    public static string TextField(string text, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Field(text, null);
    /// <summary>A text field showing maskChar for each character; returns the text as TextField does.</summary>
    public static string PasswordField(string password, char maskChar, GUIStyle style = null, params GUILayoutOption[] options) => GUIPass.Field(password, maskChar);
}

/// <summary>A layout option (fixed width or height).</summary>
public sealed class GUILayoutOption
{
    internal readonly string type;
    internal readonly float value;
    internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
}

/// <summary>Layout helpers.</summary>
public static class GUILayoutUtility
{
    /// <summary>A Rect at 0,0 of the Width/Height options' size (no layout is computed).</summary>
    public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
    {
        float width = 0, height = 0;
        foreach (GUILayoutOption option in options)
        {
            if (option.type == "Width") width = option.value;
            if (option.type == "Height") height = option.value;
        }
        return new Rect(0, 0, width, height);
    }
}
