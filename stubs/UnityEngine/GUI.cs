// Part of the engine's plain stand-in: immediate-mode GUI controls at a Rect, recorded as text by GUIPass.
namespace UnityEngine;

/// <summary>GUI controls at a Rect (position and style are not used: controls are recorded in draw order).</summary>
public static class GUI
{
    /// <summary>Whether controls drawn now react to input.</summary>
    public static bool enabled { get; set; } = true;
    public static int depth { get; set; }

    public static void Label(Rect position, string text, GUIStyle style = null) => GUIPass.Draw("Label", text);
    public static void Label(Rect position, Texture image) => GUIPass.Draw("Label", GUIPass.Text(image));
    public static void Box(Rect position, GUIContent content, GUIStyle style = null) => GUIPass.Draw("Box", GUIPass.Text(content));
    /// <summary>A button; true on the pass it is clicked.</summary>
    public static bool Button(Rect position, string text, GUIStyle style = null) => GUIPass.Button(text);
    public static bool Button(Rect position, GUIContent content, GUIStyle style = null) => GUIPass.Button(GUIPass.Text(content));
    /// <summary>A toggle; returns the value, flipped on the pass it is clicked.</summary>
    public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style = null) => GUIPass.Toggle(value, GUIPass.Text(content));
}
