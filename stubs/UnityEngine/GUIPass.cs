// Part of the engine's plain stand-in: the IMGUI-as-text recorder (stand-in only, no engine counterpart).
using System.Collections.Generic;
namespace UnityEngine;

/// <summary>Records the controls each OnGUI pass draws; plays clicks, typing and keys into the next pass.</summary>
public static class GUIPass
{
    /// <summary>A drawn control: kind ("Button", "Label" ...), text (or a texture's name), value (toggle "on"/"off", a field's text), enabled.</summary>
    public class Control
    {
        public string kind, text, value;
        public bool enabled;

        public override string ToString() => kind + " \"" + text + "\"" + (value != null ? " [" + value + "]" : "") + (enabled ? "" : " (disabled)");
    }

    /// <summary>The controls of the last complete pass, in draw order (index = N).</summary>
    public static List<Control> controls = new();

    static List<Control> drawing = new();
    static List<int> clicks = new(), passClicks = new();
    static Dictionary<int, string> typed = new(), passTyped = new();
    static KeyCode keyDown, keyUp;

    /// <summary>Next pass: Button n returns true, Toggle n returns !value (if enabled).</summary>
    public static void Click(int n) => clicks.Add(n);

    /// <summary>Next pass: field n returns text (if enabled).</summary>
    public static void Type(int n, string text) => typed[n] = text;

    /// <summary>Next pass Event.current is KeyDown key, the pass after KeyUp key.</summary>
    public static void Key(KeyCode key) => keyDown = key;

    /// <summary>Starts an OnGUI pass with the pending clicks, typing and key (a key down goes up first).</summary>
    internal static void BeginPass()
    {
        drawing = new();
        passClicks = clicks; clicks = new();
        passTyped = typed; typed = new();
        if (keyUp != KeyCode.None) { Event.current = new Event { type = EventType.KeyUp, keyCode = keyUp }; keyUp = KeyCode.None; }
        else if (keyDown != KeyCode.None) { Event.current = new Event { type = EventType.KeyDown, keyCode = keyDown }; keyUp = keyDown; keyDown = KeyCode.None; }
    }

    /// <summary>Ends the pass: its controls become controls; its clicks, typing and key are used up.</summary>
    internal static void EndPass()
    {
        controls = drawing;
        passClicks.Clear(); passTyped.Clear();
        Event.current = new Event();
    }

    /// <summary>Clears all GUI state (tests).</summary>
    internal static void Reset()
    {
        BeginPass(); EndPass();
        GUI.enabled = true;
        keyDown = keyUp = KeyCode.None;
    }

    internal static string Text(GUIContent content) => content?.text;
    internal static string Text(Texture image) => image == null ? null : image.name;

    static Control Record(string kind, string text, string value)
    {
        Control control = new Control { kind = kind, text = text ?? "", value = value, enabled = GUI.enabled };
        drawing.Add(control);
        return control;
    }

    internal static void Draw(string kind, string text) => Record(kind, text, null);

    internal static bool Button(string text) => Record("Button", text, null).enabled && passClicks.Contains(drawing.Count - 1);

    internal static bool Toggle(bool value, string text) =>
        Record("Toggle", text, value ? "on" : "off").enabled && passClicks.Contains(drawing.Count - 1) ? !value : value;

    internal static string Field(string text, char? mask)
    {
        text ??= "";
        Control control = Record(mask == null ? "TextField" : "PasswordField", "", mask == null ? text : new string(mask.Value, text.Length));
        return control.enabled && passTyped.TryGetValue(drawing.Count - 1, out string typedText) ? typedText : text;
    }
}
