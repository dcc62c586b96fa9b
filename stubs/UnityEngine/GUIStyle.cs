// Part of the engine's plain stand-in: GUI styles and contents (values only; nothing is rendered).
namespace UnityEngine;

/// <summary>The look of a GUI control.</summary>
public class GUIStyle
{
    public static GUIStyle none => new GUIStyle();
    public GUIStyleState normal = new();

    public GUIStyle() { }
    /// <summary>A copy of another style (an empty style when other is null).</summary>
    public GUIStyle(GUIStyle other) { normal.background = other?.normal.background; }
}

/// <summary>The background of a style in one state.</summary>
public class GUIStyleState { public Texture2D background; }

/// <summary>What a control shows: its text (tooltips are not shown).</summary>
public class GUIContent
{
    public static GUIContent none = new GUIContent("");
    public string text = "";

    public GUIContent(string text) { this.text = text; }
    public GUIContent(string text, string tooltip) : this(text) { }
}
