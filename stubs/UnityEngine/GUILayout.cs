// Part of the engine's plain stand-in: automatic-layout GUI, recorded as text by GUIPass (no layout is computed).
namespace UnityEngine;

/// <summary>GUI controls placed by automatic layout; Begin/End calls, spaces, styles and options do nothing.</summary>
public static class GUILayout
{
    public static void BeginArea(Rect screenRect, GUIStyle style = null) { }
    public static void EndArea() { }
    public static void BeginHorizontal() { }
    public static void EndHorizontal() { }
    public static void BeginVertical(GUIStyle style = null) { }
    public static void EndVertical() { }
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
