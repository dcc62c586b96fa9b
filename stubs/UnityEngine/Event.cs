// Part of the engine's plain stand-in: the GUI event (Event, EventType, KeyCode).
namespace UnityEngine;

/// <summary>The GUI event being handled; a key press from GUIPass.Key, else a Repaint.</summary>
public class Event
{
    public static Event current { get; set; } = new Event();
    public EventType type { get; set; } = EventType.Repaint;
    public KeyCode keyCode { get; set; }
}

/// <summary>Kinds of GUI events (the engine's values).</summary>
public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7 }

/// <summary>Key codes (the engine's values).</summary>
public enum KeyCode { None = 0, Return = 13, Space = 32 }
