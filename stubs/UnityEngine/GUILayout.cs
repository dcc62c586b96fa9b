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
    public static void BeginHorizontal() => Begin("Horizontal");
    public static void EndHorizontal() => End();
    public static void BeginVertical() => Begin("Vertical");
    public static void BeginVertical(GUIStyle style) => Begin("Vertical");
    public static void EndVertical() => End();
    public static void Space(float pixels) { }
    public static void FlexibleSpace() { }
    public static GUILayoutOption Width(float width) => new GUILayoutOption();
    public static GUILayoutOption Height(float height) => new GUILayoutOption();

    public static void Label(string text, GUIStyle style = null) => GUIPass.Draw("Label", text);
    public static void Label(GUIContent content, GUIStyle style = null) => GUIPass.Draw("Label", GUIPass.Text(content));
    public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUIPass.Draw("Label", GUIPass.Text(image));
    public static bool Button(string text, GUIStyle style = null) => GUIPass.Button(text);
    public static bool Button(GUIContent content, GUIStyle style = null) => GUIPass.Button(GUIPass.Text(content));
    public static bool Toggle(bool value, string text, GUIStyle style = null) => GUIPass.Toggle(value, text);
    public static bool Toggle(bool value, GUIContent content, GUIStyle style = null) => GUIPass.Toggle(value, GUIPass.Text(content));
    /// <summary>Returns the text, or what is typed into the field on this pass.</summary>
    public static string TextField(string text, GUIStyle style = null) => GUIPass.Field(text, null);
    public static string PasswordField(string password, char maskChar, GUIStyle style = null) => GUIPass.Field(password, maskChar);
}

/// <summary>A layout option (fixed width or height; not used).</summary>
public sealed class GUILayoutOption { }

/// <summary>Layout helpers.</summary>
public static class GUILayoutUtility
{
    /// <summary>An empty Rect (no layout is computed).</summary>
    public static Rect GetRect(GUIContent content, GUIStyle style) => new Rect();
}
