// Part of the engine's plain stand-in: UnityEngine.Color.
namespace UnityEngine;

/// <summary>An RGB colour, components in [0, 1].</summary>
public struct Color
{
    public float r, g, b;

    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }

    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color yellow => new Color(1, 0.921568632f, 0.0156862754f);
}
